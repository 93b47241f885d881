/*
 * Drives the daily bonus sign on a menu button, but only for the shop layout whose type matches
 * shopType. A new day resets or continues the streak and shows the sign again, and a claim hides
 * the sign.
 */
using UnityEngine;

public class DailyBonusButton : MonoBehaviour
{
    [SerializeField] GameObject dailyBonusSign;
    [SerializeField] DailyBonusInfo dailyBonusInfo;
    [SerializeField] GameEvent OnDailyBonusClaimed;
    [SerializeField] MainInfo_RemoteConfigData mainInfo_Remote;
    [SerializeField] int shopType;

    void Awake()
    {
        dailyBonusSign.SetActive(dailyBonusInfo.IsAvailableLevel && !dailyBonusInfo.HasClaimed && mainInfo_Remote.ShopType == shopType);
        // Disabling the component here keeps OnEnable from subscribing for other shop types.
        enabled = mainInfo_Remote.ShopType == shopType;
    }

    void OnEnable()
    {
        if (mainInfo_Remote.ShopType == shopType)
        {
            OnDailyBonusClaimed.Register(DisableDailyBonusign);
            GameTimer.NewDayEvent += NewDay;
        }
    }

    void OnDisable()
    {
        if (mainInfo_Remote.ShopType == shopType)
        {
            OnDailyBonusClaimed.UnRegister(DisableDailyBonusign);
            GameTimer.NewDayEvent -= NewDay;
        }
    }

    private void NewDay(int hours)
    {
        // A missed day, or a gap of 24 hours or more, resets the streak to zero; the day can be
        // claimed.
        if (!dailyBonusInfo.HasClaimed || hours >= 24)
        {
            dailyBonusInfo.Streak = 0;
            dailyBonusInfo.HasClaimed = false;
        }
        else
        {
            // Claimed within 24 hours: the streak continues and wraps to zero after seven days, so
            // 7 becomes 0 while 5 stays 5.
            dailyBonusInfo.HasClaimed = false;
            if (dailyBonusInfo.Streak >= 7)
                dailyBonusInfo.Streak = 0;
        }

        // Unlike in Awake, HasClaimed is not checked, because both branches have just cleared it.
        dailyBonusSign.SetActive(dailyBonusInfo.IsAvailableLevel && mainInfo_Remote.ShopType == shopType);
    }

    private void DisableDailyBonusign()
    {
        dailyBonusSign.SetActive(false);
    }
}
