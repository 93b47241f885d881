/*
 * Daily bonus state saved in FileBasedPrefs and unlocked from level index 13, with a helper that
 * schedules the daily bonus notification.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MainMenu/DailyBonusInfo")]
public class DailyBonusInfo : ScriptableObject
{
    [SerializeField] private DailyBonus_Remote dailyBonus_Remote;

    public bool IsAvailableLevel => PlayerInfo.LevelIndex >= 13;
    
    public int Streak
    {
        get => FileBasedPrefs.GetInt("DailyBonusStreak", 0);
        set => FileBasedPrefs.SetInt("DailyBonusStreak", value);
    }

    public bool HasClaimed
    {
        get => FileBasedPrefs.GetBool("DailyBonusHasClaimed", false);
        set => FileBasedPrefs.SetBool("DailyBonusHasClaimed", value);
    }

    public void CalculateDailyBonusTime(out NotifInfoClass info)
    {
        var now = System.DateTime.Now;
        // Today at the remote hour; % 24 wraps values such as 25 to hour 1 so the DateTime
        // constructor accepts them.
        var dailyBonusNotifTime = new System.DateTime(now.Year, now.Month, now.Day,
            dailyBonus_Remote.NotifHour % 24, 0, 0);

        if (HasClaimed)
        {
            // Once the bonus has been claimed, the reminder moves to tomorrow.
            dailyBonusNotifTime = dailyBonusNotifTime.AddDays(1);
        }
        
        info = new NotifInfoClass("dailyBonus", dailyBonusNotifTime);
    }
}
