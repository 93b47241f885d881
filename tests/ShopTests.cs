/*
 * Exercises the shop and in-app purchases on the shared World scene: the MonetizationTools
 * catalogue, its two store engines behind Store, and the gem balance. Dispose closes windows, sets
 * Store back to unpaid and puts the remote isNative flag back to true, so later tests start on
 * CafeBazaar with nothing paid. Purchases are made by tapping buttons. EngineLoop.SetFocus(true)
 * stands for returning to the app, which is when pending payments are checked.
 */
using System;
using System.Linq;
using Billing;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The shop window, its gem packs bought through Shopping and the store stand-in, and boosters for gems.</summary>
public class ShopTests : IDisposable
{
    private readonly Currency gems;
    private readonly ShopWindow shop;

    public ShopTests()
    {
        TestGame.World();
        gems = GameAssets.Get<Currency>("gem");
        shop = GameHost.Find<ShopWindow>();
    }

    public void Dispose()
    {
        Steps.CloseWindows();
        Store.AnswerPaidForTests(false);
        GameAssets.Get<MonetizationTools.Shopping_Remote>().items.remoteData.isNative = true;
    }

    private ShopGemPack OpenGemsPage()
    {
        GameHost.Tap(GameHost.Find<ShopButton>().GetComponentInChildren<Button>());
        EngineLoop.Run(0.5f);
        GameHost.Tap(shop.transform.Find("Gems tab").GetComponent<Button>());
        EngineLoop.Run(0.5f);
        // The first pack is the small one of 50 gems, as the page's counts show.
        return shop.GetComponentsInChildren<ShopGemPack>()[0];
    }

    [Fact]
    public void TheToolkitStartsOnTheSettingsAssetAndShoppingKeepsTheCataloguePricesTheStoreDoesNotKnow()
    {
        Assert.True(MonetizationTools.MonetizationToolsManager.Initialized);
        Assert.Same(GameAssets.Get<MonetizationSettings>(), MonetizationTools.MonetizationToolsManager.settings);
        Assert.NotNull(MonetizationTools.Shopping.Instance);
        // The price string comes from the catalogue, since the store reports no price of its own.
        Assert.Equal("10,000", MonetizationTools.Shopping.itemsByType("gem")[0].priceString());
        // Items can be indexed by position and by id; position 1 is gems_big.
        Assert.Same(MonetizationTools.Shopping.items[1], MonetizationTools.Shopping.items["gems_big"]);
    }

    [Fact]
    public void TheShopButtonOpensTheBundlesPageAndAGemPackTheStoreDoesNotPayGivesNoGems()
    {
        GameHost.Tap(GameHost.Find<ShopButton>().GetComponentInChildren<Button>());
        EngineLoop.Run(0.5f);
        Assert.True(shop.gameObject.activeInHierarchy);
        // Opening from the shop button shows only the first of the three pages.
        Assert.Equal(new[] { true, false, false }, Wiring.Get<GameObject[]>(shop, "pages").Select(p => p.activeSelf));

        GameHost.Tap(shop.transform.Find("Gems tab").GetComponent<Button>());
        EngineLoop.Run(0.5f);
        ShopGemPack[] packs = shop.GetComponentsInChildren<ShopGemPack>();
        Assert.Equal(new[] { "50", "200" }, packs.Select(p => Wiring.Get<TextMeshProUGUI>(p, "countText").text));
        Assert.Equal("10,000", Wiring.Get<TextMeshProUGUI>(packs[0], "priceText").text);

        int before = gems.Count;
        string saved = PlayerPrefs.GetString("MTools_ReceivedPurchases", "");
        GameHost.Tap(packs[0].GetComponent<Button>());
        EngineLoop.Run(0.5f);
        Assert.Equal(before, gems.Count);
        Assert.Equal(saved, PlayerPrefs.GetString("MTools_ReceivedPurchases", ""));
    }

    [Fact]
    public void AGemPackThePlayerPaidForGivesItsGemsOnceAndSavesThePurchase()
    {
        ShopGemPack pack = OpenGemsPage();
        int before = gems.Count;
        // Empty entries are dropped so that an empty list counts 0. After the purchase, "" becomes
        // one id, which splits to 1.
        int saved = PlayerPrefs.GetString("MTools_ReceivedPurchases", "").Split(',', StringSplitOptions.RemoveEmptyEntries).Length;
        Store.AnswerPaidForTests(true);

        GameHost.Tap(pack.GetComponent<Button>());
        EngineLoop.Run(0.5f);
        Assert.Equal(before + 50, gems.Count);
        Assert.Equal(saved + 1, PlayerPrefs.GetString("MTools_ReceivedPurchases", "").Split(',').Length);
        Assert.Equal("Purchase complete", Wiring.Get<TextMeshProUGUI>(GameHost.Find<NoticeWindow>(), "noticeText").text);

        // Back in the app, the store is checked again; nothing is given twice.
        EngineLoop.SetFocus(true);
        EngineLoop.Run(0.5f);
        Assert.Equal(before + 50, gems.Count);
    }

    [Fact]
    public void TheNativeFlagSendsPurchasesAndChecksToCafeBazaarAndOtherwiseToZarinpal()
    {
        ShopGemPack pack = OpenGemsPage();
        Store.AnswerPaidForTests(true);
        // A payment on Zarinpal whose answer never reached the game.
        Store.Purchase("ZarinEngine", "gems_small___gem", delegate { });
        int before = gems.Count;

        GameHost.Tap(pack.GetComponent<Button>());
        // With isNative true, the tap and the focus check both go to CafeBazaar: the pack gives 50
        // gems and the Zarinpal payment stays pending.
        EngineLoop.SetFocus(true);
        EngineLoop.Run(0.5f);
        Assert.Equal(before + 50, gems.Count);
        Assert.Single(Store.FindPurchases("ZarinEngine"));

        // With isNative false, the next focus check goes to Zarinpal, credits the missed payment
        // and consumes it, bringing the total to 100.
        GameAssets.Get<MonetizationTools.Shopping_Remote>().items.remoteData.isNative = false;
        EngineLoop.SetFocus(true);
        EngineLoop.Run(0.5f);
        Assert.Equal(before + 100, gems.Count);
        Assert.Empty(Store.FindPurchases("ZarinEngine"));
    }

    [Fact]
    public void TheSettingsRecoverButtonGivesAPaymentTheGameMissedOnceAndShowsItsCode()
    {
        // The store takes the payment for the small pack, but answers the game "not paid"; then the big pack is tapped and not paid.
        ShopGemPack small = OpenGemsPage();
        GameHost.Tap(small.GetComponent<Button>());
        Store.AnswerPaidForTests(true);
        uint code = 0;
        // The direct purchase is paid and its callback keeps the payment code; the game's own
        // purchase flow never hears of it.
        Store.Purchase("CafeBazaarEngine", "gems_small___gem", (paid, id) => code = id);
        Store.AnswerPaidForTests(false);
        GameHost.Tap(shop.GetComponentsInChildren<ShopGemPack>()[1].GetComponent<Button>());
        Steps.CloseWindows();
        int before = gems.Count;

        GameHost.Tap(GameHost.Find<SettingsButton>().transform.Find("button").GetComponent<Button>());
        EngineLoop.Run(0.5f);
        SettingsWindow_RecoverPurchases recover = GameHost.Find<SettingsWindow_RecoverPurchases>();
        Assert.NotEqual(code.ToString(), recover.lastPaymentCode.text);
        Button recoverButton = recover.transform.Find("Recover").GetComponent<Button>();
        // Recovery credits the small pack at once, without running the loop, and shows that
        // payment's code.
        GameHost.Tap(recoverButton);
        Assert.Equal(before + 50, gems.Count);
        Assert.Equal(code.ToString(), recover.lastPaymentCode.text);

        // A second recovery and a focus check find the payment already received, so the count
        // stays.
        GameHost.Tap(recoverButton);
        EngineLoop.SetFocus(true);
        EngineLoop.Run(0.5f);
        Assert.Equal(before + 50, gems.Count);
    }

    [Fact]
    public void ABoosterCostsGemsAndWithTooFewGemsTheShopTurnsToTheGemsPage()
    {
        GameHost.Tap(GameHost.Find<ShopButton>().GetComponentInChildren<Button>());
        GameHost.Tap(shop.transform.Find("Boosters tab").GetComponent<Button>());
        EngineLoop.Run(0.5f);
        Button buy = shop.GetComponentInChildren<ShopBooster>().transform.Find("Buy").GetComponent<Button>();
        Booster noBurn = GameAssets.Get<ToggleableBooster>("noBurnBooster");
        int owned = noBurn.Count;
        // One gem more than the price: the first buy leaves exactly 1 gem, too few for a second
        // buy.
        gems.SetCount(noBurn.Price + 1);

        GameHost.Tap(buy);
        Assert.Equal(owned + 3, noBurn.Count);
        Assert.Equal(1, gems.Count);

        GameHost.Tap(buy);
        EngineLoop.Run(0.5f);
        Assert.Equal(owned + 3, noBurn.Count);
        Assert.Equal(1, gems.Count);
        // A buy without enough gems switches the shop to its third page, the gems page.
        Assert.Equal(new[] { false, false, true }, Wiring.Get<GameObject[]>(shop, "pages").Select(p => p.activeSelf));
    }
}
