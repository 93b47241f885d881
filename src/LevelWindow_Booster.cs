using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelWindow_Booster : MonoBehaviour
{
    [SerializeField] ToggleableBooster booster;
    [SerializeField] GameObject locked;
    [SerializeField] GameObject unlocked;
    [SerializeField] TextMeshProUGUI countText;
    [SerializeField] Image enabledIcon;
    [SerializeField] Image addIcon;
    [SerializeField] GameObject recommendation;
    bool isEnabled;
    [SerializeField] BoosterWindowsManager boosterWindowsManager;
    [SerializeField] GameEvent GoNextTutorialEvent;

    public void OnEnabled()
    {
        booster.Register(UpdateCount);
        // Each time the window opens, boosters start disabled so earlier picks are not carried
        // over.
        booster.Disable(false);
        locked.SetActive(booster.IsLocked);
        unlocked.SetActive(!booster.IsLocked);
        if (!booster.IsLocked)
        {
            // A count of 0 hides the count badge and shows the add icon.
            countText.transform.parent.gameObject.SetActive(booster.Count != 0);
            addIcon.enabled = booster.Count == 0;
            countText.text = booster.Count.ToString();
            isEnabled = false;
            enabledIcon.enabled = false;
        }
    }

    private void OnDisable()
    {
        booster.UnRegister(UpdateCount);

    }

    void UpdateCount()
    {
        countText.transform.parent.gameObject.SetActive(booster.Count != 0);
        addIcon.enabled = booster.Count == 0;
        countText.text = booster.Count.ToString();       
    }

    //Booster button click
    public void OnClick()
    {
        
        if (booster.IsLocked)
        {
            // Locked boosters ignore clicks while the map tutorial runs.
            if (MapTutorialManager.IsTutorialRunning)
                return;
            
            boosterWindowsManager.OpenLockedWindow(booster);
        }
        else
        {
            if (booster.Count == 0) //0 count. Player doesn't have the booster. On booster click, we want to show related buyWindow.
            {
                GoNextTutorialEvent.Raise();
                boosterWindowsManager.OpenPurchaseWindow(booster, "LevelMenu");
            }
            else //At least 1 count. Player have the booster.
            {
                //change booster's enabling state
                isEnabled = !isEnabled;

                //If booster is went to the enabling state, we want to hide the booster's count text. or when it's going to the disabled state, we want to show it.
                countText.transform.parent.gameObject.SetActive(!isEnabled);
                enabledIcon.enabled = isEnabled;
                GoNextTutorialEvent.Raise();
            }
        }
    }

    public void Recommend(bool recommend)
    {
        // A locked booster is never marked as recommended.
        recommendation.SetActive(!booster.IsLocked & recommend);
    }

    public void SetBoosterEnabledState()
    {
        //No need for a disable state, since by default it is disabled.
        if (isEnabled)
        {
            booster.Enable();
        }
    }

}
