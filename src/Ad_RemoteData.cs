using System;

/// <summary>
/// Remote ad payload, filled by field name; absent keys keep the asset's values.
/// </summary>
[Serializable]
public class Ad_RemoteData
{
    public int startLevel;
    public int spacing;
    public int freeGems;
    public int gemAdLimit;
    public int freeCoins;
    public int coinAdLimit;
    public int energyAdLimit;
    public int dailyTaskAdLimit;
    public int dailyBonusMultiplier;
    public int reviveAdLimit_AC;
    public int reviveAdLimit_AT;
    public int reviveAdLimit_SC;
}
