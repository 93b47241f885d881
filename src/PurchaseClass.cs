using System;

/// <summary>
/// One thing a purchase or reward gives: an amount of a currency, or for a character the customer
/// named in info.
/// </summary>
[Serializable]
public class PurchaseClass
{
    public CurrencyType type;
    public int amount;
    public string info;
}
