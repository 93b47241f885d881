/*
 * A dish that keeps a list of ingredient displays in step with its state. After any ingredient,
 * display-mode, bake-mode or reset change, the base dish handles it first, then every display
 * rechecks its appearance against the current ingredients and bake mode.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The base of main dishes that controls how their ingredients' displays would appear
/// </summary>
public class MainDish : Dish
{
    [SerializeField] List<IngredientDisplay> ingredientDisplays;

    /// <summary>
    /// Each display is checked against the whole ingredient list, not just the new ingredient.
    /// </summary>
    public override void AddIngredient(IngredientParameters ingredient)
    {
        base.AddIngredient(ingredient);
        for (int i = 0; i < ingredientDisplays.Count; i++)
        {
            ingredientDisplays[i].CheckAppearance(ingredients, MyBakeMode);
        }
    }

    public override void SetDisplayMode(bool isForDisplay)
    {
        // Every display's mode is switched before the appearance update runs.
        base.SetDisplayMode(isForDisplay);
        for (int i = 0; i < ingredientDisplays.Count; i++)
        {
            ingredientDisplays[i].SetMode(isForDisplay);
        }
        UpdateIngredientDisplays();
    }

    public override void SetBakedMode(BakeMode bakeMode)
    {
        base.SetBakedMode(bakeMode);
        UpdateIngredientDisplays();
    }

    public override void Reset()
    {
        base.Reset();
        UpdateIngredientDisplays();
    }

    public void UpdateIngredientDisplays()
    {
        for (int i = 0; i < ingredientDisplays.Count; i++)
        {
            ingredientDisplays[i].CheckAppearance(ingredients, MyBakeMode);
        }
    }
}
