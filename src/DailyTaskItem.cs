/*
 * One row in the task window, drawing its DailyTask. SetUI runs on enable and after every change.
 * Collecting adds the task's coins, marks the task collected and raises onRewardCollected, so the
 * badge and bonus views refresh. A refresh, paid by an ad or by a gem purchase, replaces the slot
 * at this row's sibling index. That means the order of rows in the hierarchy must match the order
 * of dailyTasks.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class DailyTaskItem : MonoBehaviour
{
    public Transform iconTransform;
    public TextMeshProUGUI _name, description, rewardCount, refreshGemCount, progressCount;
    public Image progressBar;
    public GameObject adButton, gemButton, collectButton, collectedPanel;
    public AdEvent adEvent;
    public DailyTask task;
    public GameEvent onRewardCollected;
    public CurrencyProvider currencyProvider;
    public InternalShoppingManager internalShoppingManager;
    public DailyTaskManager dailyTaskManager;

    public void OnEnable()
    {
        SetUI();
    }

    public void SetUI()
    {
        _name.text = task.Name;
        description.text = task.Description;
        rewardCount.text = task.Info.coin.ToString();
        progressCount.text = task.Count + "/" + task.Info.count;
        // The float cast avoids integer division. For example, 3 of 5 gives 0.6, where integer
        // division would give 0.
        progressBar.fillAmount = task.Count / (float)task.Info.count;
        // For an unfinished task exactly one refresh button is active: the ad button while
        // CanWatchAd holds, otherwise the gem button.
        adButton.SetActive(!task.Finished && dailyTaskManager.CanWatchAd);
        gemButton.SetActive(!task.Finished && !dailyTaskManager.CanWatchAd);
        refreshGemCount.text = dailyTaskManager.dailyTask_remote.RefreshGem.ToString();
        collectButton.SetActive(task.Finished && !task.Collected);
        collectedPanel.SetActive(task.Collected);
    }

    public void CollectReward()
    {
        currencyProvider.GetCurrency(CurrencyType.Coin).Add(task.Info.coin);
        FlyingCurrenciesController.Instance.FlyMany(CurrencyType.Coin, iconTransform.position);
        task.Collected = true;
        SetUI();
        onRewardCollected.Raise();
    }

    public void RefreshAd()
    {
        // The remaining ad count is passed along with the completion callback.
        adEvent.ShowAd(OnRefreshAdWatched, "Task", dailyTaskManager.RemainingAds);
    }

    void OnRefreshAdWatched()
    {
        // The count is raised before RefreshTask, so the CanWatchAd check in SetUI already sees
        // the new count.
        dailyTaskManager.WatchCount++;
        RefreshTask();
    }

    public void RefreshGem()
    {
        internalShoppingManager.Purchase(5, RefreshTask, "Task");
    }

    public void RefreshTask()
    {
        // The row's position among its siblings picks which dailyTasks slot gets a new task.
        dailyTaskManager.SetNewTask(transform.GetSiblingIndex());
        SetUI();
    }

}
