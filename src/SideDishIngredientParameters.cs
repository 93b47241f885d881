/*
 * Ingredient parameters for side dishes, with a base tier and a list of upgrade tiers. The current
 * tier, picked by upgradeState (-1 for base), supplies the ingredient sprite, container sprite,
 * price and upgrade sprite. Side dishes have no baked, baked-in-place or burned sprites, so those
 * return null. TrueUpgradeState returns upgradeState unchanged.
 */
using NaughtyAttributes;
using System.Collections.Generic;
using UnityEngine;
using Upgrades;

[CreateAssetMenu(fileName = "New Side Dish Ingredient Parameters", menuName = "Gameplay/Objects/Ingredients/SideDishIngredientParameter", order = 51)]
public class SideDishIngredientParameters : IngredientParameters
{
    [SerializeField] private SideDishIngredient baseSideUpgrade;
    [ShowIf("canBeUpgraded")] public List<SideDishIngredient> sideUpgrades;

    protected override int TrueUpgradeState()
    {
        return upgradeState;
    }
    public override Sprite NotBakedSprite(bool isForDisplay = false)
    {
        // isForDisplay is passed through to the tier's ingredient-sprite lookup.
        return canBeUpgraded && TrueUpgradeState() >= 0 ? sideUpgrades[TrueUpgradeState()].GetSprite(SideDishIngredient.SpriteType.ingredient, isForDisplay) : baseSideUpgrade.GetSprite(SideDishIngredient.SpriteType.ingredient, isForDisplay);
    }
    public override Sprite BakedSpriteInBakePlace(bool isForDisplay = false)
    {
        return null;
    }
    public override Sprite BakedSprite(bool isForDisplay = false)
    {
        return null;
    }
    public override Sprite BurnedSprite(bool isForDisplay = false)
    {
        return null;
    }
    public override Sprite CurrentUpgradeSprite()
    {
        if (canBeUpgraded)
        {
            if (upgradeState < 0)
                return baseSideUpgrade.UpgradeSprite;
            else
                return sideUpgrades[TrueUpgradeState()].UpgradeSprite;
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
            SideDishIngredient currentSideDish = TrueUpgradeState() < 0 ? baseSideUpgrade : sideUpgrades[TrueUpgradeState()];
            // HasUpgradesLeft ensures index state+1 is inside sideUpgrades, starting from 0 when
            // at the base tier.
            SideDishIngredient nextSideDish = sideUpgrades[TrueUpgradeState() + 1];
            return SideDishIngredient.GetUpgradeInfo(currentSideDish, nextSideDish);
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Without upgrades the base price is used whatever the saved state.
    /// </summary>
    public override int Price => canBeUpgraded && TrueUpgradeState() >= 0 ? sideUpgrades[TrueUpgradeState()].IngredientPrice : baseSideUpgrade.IngredientPrice;
    /// <summary>
    /// The dispenser reads this in Start for its container image.
    /// </summary>
    public Sprite ContainerSprite => canBeUpgraded && TrueUpgradeState() >= 0 ? sideUpgrades[TrueUpgradeState()].GetSprite(SideDishIngredient.SpriteType.container) : baseSideUpgrade.GetSprite(SideDishIngredient.SpriteType.container);
    /// <summary>
    /// Example: two side upgrades leave upgrades at states -1 and 0, and none at state 1.
    /// </summary>
    public override bool HasUpgradesLeft => canBeUpgraded && TrueUpgradeState() < sideUpgrades.Count - 1;

    public override int upgradeStateCount => 1 + (canBeUpgraded ? sideUpgrades.Count : 0);
    public override void ApplyUpgrade()
    {
        if (HasUpgradesLeft)
            upgradeState++;
    }
}
