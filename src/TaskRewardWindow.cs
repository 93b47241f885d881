/*
 * On every enable, picks one random bonus from the remote TaskBonuses, shows its sprite and
 * amount, and grants it straight away. The flying-currency animation plays only in the World
 * scene: coins use FlyMany and other currencies use FlyOne, both starting from Vector3.zero.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TaskRewardWindow : MonoBehaviour
{
    public Image rewardImage;
    public TextMeshProUGUI rewardCount;
    public CurrencyProvider currencyProvider;
    public CurrencySpriteProvider currencySpriteProvider;
    public DailyTask_Remote dailyTask_Remote;
    PurchaseClass reward;

    public void OnEnable()
    {
        // The upper bound is exclusive for ints, so the index runs from 0 to Count − 1. An empty
        // list gives 0, and the indexing then throws.
        var rand = Random.Range(0, dailyTask_Remote.TaskBonuses.Count);
        reward = dailyTask_Remote.TaskBonuses[rand];
        rewardImage.sprite = currencySpriteProvider.GetCurrencySprite(reward.type);
        rewardCount.text = reward.amount.ToString();
        AddReward();
    }

    void AddReward()
    {
        currencyProvider.GetCurrency(reward.type).Add(reward.amount);
        // The currency is added in every scene; only the animation depends on the scene.
        if (LoadingManager.currentScene == GameScene.World)
        {
            if (reward.type == CurrencyType.Coin)
            {
                FlyingCurrenciesController.Instance.FlyMany(reward.type, Vector3.zero);
            }
            else
            {
                FlyingCurrenciesController.Instance.FlyOne(reward.type, Vector3.zero);
            }
        }
    }

}
