/// <summary>
/// The last level the player entered, one-based, kept across scene loads. The level index is
/// negative for a level of an event kitchen.
/// </summary>
public static class LastPlayedLevel
{
    public static int LevelIndex { get; set; }
    public static int SubLevelIndex { get; set; }
}
