using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Remote daily bonus: one bonus per streak day and the reminder hour.
/// </summary>
[CreateAssetMenu(menuName = "Remotes/DailyBonus")]
public class DailyBonus_Remote : RemoteConfigData<DailyBonus_RemoteData>
{
    public List<DailyBonus_Info> Bonuses => data.bonuses;

    public int NotifHour => data.notifHour;
}
