using System;
using System.Collections.Generic;

[Serializable]
public class DailyBonus_RemoteData
{
    public List<DailyBonus_Info> bonuses;
    public int notifHour;
}

/// <summary>
/// One day's bonus; spriteIndex picks the gem or coin picture.
/// </summary>
[Serializable]
public class DailyBonus_Info
{
    public CurrencyType type;
    public int amount;
    public int spriteIndex;
}
