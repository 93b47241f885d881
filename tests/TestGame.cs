using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("ByName", "Game.Tests")]
[assembly: TestCaseOrderer("ByName", "Game.Tests")]

/// <summary>
/// The tests share one game, so they run in one order on every run and every machine: classes, then their tests, by name.
/// </summary>
public class ByName : ITestCollectionOrderer, ITestCaseOrderer
{
    public System.Collections.Generic.IEnumerable<ITestCollection> OrderTestCollections(System.Collections.Generic.IEnumerable<ITestCollection> collections)
    {
        return System.Linq.Enumerable.OrderBy(collections, c => c.DisplayName, StringComparer.Ordinal);
    }

    public System.Collections.Generic.IEnumerable<T> OrderTestCases<T>(System.Collections.Generic.IEnumerable<T> testCases) where T : ITestCase
    {
        return System.Linq.Enumerable.OrderBy(testCases, t => t.TestMethod.Method.Name, StringComparer.Ordinal);
    }
}

/// <summary>
/// The game as the start joins it (the example's host, scenes and assets, on the engine stand-in's loop): booted once
/// per test run on a fresh save folder, and brought back to the World scene before each test. Start starts it again on a
/// save, as a new process does.
/// </summary>
public static class TestGame
{
    private static bool booted;

    public static void World()
    {
        if (!booted)
        {
            booted = true;
            Start(NewSave());
        }
        else if (SceneManager.GetActiveScene().name != GameScene.World.ToString())
        {
            LoadingManager.LoadScene(GameScene.World);
            GameHost.RunUntilScene(GameScene.World, 5f);
        }
        EngineLoop.Run(0.5f);
        DropListenersOfGoneObjects();
    }

    /// <summary>
    /// A test may leave a scene mid-tutorial, as no player can: the listeners that the scene's objects left on the shared
    /// events are dropped, as a new start has none.
    /// </summary>
    public static void DropListenersOfGoneObjects()
    {
        FieldInfo listeners = typeof(GameEvent).GetField("Event", BindingFlags.Instance | BindingFlags.NonPublic);
        var assets = (System.Collections.Generic.Dictionary<string, ScriptableObject>)typeof(GameAssets).GetField("assets", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        foreach (GameEvent gameEvent in System.Linq.Enumerable.OfType<GameEvent>(assets.Values))
        {
            foreach (Delegate listener in ((Delegate)listeners.GetValue(gameEvent))?.GetInvocationList() ?? new Delegate[0])
            {
                if (listener.Target is UnityEngine.Object owner && owner == null)
                {
                    gameEvent.UnRegister((Action)listener);
                }
            }
        }
    }

    /// <summary>A test on a new save, started as a new process does (the test may start it again); the shared save starts again after it.</summary>
    public static void OnNewSave(Action<string> test)
    {
        World();
        string shared = GameHost.SaveFolder;
        string save = NewSave();
        Start(save);
        try
        {
            test(save);
        }
        finally
        {
            Start(shared);
        }
    }

    public static string NewSave()
    {
        return Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    }

    /// <summary>
    /// A start on a save folder as a new process makes it: the last run's objects go, the game's statics that they
    /// leave set are as a new process holds them, and the host's part and the game's start run again.
    /// </summary>
    public static void Start(string saveFolder)
    {
        EngineLoop.Reset();
        Unset(typeof(PlayerInfo), "<LevelIndex>k__BackingField");
        Unset(typeof(MonetizationTools.MonetizationToolsManager), "applicationIsQuitting", "initStarted");
        AudioEvent.audioSources.Clear();
        GameHost.Boot(saveFolder);
        EngineLoop.Run(0.5f);
    }

    private static void Unset(Type type, params string[] fields)
    {
        foreach (string field in fields)
        {
            FieldInfo info = type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic);
            info.SetValue(null, Activator.CreateInstance(info.FieldType));
        }
    }
}
