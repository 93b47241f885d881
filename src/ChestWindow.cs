/*
 * Drives a chest dialog gated by keys. On enable, it labels its one button as find or open by
 * comparing PlayerInfo.Keys with RequiredKeys, and shows the key count. A click either raises the
 * find-key event and closes the window, or plays the opening animation and hands timing to
 * chestWindowController.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;

public class ChestWindow : MonoBehaviour
{
    [SerializeField] private Animator animator;
    [SerializeField] private Chest chest;
    [SerializeField] private PlayerInfo playerInfo;
    [SerializeField] private TextMeshProUGUI buttonText;
    [SerializeField] private TextMeshProUGUI ticketCountText;
    [SerializeField] private Transform chestTransform;
    [SerializeField] private ToastPopup popup;
    [SerializeField] private Button button;
    [SerializeField] private ChestWindowController chestWindowController;
    [SerializeField] private WindowController windowController;

    [SerializeField] private GameEvent FindKeyCardEvent;
    [SerializeField] private GameEvent OpenChestAnimationEvent;

    [SerializeField] private LocalizedString openString;
    [SerializeField] private LocalizedString findString;

    private void OnEnable()
    {
        // Re-enabled each time the window opens, because an earlier open click leaves it disabled.
        button.interactable = true;
        if (playerInfo.Keys < playerInfo.RequiredKeys)
        {
            SetButtonText(findString.ToString());
        }
        else
        {
            SetButtonText(openString.ToString());
        }
        // Shows progress such as "2/3" for two keys out of three required.
        ticketCountText.text = playerInfo.Keys + "/" + playerInfo.RequiredKeys;
        popup.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        // Resets the chest to its closed pose so the next opening starts from the default state.
        animator.Play("Chest_Default");
    }

    private void SetButtonText(string text)
    {
        buttonText.text = text;
    }

    public void OnClick()
    {
        if (playerInfo.Keys < playerInfo.RequiredKeys)
        {
            FindKeyCardEvent.Raise();
            windowController.CloseWindow();
        }
        else
        {
            // Blocked so a second click cannot restart the opening while it plays.
            button.interactable = false;
            animator.Play("Chest_Opening");
            OpenChestAnimationEvent.Raise();
            chestWindowController.DelayOnChestOpend();
        }
    }

    public void ShowPopup()
    {
        // Places the popup one unit above the chest with text such as "x3".
        popup.ShowPopup(chestTransform.position + Vector3.up, "x" + chest.GetRewardCount());
    }
}
