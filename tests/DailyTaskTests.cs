using System;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>Job 12: daily tasks from level 25 on: their progress, coins, the day's bonus and the new day's tasks.</summary>
public class DailyTaskTests : IDisposable
{
    private readonly DailyTaskManager manager;
    private readonly TaskWindowReward window;
    private readonly int levelBefore;

    public DailyTaskTests()
    {
        TestGame.World();
        manager = GameAssets.Get<DailyTaskManager>();
        manager.IsFirstDailyTask = true;
        manager.CurrentTaskIndex = 0;
        manager.IsRewardCollected = false;
        levelBefore = Steps.AtLevel(24);
        window = GameHost.Find<TaskWindowReward>();
    }

    public void Dispose()
    {
        Steps.CloseWindows();
        Steps.AtLevel(levelBefore);
    }

    private DailyTaskItem Item(int index)
    {
        return window.GetComponentsInChildren<DailyTaskItem>()[index];
    }

    [Fact]
    public void FinishedTasksGiveTheirCoinsAndTwoCollectedGiveTheDaysBonus()
    {
        Assert.Equal(new[] { "pass", "coin", "boost" }, manager.dailyTasks.Select(t => t.Type));
        GameAssets.Get<GameEvent>("openTaskWindowEvent").Raise();
        EngineLoop.Run(0.5f);
        Assert.Equal("0/2", Item(0).progressCount.text);

        manager.SetResult(TaskType.pass, 1);
        manager.SetResult(TaskType.pass, 1);
        GameAssets.Get<ToggleableBooster>("noBurnBooster").Add(1);
        GameAssets.Get<ToggleableBooster>("noBurnBooster").Enable();
        GameAssets.Get<ToggleableBooster>("noBurnBooster").Disable();
        Item(0).SetUI();
        Assert.Equal("2/2", Item(0).progressCount.text);
        Assert.True(Item(0).collectButton.activeSelf);
        Assert.False(window.collectButton.activeSelf);

        Currency coins = GameAssets.Get<Currency>("coin");
        Currency gems = GameAssets.Get<Currency>("gem");
        int coinsBefore = coins.Count;
        int gemsBefore = gems.Count;
        Item(0).CollectReward();
        Item(2).SetUI();
        Item(2).CollectReward();
        Assert.Equal(coinsBefore + 40 + 20, coins.Count);
        Assert.True(Item(0).collectedPanel.activeSelf);
        Assert.True(window.collectButton.activeSelf);

        window.CollectReward();
        EngineLoop.Run(0.5f);
        Assert.True(GameHost.Find<TaskRewardWindow>().gameObject.activeInHierarchy);
        Assert.Equal(gemsBefore + 7, gems.Count);
        Assert.False(window.collectButton.activeSelf);
    }

    [Fact]
    public void ProgressStopsAtTheTargetAndBeforeLevel25NothingCounts()
    {
        manager.SetResult(TaskType.coin, 70);
        manager.SetResult(TaskType.coin, 70);
        Assert.Equal(100, manager.dailyTasks[1].Count);
        Assert.True(manager.dailyTasks[1].Finished);

        Steps.AtLevel(10);
        manager.SetResult(TaskType.pass, 1);
        Assert.Equal(0, manager.dailyTasks[0].Count);
    }

    [Fact]
    public void ANewDayBringsTheNextTasksAndARefreshForGemsSwapsOne()
    {
        manager.SetResult(TaskType.pass, 2);
        manager.IsRewardCollected = true;
        Steps.NextDayAfter(1);
        Assert.Equal(new[] { "threestar", "pass", "coin" }, manager.dailyTasks.Select(t => t.Type));
        Assert.Equal(0, manager.dailyTasks[1].Count);
        Assert.False(manager.IsRewardCollected);

        GameAssets.Get<GameEvent>("openTaskWindowEvent").Raise();
        EngineLoop.Run(0.5f);
        Currency gems = GameAssets.Get<Currency>("gem");
        gems.SetCount(6);
        Item(1).RefreshGem();
        Assert.Equal(1, gems.Count);
        Assert.Equal("boost", manager.dailyTasks[1].Type);
        Assert.Equal("0/1", Item(1).progressCount.text);
    }
}
