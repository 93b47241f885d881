/// <summary>
/// Plain serializable payload with the event's enabled flag and three level numbers.
/// </summary>
[System.Serializable]
public class Event_RemoteData
{
    public bool isEnabled;
    public int noticeLevel;
    public int startLevel;
    public int endLevel;
}
