using Upgrades;
using UnityEngine;

/// <summary>
/// One upgrade tier of a dispenser: how many dispensers (or serve spots) are unlocked, how long a
/// preparation takes, its sprites, and what buying the tier costs.
/// </summary>
[System.Serializable]
public class IngredientDispenser
{
    [SerializeField] private int unlockedCount;
    [SerializeField] private float cooldownTime;
    [SerializeField] private Sprite dispenserSprite;
    [SerializeField] private Sprite upgradeSprite;
    [SerializeField] private int upgradePrice;

    public int UnlockedCount => unlockedCount;
    public float CooldownTime => cooldownTime;
    public Sprite DispenserSprite => dispenserSprite;
    public Sprite UpgradeSprite => upgradeSprite;

    /// <summary>
    /// Buying next costs next's upgrade price; it changes the count and the preparation time.
    /// </summary>
    public static UpgradeInfo GetUpgradeInfo(IngredientDispenser current, IngredientDispenser next)
    {
        return new UpgradeInfo(next.upgradePrice);
    }
}
