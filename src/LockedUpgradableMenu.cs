/*
 * A popup singleton that writes the given level and sub-level into localization parameters and
 * then opens; a later instance destroys its own game object.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows level and sublevel that is locked
/// </summary>
public class LockedUpgradableMenu : PopupMenu
{
    [SerializeField] I2.Loc.LocalizationParamsManager localizationParamsManager;

    private static LockedUpgradableMenu instance;
    public static LockedUpgradableMenu Instance { get => instance; }

    protected override void Awake()
    {
        base.Awake();
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void Open(int level, int subLevel)
    {
        // The numbers are written as passed, with no one added, so callers pass the values to
        // show.
        localizationParamsManager.SetParameterValue("LevelIndex", level.ToString(), true);
        localizationParamsManager.SetParameterValue("SubLevelIndex", subLevel.ToString(), true);
        Open();
    }
}
