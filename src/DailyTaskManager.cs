/*
 * Holds the daily task slots and their persisted counters. Slots are filled round-robin from the
 * remote task list. CurrentTaskIndex, WatchCount and the bonus flag are stored in PlayerPrefs,
 * while the first-run flag is stored in FileBasedPrefs. Progress comes in through SetResult, which
 * is gated like the controller and clamped to each task's target. LoadTasks attaches each slot to
 * its remote info by Type. CollectedTasks and FinishedTasks are recounted on every read, and both
 * the task UI and the reward UI are built on them. CanWatchAd combines ad readiness, the remote
 * daily ad limit and network reachability.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "MainMenu/DailyTaskManager")]
public class DailyTaskManager : ScriptableObject
{
    public DailyTask_Remote dailyTask_remote;
    public DailyTask[] dailyTasks;
    Dictionary<string, DailyTask> dailyTasksDictionary;

    /// <summary>
    /// Not saved with the asset, so it starts false and the lookup is rebuilt on first access.
    /// </summary>
    [NonSerialized] bool isTasksLoaded;
    public AdEvent adEvent;
    public Ad_Remote ad_Remote;

    /// <summary>
    /// Built lazily, keyed by each slot's Type, and rebuilt after SetNewTask clears the flag. Two
    /// slots with the same Type would make Dictionary.Add throw.
    /// </summary>
    public Dictionary<string, DailyTask> DailyTasksDictionary
    {
        get
        {
            if (!isTasksLoaded)
            {
                dailyTasksDictionary = new Dictionary<string, DailyTask>();
                for (int i = 0; i < dailyTasks.Length; i++)
                {
                    dailyTasksDictionary.Add(dailyTasks[i].Type, dailyTasks[i]);
                }
                isTasksLoaded = true;
            }
            return dailyTasksDictionary;
        }
    }
    public bool IsFirstDailyTask
    {
        get
        {
            return FileBasedPrefs.GetBool("IsFirstDailyTask", true);
        }
        set
        {
            FileBasedPrefs.SetBool("IsFirstDailyTask", value);
        }
    }

    public bool IsRewardCollected
    {
        get
        {
            return PlayerPrefsX.GetBool("IsTaskRewardCollected", false);
        }
        set
        {
            PlayerPrefsX.SetBool("IsTaskRewardCollected", value);
        }
    }

    public void SetNewDayTasks()
    {
        for (int i = 0; i < dailyTasks.Length; i++)
        {
            SetNewTask(i);
        }
        // Starting a new day also resets the refresh-ad counter.
        WatchCount = 0;
    }

    public void SetNewTask(int index)
    {
        // The persisted index wraps around the remote list. For example, with 3 slots, 5 remote
        // tasks and an index of 4, the slots get tasks 4, 0 and 1 and the index becomes 7. An
        // empty list makes the modulo throw DivideByZeroException.
        dailyTasks[index].SetNewTask(dailyTask_remote.Tasks[CurrentTaskIndex % dailyTask_remote.Tasks.Count]);
        CurrentTaskIndex++;
        isTasksLoaded = false;

    }

    public void LoadTasks()
    {
        for (int i = 0; i < dailyTasks.Length; i++)
        {
            // Each slot's Type must be a key in the remote TasksDictionary, or the lookup throws
            // KeyNotFoundException.
            dailyTasks[i].LoadTask(dailyTask_remote.TasksDictionary[dailyTasks[i].Type]);
        }
    }

    public int CurrentTaskIndex
    {
        get
        {
            return PlayerPrefs.GetInt("CurrentTaskIndex", 0);
        }
        set
        {
            PlayerPrefs.SetInt("CurrentTaskIndex", value);
        }
    }

    public int WatchCount
    {
        get
        {
            return PlayerPrefs.GetInt("TaskRefreshAdWatchCount", 0);
        }
        set
        {
            PlayerPrefs.SetInt("TaskRefreshAdWatchCount", value);
        }
    }

    public int RemainingAds
    {
        get
        {
            // Example: a limit of 3 with 1 ad watched gives 2.
            return ad_Remote.DailyTaskAdLimit - WatchCount;
        }
    }

    public bool CanWatchAd
    {
        get
        {
            return adEvent.IsAdReady && WatchCount < ad_Remote.DailyTaskAdLimit && Application.internetReachability != NetworkReachability.NotReachable;
        }
    }

    public int CollectedTasks
    {
        get
        {
            int collectedCount = 0;
            for (int i = 0; i < dailyTasks.Length; i++)
            {
                if (dailyTasks[i].Collected)
                    collectedCount++;
            }
            return collectedCount;
        }
    }

    public int FinishedTasks
    {
        get
        {
            int finishedCount = 0;
            for (int i = 0; i < dailyTasks.Length; i++)
            {
                if (dailyTasks[i].Finished)
                    finishedCount++;
            }
            return finishedCount;
        }
    }
    public void SetResult(string type, int count)
    {
        if (PlayerInfo.LevelIndex >= 24 && dailyTask_remote.DailyTask_enabled)
        {
            for (int i = 0; i < dailyTasks.Length; i++)
            {
                if (dailyTasks[i].Type == type)
                {
                    dailyTasks[i].Count += count;
                    // Progress is clamped to the range 0 to the remote target. For example, a
                    // Count of 4 with a target of 5, plus 3, gives 5.
                    dailyTasks[i].Count = Mathf.Clamp(dailyTasks[i].Count, 0, dailyTask_remote.TasksDictionary[type].count);
                }
            }
        }
    }

}
