using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Job 11: the daily bonus window, its seven days, the streak and the day change that GameTimer reports.</summary>
public class DailyBonusTests : IDisposable
{
    private readonly DailyBonusInfo info;
    private readonly DailyBonusWindow window;

    public DailyBonusTests()
    {
        TestGame.World();
        info = GameAssets.Get<DailyBonusInfo>();
        info.Streak = 0;
        info.HasClaimed = false;
        window = GameHost.Find<DailyBonusWindow>();
    }

    public void Dispose()
    {
        Steps.CloseWindows();
    }

    private void Claim()
    {
        GameAssets.Get<GameEvent>("OpenDailyBonusWindowEvent").Raise();
        EngineLoop.Run(0.5f);
        GameHost.Tap(window.transform.Find("Claim").GetComponent<Button>());
        EngineLoop.Run(0.5f);
    }

    [Fact]
    public void ClaimingTodayGivesTheFirstDaysCoinsMarksTheDayAndASecondTapClosesTheWindow()
    {
        Currency coins = GameAssets.Get<Currency>("coin");
        int before = coins.Count;
        Claim();

        Assert.Equal(before + 100, coins.Count);
        Assert.True(info.HasClaimed);
        Assert.Equal(1, info.Streak);
        DailyBonusItemBase[] days = window.GetComponentsInChildren<DailyBonusItemBase>();
        Assert.Equal(new[] { true, false, false }, days.Take(3).Select(d => Wiring.Get<Image>(d, "checkSign").enabled));
        Assert.False(Wiring.Get<GameObject>(GameHost.Find<DailyBonusButton>(), "dailyBonusSign").activeSelf);

        GameHost.Tap(window.transform.Find("Claim").GetComponent<Button>());
        EngineLoop.Run(1f);
        Assert.Equal(before + 100, coins.Count);
        Assert.False(window.gameObject.activeInHierarchy);
    }

    [Fact]
    public void OnTheNextDayTheStreakGoesOnAndAWatchedAdDoublesTheDaysGems()
    {
        Claim();
        Steps.NextDayAfter(2);
        Assert.False(info.HasClaimed);
        Assert.Equal(1, info.Streak);

        Currency gems = GameAssets.Get<Currency>("gem");
        int before = gems.Count;
        Assert.True(EngineLoop.RunUntil(() => GameAssets.Get<AdEvent>().IsAdReady, 10f));
        GameHost.Tap(window.transform.Find("Ad").GetComponent<Button>());
        EngineLoop.Run(0.5f);
        Assert.Equal(before + 2 * 2, gems.Count);
        Assert.Equal(2, info.Streak);
    }

    [Fact]
    public void AMissedDayStartsTheStreakAgainAndTheDayOfTheReturnIsClaimed()
    {
        Claim();
        Steps.NextDayAfter(27);
        Assert.Equal(0, info.Streak);

        Currency coins = GameAssets.Get<Currency>("coin");
        int before = coins.Count;
        Claim();
        Assert.Equal(before + 100, coins.Count);
        Assert.Equal(1, info.Streak);

        Steps.NextDayAfter(1);
        Steps.NextDayAfter(1);
        Assert.Equal(0, info.Streak);
        Assert.False(info.HasClaimed);
    }

    [Fact]
    public void AfterTheSeventhDayTheWeekStartsOver()
    {
        info.Streak = 6;
        Claim();
        Assert.Equal(7, info.Streak);
        Steps.NextDayAfter(1);
        Assert.Equal(0, info.Streak);
        Assert.False(info.HasClaimed);
    }
}
