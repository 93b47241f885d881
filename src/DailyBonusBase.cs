/*
 * Daily bonus panel. SetUI paints each item from the remote bonus table and marks today's item
 * green. ClaimReward pays the bonus at the streak index into the matching currency and plays a
 * flying-currency effect in the world scene; SetInfo then records the claim. OnClick closes the
 * window when today is already claimed and claims otherwise. Items, remote bonuses and streak
 * share one index, so the table needs an entry for every item and for the current streak.
 */
using UnityEngine;

public class DailyBonusBase : MonoBehaviour
{
    [SerializeField] protected DailyBonusItemBase[] dailyBonusItems;
    [SerializeField] protected ItemBackgroundSprite itemBackgroundSprite;
    [SerializeField] protected DailyBonusInfo dailyBonusInfo;
    [SerializeField] protected CurrencySpriteProvider currencySpriteProvider;
    [SerializeField] WindowController windowController;
    [SerializeField] protected DailyBonus_Remote dailyBonus_Remote;
    [SerializeField] protected GameEvent OnDailyBonusClaimed;
    [SerializeField] protected Currency[] currencies;

    [System.Serializable]
    protected struct ItemBackgroundSprite
    {
        [SerializeField] Sprite yellow;
        [SerializeField] Sprite green;

        public Sprite Yellow { get => yellow; }
        public Sprite Green { get => green; }
    }


    protected virtual void OnEnable()
    {
        SetUI();
    }

    public void SetUI()
    {
        // Index of today's item: after a claim the streak is already one past it. Streak 3 claimed
        // gives 2, and streak 3 unclaimed gives 3.
        int streak = dailyBonusInfo.HasClaimed ? dailyBonusInfo.Streak - 1 : dailyBonusInfo.Streak;

        for (int i = 0; i < dailyBonusItems.Length; i++)
        {
            Sprite sprite = streak == i ? itemBackgroundSprite.Green : itemBackgroundSprite.Yellow;

            // Gem and coin bonuses choose their sprite by the bonus's sprite index; other types
            // choose it by currency type.
            if (dailyBonus_Remote.Bonuses[i].type == CurrencyType.Gem)
            {
                dailyBonusItems[i].SetUI(dailyBonusInfo.Streak, sprite, currencySpriteProvider.GetGemCurrencySprite(dailyBonus_Remote.Bonuses[i].spriteIndex),
dailyBonus_Remote.Bonuses[i].amount, dailyBonusInfo.HasClaimed);
            }
            else if (dailyBonus_Remote.Bonuses[i].type == CurrencyType.Coin)
            {
                dailyBonusItems[i].SetUI(dailyBonusInfo.Streak, sprite, currencySpriteProvider.GetCoinCurrencySprite(dailyBonus_Remote.Bonuses[i].spriteIndex),
dailyBonus_Remote.Bonuses[i].amount, dailyBonusInfo.HasClaimed);
            }
            else
            {
                dailyBonusItems[i].SetUI(dailyBonusInfo.Streak, sprite, currencySpriteProvider.GetCurrencySprite(dailyBonus_Remote.Bonuses[i].type), dailyBonus_Remote.Bonuses[i].amount, dailyBonusInfo.HasClaimed);
            }
        }
    }

    public void OnClick()
    {
        if (dailyBonusInfo.HasClaimed)
        {
            windowController.CloseWindow();
            return;
        }

        ClaimReward();
    }

    public void ClaimReward(int bonusMultiplier = 1)
    {
        // Reads the streak before SetInfo increments it, so the payout is the bonus for the day
        // being claimed.
        int streak = dailyBonusInfo.Streak;

        for (int i = 0; i < currencies.Length; i++)
        {
            // Only the first currency whose type matches is paid; with no match nothing is paid,
            // yet the claim is still recorded below.
            if (currencies[i].Type == dailyBonus_Remote.Bonuses[streak].type)
            {
                // The ad path passes the remote multiplier, so an amount of 50 with multiplier 2
                // adds 100.
                currencies[i].Add(dailyBonus_Remote.Bonuses[streak].amount * bonusMultiplier, true);

                if (LoadingManager.currentScene == GameScene.World)
                {
                    if (currencies[i].Type == CurrencyType.Gem || currencies[i].Type == CurrencyType.Coin)
                    {
                        // Gems and coins fly as many icons from the claimed item's position; other
                        // types fly as one.
                        FlyingCurrenciesController.Instance.FlyMany(currencies[i].Type, dailyBonusItems[streak].transform.position);
                    }
                    else
                    {
                        FlyingCurrenciesController.Instance.FlyOne(currencies[i].Type, dailyBonusItems[streak].transform.position);
                    }
                }

                break;
            }
        }


        SetInfo();
    }

    protected virtual void SetInfo()
    {
        // The index is taken before HasClaimed is set, so the check mark goes on the item claimed
        // now.
        int streak = dailyBonusInfo.HasClaimed ? dailyBonusInfo.Streak - 1 : dailyBonusInfo.Streak;
        dailyBonusInfo.HasClaimed = true;
        dailyBonusItems[streak].SetTodayEarnedReward();
        dailyBonusInfo.Streak++;

        OnDailyBonusClaimed.Raise();
    }

}
