/// <summary>
/// Every kind of currency the player holds: money, energy and the boosters, which are counted
/// like currencies. Sprite arrays in CurrencySpriteProvider are indexed by this order.
/// </summary>
public enum CurrencyType
{
    Coin,
    Gem,
    Energy,
    Cupcake,
    Pudding,
    AddTime,
    AddCustomers,
    SecondChance,
    DoubleProfit,
    InstantCook,
    NoBurn,
    Waiter,
    Character
}
