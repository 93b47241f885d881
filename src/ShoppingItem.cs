using System;
using System.Collections.Generic;

/// <summary>
/// One item of the shop's remote catalogue: the store's product id, what it gives, its texts and,
/// for timed offers, when it starts and how many hours it runs.
/// </summary>
[Serializable]
public class ShoppingItem
{
    public string itemId;
    public string uniqueId;
    public string type;
    public string price;
    public List<PurchaseClass> purchases;
    public List<TextClass> texts;
    public int spriteIndex;
    public DateTime startDate;
    public float duration;

    /// <summary>
    /// The store's own price text, when the store has given one; set by the shopping engine.
    /// </summary>
    [NonSerialized]
    internal string storePrice;

    /// <summary>
    /// The store's price when known, else the catalogue's.
    /// </summary>
    public string priceString()
    {
        return string.IsNullOrEmpty(storePrice) ? price : storePrice;
    }

    /// <summary>
    /// The key of the first text with this tag; null when there is none.
    /// </summary>
    public string FindText(string tag)
    {
        return texts.Find(x => x.tag == tag)?.key;
    }
}
