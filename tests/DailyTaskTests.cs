/*
 * Drives the daily tasks through DailyTaskManager and the task window. The constructor resets the
 * manager to the first day's tasks with no bonus collected, sets level 24 and finds the window,
 * and Dispose closes the windows and restores the earlier level. Progress comes from SetResult
 * calls or from booster actions. The tests call an item's SetUI before reading its progress text,
 * and its buttons are tapped directly.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Daily tasks from level 25 on: their progress, coins, the day's bonus and the new day's tasks.</summary>
public class DailyTaskTests : IDisposable
{
    /// <summary>
    /// Shared manager asset: its first-day flag, task index and bonus flag are reset for every
    /// test.
    /// </summary>
    private readonly DailyTaskManager manager;
    private readonly TaskWindowReward window;
    private readonly int levelBefore;

    public DailyTaskTests()
    {
        TestGame.World();
        manager = GameAssets.Get<DailyTaskManager>();
        // The first-day flag with task index 0 gives the set pass, coin, boost, which the first
        // test checks.
        manager.IsFirstDailyTask = true;
        manager.CurrentTaskIndex = 0;
        manager.IsRewardCollected = false;
        // The level where tasks count; the second test drops to level 10 to show that nothing
        // counts below it.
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
        // Components are fetched on each call in hierarchy order, so an index points to the item
        // at that position.
        return window.GetComponentsInChildren<DailyTaskItem>()[index];
    }

    private static void Tap(GameObject button)
    {
        GameHost.Tap(button.GetComponent<Button>());
    }

    private static void OpenWindow()
    {
        Tap(GameHost.Find<DailyTaskButton>().transform.Find("button").gameObject);
        EngineLoop.Run(0.5f);
    }

    [Fact]
    public void FinishedTasksGiveTheirCoinsAndTwoCollectedGiveTheDaysBonus()
    {
        Assert.Equal(new[] { "pass", "coin", "boost" }, manager.dailyTasks.Select(t => t.Type));
        OpenWindow();
        // The pass task needs 2, so it starts at 0/2.
        Assert.Equal("0/2", Item(0).progressCount.text);
        Assert.Equal("Finish 2 more tasks", window.transform.Find("TasksLeft").GetComponent<TextMeshProUGUI>().text);

        manager.SetResult(TaskType.pass, 1);
        manager.SetResult(TaskType.pass, 1);
        // Adding, enabling and disabling the no-burn booster counts as a boost use, which finishes
        // the third task.
        GameAssets.Get<ToggleableBooster>("noBurnBooster").Add(1);
        GameAssets.Get<ToggleableBooster>("noBurnBooster").Enable();
        GameAssets.Get<ToggleableBooster>("noBurnBooster").Disable();
        Item(0).SetUI();
        Assert.Equal("2/2", Item(0).progressCount.text);
        Assert.True(Item(0).collectButton.activeSelf);
        // The window's bonus button stays hidden until two tasks have been collected.
        Assert.False(window.collectButton.activeSelf);

        Currency coins = GameAssets.Get<Currency>("coin");
        Currency gems = GameAssets.Get<Currency>("gem");
        int coinsBefore = coins.Count;
        int gemsBefore = gems.Count;
        Tap(Item(0).collectButton);
        Item(2).SetUI();
        Tap(Item(2).collectButton);
        // The pass task pays 40 coins and the boost task 20, so two collects add 60.
        Assert.Equal(coinsBefore + 40 + 20, coins.Count);
        Assert.True(Item(0).collectedPanel.activeSelf);
        Assert.True(window.collectButton.activeSelf);

        // Collecting the day's bonus opens the reward window, adds 7 gems and hides the bonus
        // button again.
        Tap(window.collectButton);
        EngineLoop.Run(0.5f);
        Assert.True(GameHost.Find<TaskRewardWindow>().gameObject.activeInHierarchy);
        Assert.Equal(gemsBefore + 7, gems.Count);
        Assert.False(window.collectButton.activeSelf);
    }

    [Fact]
    public void ProgressStopsAtTheTargetAndBeforeLevel25NothingCounts()
    {
        // The coin task's target is 100: 70 + 70 would be 140, but the count stops at 100 and the
        // task is finished.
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
        // A day change replaces the set with threestar, pass, coin, resets the carried-over pass
        // task to 0 and clears the bonus flag.
        manager.SetResult(TaskType.pass, 2);
        manager.IsRewardCollected = true;
        Steps.NextDayAfter(1);
        Assert.Equal(new[] { "threestar", "pass", "coin" }, manager.dailyTasks.Select(t => t.Type));
        Assert.Equal(0, manager.dailyTasks[1].Count);
        Assert.False(manager.IsRewardCollected);

        // The day's refresh ads are used up, so a refresh costs gems.
        manager.WatchCount = 2;
        OpenWindow();
        Currency gems = GameAssets.Get<Currency>("gem");
        // With 6 gems, a refresh costs 5 and leaves 1; the new task 1 is a boost task at 0/1.
        gems.SetCount(6);
        Tap(Item(1).gemButton);
        Assert.Equal(1, gems.Count);
        Assert.Equal("boost", manager.dailyTasks[1].Type);
        Assert.Equal("0/1", Item(1).progressCount.text);
    }
}
