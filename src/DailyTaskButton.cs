/*
 * Button that opens the daily task window and shows two badges. The available badge stays on until
 * the button is clicked, and only while fewer than three tasks are finished. The collect badge is
 * on while a finished task has not been collected. The badges are refreshed when a reward is
 * collected and reset at each new day.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyTaskButton : MonoBehaviour
{
    public DailyTaskManager dailyTaskManager;
    public Image availableSign, collectSign;
    /// <summary>
    /// This field is static, so every instance shares it. It is cleared only by NewDay.
    /// </summary>
    static bool isClicked;
    public GameEvent onRewardCollected;
    public GameEvent openTaskWindowEvent;

    void Awake()
    {
        dailyTaskManager.LoadTasks();
        availableSign.enabled = !isClicked && dailyTaskManager.FinishedTasks < 3;
        SetCollectSignState();
    }

    void OnEnable()
    {
        GameTimer.NewDayEvent += NewDay;
        onRewardCollected.Register(SetCollectSignState);
    }

    void OnDisable()
    {
        GameTimer.NewDayEvent -= NewDay;
        onRewardCollected.UnRegister(SetCollectSignState);
    }

    void SetCollectSignState()
    {
        // Example: 2 tasks finished and 1 collected gives 1 < 2, so the badge is shown.
        collectSign.enabled = dailyTaskManager.CollectedTasks < dailyTaskManager.FinishedTasks;
    }
 

    void NewDay(int hour)
    {
        isClicked = false;
        availableSign.enabled = true;
        // The new-day reset here also clears the bonus flag and re-rolls every slot, which sets
        // WatchCount back to zero.
        dailyTaskManager.IsRewardCollected = false;
        dailyTaskManager.SetNewDayTasks();
        SetCollectSignState();
    }

    public void OnClick()
    {
        isClicked = true;
        availableSign.enabled = false;
        openTaskWindowEvent.Raise();
    }

}
