/*
 * Stores the number of required key cards and the restaurant sprite, then raises the event that
 * opens the restaurant window, whose listeners read these properties.
 */
using UnityEngine;


[CreateAssetMenu(menuName = "MainMenu/RestaurantWindowManager")]
public class RestaurantWindowManager : ScriptableObject
{
    [SerializeField]
    private GameEvent OpenRestaurantWindowEvent;
    public int RequiredKeyCards { get; private set; }
    public Sprite RestaurantSprite { get; private set; }

    public void OpenRestaurantWindow(int requiredKeyCards, Sprite sprite)
    {
        RequiredKeyCards = requiredKeyCards;
        RestaurantSprite = sprite;
        OpenRestaurantWindowEvent.Raise();
    }
}
