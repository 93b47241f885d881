using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dishes of one kitchen. Orders name dishes by their index in this list; everywhere else a
/// dish is known by its id, which Dish.GetID builds from its ingredients, so a dish made in a place
/// matches the ordered one when it holds the same ingredients.
/// </summary>
[CreateAssetMenu(fileName = "New Kitchen Database", menuName = "Gameplay/KitchenDatabase", order = 51)]
public class KitchenDatabase : ScriptableObject
{
    [System.Serializable]
    public class DishData
    {
        [SerializeField] private MainDish prefab;
        [SerializeField] private List<IngredientParameters> ingredients;

        public MainDish Prefab => prefab;
        public List<IngredientParameters> Ingredients => ingredients;
    }

    [SerializeField] private List<DishData> dishes;

    public string GetIdFromIndex(int index)
    {
        return Dish.GetID(dishes[index].Ingredients);
    }

    /// <summary>
    /// Returns the database's own list; callers copy it before changing it. An unknown id gives an
    /// empty list.
    /// </summary>
    public List<IngredientParameters> GetListOfIngredients(string id)
    {
        DishData dish = Find(id);
        return dish != null ? dish.Ingredients : new List<IngredientParameters>();
    }

    /// <summary>
    /// Null for an unknown id.
    /// </summary>
    public MainDish GetPrefab(string id)
    {
        DishData dish = Find(id);
        return dish != null ? dish.Prefab : null;
    }

    /// <summary>
    /// The sum of the ingredients' current prices, so an ingredient upgrade raises the price of
    /// every dish that uses it.
    /// </summary>
    public int GetPrice(string id)
    {
        int price = 0;
        List<IngredientParameters> ingredients = GetListOfIngredients(id);
        for (int i = 0; i < ingredients.Count; i++)
        {
            price += ingredients[i].Price;
        }
        return price;
    }

    private DishData Find(string id)
    {
        return dishes.Find(x => Dish.GetID(x.Ingredients) == id);
    }
}
