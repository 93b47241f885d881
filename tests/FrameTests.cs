using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The game's frame: the save across starts, scene loading and going back, the pools.</summary>
public class FrameTests : IDisposable
{
    public void Dispose()
    {
        Kitchen.Leave();
    }

    /// <summary>
    /// A new start reads the save as the engine's start does, by FileBasedPrefs' start-up method; a whole new boot in this
    /// process would keep the game's static state, which a new start does not have. The PlayerPrefs copy is dropped
    /// first, so what comes back comes from the file.
    /// </summary>
    [Fact]
    public void AValueSavedIsReadBackFromTheSaveFileOnANewStart()
    {
        TestGame.World();
        int saved = GameAssets.Get<Currency>("gem").Count + 7;
        GameAssets.Get<Currency>("gem").SetCount(saved);
        FileBasedPrefs.SetString("frameTest", "kept");
        PlayerPrefs.DeleteKey("FileBasedPrefsSave");

        typeof(FileBasedPrefs).GetMethod("Load", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);

        Assert.True(FileBasedPrefs.LoadFinished);
        Assert.Equal(FileBasedPrefs.SaveState.Loaded, FileBasedPrefs.FileState);
        Assert.Equal(FileBasedPrefs.SaveState.NotFound, FileBasedPrefs.PlayerPrefsState);
        Assert.Equal("kept", FileBasedPrefs.GetString("frameTest"));
        Assert.Equal(saved, GameAssets.Get<Currency>("gem").Count);
        FileBasedPrefs.SetString("frameTest", "");
        GameAssets.Get<Currency>("gem").SetCount(saved - 7);
        Assert.True(PlayerPrefs.HasKey("FileBasedPrefsSave"));
    }

    [Fact]
    public void TheKitchensUpgradeSceneGoesBackToTheWorldNotTheKitchen()
    {
        Kitchen.Map();
        Assert.Equal(GameScene.World, LoadingManager.currentScene);

        Kitchen.Open(0, 0);
        Assert.Equal(GameScene.World, LoadingManager.previousScene);
        Assert.Equal(GameScene.Kitchen, LoadingManager.currentScene);

        LevelManager.Instance.UpgradeScene();
        Assert.True(GameHost.RunUntilScene(GameScene.Upgrade, 5f));
        Assert.Equal(GameScene.Kitchen, LoadingManager.previousScene);
        Assert.Equal(GameScene.Upgrade, LoadingManager.currentScene);

        GameHost.Tap(GameHost.Find<PreviousSceneLoader>().transform.Find("Button").GetComponent<Button>());
        Assert.True(GameHost.RunUntilScene(GameScene.World, 5f));
        Assert.Equal(GameScene.Upgrade, LoadingManager.previousScene);
        Assert.Equal(GameScene.World, LoadingManager.currentScene);
    }

    [Fact]
    public void APooledDishDisabledIsHandedOutAgainAndAnEmptyPoolGrows()
    {
        Kitchen.Play(Kitchen.Window(0, 0));
        MainDish prefab = LevelManager.Instance.KitchenDatabase.GetPrefab(LevelManager.Instance.KitchenDatabase.GetIdFromIndex(0)).GetComponent<MainDish>();
        int size = prefab.InitialPoolSize;
        MainDish[] dishes = new MainDish[size];
        for (int i = 0; i < size; i++)
        {
            dishes[i] = prefab.Get<MainDish>();
        }
        Assert.Equal(size, new System.Collections.Generic.HashSet<MainDish>(dishes).Count);

        dishes[1].gameObject.SetActive(false);
        MainDish again = prefab.Get<MainDish>();
        Assert.Same(dishes[1], again);
        Assert.True(again.gameObject.activeSelf);

        MainDish grown = prefab.Get<MainDish>();
        Assert.DoesNotContain(grown, dishes);
        Assert.Same(dishes[0].transform.parent, grown.transform.parent);
    }
}
