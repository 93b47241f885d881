/*
 * When enabled, fills the localization parameters of the locked-booster message with the unlock
 * level, shown one-based, and a sub-level fixed at 1.
 */
using I2.Loc;
using UnityEngine;

public class BoosterLockedWindow : MonoBehaviour
{
    [SerializeField]
    private BoosterWindowsManager boosterWindowsManager;
    [SerializeField]
    private LocalizationParamsManager localizationParamsManager;

    void OnEnable()
    {
        SetDescription();
    }

    private void SetDescription()
    {
        // UnlockLevelIndex is zero-based, so an index of 4 is displayed as level 5.
        localizationParamsManager.SetParameterValue("LevelIndex", (boosterWindowsManager.UnlockLevelIndex + 1).ToString(), true);
        localizationParamsManager.SetParameterValue("SubLevelIndex", (1).ToString(), true);
    }
}
