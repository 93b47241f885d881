/*
 * Each time the object is enabled, fills the LevelIndex and SubLevelIndex localization parameters
 * with the holder's indices plus one.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// Sets the title based on the current sub level
/// </summary>
public class LevelWindow_Title : MonoBehaviour
{
    [SerializeField] CurrentLevelHolder currentLevelHolder;
    [SerializeField] I2.Loc.LocalizationParamsManager localizationParamsManager;

    private void OnEnable()
    {
        SetText();
    }

    void SetText()
    {
        // Zero-based indices become one-based, so index 0 shows "1".
        localizationParamsManager.SetParameterValue("LevelIndex", (currentLevelHolder.LevelIndex + 1).ToString(), true);
        localizationParamsManager.SetParameterValue("SubLevelIndex", (currentLevelHolder.SubLevelIndex + 1).ToString(), true);
    }
}
