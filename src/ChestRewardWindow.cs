/*
 * Chest reward popup that displays the gem amount when shown. When disabled, it unlocks levels,
 * adds the gems, plays the flying-gem effect and announces that the reward was collected.
 */
using UnityEngine;
using TMPro;

public class ChestRewardWindow : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI rewardCountText;
    [SerializeField] Chest chest;
    [SerializeField] LevelUnlocker levelUnlocker;
    [SerializeField] GameEvent FlyingGemsEvent;
    [SerializeField] GameEvent OnChestRewardCollected;

    void OnEnable()
    {
        rewardCountText.text = chest.GetRewardCount().ToString();
    }

    public void OnDisable()
    {
        levelUnlocker.UnlockLevels();

        chest.AddReward();

        FlyingCurrenciesController.Instance.FlyMany(CurrencyType.Gem, Vector3.zero);

        OnChestRewardCollected.Raise();
    }
}
