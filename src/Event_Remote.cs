/*
 * Exposes the remotely fetched event switch and its notice, start and end levels read-only.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Remotes/Event")]
public class Event_Remote : RemoteConfigData<Event_RemoteData>
{
    public bool IsEnabled => data.isEnabled;

    public int NoticeLevel => data.noticeLevel;
    public int StartLevel => data.startLevel;
    public int EndLevel => data.endLevel;
}
