using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gem pack list that turns off vertical scrolling when there are six packs or fewer.
/// </summary>
public class ShopGemPackManager : ShopGemPackManagerBase
{
    [SerializeField] private ScrollRect scrollRect;

    protected override void Start()
    {
        base.Start();
        // Must come after base.Start, because shopGemPacks is set there.
        if (shopGemPacks.Count <= 6)
        {
            scrollRect.vertical = false;
        }
    }
}
