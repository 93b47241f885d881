/*
 * Checks which special offer the World scene shows and what buying it does, all through the shared
 * SpecialOfferInfo asset. xUnit builds a new instance for each test, so the constructor resets the
 * early and level pack state and reloads the map at level 0, keeping the level it replaced.
 * Dispose closes windows, sets Store back to unpaid and restores that level. Each Steps.AtLevel
 * call reloads the scene, which is where the offer type is chosen again.
 */
using System;
using Billing;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The special offer (early pack, then level pack, then the custom offer) on the World scene.</summary>
public class OfferTests : IDisposable
{
    private readonly SpecialOfferInfo info;
    private readonly int levelBefore;

    public OfferTests()
    {
        TestGame.World();
        info = GameAssets.Get<SpecialOfferInfo>();
        info.EarlyPackageInfo.IsPurchased = false;
        info.EarlyPackageInfo.CurrentEarlyPackage = 0;
        // An end time of MinValue means no timer has run yet, so the next load starts a new one,
        // as the 48-hour check below shows.
        info.EarlyPackageInfo.EndTime = DateTime.MinValue;
        info.LevelPackageInfo.IsStarted = false;
        info.LevelPackageInfo.FinishedLevelIndex = 0;
        levelBefore = Steps.AtLevel(0);
    }

    public void Dispose()
    {
        Steps.CloseWindows();
        Store.AnswerPaidForTests(false);
        Steps.AtLevel(levelBefore);
    }

    private static SpecialOfferButton Button => GameHost.Find<SpecialOfferButton>();

    [Fact]
    public void TheEarlyPackStartsItsTimeOnTheMapAndBoughtFromItsWindowGivesItsGemsAndEnds()
    {
        Assert.Equal(SpecialOfferInfo.PackageType.Early, info.Type);
        Assert.Equal("early_pack", info.SpecialOffer.itemId);
        Assert.True(Button.gameObject.activeSelf);
        // A new early pack lasts 48 hours, so just after loading the remaining time is a little
        // under that and the label reads 47:59.
        Assert.InRange(info.RemainingTime.TotalHours, 47.9, 48);
        Assert.StartsWith("47:59:", Wiring.Get<TextMeshProUGUI>(Button, "timeText").text);

        GameHost.Tap(Button.GetComponentInChildren<Button>());
        EngineLoop.Run(0.5f);
        SpecialOfferWindow window = GameHost.Find<SpecialOfferWindow>();
        Assert.True(window.gameObject.activeInHierarchy);
        Assert.Equal("9,000", Wiring.Get<TextMeshProUGUI>(window, "priceText").text);

        Currency gems = GameAssets.Get<Currency>("gem");
        int before = gems.Count;
        // Store answers every purchase as paid until Dispose sets it back.
        Store.AnswerPaidForTests(true);
        GameHost.Tap(window.transform.Find("Buy").GetComponent<Button>());
        EngineLoop.Run(1f);
        // The early pack gives 80 gems; once bought, its map button hides and its window closes.
        Assert.Equal(before + 80, gems.Count);
        Assert.True(info.EarlyPackageInfo.IsPurchased);
        Assert.False(Button.gameObject.activeSelf);
        Assert.False(window.gameObject.activeInHierarchy);
    }

    [Fact]
    public void AfterTheEarlyPackTheLevelPackStartsAtItsLevelAndWhenNoneIsLeftTheExpiredCustomOfferShowsNothing()
    {
        info.EarlyPackageInfo.IsPurchased = true;
        Steps.AtLevel(2);
        Assert.Equal(SpecialOfferInfo.PackageType.Level, info.Type);
        Assert.Equal("level_pack", info.SpecialOffer.itemId);
        Assert.True(info.LevelPackageInfo.IsStarted);
        Assert.True(Button.gameObject.activeSelf);

        // The level pack's time runs out: it ends, and the custom offer's dates are long past.
        info.LevelPackageInfo.EndTime = DateTime.Now.AddMinutes(-1);
        Steps.AtLevel(2);
        Assert.False(info.LevelPackageInfo.IsStarted);
        Assert.Equal(SpecialOfferInfo.PackageType.Custom, info.Type);
        Assert.False(Button.gameObject.activeSelf);
    }

    [Fact]
    public void ALevelPackWhoseTimeRunsOutOnTheMapLeavesTheEarlyPackUnboughtPastItsShopLimitWhereItWas()
    {
        // At the remote's shop count limit the early pack is not offered, so the level pack is.
        int shopCount = HappyAnalyticEvents.ShopCount();
        // Setting the analytics shop count to 100 puts it past the remote's limit; finally
        // restores it for later tests.
        PlayerPrefs.SetInt("HappyAnalytics_ShopCount", 100);
        try
        {
            Steps.AtLevel(2);
            Assert.Equal(SpecialOfferInfo.PackageType.Level, info.Type);
            Assert.True(Button.gameObject.activeSelf);
            int early = info.EarlyPackageInfo.CurrentEarlyPackage;
            // Half a second ahead plus 1.5 seconds of loop makes the pack expire while the map
            // runs, not at load.
            info.LevelPackageInfo.EndTime = DateTime.Now.AddSeconds(0.5);
            EngineLoop.Run(1.5f);
            Assert.False(Button.gameObject.activeSelf);
            Assert.Equal(early, info.EarlyPackageInfo.CurrentEarlyPackage);
        }
        finally
        {
            PlayerPrefs.SetInt("HappyAnalytics_ShopCount", shopCount);
        }
    }

    [Fact]
    public void AnEarlyPackWhoseTimeRanOutMovesOnToTheNextEarlyPack()
    {
        info.EarlyPackageInfo.CurrentEarlyPackage = 1;
        info.EarlyPackageInfo.EndTime = DateTime.Now.AddMinutes(-1);
        Steps.AtLevel(0);
        // An expired early pack moves the index on by one; package 2 is not available, so no
        // button shows.
        Assert.Equal(2, info.EarlyPackageInfo.CurrentEarlyPackage);
        Assert.False(info.EarlyPackageInfo.IsAvailable);
        Assert.False(Button.gameObject.activeSelf);
    }
}
