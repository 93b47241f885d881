/*
 * Window around the daily bonus panel. While enabled it shows the time left until the next day
 * through GameTimer and refreshes the panel and buttons when a new day starts. After a watched ad
 * it claims with the remote ad multiplier.
 */
using TMPro;
using UnityEngine;

public class DailyBonusWindow : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI timeText;
    [SerializeField] DailyBonusBase dailyBonusBase;
    [SerializeField] DailyBonusWindowButtonController dailyBonusWindowButtonController;
    [SerializeField] Ad_Remote ad_Remote;
    [SerializeField] AdEvent adEvent;
    [SerializeField] I2.Loc.LocalizedString timeString;

    protected virtual void OnEnable()
    {
        GameTimer.Register(UpdateTimeText);
        GameTimer.NewDayEvent += NewDay;
    }

    void OnDisable()
    {
        GameTimer.UnRegister(UpdateTimeText);
        GameTimer.NewDayEvent -= NewDay;
    }

    public void UpdateTimeText()
    {
        System.TimeSpan timeSpan = GameTimer.NextDay - System.DateTime.Now;
        // The remaining time replaces "000" as hours:minutes:seconds, so 5h 3m 9s shows 05:03:09.
        timeText.text = timeString.ToString().Replace("000", timeSpan.ToString("hh\\:mm\\:ss"));
    }

    private void NewDay(int hours)
    {
        dailyBonusBase.SetUI();
        dailyBonusWindowButtonController.SetButtonText();
    }

    public void ShowAd()
    {
        adEvent.ShowAd(OnAdWatched, "DailyBonus", 1);
    }

    public void OnAdWatched()
    {
        dailyBonusBase.ClaimReward(ad_Remote.DailyBonusMultiplier);
    }
}
