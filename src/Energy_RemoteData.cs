/*
 * Energy payload that Energy_Remote exposes unchanged, one property for each field.
 */
using System;

[Serializable]
public class Energy_RemoteData
{
    public int recoveringTime;
    public int refillCost;
    public int notifLimit;
}
