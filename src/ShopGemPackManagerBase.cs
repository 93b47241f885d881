/*
 * On start, creates one gem pack view for each shop item of type "gem", using a gem sprite chosen
 * by the item's spriteIndex and alternating guid sprites.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopGemPackManagerBase : MonoBehaviour
{
    [SerializeField] protected ShopGemPack shopGemPackPrefab;
    [SerializeField] protected CurrencySpriteProvider currencySpriteProvider;
    [SerializeField] private Sprite[] guidSprites;

    [System.NonSerialized]
    protected List<ShoppingItem> shopGemPacks;

    protected virtual void Start()
    {
        Sprite guidSprite = guidSprites[0];
        shopGemPacks = MonetizationTools.Shopping.itemsByType("gem");
        for (int i = 0; i < shopGemPacks.Count; i++)
        {
            // Even positions use guidSprites[0] and odd positions use guidSprites[1], so at least
            // two sprites are needed.
            guidSprite = i % 2 == 0 ? guidSprites[0] : guidSprites[1];
            Instantiate(shopGemPackPrefab, transform).UpdateUI(shopGemPacks[i], GetGemSprite(shopGemPacks[i].spriteIndex), guidSprite);
        }
    }

    public Sprite GetGemSprite(int spriteIndex)
    {
        return currencySpriteProvider.GetGemCurrencySprite(spriteIndex);
    }
}
