using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as the start joins it (the example's host, scenes and assets, on the engine stand-in's loop): booted once
/// per test run on a fresh save folder, and brought back to the World scene before each test.
/// </summary>
public static class TestGame
{
    private static bool booted;

    public static void World()
    {
        if (!booted)
        {
            booted = true;
            GameHost.Boot(Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
        }
        else if (SceneManager.GetActiveScene().name != GameScene.World.ToString())
        {
            LoadingManager.LoadScene(GameScene.World);
            GameHost.RunUntilScene(GameScene.World, 5f);
        }
        EngineLoop.Run(0.5f);
    }
}
