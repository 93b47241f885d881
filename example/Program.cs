using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the host's part (GameHost), boots into the World scene, opens level 1, plays it to its end as a player
/// would, and prints what the game shows at each step. The save folder is the first argument, else GAME_SAVE_FOLDER,
/// else a new folder under the system's temp folder.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string folder = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SAVE_FOLDER") ?? Path.Combine(Path.GetTempPath(), "cooking-game-" + Guid.NewGuid().ToString("N"));
        GameHost.Boot(folder);
        EngineLoop.Run(1f);
        Show("Booted");

        // A new player first enters the first restaurant's world: it unlocks its first levels, and the map opens again.
        // A returning player's world is back from the save.
        if (GameAssets.Get<CurrentWorld>().CurrentWorldNumber == 0)
        {
            GameHost.Tap(GameHost.Find<WorldButton>().transform.Find("button").GetComponent<Button>());
            GameHost.RunUntilScene(GameScene.World, 5f);
            EngineLoop.Run(2f);
            Show("World 1 entered");
        }

        LevelButton level1 = GameHost.FindAll<LevelButton>()[0];
        GameHost.Tap(Wiring.Get<Button>(level1, "button"));
        EngineLoop.Run(1f);
        LevelWindow window = GameHost.Find<LevelWindow>();
        Console.WriteLine("Level window open: {0}, title: {1}", window.gameObject.activeInHierarchy, Wiring.Get<I2.Loc.LocalizationParamsManager>(window, "titleLocalParamsManager").GetComponent<TMPro.TextMeshProUGUI>()?.text);

        GameHost.Tap(window.transform.Find("Play").GetComponent<Button>());
        GameHost.RunUntilScene(GameScene.Kitchen, 5f);
        Show("Play pressed");

        KitchenPlayer.Play();
        Show("Level over");

        GameHost.Find<LevelManager>()?.ExitScene();
        GameHost.RunUntilScene(GameScene.World, 5f);
        EngineLoop.Run(2f);
        Show("Back on the map");

        foreach (Exception e in EngineLoop.Exceptions)
        {
            Console.WriteLine("Error seen: " + e.GetType().Name + ": " + e.Message);
        }
    }

    private static void Show(string step)
    {
        Console.WriteLine("[{0}] scene {1} | coins {2} | gems {3} | energy {4} | level reached {5} | world {6} | keys {7}", step, SceneManager.GetActiveScene().name,
            GameAssets.Get<Currency>("coin").Count, GameAssets.Get<Currency>("gem").Count, GameAssets.Get<Energy>().GetCountText, PlayerInfo.LevelIndex + 1,
            GameAssets.Get<CurrentWorld>().CurrentWorldNumber, GameAssets.Get<PlayerInfo>().Keys);
    }
}
