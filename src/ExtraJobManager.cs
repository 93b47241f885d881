/*
 * Chooses and saves one extra-job level for each kitchen, a block of 40 levels, from the levels
 * the player has finished with at least three stars. InitThreeStarsLevelsList rebuilds the
 * per-kitchen candidate lists from saved level states whenever they are needed. SetFirstExtraJobs
 * gives each kitchen its first candidate, and SetNextExtraJob moves a kitchen's job to the next
 * candidate, wrapping around inside that kitchen. The chosen indexes live in FileBasedPrefs under
 * per-kitchen keys. The chosen level itself is marked through LevelStateManager.ExtraState, so the
 * map shows it as an extra level.
 */
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(menuName = "MainMenu/ExtraJobManager")]
public class ExtraJobManager : ScriptableObject
{
    /// <summary>
    /// Number of levels in one kitchen; the same 40 appears as a literal in LevelResultManager when
    /// it works out the kitchen of an extra level.
    /// </summary>
    private const int subLevelCount = 40;
    /// <summary>
    /// Kitchen holding the player's newest level. With LevelIndex 85 this is (85-1)/40 = 2. With
    /// LevelIndex 0 it is -1/40, which C# truncates to 0.
    /// </summary>
    private int maxKitchenIndex { get { return (PlayerInfo.LevelIndex - 1) / subLevelCount; } }
    [SerializeField]
    private LevelStateManager levelStateManager;

    /// <summary>
    /// One list per kitchen, from 0 through maxKitchenIndex, of level indexes whose state is
    /// ThreeStars or later in the enum's numeric order.
    /// </summary>
    private List<List<int>> threeStarsLevels = new List<List<int>>();

    /// <summary>
    /// Saved count of completed extra jobs; it is sent in the analytics string.
    /// </summary>
    public int PlayedCount
    {
        get
        {
            return FileBasedPrefs.GetInt("ExtraJobPlayedCount", 0);
        }
        set
        {
            FileBasedPrefs.SetInt("ExtraJobPlayedCount", value);
        }
    }

    /// <summary>
    /// Kitchen 0 starts at level 15, so its first 15 levels never qualify; kitchen k covers [40k,
    /// 40k+40). Only levels below PlayerInfo.LevelIndex are checked. For example, LevelIndex 50
    /// scans levels 15–39 and 40–49.
    /// </summary>
    private void InitThreeStarsLevelsList()//مرحله های کاور شده برای کار اضافی
    {
        threeStarsLevels.Clear();
        List<int> kitchenLevels;
        int kitchenStartIndex, kitchenEndIndex;
        for (int kitchenIndex = 0; kitchenIndex <= maxKitchenIndex; kitchenIndex++)
        {
            kitchenLevels = new List<int>();
            kitchenStartIndex = (kitchenIndex == 0) ? 15 : subLevelCount * kitchenIndex;
            kitchenEndIndex = subLevelCount * (kitchenIndex + 1);
            for (int levelIndex = kitchenStartIndex; levelIndex < kitchenEndIndex && levelIndex < PlayerInfo.LevelIndex; levelIndex++)
            {
                if ((int)(levelStateManager.GetState(levelIndex)) >= (int)(LevelState.ThreeStars))
                    kitchenLevels.Add(levelIndex);
            }
            threeStarsLevels.Add(kitchenLevels);
        }
    }
    /// <summary>
    /// Only kitchens whose saved job is 0, which means none is assigned, get a job. Calling this
    /// again leaves existing assignments alone. The job chosen is the lowest qualifying level.
    /// </summary>
    public void SetFirstExtraJobs()//برای اولین شروع کار اضافی
    {
        InitThreeStarsLevelsList();
        for (int kitchenIndex = 0; kitchenIndex <= maxKitchenIndex; kitchenIndex++)
        {
            if (HasExtraJob(kitchenIndex))
            {
                if (GetExtraJobIndex(kitchenIndex) == 0)
                {
                    SetExtraJobIndex(kitchenIndex, GetDefaultExtraJobIndex(kitchenIndex));
                    levelStateManager.ExtraState(GetDefaultExtraJobIndex(kitchenIndex), true);//مرحله های کار اضافی مربوطه در لیست به مرحله های کار اضافی تغییر یافته
                }
            }
        }
    }
    /// <summary>
    /// Puts the current job level back to ThreeStars. Then it scans the next 39 indexes, wrapping
    /// back to the kitchen start, and picks the first candidate found. The level that was just the
    /// job is never picked again.
    /// </summary>
    public void SetNextExtraJob(int kitchenIndex)//کار اضافی قدی
    {
        // A kitchen index out of range is clamped, so any index above maxKitchenIndex acts on the
        // newest kitchen.
        kitchenIndex = Mathf.Clamp(kitchenIndex, 0, maxKitchenIndex);
        InitThreeStarsLevelsList();
        levelStateManager.ExtraState(GetExtraJobIndex(kitchenIndex), false);//کار اضافی قبلی از مرحله های کار اضافی به مرحله های داشته سه ستاره تغییر می یابد
        for (int levelIndex = GetExtraJobIndex(kitchenIndex) + 1; levelIndex < GetExtraJobIndex(kitchenIndex) + subLevelCount; levelIndex++)
        {
            // Wraps the scan inside the kitchen. For kitchen 1 with job 75, indexes 76..114 are
            // scanned: 76–79 are used as they are, and 80–114 map to 40–74.
            int newLevelIndex = (levelIndex < (kitchenIndex + 1) * subLevelCount) ? levelIndex : levelIndex - subLevelCount;

            if (threeStarsLevels[kitchenIndex].Contains(newLevelIndex))
            {
                levelStateManager.ExtraState(newLevelIndex, true);
                SetExtraJobIndex(kitchenIndex, newLevelIndex);//کار اضافی قدی جایگزین شامل مرحله های کار اضافی می شود
                return;
            }
        }
        // Reached when the scan finds no other qualifying level in the kitchen; the saved job
        // index keeps its old value.
        Debug.LogError("SetNextExtraJob");
    }

    /// <summary>
    /// Requires more than one qualifying level, so that SetNextExtraJob has another level to move
    /// to.
    /// </summary>
    public bool HasExtraJob(int kitchenIndex)
    {
        InitThreeStarsLevelsList();
        kitchenIndex = Mathf.Clamp(kitchenIndex, 0, maxKitchenIndex);
        return (threeStarsLevels[kitchenIndex].Count > 1);
    }
    /// <summary>
    /// Returns 0 when no job has been saved; SetFirstExtraJobs treats 0 as unassigned.
    /// </summary>
    public int GetExtraJobIndex(int kitchenIndex)
    {
        kitchenIndex = Mathf.Clamp(kitchenIndex, 0, maxKitchenIndex);
        return FileBasedPrefs.GetInt("ExtraJobLevelIndex_" + kitchenIndex, 0);

    }
    private void SetExtraJobIndex(int kitchenIndex, int jobIndex)
    {
        kitchenIndex = Mathf.Clamp(kitchenIndex, 0, maxKitchenIndex);
        FileBasedPrefs.SetInt("ExtraJobLevelIndex_" + kitchenIndex, jobIndex);
    }
    /// <summary>
    /// Returns the lowest qualifying level. It needs InitThreeStarsLevelsList to have run and the
    /// kitchen's list to be non-empty, which SetFirstExtraJobs makes sure of by checking
    /// HasExtraJob first.
    /// </summary>
    private int GetDefaultExtraJobIndex(int kitchenIndex)
    {
        kitchenIndex = Mathf.Clamp(kitchenIndex, 0, maxKitchenIndex);
        return threeStarsLevels[kitchenIndex][0];
    }

    public void SendAnalyticEvent(int currentLevel)
    {
        // For example, level 12 after 3 plays gives "_L.12_EC.3".
        string extraInfo = "_L." + currentLevel + "_EC." + PlayedCount;
        HappyAnalyticEvents.Firebase_ExtraInfo("extraJob_Done", extraInfo);
    }
}
