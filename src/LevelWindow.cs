/*
 * Fills the level window from the current level when it opens, and starts the level or leaves for
 * upgrades from its buttons. OnEnable sets the title, shows either the extra job banner or the
 * stars, passes the level to the booster and target managers, and decides whether the upgrade
 * popup shows. LaunchLevel spends energy, commits booster choices and then loads a kitchen scene.
 */
using UnityEngine;
using UnityEngine.Events;

public class LevelWindow : MonoBehaviour
{
    [SerializeField] LevelWindow_StarsManager starsManager;
    [SerializeField] GameObject ExtraJobBanner;
    [SerializeField] LevelWindow_BoostersManager boostersManager;
    [SerializeField] LevelWindow_TargetsManager targetsManager;
    [SerializeField] I2.Loc.LocalizationParamsManager titleLocalParamsManager;
    [SerializeField] CurrentLevelHolder currentLevel;
    [SerializeField] Energy energy;
    [SerializeField] GameEvent GoNextTutorialEvent;
    [SerializeField] GameObject upgredePopup;
    void OnEnable()
    {
        SetTitle();
        ExtraJobBanner.SetActive(currentLevel.IsExtraLevel);
        starsManager.gameObject.SetActive(!currentLevel.IsExtraLevel);
        if (!currentLevel.IsExtraLevel)
        {
            starsManager.OnEnabled(currentLevel);
        }

        boostersManager.OnEnabled(currentLevel);
        targetsManager.OnEnabled(currentLevel);
        // Below level index 15, the popup shows for indexes 5 to 14 while the kitchen is not fully
        // upgraded; from 15 on, it also needs the last result to be a loss.
        if (PlayerInfo.LevelIndex < 15)
            upgredePopup.SetActive(!KitchenUpgradeInfo.GetFullyUpgraded(currentLevel.CurrentSubLevel.MyKitchenInfo.Index)
                                                        && PlayerInfo.LevelIndex > 4);
        else
            upgredePopup.SetActive(LevelResultManager.resultState == LevelResultManager.ResultState.Lose 
                                                        && !KitchenUpgradeInfo.GetFullyUpgraded(currentLevel.CurrentSubLevel.MyKitchenInfo.Index) 
                                                        && PlayerInfo.LevelIndex > 4);
    }

    void SetTitle()
    {
        // Indexes are zero-based, so level index 0 and sub-level 0 display as 1 and 1.
        titleLocalParamsManager.SetParameterValue("LevelIndex", (currentLevel.LevelIndex + 1).ToString(), true);
        titleLocalParamsManager.SetParameterValue("SubLevelIndex", (currentLevel.SubLevelIndex + 1).ToString(), true);
    }

    //Launch button click
    public void LaunchLevel()
    {
        GoNextTutorialEvent.Raise();
        // The tutorial event is raised even when energy is short; boosters are committed only
        // after energy is spent, before the scene loads.
        if (energy.Use())
        {
            boostersManager.SetBoostersEnabledState();
            // A kitchen index of -1 or below selects the Kitchen_Event_1 scene.
            if (currentLevel.CurrentSubLevel.MyKitchenInfo.Index > -1)
            {
                LoadingManager.LoadScene(GameScene.Kitchen); //Loading the new scene
            }
            else
            {
                LoadingManager.LoadScene(GameScene.Kitchen_Event_1); //Loading the new scene
            }
        }
    }

    public void LoadUpgradeScene()
    {
        GoNextTutorialEvent.Raise();
        HappyAnalyticEvents.Firebase_ExtraInfo("UpgradeButton_MainMenu", "");
        LoadingManager.LoadScene(GameScene.Upgrade); //Loading the new scene
    }
}
