using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every ingredient: its name, lock state, upgrade tiers, sprites for each bake mode,
/// price, and the condition a place must meet to receive it from its dispenser. An ingredient is
/// locked until a level that uses it unlocks it.
/// </summary>
public abstract class IngredientParameters : Upgradable
{
    /// <summary>
    /// Which places may receive the ingredient. With mustBeEmpty only an empty place qualifies;
    /// otherwise every listed ingredient must be present (mustExist) or absent in the place.
    /// </summary>
    [System.Serializable]
    public class MoveCondition
    {
        [System.Serializable]
        public class IngredientCondition
        {
            public IngredientParameters ingredient;
            public bool mustExist;
        }

        public bool mustBeEmpty;
        public List<IngredientCondition> ingredientsToCheck = new List<IngredientCondition>();
    }

    public string ingredientName;
    [SerializeField] protected bool canBeUpgraded;
    [SerializeField] private int unlockLevel;
    [SerializeField] private int unlockSublevel;
    [SerializeField] private MoveCondition moveFromDispenserCondition;

    public MoveCondition MoveFromDispenserCondition => moveFromDispenserCondition;

    protected override string playerPrefsKey => "UpgradeState_" + ingredientName;

    public override bool IsLocked => FileBasedPrefs.GetBool("IsLocked_" + ingredientName, true);

    /// <summary>
    /// Shown as new in the Upgrade scene until it is seen there.
    /// </summary>
    public override bool IsRecentlyUnlocked
    {
        get => FileBasedPrefs.GetBool("IsRecentlyUnlocked_" + ingredientName, false);
        set => FileBasedPrefs.SetBool("IsRecentlyUnlocked_" + ingredientName, value);
    }

    /// <summary>
    /// Makes its dispenser play the unlock animation once in the kitchen.
    /// </summary>
    public bool IsRecentlyUnlocked_Gameplay
    {
        get => FileBasedPrefs.GetBool("IsRecentlyUnlocked_Gameplay_" + ingredientName, false);
        set => FileBasedPrefs.SetBool("IsRecentlyUnlocked_Gameplay_" + ingredientName, value);
    }

    public override int UnlockLevel { get => unlockLevel; set => unlockLevel = value; }
    public override int UnlockSublevel { get => unlockSublevel; set => unlockSublevel = value; }

    /// <summary>
    /// The tier in use, -1 for the base tier.
    /// </summary>
    protected abstract int TrueUpgradeState();
    public abstract Sprite NotBakedSprite(bool isForDisplay = false);
    public abstract Sprite BakedSpriteInBakePlace(bool isForDisplay = false);
    public abstract Sprite BakedSprite(bool isForDisplay = false);
    public abstract Sprite BurnedSprite(bool isForDisplay = false);
    /// <summary>
    /// What the ingredient adds to the price of a dish.
    /// </summary>
    public abstract int Price { get; }

    /// <summary>
    /// Returns true only when the ingredient was locked, and marks it as recently unlocked for the
    /// Upgrade scene and for its dispenser.
    /// </summary>
    public bool Unlock()
    {
        if (!IsLocked)
        {
            return false;
        }

        FileBasedPrefs.SetBool("IsLocked_" + ingredientName, false);
        IsRecentlyUnlocked = true;
        IsRecentlyUnlocked_Gameplay = true;
        return true;
    }

    /// <summary>
    /// Called for each ingredient of a dish when the dish is served.
    /// </summary>
    public virtual void OnServe()
    {
    }
}
