/*
 * Checks the Android reminders the game schedules when it is paused. Paused() pauses the engine
 * loop, copies what was scheduled, then resumes and expects the schedule to be empty, so each test
 * sees only one pause's reminders. The tests share one running game through TestGame.World, so the
 * language and energy they change are set back in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using I2.Loc;
using Unity.Notifications.Android;
using UnityEngine;
using Xunit;

/// <summary>LocalNotificationManager schedules its reminders when the game goes to the background.</summary>
public class NotificationTests
{
    /// <summary>
    /// The list is copied before resuming because resuming is expected to clear every scheduled
    /// notification; read afterwards, it would be empty.
    /// </summary>
    private static List<AndroidNotification> Paused()
    {
        EngineLoop.SetPaused(true);
        List<AndroidNotification> scheduled = AndroidNotificationCenter.ScheduledNotifications.Select(x => x.Notification).ToList();
        Assert.All(AndroidNotificationCenter.ScheduledNotifications, x => Assert.Equal("Cooking_channel", x.Channel));
        EngineLoop.SetPaused(false);
        Assert.Empty(AndroidNotificationCenter.ScheduledNotifications);
        return scheduled;
    }

    [Fact]
    public void PauseSchedulesTheReturnRemindersAtTheStartClockWithTheirText()
    {
        TestGame.World();

        DateTime now = DateTime.Now;
        List<AndroidNotification> scheduled = Paused();

        // 19:00 today when that is more than two hours away, else tomorrow; the second a day later.
        int hoursAhead = 19 - now.Hour;
        // Only the clock hour is compared, and the minutes are taken off. At 15:40 hoursAhead is
        // 4, giving 4h−40min, which is 19:00 today. At 18:10 it is 1, giving 25h−10min, which is
        // 19:00 tomorrow. At 21:15 it is −2, giving 22h−15min, also 19:00 tomorrow.
        DateTime first = now + new TimeSpan(hoursAhead + (hoursAhead > 2 ? 0 : 24), -now.Minute, 0);
        var texts = new Dictionary<string, string>
        {
            { "Your kitchen misses you", "Come back and cook something tasty!" },
            { "Customers are waiting", "New customers are hungry for your dishes." }
        };
        List<AndroidNotification> returns = scheduled.Where(x => texts.ContainsKey(x.Title)).ToList();
        Assert.Equal(2, returns.Count);
        Assert.All(returns, x => Assert.Equal(texts[x.Title], x.Text));
        // The earlier reminder is expected first in the list, within five seconds of that clock
        // time.
        Assert.InRange((returns[0].FireTime - first).TotalSeconds, -5, 5);
        Assert.Equal(TimeSpan.FromHours(24), returns[1].FireTime - returns[0].FireTime);
    }

    [Fact]
    public void RightToLeftTextIsReversedByGrapheme()
    {
        TestGame.World();
        // The current language is global to the localization library, and later tests read English
        // texts.
        LocalizationManager.CurrentLanguage = "Persian";
        try
        {
            List<AndroidNotification> scheduled = Paused();

            List<string> reversed = LocalizationManager.GetTermsList("Messages/Return_Title")
                .Select(term => string.Concat(Graphemes(LocalizationManager.GetTranslation(term)).Reverse())).ToList();
            Assert.Equal(2, scheduled.Count(x => reversed.Contains(x.Title)));
        }
        finally
        {
            LocalizationManager.CurrentLanguage = "English";
        }
    }

    [Fact]
    public void EnergyReminderIsAddedOnceWhenEnoughEnergyIsMissing()
    {
        TestGame.World();
        Energy energy = GameAssets.Get<Energy>();
        energy.RecoveringTime.Finish();
        try
        {
            // One unit missing is under the limit: no energy reminder.
            energy.Use();
            // Reloading the World scene makes its start code register the energy reminder again
            // for the current missing count.
            Reload();
            Assert.DoesNotContain(Paused(), x => x.Title == "Energy full");

            // Two missing: the reminder fires five seconds before energy is full; the scene's
            // second registration adds no copy.
            energy.Use();
            Reload();
            Reload();
            // This is read after the reloads, so the remaining recovery time matches the one the
            // reminder was scheduled from.
            DateTime full = DateTime.Now + energy.RecoveringTime.RemainingTime;
            AndroidNotification reminder = Assert.Single(Paused(), x => x.Title == "Energy full");
            Assert.Equal("Your energy is full. Time to cook!", reminder.Text);
            Assert.InRange((full - reminder.FireTime).TotalSeconds, 4, 6);
        }
        finally
        {
            // Energy is refilled even when an assertion failed, because later tests expect the
            // shared game at full energy.
            energy.RecoveringTime.Finish();
        }
    }

    private static void Reload()
    {
        // Two seconds of loop let the loaded scene start up before the next pause.
        LoadingManager.LoadScene(GameScene.World);
        EngineLoop.Run(2f);
    }

    private static IEnumerable<string> Graphemes(string text)
    {
        TextElementEnumerator elements = StringInfo.GetTextElementEnumerator(text);
        while (elements.MoveNext())
        {
            yield return elements.GetTextElement();
        }
    }
}
