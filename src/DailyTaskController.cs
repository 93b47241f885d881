/*
 * Runs the daily task feature only when LevelIndex is at least 24 and the remote flag is on. On
 * the very first run, Awake fills every slot. Start shows a progress popup for each task whose
 * Count rose above its PreviousCount. OnDisable then copies Count into PreviousCount, so the next
 * scene's popups compare against the counts at the moment this controller was last disabled.
 */
using System.Collections;
using UnityEngine;

public class DailyTaskController : MonoBehaviour
{
    public GameObject taskButton;
    public DailyTaskPopup taskPopup;
    public DailyTaskManager dailyTaskManager;
    public DailyTask_Remote dailyTask_Remote;
    void Awake()
    {
        taskButton.SetActive(PlayerInfo.LevelIndex >= 24 && dailyTask_Remote.DailyTask_enabled);

        if (PlayerInfo.LevelIndex >= 24 && dailyTask_Remote.DailyTask_enabled && dailyTaskManager.IsFirstDailyTask)
        {
            dailyTaskManager.SetNewDayTasks();
            // The flag is cleared after seeding, so later runs keep the saved tasks.
            dailyTaskManager.IsFirstDailyTask = false;
        }
    }

    void Start()
    {
        if (PlayerInfo.LevelIndex >= 24 && dailyTask_Remote.DailyTask_enabled)
        {
            StartPopupCoroutine();
        }
    }

    void OnDisable()
    {
        for (int i = 0; i < dailyTaskManager.dailyTasks.Length; i++)
        {
            dailyTaskManager.dailyTasks[i].PreviousCount = dailyTaskManager.dailyTasks[i].Count;
        }
    }

    void StartPopupCoroutine()
    {
        if (MapTutorialManager.IsTutorialRunning)
            return;

        // No popups are shown when arriving from the Boot scene or while the map tutorial runs.
        if (LoadingManager.previousScene != GameScene.Boot)
        {
            StartCoroutine(TaskPopup());
        }
    }

    /// <summary>
    /// Shows one popup at a time, 2.2 seconds apart. For example, if tasks 0 and 2 have grown, the
    /// order is popup 0, wait, popup 2, wait.
    /// </summary>
    IEnumerator TaskPopup()
    {
        var waitForSeconds = new WaitForSeconds(2.2f);

        for (int i = 0; i < dailyTaskManager.dailyTasks.Length; i++)
        {
            if (dailyTaskManager.dailyTasks[i].PreviousCount < dailyTaskManager.dailyTasks[i].Count)
            {
                taskPopup.ShowPopup(i);
                yield return waitForSeconds;
            }
        }
    }
}
