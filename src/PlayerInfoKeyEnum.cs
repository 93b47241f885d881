/// <summary>
/// Terms that PlayerInfo.HappyTermString adds to an event's extra info.
/// </summary>
public enum PlayerInfoKeyEnum
{
    LTC,
    lifetimeCoin
}
