using Upgrades;
using UnityEngine;

/// <summary>
/// One upgrade tier of a side dish ingredient: its sprites, the price it adds to a dish, and what
/// buying the tier costs.
/// </summary>
[System.Serializable]
public class SideDishIngredient
{
    public enum SpriteType
    {
        ingredient,
        container
    }

    [SerializeField] private Sprite ingredientSprite;
    [SerializeField, Tooltip("The ingredient as drawn in a customer's order")] private Sprite ingredientDisplaySprite;
    [SerializeField] private Sprite containerSprite;
    [SerializeField] private Sprite upgradeSprite;
    [SerializeField] private int ingredientPrice;
    [SerializeField] private int upgradePrice;

    public Sprite UpgradeSprite => upgradeSprite;
    public int IngredientPrice => ingredientPrice;

    public Sprite GetSprite(SpriteType type, bool isForDisplay = false)
    {
        if (type == SpriteType.container)
        {
            return containerSprite;
        }
        return isForDisplay ? ingredientDisplaySprite : ingredientSprite;
    }

    /// <summary>
    /// Buying next costs next's upgrade price and raises the ingredient's price.
    /// </summary>
    public static UpgradeInfo GetUpgradeInfo(SideDishIngredient current, SideDishIngredient next)
    {
        return new UpgradeInfo(next.upgradePrice);
    }
}
