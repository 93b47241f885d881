using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One ingredient's image inside a dish: shown while the dish holds the ingredient, with the
/// ingredient's sprite for the dish's bake mode, in order (display) or kitchen look.
/// </summary>
public class IngredientDisplay : MonoBehaviour
{
    [SerializeField] private IngredientParameters ingredient;
    [SerializeField, Tooltip("Enable this on dishes that sit in a bake place, to use the ingredient's baked sprite for bake places")] private bool isInBakePlace;

    private bool isForDisplay;
    private Image myImage;

    private Image MyImage
    {
        get
        {
            if (myImage == null)
            {
                myImage = GetComponent<Image>();
            }
            return myImage;
        }
    }

    public void SetMode(bool isForDisplay)
    {
        this.isForDisplay = isForDisplay;
    }

    /// <summary>
    /// An ingredient with no sprite for the bake mode, such as a side dish, which is never baked,
    /// keeps its unbaked sprite.
    /// </summary>
    public void CheckAppearance(List<IngredientParameters> ingredients, Dish.BakeMode bakeMode)
    {
        if (!ingredients.Contains(ingredient))
        {
            MyImage.enabled = false;
            return;
        }

        Sprite sprite = null;
        switch (bakeMode)
        {
            case Dish.BakeMode.baked:
                sprite = isInBakePlace ? ingredient.BakedSpriteInBakePlace(isForDisplay) : ingredient.BakedSprite(isForDisplay);
                break;
            case Dish.BakeMode.burned:
                sprite = ingredient.BurnedSprite(isForDisplay);
                break;
        }
        if (sprite == null)
        {
            sprite = ingredient.NotBakedSprite(isForDisplay);
        }

        MyImage.sprite = sprite;
        MyImage.enabled = true;
    }
}
