using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The host's part, as Unity does it: fills the asset table, registers a builder for each scene, then starts the loop,
/// which runs the [RuntimeInitializeOnLoadMethod] starts and boots into the first scene.
/// </summary>
public static class GameHost
{
    public static string SaveFolder { get; private set; }

    /// <summary>Starts the game on a save folder and runs it until the World scene is up.</summary>
    public static void Boot(string saveFolder)
    {
        EngineLoop.Reset();
        GameAssets.Clear();
        SaveFolder = saveFolder;
        Directory.CreateDirectory(saveFolder);
        Application.SetPersistentDataPath(saveFolder);
        EngineLoop.Build(GameData.Make);
        SceneManager.RegisterScene(GameScene.Boot.ToString(), BuildBoot);
        SceneManager.RegisterScene(GameScene.World.ToString(), WorldScene.Build);
        SceneManager.RegisterScene(GameScene.Kitchen.ToString(), KitchenScene.Build);
        SceneManager.RegisterScene(GameScene.Kitchen_Event_1.ToString(), KitchenScene.BuildEvent);
        SceneManager.RegisterScene(GameScene.Upgrade.ToString(), UpgradeScene.Build);
        EngineLoop.FirstScene = GameScene.Boot.ToString();
        EngineLoop.Start();
        RunUntilScene(GameScene.World, 10f);
    }

    /// <summary>The Boot scene: the loading manager that opens the World, and the save check.</summary>
    private static void BuildBoot()
    {
        GameObject boot = Wiring.Make("Boot", null, typeof(LoadingManager));
        Wiring.Make("SaveFileErrorHandler", null, typeof(SaveFileErrorHandler));
        Wiring.Fill(boot);
        // The loading screen's animation: its event starts the saved language.
        AnimationEventListener loading = Wiring.Make<AnimationEventListener>(null, "Loading");
        UnityEngine.Events.UnityEventTools.AddPersistentListener(Wiring.Get<UnityEngine.Events.UnityEvent>(loading, "Listener"), GameAssets.Get<GameLanguageSettings>().LoadLanguage);
        AnimationClip clip = new AnimationClip { name = "Loading", length = 0.1f };
        clip.AddEvent(new AnimationEvent { functionName = "OnAnimationEventInvoked", time = 0f });
        loading.gameObject.AddComponent<Animation>().clip = clip;
    }

    public static bool RunUntilScene(GameScene scene, float maxSeconds)
    {
        return EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == scene.ToString(), maxSeconds);
    }

    /// <summary>The live component of a type in the loaded scenes, inactive ones too.</summary>
    public static T Find<T>() where T : Component
    {
        return FindAll<T>().FirstOrDefault();
    }

    public static T[] FindAll<T>() where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<Transform>()
            .Where(t => t.parent == null)
            .SelectMany(t => t.GetComponentsInChildren<T>(true))
            .ToArray();
    }

    /// <summary>A tap on a button, as the player does it.</summary>
    public static void Tap(UnityEngine.UI.Button button)
    {
        button.OnPointerClick(null);
    }
}
