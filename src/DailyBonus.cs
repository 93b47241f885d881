/// <summary>
/// Daily bonus whose item buttons claim with multiplier 1. After the payout it marks the day
/// claimed, advances the streak, raises the claim event and hides itself.
/// </summary>
public class DailyBonus : DailyBonusBase
{
    protected override void OnEnable()
    {
        base.OnEnable();

        // The assignment replaces any earlier handler, so item clicks reach the DailyBonus enabled
        // last.
        DailyBonusItem.OnRewardClaimed = ClaimReward;
    }

    private void ClaimReward()
    {
        ClaimReward(1);
    }

    protected override void SetInfo()
    {
        dailyBonusInfo.HasClaimed = true;
        dailyBonusInfo.Streak++;

        OnDailyBonusClaimed.Raise();
        gameObject.SetActive(false);
    }
}
