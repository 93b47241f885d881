/*
 * Parameter asset for a side-dish dispenser manager. It holds the ingredient to dispense, the
 * single- or multi-device layout, the self-serve flag, the three preparation sounds and upgrade
 * tiers for the dispenser. upgradeState, stored in file-based prefs under a key built from the
 * ingredient's name, selects the tier: -1 means the base tier and 0..n-1 index the upgrades list.
 * Lock and recently-unlocked state are read from and written to the ingredient asset.
 */
using UnityEngine;
using Upgrades;

[CreateAssetMenu(fileName = "New SideDishDispenserManagerParameters", menuName = "Gameplay/Objects/Dispensers/SideDishDispenserManagerParameters", order = 51)]
public class SideDishDispenserManagerParameters : DispenserParameters
{
    [SerializeField] private SideDishIngredientParameters ingredientToInstantiate;
    [SerializeField, Tooltip("Set this to multi if this dispenserManager is going to be working with more than one dispenser")] private AppearanceType myAppearanceType;
    [SerializeField, Tooltip("Enable this is the completed dish is displayed at the same position as the dispenser")] private bool servePlaceIsSelf = false;
    [SerializeField] private AudioEvent beginPreparationAudio;
    [SerializeField] private AudioClip preparationAudio;
    [SerializeField] private AudioEvent endPreparationAudio;

    /// <summary>
    /// The key includes ingredientName, so renaming the ingredient reads a different saved state.
    /// </summary>
    protected override string playerPrefsKey => "UpgradeState_" + ingredientToInstantiate.ingredientName + "SideDishDispenserManager";
    public override IngredientParameters BaseIngredientToInstantiate => ingredientToInstantiate;
    public SideDishIngredientParameters IngredientToInstantiate => ingredientToInstantiate;
    public AppearanceType MyAppearanceType => myAppearanceType;
    public AudioEvent BeginPreparationAudio => beginPreparationAudio;
    public AudioClip PreparationAudio => preparationAudio;
    public AudioEvent EndPreparationAudio => endPreparationAudio;
    public bool ServePlaceIsSelf { get => servePlaceIsSelf; set => servePlaceIsSelf = value; }
    /// <summary>
    /// Example: with upgrades enabled and state 1 this returns upgrades[1].DispenserSprite; at
    /// state -1, the default when nothing is saved, it returns the base tier's sprite.
    /// </summary>
    public Sprite DispenserSprite => canBeUpgraded && upgradeState >= 0 ? upgrades[upgradeState].DispenserSprite : baseUpgrade.DispenserSprite;

    public enum AppearanceType { singleDevice, multiDevice }

    public override Sprite CurrentUpgradeSprite()
    {
        if (canBeUpgraded)
        {
            if (upgradeState < 0)
                return baseUpgrade.UpgradeSprite;
            else
                return upgrades[upgradeState].UpgradeSprite;
        }
        else
        {
            return null;
        }
    }
    public override UpgradeInfo NextUpgradeInfo()
    {
        if (HasUpgradesLeft)
        {
            // At state -1 the base tier is compared with upgrades[0]; at state k upgrades[k] is
            // compared with upgrades[k+1], which HasUpgradesLeft guarantees exists.
            IngredientDispenser currentDispenser = upgradeState < 0 ? baseUpgrade : upgrades[upgradeState];
            IngredientDispenser nextDispenser = upgrades[upgradeState + 1];
            return IngredientDispenser.GetUpgradeInfo(currentDispenser, nextDispenser);
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// Example: with three upgrades, states -1, 0 and 1 have upgrades left and state 2 does not.
    /// </summary>
    public override bool HasUpgradesLeft => canBeUpgraded && upgradeState < upgrades.Count - 1;
    public override bool IsLocked => ingredientToInstantiate.IsLocked;
    public override bool IsRecentlyUnlocked { 
        get => ingredientToInstantiate.IsRecentlyUnlocked;
        set => ingredientToInstantiate.IsRecentlyUnlocked = value;
    }

    /// <summary>
    /// The count includes the base tier: three upgrades give 4, and a non-upgradable asset gives 1.
    /// </summary>
    public override int upgradeStateCount => 1 + (canBeUpgraded ? upgrades.Count : 0);
    public override void ApplyUpgrade()
    {
        // Incrementing goes through the upgradeState setter, so the new tier is written to prefs;
        // at the last tier nothing changes.
        if (HasUpgradesLeft)
            upgradeState++;
    }
}
