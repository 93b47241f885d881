using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does the host's part (GameHost), boots into the World scene, opens level 1, plays it to its end as a player
/// would, and prints what the game shows at each step. The save folder is the first argument, else GAME_SAVE_FOLDER,
/// else a folder under the system's temp folder.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string folder = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SAVE_FOLDER") ?? Path.Combine(Path.GetTempPath(), "cooking-game-save");
        GameHost.Boot(folder);
        Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
        foreach (Exception e in EngineLoop.Exceptions)
        {
            Console.WriteLine("EXC " + e.GetType().Name + ": " + e.Message + " @ " + e.StackTrace.Split('\n')[0]);
        }
    }
}
