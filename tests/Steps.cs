using System;
using UnityEngine;

/// <summary>
/// What the tests of the shop, energy, ads, offers and daily parts do to the running game: time passing as the game
/// reads it, a player's level as a save gives it, and closing the windows a test opened.
/// </summary>
public static class Steps
{
    /// <summary>Time passes for a timer as the game sees it: its saved end comes that much closer, read again as on a new start.</summary>
    public static void Later(CoolDown coolDown, double minutes)
    {
        string key = Wiring.Get<string>(coolDown, "name") + "EndTime";
        FileBasedPrefs.SetString(key, (DateTime.Parse(FileBasedPrefs.GetString(key)) - TimeSpan.FromMinutes(minutes)).ToString());
        Wiring.Set(coolDown, "isEndTimeLoaded", false);
    }

    /// <summary>The day turns: GameTimer's saved next-day boundary lies that many hours (and a minute) in the past, and its tick sees it.</summary>
    public static void NextDayAfter(int hoursLate)
    {
        FileBasedPrefs.SetString("GameTimerNextDay", (DateTime.Now - TimeSpan.FromHours(hoursLate) - TimeSpan.FromMinutes(1)).ToString("s"));
        EngineLoop.Run(1.5f);
    }

    /// <summary>
    /// Sets the level the player reached (zero-based) and loads the World scene again, as a new start does (which also
    /// starts with no tutorial running). Returns the level before, for the test to go back to.
    /// </summary>
    public static int AtLevel(int levelIndex)
    {
        int before = PlayerInfo.LevelIndex;
        typeof(PlayerInfo).GetProperty(nameof(PlayerInfo.LevelIndex)).GetSetMethod(true).Invoke(null, new object[] { levelIndex });
        MapTutorialManager.IsTutorialRunning = false;
        LoadingManager.LoadScene(GameScene.World);
        EngineLoop.Run(0.5f);
        GameHost.RunUntilScene(GameScene.World, 5f);
        EngineLoop.Run(0.5f);
        TestGame.DropListenersOfGoneObjects();
        return before;
    }

    /// <summary>The player has seen the event's map tutorial, which otherwise runs first on a map past the event's start level.</summary>
    public static void EventTutorialSeen()
    {
        FileBasedPrefs.SetBool("IsEventTutorialFinished", true);
    }

    /// <summary>Closes every open window of the scene, as the player's taps on their close buttons do.</summary>
    public static void CloseWindows()
    {
        foreach (WindowController window in GameHost.FindAll<WindowController>())
        {
            window.CloseWindow();
        }
        EngineLoop.Run(1f);
    }
}
