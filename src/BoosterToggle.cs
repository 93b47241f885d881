/*
 * Toggle for a booster chosen before play: a click only marks it as pending, and the booster is
 * enabled later, when ApplyBoosterEvent fires. A locked booster opens a locked window instead. An
 * unlocked booster with no stock opens a purchase window rather than being marked.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BoosterToggle : BoosterInteractable
{
    [SerializeField] private ToggleableBooster myBooster;
    [SerializeField] private GameEvent ApplyBoosterEvent;
    [SerializeField] private Sprite lockSprite;
    [SerializeField] private Image counter;
    [SerializeField] private Sprite counterBackgroundSprite;
    [SerializeField] private Sprite counterPlusBackgroundSprite;
    [SerializeField] private Sprite checkmarkSprite;
    [SerializeField] private BoosterWindowsManager boosterWindowsManager;
    /// <summary>
    /// Pending choice, drawn as a checkmark; Apply clears it whether or not the booster was
    /// enabled.
    /// </summary>
    private bool toBeEnabled = false;

    private void Awake()
    {
        // Registered in Awake and removed in OnDestroy, so Apply still runs while the toggle is
        // inactive.
        ApplyBoosterEvent?.Register(Apply);
    }

    protected override void UpdateAppearance()
    {
        if (myBooster.IsLocked)
        {
            myImage.sprite = lockSprite;
            counter.gameObject.SetActive(false);
            return;
        }

        bool isEnabled = myBooster.IsEnabled;
        myImage.sprite = myBooster.Sprite;
        counter.gameObject.SetActive(true);

        // The checkmark takes priority over the count; the plus background marks an empty stock
        // that a click would offer to buy.
        if (isEnabled || toBeEnabled)
        {
            myCountText.text = string.Empty;
            counter.sprite = checkmarkSprite;
        }
        else if (myBooster.Count > 0)
        {
            counter.sprite = counterBackgroundSprite;
            myCountText.text = myBooster.Count.ToString();
        }
        else
        {
            counter.sprite = counterPlusBackgroundSprite;
            myCountText.text = string.Empty;
        }
    }

    public override void OnClick()
    {
        if(myBooster.IsLocked)
        {
            boosterWindowsManager.OpenLockedWindow(myBooster);
        }
        else if(!toBeEnabled)
        {
            if(myBooster.Count > 0)
            {
                toBeEnabled = true;
            }
            else
            {
                boosterWindowsManager.OpenPurchaseWindow(myBooster, "Pause");
            }
        }
        else
        {
            // A second click cancels the pending choice without touching the booster.
            toBeEnabled = false;
        }

        UpdateAppearance();
    }

    public void Apply()
    {
        if(toBeEnabled)
        {
            myBooster.Enable();
        }

        toBeEnabled = false;
    }

    private void OnDestroy()
    {
        ApplyBoosterEvent?.UnRegister(Apply);
    }

    protected override Booster MyBooster()
    {
        return myBooster;
    }
}
