using System;
using System.Collections.Generic;

/// <summary>
/// Remote gift payload: gifts meant for single players, each with its shop item.
/// </summary>
[Serializable]
public class Gift_RemoteData
{
    public List<GiftRemoteClass> gifts;
}
