/*
 * Currency prize: each watch adds RewardCount to the currency and restarts the spacing count, so
 * the next offer waits for further Init calls.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MainMenu/AdReward/Main")]
public class AdReward_Main : AdReward
{
    [SerializeField] Currency currency;

    public override void AddReward()
    {
        base.AddReward();
        
        currency.Add(RewardCount, false);

        spaceCount = 0;
    }

    public override void AddRewardUI()
    {
        currency.Raise();
    }
}
