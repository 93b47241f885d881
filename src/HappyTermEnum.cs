/// <summary>
/// Terms that HappyAnalyticEvents.HappyTermString adds to an event's extra info: GR is the last
/// game result, RD the retention day.
/// </summary>
public enum HappyTermEnum
{
    GR,
    RD
}
