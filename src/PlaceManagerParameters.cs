using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settings shared by place managers: the main ingredient the station belongs to (its lock state
/// and saved upgrades follow it), how many places are unlocked, the dish prefab its places build,
/// and the upgrade tiers, which are place manager prefabs.
/// </summary>
public abstract class PlaceManagerParameters : Upgradable
{
    [SerializeField] protected IngredientParameters mainIngredient;
    [SerializeField] private int unlockedCount;
    [SerializeField, Tooltip("Enable this if the places of this manager hand their dish on as a whole, instead of ingredient by ingredient")] private bool prefabMode;
    [SerializeField] private GameObject dishPrefab;
    [SerializeField] private AudioEvent clickAudio;
    [SerializeField] private GameEvent successfulClickEvent;
    [SerializeField] protected bool canBeUpgraded;

    public IngredientParameters MainIngredient => mainIngredient;
    public int UnlockedCount => unlockedCount;
    public bool PrefabMode => prefabMode;
    public GameObject DishPrefab => dishPrefab;
    public AudioEvent ClickAudio => clickAudio;
    public GameEvent SuccessfulClickEvent => successfulClickEvent;

    public abstract BasePlaceManager BaseUpgrade();
    public abstract List<BasePlaceManager> MyUpgrades();

    /// <summary>
    /// The image of the current tier's prefab, or null when upgrading is off.
    /// </summary>
    public override Sprite CurrentUpgradeSprite()
    {
        if (!canBeUpgraded)
        {
            return null;
        }

        BasePlaceManager current = upgradeState < 0 ? BaseUpgrade() : MyUpgrades()[upgradeState];
        Image image = current.GetComponent<Image>();
        return image != null ? image.sprite : null;
    }

    /// <summary>
    /// With 3 upgrades, states run -1 to 2, and upgrades stop once the state reaches 2.
    /// </summary>
    public override bool HasUpgradesLeft => canBeUpgraded && upgradeState < MyUpgrades().Count - 1;
    public override bool IsLocked => mainIngredient.IsLocked;
    public override bool IsRecentlyUnlocked
    {
        get => mainIngredient.IsRecentlyUnlocked;
        set => mainIngredient.IsRecentlyUnlocked = value;
    }
    public override int upgradeStateCount => 1 + (canBeUpgraded ? MyUpgrades().Count : 0);

    /// <summary>
    /// The station unlocks with its main ingredient; the setters ignore assigned values.
    /// </summary>
    public override int UnlockLevel
    {
        get => mainIngredient.UnlockLevel;
        set { }
    }
    public override int UnlockSublevel
    {
        get => mainIngredient.UnlockSublevel;
        set { }
    }

    /// <summary>
    /// Does nothing at the last upgrade.
    /// </summary>
    public override void ApplyUpgrade()
    {
        if (HasUpgradesLeft)
            upgradeState++;
    }
}
