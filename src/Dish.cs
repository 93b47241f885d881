using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the dishes that places build and customers order: the ingredients it holds, its bake
/// mode, and whether it is drawn in a customer's order (display mode) or in the kitchen. Dishes
/// are pooled; one that goes back to its pool is emptied first.
/// </summary>
public abstract class Dish : PooledMonobehaviour
{
    public enum BakeMode
    {
        notBaked,
        baked,
        burned
    }

    [SerializeField] private GameObject container;

    public List<IngredientParameters> ingredients = new List<IngredientParameters>();

    private BakeMode myBakeMode;
    protected bool isForDisplay;

    public BakeMode MyBakeMode => myBakeMode;

    /// <summary>
    /// A dish's id is made from the names of its ingredients, sorted, so the order in which they
    /// were added does not matter.
    /// </summary>
    public static string GetID(List<IngredientParameters> ingredients)
    {
        List<string> names = ingredients.ConvertAll(x => x.ingredientName);
        names.Sort(System.StringComparer.Ordinal);
        return string.Join("+", names);
    }

    public string GetID()
    {
        return GetID(ingredients);
    }

    public virtual void AddIngredient(IngredientParameters ingredient)
    {
        ingredients.Add(ingredient);
    }

    public bool ContainsIngredient(IngredientParameters ingredient)
    {
        return ingredients.Contains(ingredient);
    }

    public bool IsEmpty()
    {
        return ingredients.Count == 0;
    }

    /// <summary>
    /// Empties the dish; the bake mode stays as it is.
    /// </summary>
    public virtual void Reset()
    {
        ingredients.Clear();
    }

    public virtual void SetDisplayMode(bool isForDisplay)
    {
        this.isForDisplay = isForDisplay;
    }

    /// <summary>
    /// Shows or hides the plate or box the dish sits in.
    /// </summary>
    public void SetContainerVisibility(bool isVisible)
    {
        container.SetActive(isVisible);
    }

    public virtual void SetBakedMode(BakeMode bakeMode)
    {
        myBakeMode = bakeMode;
    }

    public override void OnDisable()
    {
        // Emptied before it goes back to the pool, so the next Get hands out an empty dish.
        Reset();
        base.OnDisable();
    }
}
