/*
 * Represents one daily-task slot, identified by index. The slot's type, progress count and
 * collected flag are kept in PlayerPrefs under keys suffixed with that index. Info, which holds
 * the target, is not persisted. After a restart, LoadTask must set Info before Description or
 * Finished are read, because both read it. SetNewTask also resets progress and the collected flag.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "MainMenu/DailyTask")]
public class DailyTask : ScriptableObject
{
    public int index;


    public DailyTask_Info Info { get; private set; }

    public int PreviousCount { get; set; }

    public void SetNewTask(DailyTask_Info info)
    {
        Info = info;
        Type = info.type;
        Count = 0;
        Collected = false;
    }

    public void LoadTask(DailyTask_Info info)
    {
        Info = info;
    }

    public string Type
    {
        // Falls back to the pass type when no type has been stored.
        get => PlayerPrefs.GetString("DailyTaskType" + index, TaskType.pass);
        set => PlayerPrefs.SetString("DailyTaskType" + index, value);
    }

    public int Count
    {
        get => PlayerPrefs.GetInt("DailyTaskCount" + index, 0);
        set => PlayerPrefs.SetInt("DailyTaskCount" + index, value);
    }

    public bool Collected
    {
        get => PlayerPrefsX.GetBool("DailyTaskCollected" + index, false);
        set => PlayerPrefsX.SetBool("DailyTaskCollected" + index, value);
    }

    public string Name => new I2.Loc.LocalizedString("Tasks/TaskName_" + Type).ToString();
    /// <summary>
    /// The "000" placeholder in the localized text becomes the task's target, Info.count.
    /// </summary>
    public string Description => new I2.Loc.LocalizedString("Tasks/TaskDesc_" + Type).ToString().Replace("000", Info.count.ToString());

    /// <summary>
    /// For example, a Count of 5 against a target of 5 counts as finished.
    /// </summary>
    public bool Finished => Count >= Info.count;
}

/// <summary>
/// These strings are stored as a task's Type and are also appended to the localization keys for
/// names and descriptions.
/// </summary>
public class TaskType
{
    public const string pass = "pass";
    public const string serve = "serve";
    public const string coin = "coin";
    public const string tipcoin = "tipcoin";
    public const string upgradecookercoin = "upgradecookercoin";
    public const string upgradefoodcoin = "upgradefoodcoin";
    public const string threestar = "threestar";
    public const string like = "like";
    public const string dish = "dish";
    public const string boost = "boost";
}
