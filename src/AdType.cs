/// <summary>
/// The currency an ad reward gives; its name also keys the reward's daily watch count.
/// </summary>
public enum AdType
{
    Coin,
    Gem
}
