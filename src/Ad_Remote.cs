using UnityEngine;

/// <summary>
/// Remote limits and amounts for rewarded video ads; values pass through from the loaded data.
/// </summary>
[CreateAssetMenu(menuName = "Remotes/Ad")]
public class Ad_Remote : RemoteConfigData<Ad_RemoteData>
{
    /// <summary>
    /// Level number (one-based) from which ads are offered.
    /// </summary>
    public int StartLevel => data.startLevel;

    public int Spacing => data.spacing;

    public int FreeGems => data.freeGems;
    public int GemAdLimit => data.gemAdLimit;

    public int FreeCoins => data.freeCoins;
    public int CoinAdLimit => data.coinAdLimit;

    public int EnergyAdLimit => data.energyAdLimit;

    public int DailyTaskAdLimit => data.dailyTaskAdLimit;

    public int DailyBonusMultiplier => data.dailyBonusMultiplier;

    public int ReviveAdLimit_AC => data.reviveAdLimit_AC;
    public int ReviveAdLimit_AT => data.reviveAdLimit_AT;
    public int ReviveAdLimit_SC => data.reviveAdLimit_SC;
}
