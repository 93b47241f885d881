/*
 * Daily bonus panel. The bonus needs two collected tasks. Until then, two circles show progress
 * and a text shows how many tasks are left. The collect button appears once at least two tasks are
 * collected and the bonus is not yet claimed. Claiming sets IsRewardCollected and raises
 * openTaskRewardWindowEvent. The panel redraws on each onRewardCollected and updates the countdown
 * on every GameTimer tick. A new day clears the claim and closes the window. All subscriptions
 * made in OnEnable are removed in OnDisable.
 */
using I2.Loc;
using TMPro;
using UnityEngine;

public class TaskWindowReward : MonoBehaviour
{
    public GameObject leftRewardDesc,
        collectedRewardDesc;
    public LocalizationParamsManager leftRewardDescParam;
    public TextMeshProUGUI timeText;
    public GameObject reward, collectedReward, progress;
    public GameObject circle_1_completed, circle_1_notCompleted, circle_2_completed, circle_2_notCompleted, collectButton;
    public DailyTaskManager dailyTaskManager;
    public GameEvent openTaskRewardWindowEvent;
    public GameEvent onRewardCollected;
    public WindowController windowController;
    bool areTasksCollected
    {
        get
        {
            // Two collected tasks unlock the bonus.
            return dailyTaskManager.CollectedTasks >= 2;
        }
    }
    int collectedTasks
    {
        get
        {
            return dailyTaskManager.CollectedTasks;
        }
    }

    public void OnEnable()
    {
        SetUI();
        onRewardCollected.Register(SetUI);
        GameTimer.Register(UpdateTimeText);
        GameTimer.NewDayEvent += OnNewDay;
    }

    void OnDisable()
    {
        onRewardCollected.UnRegister(SetUI);
        GameTimer.UnRegister(UpdateTimeText);
        GameTimer.NewDayEvent -= OnNewDay;
    }

    void SetUI()
    {
        SetRewardUI();
        SetProgressUI();
        SetDescriptionText();
        SetCollectButtonState();
    }

    public void SetCollectButtonState()
    {
        collectButton.SetActive(!dailyTaskManager.IsRewardCollected && areTasksCollected);
    }

    public void SetRewardUI()
    {
        reward.SetActive(!dailyTaskManager.IsRewardCollected);
        collectedReward.SetActive(dailyTaskManager.IsRewardCollected);
    }

    public void SetProgressUI()
    {
        progress.SetActive(!areTasksCollected && !dailyTaskManager.IsRewardCollected);
        // Example: with 1 collected task, circle 1 shows as completed and circle 2 as not
        // completed.
        if (!areTasksCollected && !dailyTaskManager.IsRewardCollected)
        {
            circle_1_completed.SetActive(collectedTasks >= 1);
            circle_1_notCompleted.SetActive(collectedTasks < 1);
            circle_2_completed.SetActive(collectedTasks >= 2);
            circle_2_notCompleted.SetActive(collectedTasks < 2);
        }
    }

    public void SetDescriptionText()
    {
        leftRewardDesc.SetActive(!areTasksCollected);
        collectedRewardDesc.SetActive(dailyTaskManager.IsRewardCollected);
        if (!areTasksCollected)
        {
            // Example: with 1 collected task, the value shown is 2 − 1 = 1.
            leftRewardDescParam.SetParameterValue("value", (2 - collectedTasks).ToString());
        }
    }

    public void UpdateTimeText()
    {
        // The hh:mm:ss format shows only the hours component of the time left until
        // GameTimer.NextDay, so any whole days are not shown.
        var timeDifference = GameTimer.NextDay - System.DateTime.Now;
        timeText.text = timeDifference.ToString(@"hh\:mm\:ss");
    }

    public void OnNewDay(int hours)
    {
        // The claim is cleared before SetUI, so the redraw shows the bonus as unclaimed.
        dailyTaskManager.IsRewardCollected = false;
        SetUI();
        windowController.CloseWindow();
    }

    public void CollectReward()
    {
        dailyTaskManager.IsRewardCollected = true;
        SetUI();
        openTaskRewardWindowEvent.Raise();
    }
}
