/// <summary>
/// Serializable payload holding only the rate level array.
/// </summary>
[System.Serializable]
public class RateUs_RemoteData
{
    public int[] rateLevels;
}
