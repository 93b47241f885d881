using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// We can register to timerEvent and new dayEvent to send repetitive or a certain time notification
/// We can directly access to GameTimer.NextDay local time.
/// </summary>

public class GameTimer : MonoBehaviour
{
    private static event Action TimerEvent;
    public static event Action<int> NewDayEvent;

    public static DateTime NextDay
    {
        // The next-day boundary is stored as text; when unset it falls back to today's midnight,
        // so the first check counts as a new day.
        get { return DateTime.Parse(FileBasedPrefs.GetString("GameTimerNextDay", DateTime.Today.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture); }
        private set { FileBasedPrefs.SetString("GameTimerNextDay", value.ToString(CultureInfo.InvariantCulture)); }
    }

    void Start()
    {
        StartTimer();
    }

    void OnDisable()
    {
        // Clears every listener when this object is disabled, so listeners must register again
        // after a reload.
        TimerEvent = null;
    }

    public static void Register(Action listener)
    {
        // Registration is ignored outside the World scene; a registered listener is also invoked
        // once right away.
        if (LoadingManager.currentScene != GameScene.World)
            return;

        TimerEvent += listener;
        listener?.Invoke();
    }

    public static void UnRegister(Action listener)
    {
        if (LoadingManager.currentScene != GameScene.World)
            return;

        TimerEvent -= listener;
    }

    //CALL THIS, AFTER TIMEMANAGER IS REGISTERED TO TIMER EVENT
    public void StartTimer()
    {
        StartCoroutine(Timer());
    }

    IEnumerator Timer()
    {
        // Ticks about once per second measured on Time.time, so the timer follows time scale and
        // pauses with it.
        int interval = 1;
        int nextActionTime = (int)Time.time;
        WaitUntil waitUntil = new WaitUntil(() => Time.time > nextActionTime);

        while (true)
        {
            TimerEvent?.Invoke();

            if (DateTime.Now > NextDay)
            {
                // Passes the whole hours of the overrun, so a delay of one day and three hours reports
                // 27 and a listener can tell a missed day.
                NewDayEvent?.Invoke((int)(DateTime.Now - NextDay).TotalHours);
                // The next boundary is the coming midnight, not NextDay plus one day, so missed
                // days are not replayed.
                NextDay = DateTime.Today + TimeSpan.FromDays(1);
            }

            nextActionTime += interval;

            yield return waitUntil;
        }
    }
}
