using System;
using System.Collections.Generic;

/// <summary>
/// Remote booster payload; the type is sent as the CurrencyType number.
/// </summary>
[Serializable]
public class Boosters_RemoteData
{
    public List<Booster_RemoteInfo> boosters;
}

[Serializable]
public class Booster_RemoteInfo
{
    public CurrencyType type;
    public int purchaseCost;
}
