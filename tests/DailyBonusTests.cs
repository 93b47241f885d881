/*
 * Runs the daily bonus through the game's own UI and checks the bonus asset's Streak and
 * HasClaimed fields along with the coin and gem counts. The constructor starts a fresh World,
 * resets the streak to 0 and clears the claim, then calls AtShopType(1, 13). It keeps the level
 * AtShopType returns so Dispose can put it back under shop type 0. AtShopType re-finds the window
 * each time, so the window field follows the newest scene. Claim opens the window when needed and
 * taps Claim, and Steps.NextDayAfter then brings the day changes.
 */
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The daily bonus from level 14 on, its seven days, the streak and the day change that GameTimer reports: in
/// the window of the menu's button (shop type 1), or on the shop's Bundles page (shop type 0).
/// </summary>
public class DailyBonusTests : IDisposable
{
    /// <summary>
    /// Shared bonus asset, reset in the constructor so each test starts at streak 0 and unclaimed.
    /// </summary>
    private readonly DailyBonusInfo info;
    /// <summary>
    /// Level before the test began, returned by the constructor's AtShopType call and restored in
    /// Dispose.
    /// </summary>
    private readonly int levelBefore;
    /// <summary>
    /// Reassigned by every AtShopType call, so after the shop test's second call it holds the
    /// window found then.
    /// </summary>
    private DailyBonusWindow window;

    public DailyBonusTests()
    {
        TestGame.World();
        info = GameAssets.Get<DailyBonusInfo>();
        info.Streak = 0;
        info.HasClaimed = false;
        levelBefore = AtShopType(1, 13);
    }

    public void Dispose()
    {
        // Puts shop type 0 back together with the level saved before the test.
        AtShopType(0, levelBefore);
    }

    /// <summary>The remote's shop type, taken while the map is not up (the scene reads it as it starts), and the player's level.</summary>
    private int AtShopType(int shopType, int level)
    {
        // Loading Upgrade and waiting up to 5 seconds for it takes the map down before the shop
        // type is written.
        LoadingManager.LoadScene(GameScene.Upgrade);
        GameHost.RunUntilScene(GameScene.Upgrade, 5f);
        GameAssets.Get<MainInfo_RemoteConfigData>().data.shopType = shopType;
        Steps.EventTutorialSeen();
        // AtLevel returns the level it replaces, which is passed back to the caller.
        int before = Steps.AtLevel(level);
        window = GameHost.Find<DailyBonusWindow>();
        return before;
    }

    private void Claim()
    {
        // Taps the menu button only when the window is hidden, so Claim also works when the window
        // is already up.
        if (!window.gameObject.activeInHierarchy)
        {
            GameHost.Tap(GameHost.Find<DailyBonusButtonController>().transform.Find("DailyBonusButton/button").GetComponent<Button>());
            EngineLoop.Run(0.5f);
        }
        GameHost.Tap(window.transform.Find("Claim").GetComponent<Button>());
        EngineLoop.Run(0.5f);
    }

    [Fact]
    public void ClaimingTodayGivesTheFirstDaysCoinsMarksTheDayAndASecondTapClosesTheWindow()
    {
        Currency coins = GameAssets.Get<Currency>("coin");
        int before = coins.Count;
        Claim();

        // The first day's reward is 100 coins, so a claim at streak 0 gives before + 100 and sets
        // the streak to 1.
        Assert.Equal(before + 100, coins.Count);
        Assert.True(info.HasClaimed);
        Assert.Equal(1, info.Streak);
        DailyBonusItemBase[] days = window.GetComponentsInChildren<DailyBonusItemBase>();
        // With a streak of 1, only the first day's check sign is enabled.
        Assert.Equal(new[] { true, false, false }, days.Take(3).Select(d => Wiring.Get<Image>(d, "checkSign").enabled));
        Assert.False(Wiring.Get<GameObject>(GameHost.Find<DailyBonusButtonController>().GetComponentInChildren<DailyBonusButton>(), "dailyBonusSign").activeSelf);
        // After the claim, the Claim button reads OK, and tapping it again closes the window
        // without adding more coins.
        Assert.Equal("OK", window.transform.Find("Claim/Text").GetComponent<TextMeshProUGUI>().text);

        GameHost.Tap(window.transform.Find("Claim").GetComponent<Button>());
        EngineLoop.Run(1f);
        Assert.Equal(before + 100, coins.Count);
        Assert.False(window.gameObject.activeInHierarchy);
    }

    [Fact]
    public void OnTheNextDayTheStreakGoesOnAndAWatchedAdDoublesTheDaysGems()
    {
        Claim();
        // Waits up to 10 seconds for an ad to be ready, because the Ad button is tapped after the
        // day change.
        Assert.True(EngineLoop.RunUntil(() => GameAssets.Get<AdEvent>().IsAdReady, 10f));
        Steps.NextDayAfter(2);
        Assert.False(info.HasClaimed);
        Assert.Equal(1, info.Streak);
        Assert.Equal("Watch an ad for x2", window.transform.Find("Ad/Text").GetComponent<TextMeshProUGUI>().text);

        Currency gems = GameAssets.Get<Currency>("gem");
        int before = gems.Count;
        GameHost.Tap(window.transform.Find("Ad").GetComponent<Button>());
        EngineLoop.Run(0.5f);
        // The second day gives 2 gems, and the ad doubles them, so the count becomes before + 4
        // and the streak becomes 2.
        Assert.Equal(before + 2 * 2, gems.Count);
        Assert.Equal(2, info.Streak);
    }

    [Fact]
    public void AMissedDayStartsTheStreakAgainAndTheDayOfTheReturnIsClaimed()
    {
        Claim();
        // A gap this long misses a day, so the streak falls back to 0.
        Steps.NextDayAfter(27);
        Assert.Equal(0, info.Streak);

        Currency coins = GameAssets.Get<Currency>("coin");
        int before = coins.Count;
        // The claim on the day of return counts as day one again: 100 coins and a streak of 1.
        Claim();
        Assert.Equal(before + 100, coins.Count);
        Assert.Equal(1, info.Streak);

        // Two day changes with no claim between them also reset the streak to 0 and leave the new
        // day unclaimed.
        Steps.NextDayAfter(1);
        Steps.NextDayAfter(1);
        Assert.Equal(0, info.Streak);
        Assert.False(info.HasClaimed);
    }

    [Fact]
    public void ADayChangeSavedWhileTheDeviceWasInOneRegionIsReadInAnotherAndTheNextDayStillComes()
    {
        // CurrentCulture is changed below, so the old value is kept and put back in finally,
        // whatever the outcome.
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            // The day change is saved under de-DE and read under en-US, which format dates
            // differently, and the next day must still be recognised.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            Steps.NextDayAfter(1);
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            Claim();
            Steps.NextDayAfter(1);
            Assert.False(info.HasClaimed);
            Assert.Equal(1, info.Streak);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void InTheShopTheSeventhDayIsClaimedAndTheNextDayTheWeekStartsOver()
    {
        // Switches to shop type 0 at the same level, so the bonus is shown on the shop page and
        // not in the menu window.
        AtShopType(0, 13);
        // A streak of 6 makes the next claim the seventh day.
        info.Streak = 6;
        Currency coins = GameAssets.Get<Currency>("coin");
        int before = coins.Count;
        GameHost.Tap(GameHost.Find<ShopButton>().transform.Find("button").GetComponent<Button>());
        EngineLoop.Run(0.5f);
        DailyBonus days = GameHost.Find<DailyBonus>();
        Assert.True(days.gameObject.activeInHierarchy);
        // Child 6 is the seventh day's item.
        GameHost.Tap(days.transform.GetChild(6).Find("Claim").GetComponent<Button>());

        // The seventh day gives 700 coins and a streak of 7, and the bonus panel hides itself.
        Assert.Equal(before + 700, coins.Count);
        Assert.Equal(7, info.Streak);
        Assert.False(days.gameObject.activeSelf);
        // The day after the seventh, the streak resets to 0, so the week starts over.
        Steps.NextDayAfter(1);
        Assert.Equal(0, info.Streak);
        Assert.False(info.HasClaimed);
    }
}
