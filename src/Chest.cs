/*
 * Computes the chest's gem reward from remote settings and adds it to the gem currency.
 */
using UnityEngine;
using TMPro;

[CreateAssetMenu(menuName = "MainMenu/Chest")]
public class Chest : ScriptableObject
{
    [SerializeField] Chest_Remote chest_Remote;
    [SerializeField] Currency gem;

    public int GetRewardCount()
    {
        int rewardCount = chest_Remote.MinReward;

        // The product is truncated, then capped: min 10, 0.5 per level and LevelIndex 7 give 10 +
        // 3 = 13.
        rewardCount += (int)(PlayerInfo.LevelIndex * chest_Remote.RewardPerLevel);

        if (rewardCount > chest_Remote.MaxReward)
        {
            rewardCount = chest_Remote.MaxReward;
        }

        return rewardCount;
    }

    public void AddReward()
    {
        gem.Add(GetRewardCount(), true);
    }
}
