/*
 * Refills the window each time it is enabled from the values RestaurantWindowManager holds,
 * showing the level index over the required count.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RestaurantWindow : MonoBehaviour
{
    [SerializeField] private Image restaurantImage;
    [SerializeField] private TextMeshProUGUI keyCardsCountText;
    [SerializeField] private RestaurantWindowManager restaurantWindowManager;

    private void OnEnable()
    {
        keyCardsCountText.text = PlayerInfo.LevelIndex + "/" + restaurantWindowManager.RequiredKeyCards;
        restaurantImage.sprite = restaurantWindowManager.RestaurantSprite;
    }
}
