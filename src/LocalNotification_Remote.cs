/*
 * Remote notification settings read with Newtonsoft.Json, each field bound to its same-named key;
 * a payload without "notifs" keeps the empty list.
 */
using System.Collections.Generic;

[System.Serializable]
public class LocalNotification_Remote
{
    [Newtonsoft.Json.JsonProperty("startClock")]
    public int startClock;

    [Newtonsoft.Json.JsonProperty("minuteRange")]
    public int minuteRange;

    [Newtonsoft.Json.JsonProperty("startDiff_tillClock")]
    public int startDiff_tillClock;


    [Newtonsoft.Json.JsonProperty("notifs")]
    public List<LocalNotifClass> notifs = new List<LocalNotifClass>();
}
