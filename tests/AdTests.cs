/*
 * Tests rewarded video ads for gems. The constructor moves to level 2, resets the gem ad's daily
 * watch count, records every VideoAd show event into results, and waits until the gem ad button
 * appears, which happens once an ad has loaded. Each test taps that button and checks the event
 * sequence, gem count and remaining watches. Dispose switches the request failures off, sets the
 * monetization settings back to the Tapsell engine alone and returns to the former level. It then
 * runs the loop six seconds and resets the watch count again.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TapsellSDK;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Rewarded video ads through the gem ad button, AdManager, AdEvent, VideoAd and the zone's engines.</summary>
public class AdTests : IDisposable
{
    private readonly Currency gems;
    private readonly AdReward gemAd;
    /// <summary>
    /// Filled in order by the VideoAd show event; tests compare it with whole expected event
    /// sequences.
    /// </summary>
    private readonly List<AdEventArgs> results = new List<AdEventArgs>();
    private readonly int levelBefore;

    public AdTests()
    {
        TestGame.World();
        levelBefore = Steps.AtLevel(2);
        gems = GameAssets.Get<Currency>("gem");
        gemAd = GameAssets.Get<AdReward>("gemAd");
        // Each test starts with the full daily allowance. After one watch RemainingAds reads 2, so
        // the allowance is 3.
        gemAd.ResetWatchCount();
        GameHost.Find<VideoAd>().showEvent.AddListener(results.Add);
        // The button shows once the zone's ad has loaded.
        Assert.True(EngineLoop.RunUntil(() => GemAdButton.gameObject.activeSelf, 12f));
    }

    public void Dispose()
    {
        Steps.CloseWindows();
        // FailRequests is set on the type and outlives the test, so it is cleared here.
        Tapsell.FailRequests = false;
        GameAssets.Get<MonetizationSettings>().unityAdsEngine = false;
        GameAssets.Get<MonetizationSettings>().deemaEngine = false;
        GameAssets.Get<MonetizationSettings>().tapsellEngine = true;
        Steps.AtLevel(levelBefore);
        EngineLoop.Run(6f);
        gemAd.ResetWatchCount();
    }

    private Button GemAdButton => GameHost.Find<GemAdButton>().GetComponent<Button>();

    [Fact]
    public void TheGemAdButtonShowsAVideoWatchedToTheEndThatGivesItsGemsAndOpensTheRewardWindow()
    {
        int before = gems.Count;

        GameHost.Tap(GemAdButton);
        EngineLoop.Run(0.5f);

        // A watch to the end raises exactly two events, trying-to-show then done, and adds 5 gems.
        Assert.Equal(new[] { AdEventArgs.VideoAdTryingToShow, AdEventArgs.VideoAdDone }, results);
        Assert.Equal(before + 5, gems.Count);
        Assert.Equal(2, gemAd.RemainingAds);
        RewardWindow window = GameHost.Find<RewardWindow>();
        Assert.True(window.gameObject.activeInHierarchy);
        Assert.Equal("x 5", Wiring.Get<TextMeshProUGUI>(window, "rewardCountText").text);

        // Collect shows the gems on the top bar and closes the window.
        TopBarElement gemBar = Array.Find(GameHost.FindAll<TopBarElement>(), e => Wiring.Get<Currency>(e, "currency") == gems);
        GameHost.Tap(window.transform.Find("Collect").GetComponent<Button>());
        EngineLoop.Run(3.5f);
        // The top bar's gem text is checked only after Collect and 3.5 seconds of loop time.
        Assert.Equal((before + 5).ToString(), Wiring.Get<TextMeshProUGUI>(gemBar, "countText").text);
        Assert.False(window.gameObject.activeInHierarchy);
    }

    [Fact]
    public void WhenNoAdLoadsTheTryTimesOutAndGivesNothing()
    {
        // The ad loaded before is watched; the next request gets no ad.
        Tapsell.FailRequests = true;
        // This first tap uses the ad already loaded; with requests failing, no further ad loads.
        GameHost.Tap(GemAdButton);
        EngineLoop.Run(6f);
        int before = gems.Count;
        // Only the events of the second tap are compared.
        results.Clear();

        GameHost.Tap(GemAdButton);
        EngineLoop.Run(6f);

        // The show times out within six seconds and adds no gems. RemainingAds stays 2, so only
        // the first watch counted.
        Assert.Equal(new[] { AdEventArgs.VideoAdTryingToShow, AdEventArgs.VideoAdLoadTimeOut }, results);
        Assert.Equal(before, gems.Count);
        Assert.Equal(2, gemAd.RemainingAds);
    }

    [Fact]
    public void TheZoneTriesOnlyTheEnginesTheSettingsSwitchOnAndFallsToTheNextOneThatHasAnAd()
    {
        MonetizationSettings settings = GameAssets.Get<MonetizationSettings>();
        AdZoneArray zone = settings.VideoZones.Find(z => z.zoneName == "video");
        // The zone lists three engine entries, but engineZones holds only those the settings
        // switch on, here one.
        Assert.Equal(3, zone._engineZones.Count);
        Assert.IsType<TapsellEngine>(Assert.Single(zone.engineZones).engine);

        // The Tapsell ad loaded before is watched; then a new start with Unity Ads on, where Tapsell has no ad.
        Tapsell.FailRequests = true;
        GameHost.Tap(GemAdButton);
        EngineLoop.Run(0.5f);
        // Switching unityAdsEngine on takes effect at the next AtLevel start, after which
        // engineZones holds two.
        settings.unityAdsEngine = true;
        Steps.AtLevel(2);
        Assert.True(EngineLoop.RunUntil(() => GemAdButton.gameObject.activeSelf, 12f));
        Assert.Equal(2, zone.engineZones.Count);
        // The first engine has nothing ready because its requests fail, so the tap falls to the
        // second engine and still pays 5 gems.
        Assert.False(zone.engineZones[0].engine.readyToShow("tapsell_video"));
        Assert.True(zone.engineZones[1].engine.readyToShow("unityads_video"));
        int before = gems.Count;

        GameHost.Tap(GemAdButton);
        EngineLoop.Run(0.5f);
        Assert.Equal(before + 5, gems.Count);
    }

    [Fact]
    public void DeemaReadiesItsNextAdAfterOneIsWatched()
    {
        MonetizationSettings settings = GameAssets.Get<MonetizationSettings>();
        settings.tapsellEngine = false;
        settings.deemaEngine = true;
        Steps.AtLevel(2);
        int before = gems.Count;

        // Two rounds: the button must reappear after the first watch, which shows a second ad was
        // readied. Gems grow by 5 per watch.
        for (int watched = 1; watched <= 2; watched++)
        {
            Assert.True(EngineLoop.RunUntil(() => GemAdButton.gameObject.activeSelf, 12f));
            GameHost.Tap(GemAdButton);
            EngineLoop.Run(0.5f);
            Assert.Equal(before + 5 * watched, gems.Count);
        }
    }

    [Fact]
    public void AfterTheDailyLimitTheButtonHidesAndANewDayGivesTheWatchesBack()
    {
        // A stored count of 2 plus this watch reaches the limit of 3, so CanWatch turns false and
        // the button hides.
        PlayerPrefs.SetInt("GemWatchCount", 2);
        GameHost.Tap(GemAdButton);
        EngineLoop.Run(0.5f);
        Assert.False(gemAd.CanWatch);
        Assert.False(GemAdButton.gameObject.activeSelf);

        // A new day gives back all 3 watches; the button shows again once an ad loads within 11
        // seconds.
        Steps.NextDayAfter(0);
        Assert.Equal(3, gemAd.RemainingAds);
        EngineLoop.Run(11f);
        Assert.True(GemAdButton.gameObject.activeSelf);
    }
}
