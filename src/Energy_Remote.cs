using UnityEngine;

/// <summary>
/// Remote energy settings: minutes per recovered unit, the gem refill cost and the missing units
/// from which a reminder is scheduled.
/// </summary>
[CreateAssetMenu(menuName = "Remotes/Energy")]
public class Energy_Remote : RemoteConfigData<Energy_RemoteData>
{
    public int RecoveringTime => data.recoveringTime;
    public int RefillCost => data.refillCost;
    public int NotifLimit => data.notifLimit;
}
