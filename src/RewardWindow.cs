/*
 * Reward popup shown after a finished ad. On enable it takes the reward from RewardWindowEvent and
 * shows its sprite and count, e.g. "x 25". EarnRewardUI runs the reward's UI step and, only in the
 * World scene, plays flying gems or coins; energy rewards get no flying effect.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class RewardWindow : MonoBehaviour
{
    [SerializeField] Image rewardImage;
    [SerializeField] TextMeshProUGUI rewardCountText;
    [SerializeField] RewardWindowEvent rewardWindowEvent;

    AdReward adReward;

    void OnEnable()
    {
        adReward = rewardWindowEvent.AdReward;

        rewardImage.sprite = adReward.Sprite;

        rewardCountText.text = $"x {adReward.RewardCount.ToString()}";
    }

    public void EarnRewardUI()
    {
        adReward.AddRewardUI();

        if (LoadingManager.currentScene == GameScene.World)
        {
            if (adReward.Type == AdType.Gem)
            {
                FlyingCurrenciesController.Instance.FlyMany(CurrencyType.Gem, Vector3.zero);
            }
            else if (adReward.Type == AdType.Coin)
            {
                FlyingCurrenciesController.Instance.FlyMany(CurrencyType.Coin, Vector3.zero);
            }
        }
    }
}
