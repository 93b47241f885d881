using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// New-restaurant popup; shows the restaurant's picture from the manager each time it opens.
/// </summary>
public class NewRestaurantWindow : MonoBehaviour
{
    [SerializeField] private Image restaurantImage;
    [SerializeField] private NewRestaurantWindowManager newRestaurantWindowManager;

    private void OnEnable()
    {
        restaurantImage.sprite = newRestaurantWindowManager.RestaurantSprite;
    }
}
