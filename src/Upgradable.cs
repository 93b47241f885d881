/*
 * Base asset for upgradable items. The upgrade state lives in file-based prefs under a key each
 * subclass supplies, reads -1 when nothing is stored, and can be written only by subclasses.
 */
using Upgrades;
using UnityEngine;

public abstract class Upgradable : ScriptableObject
{
    public abstract Sprite CurrentUpgradeSprite();
    public abstract UpgradeInfo NextUpgradeInfo();
    public abstract bool HasUpgradesLeft { get; }
    public abstract bool IsLocked { get; }

    public abstract bool IsRecentlyUnlocked
    {
        get; set;
    }

    public abstract void ApplyUpgrade();

    public int upgradeState
    {
        // Every read and write goes to FileBasedPrefs, so two assets with the same key share one
        // state.
        get => FileBasedPrefs.GetInt(playerPrefsKey, -1);
        protected set => FileBasedPrefs.SetInt(playerPrefsKey, value);
    }
    //this property is used in this class and all its children
    protected abstract string playerPrefsKey { get; }
    public abstract int upgradeStateCount { get; }
    public abstract int UnlockLevel { get; set; }
    public abstract int UnlockSublevel { get; set; }
    
}
