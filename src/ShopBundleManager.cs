/*
 * Bundle list variant that builds special bundles first, then normal5, then normal7, each group
 * with its own sprite set, and also shows a daily bonus entry. Whether the daily bonus shows, and
 * whether the new-day handler is subscribed, depends on the remote ShopType matching this
 * manager's type of 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopBundleManager : ShopBundleManagerBase
{
    [SerializeField] protected Sprite[] bannerSprites;
    [SerializeField] protected Sprite[] specialBannerSprites;

    [SerializeField] private DailyBonus dailyBonus;
    [SerializeField] private DailyBonusInfo dailyBonusInfo;
    /// <summary>
    /// Fixed at 0 and compared with the remote shop type to decide whether this layout handles the
    /// daily bonus.
    /// </summary>
    private int shopType = 0;

    protected override void OnEnable()
    {
        base.OnEnable();
        // Shown only when the bonus level is available, the bonus is not yet claimed, and the
        // remote shop type is 0.
        dailyBonus.gameObject.SetActive(dailyBonusInfo.IsAvailableLevel && !dailyBonusInfo.HasClaimed && mainInfo_Remote.ShopType == shopType);

        if (mainInfo_Remote.ShopType == shopType)
        {
            // Subscribing and unsubscribing use the same condition, so they stay paired as long as
            // ShopType does not change between enable and disable.
            GameTimer.NewDayEvent += NewDay;
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (mainInfo_Remote.ShopType == shopType)
        {
            GameTimer.NewDayEvent -= NewDay;
        }
    }

    private void NewDay(int hours)
    {
        // A hidden entry is shown again if the bonus level is available; SetUI then runs whether
        // or not it was hidden.
        if (!dailyBonus.gameObject.activeSelf)
        {
            dailyBonus.gameObject.SetActive(dailyBonusInfo.IsAvailableLevel);
        }

        dailyBonus.SetUI();
    }

    protected override void LoadBundles()
    {
        List<ShoppingItem> shoppingItems = MonetizationTools.Shopping.itemsByType("special");
        for (int i = 0; i < shoppingItems.Count; i++)
        {
            // Sprites are chosen by spriteIndex modulo the array length, so index 5 with 3 sprites
            // uses sprite 2. Special bundles take their banner from specialBannerSprites.
            Instantiate(specialBundlePrefab, transform).UpdateUI(shoppingItems[i], specialSprites[(shoppingItems[i].spriteIndex) % specialSprites.Length], specialBannerSprites[(shoppingItems[i].spriteIndex) % specialBannerSprites.Length]);
        }


        List<ShoppingItem> shoppingItems_normal5 = MonetizationTools.Shopping.itemsByType("normal5");
        for (int i = 0; i < shoppingItems_normal5.Count; i++)
        {
            Instantiate(normal5BundlePrefab, transform).UpdateUI(shoppingItems_normal5[i], normalSprites[(shoppingItems_normal5[i].spriteIndex) % normalSprites.Length], bannerSprites[(shoppingItems_normal5[i].spriteIndex) % bannerSprites.Length]);
        }

        List<ShoppingItem> shoppingItems_normal7 = MonetizationTools.Shopping.itemsByType("normal7");
        for (int i = 0; i < shoppingItems_normal7.Count; i++)
        {
            Instantiate(normal7BundlePrefab, transform).UpdateUI(shoppingItems_normal7[i], normalSprites[(shoppingItems_normal7[i].spriteIndex) % normalSprites.Length], bannerSprites[(shoppingItems_normal7[i].spriteIndex) % bannerSprites.Length]);
        }
    }


}
