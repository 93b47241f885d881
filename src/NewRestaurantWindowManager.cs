/*
 * Keeps the sprite for the new-restaurant window and raises the event that opens it. GetRewards
 * grants a fixed reward: 10 gems, 15 minutes of unlimited energy and one add-time booster.
 */
using UnityEngine;


[CreateAssetMenu(menuName = "MainMenu/NewRestaurantWindowManager")]
public class NewRestaurantWindowManager : ScriptableObject
{
    public struct Reward
    {
        public const int gemsCount = 10;
        public const int unlimitedEnergyMinutes = 15;
        public const int addTimeBoosterCount = 1;
    }
    [SerializeField]
    private Currency gem;
    [SerializeField]
    private Energy energy;
    [SerializeField]
    private Booster addTimeBooster;

    [SerializeField]
    private GameEvent OpenNewRestaurantWindowEvent;
    public Sprite RestaurantSprite { get; private set; }

    public void OpenNewRestaurantWindow(Sprite sprite)
    {
        // Set before raising the event, so the window's listeners read the new sprite.
        RestaurantSprite = sprite;
        OpenNewRestaurantWindowEvent.Raise();
    }

    public void GetRewards()
    {
        gem.Add(Reward.gemsCount, true);
        energy.StartUnlimitedEnergy(Reward.unlimitedEnergyMinutes);
        addTimeBooster.Add(Reward.addTimeBoosterCount, true);
    }
}
