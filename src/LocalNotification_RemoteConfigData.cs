/*
 * Exposes the remote notification settings and collects callbacks that produce optional
 * notifications.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "RemoteConfig/LocalNotification")]
public class LocalNotification_RemoteConfigData : RemoteConfigData<LocalNotification_Remote>
{
    [HideInInspector] public List<NotifAction> notifActions = new List<NotifAction>();

    public string categoryName = "Messages/";


    public int startClock => data.startClock;

    public int minuteRange => data.minuteRange;

    public int startDiff_tillClock => data.startDiff_tillClock;

    public List<LocalNotifClass> notifs => data.notifs;

    public List<NotifInfoClass> optionalNotifs;

    public delegate void NotifAction(out NotifInfoClass info);

    public void OptionalNotif_Add(NotifAction notifAction)
    {
        // Find returns null when no equal delegate is stored, so a delegate for the same method
        // and target is kept only once.
        if (notifActions.Find(x => x == notifAction) == null)
        {
            notifActions.Add(notifAction);
        }
    }
}
