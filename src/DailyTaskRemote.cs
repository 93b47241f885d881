/*
 * Typed view over the remote daily task data. Each property passes a field of data straight
 * through. TasksDictionary indexes the task list by type on first access and reuses that result
 * afterwards. DailyTaskManager uses it to attach slots to their info and to cap progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Remotes/DailyTask")]

public class DailyTask_Remote : RemoteConfigData<DailyTasks_RemoteData>
{
    public List<DailyTask_Info> Tasks
    {
        get
        {
            return data.tasks;
        }
    }

    Dictionary<string, DailyTask_Info> tasksDictionary;
    [NonSerialized] bool isTasksLoaded;

    /// <summary>
    /// The lookup is built once and keyed by type. A duplicate type makes Dictionary.Add throw.
    /// </summary>
    public Dictionary<string, DailyTask_Info> TasksDictionary
    {
        get
        {
            if (!isTasksLoaded)
            {
                tasksDictionary = new Dictionary<string, DailyTask_Info>();
                for (int i = 0; i < data.tasks.Count; i++)
                {
                    tasksDictionary.Add(data.tasks[i].type, data.tasks[i]);
                }
                isTasksLoaded = true;
            }
            return tasksDictionary;
        }
    }

    public int RefreshGem
    {
        get
        {
            return data.refreshGem;
        }
    }

    public List<PurchaseClass> TaskBonuses
    {
        get
        {
            return data.taskBonuses;
        }
    }
    public List<int> AchievementRewards
    {
        get
        {
            return data.achievementRewards;
        }
    }
    public bool DailyTask_enabled
    {
        get
        {
            return data.dailyTask_enabled;
        }
    }
}

/// <summary>
/// The shape of the remote payload that DailyTask_Remote exposes.
/// </summary>
[Serializable]
public class DailyTasks_RemoteData
{
    public bool dailyTask_enabled;

    public int refreshGem;

    public List<DailyTask_Info> tasks;

    public List<PurchaseClass> taskBonuses;

    public List<int> achievementRewards;
}

[Serializable]
public class DailyTask_Info
{
    /// <summary>
    /// type is the key matched against DailyTask.Type, count is the target progress, and coin is
    /// the reward paid by CollectReward.
    /// </summary>
    public string type;
    public int count;
    public int coin;
}
