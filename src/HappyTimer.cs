using System;
using UnityEngine;

/// <summary>
/// Countdown helper for timed offers.
/// </summary>
public class HappyTimer : MonoBehaviour
{
    /// <summary>
    /// Counts down to startDate + duration. The clock shows hours, minutes and seconds, e.g.
    /// 26 hours and 5 minutes left give "26:05:00"; once the end passes it shows "00:00:00" and
    /// isFinished is true.
    /// </summary>
    public CountDownClass CountDown_StringClock(DateTime startDate, TimeSpan duration)
    {
        TimeSpan remaining = startDate + duration - DateTime.Now;
        CountDownClass counter = new CountDownClass();
        if (remaining <= TimeSpan.Zero)
        {
            counter.isFinished = true;
            remaining = TimeSpan.Zero;
        }
        counter.showString = ((int)remaining.TotalHours).ToString("00") + ":" + remaining.Minutes.ToString("00") + ":" + remaining.Seconds.ToString("00");
        return counter;
    }
}
