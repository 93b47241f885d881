/*
 * Plays the event world through the game's screens: its map, its level buttons, the event kitchen
 * and the restaurants. Tests enter the event world by tapping the event button, or by setting
 * IsEventWorld and loading the World scene. They leave through Back, which taps the previous-scene
 * button. Dispose puts back the download size, the event flag, the remote data, the kitchen, the
 * open windows and the level, so no test's state carries into the next.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The event world, its levels played in the event kitchen, the restaurants and the way back.</summary>
public class EventLevelTests : System.IDisposable
{
    public void Dispose()
    {
        AssetTable.SetDownloadSize("event1", 0);
        GameAssets.Get<CurrentWorld>().IsEventWorld = false;
        // Restores the remote data to event start level 3 and end level 40.
        Wiring.Set(GameAssets.Get<Event_Remote>(), "remoteObject", new Event_RemoteData { isEnabled = true, noticeLevel = 1, startLevel = 3, endLevel = 40 });
        Kitchen.Leave();
        Steps.CloseWindows();
        Steps.AtLevel(0);
    }

    private static Button Part(Component owner, string name)
    {
        // Returns the Button on the owner's child with the given name.
        return owner.transform.Find(name).GetComponent<Button>();
    }

    private static void Back()
    {
        GameHost.Tap(GameHost.Find<PreviousSceneLoader>().GetComponentInChildren<Button>());
        // Waits up to 5 seconds until the World scene is current and its previous-scene loader is
        // gone, then runs one more second.
        EngineLoop.RunUntil(() => LoadingManager.currentScene == GameScene.World && GameHost.Find<PreviousSceneLoader>() == null, 5f);
        EngineLoop.Run(1f);
    }

    [Fact]
    public void TheFirstEventLevelIsWonInTheEventKitchenAndBackOnTheEventMapTheNextOneOpens()
    {
        Kitchen.Map();
        GameAssets.Get<Energy>().RecoveringTime.Finish();
        // A start level one above the level index opens the event at the current level.
        Wiring.Set(GameAssets.Get<Event_Remote>(), "remoteObject", new Event_RemoteData { isEnabled = true, noticeLevel = 1, startLevel = PlayerInfo.LevelIndex + 1, endLevel = 40 });
        Steps.AtLevel(PlayerInfo.LevelIndex);
        GameHost.Tap(Part(GameHost.Find<EventButton>(), "button"));
        Assert.True(EngineLoop.RunUntil(() => GameHost.Find<LevelButton_Event>() != null, 5f));
        EngineLoop.Run(1f);
        Assert.True(GameAssets.Get<CurrentWorld>().IsEventWorld);
        Assert.False(MapTutorialManager.IsTutorialRunning);
        // In the event world the normal level buttons are hidden, the first event level is open
        // and the second is locked.
        Assert.False(GameHost.Find<LevelButtonsManager>().gameObject.activeInHierarchy);
        LevelButton_Event[] buttons = GameHost.FindAll<LevelButton_Event>();
        Assert.True(buttons[0].gameObject.activeSelf && Part(buttons[0], "button").interactable);
        Assert.False(Part(buttons[1], "button").interactable);

        GameHost.Tap(Part(buttons[0], "button"));
        EngineLoop.Run(1f);
        // Tapping the first event button makes event level 0 the current level.
        Assert.Same(KitchenScene.EventLevels.Levels[0], GameAssets.Get<CurrentLevelHolder>().Level);
        GameHost.Tap(GameHost.Find<LevelWindow>().transform.Find("Play").GetComponent<Button>());
        Assert.True(GameHost.RunUntilScene(GameScene.Kitchen_Event_1, 5f));
        // The win on this first play shows the win menu.
        Assert.Equal("WinMenu", KitchenPlayer.Play(300f, false).Menu);

        Back();
        LevelStateManager states = GameAssets.Get<LevelStateManager>();
        Assert.NotNull(GameHost.Find<LevelButton_Event>());
        // The win stores one star for event level 0 and unlocks level 1.
        Assert.Equal(LevelState.OneStar, states.GetEventLevelState(0));
        Assert.Equal(LevelState.NewLevel, states.GetEventLevelState(1));
        Assert.True(Part(GameHost.FindAll<LevelButton_Event>()[1], "button").interactable);
        // On return, the level window opens on its own for the next event level.
        Assert.True(GameHost.Find<LevelWindow>().gameObject.activeInHierarchy);
        Assert.Same(KitchenScene.EventLevels.Levels[1], GameAssets.Get<CurrentLevelHolder>().Level);

        // The event world's back button leads to the world.
        Steps.CloseWindows();
        GameHost.Tap(Part(GameHost.Find<EventWorld_BackButton>(), "button"));
        EngineLoop.Run(2f);
        Assert.False(GameAssets.Get<CurrentWorld>().IsEventWorld);
        Assert.True(GameHost.Find<LevelButtonsManager>().gameObject.activeInHierarchy);
    }

    [Fact]
    public void AThreeStarEventLevelPlayedAndWonAgainKeepsItsThreeStarsAndCountsForTheThreeStarTask()
    {
        // The daily tasks count from level 25 on.
        Kitchen.Map();
        Steps.AtLevel(24);
        // The first task becomes a three-star task at 0; its type is kept so it can be put back at
        // the end.
        DailyTask task = GameAssets.Get<DailyTaskManager>().dailyTasks[0];
        string type = task.Type;
        task.Type = TaskType.threestar;
        task.Count = 0;
        GameAssets.Get<Energy>().RecoveringTime.Finish();
        Steps.EventTutorialSeen();
        // Stores three stars for event level 2 before the World scene loads, so the map reads it.
        FileBasedPrefs.SetInt("eventLevelState2", (int)LevelState.ThreeStars);
        GameAssets.Get<CurrentWorld>().IsEventWorld = true;
        LoadingManager.LoadScene(GameScene.World);
        Assert.True(EngineLoop.RunUntil(() => GameHost.Find<LevelButton_Event>() != null, 5f));
        EngineLoop.Run(1f);

        GameHost.Tap(Part(GameHost.FindAll<LevelButton_Event>()[2], "button"));
        EngineLoop.Run(1f);
        GameHost.Tap(GameHost.Find<LevelWindow>().transform.Find("Play").GetComponent<Button>());
        Assert.True(GameHost.RunUntilScene(GameScene.Kitchen_Event_1, 5f));
        Assert.Equal("WinMenu", KitchenPlayer.Play(300f, false).Menu);
        Back();

        // Winning the level again keeps its three stars and still adds 1 to the three-star task.
        Assert.Equal(LevelState.ThreeStars, GameAssets.Get<LevelStateManager>().GetEventLevelState(2));
        Assert.Equal(1, task.Count);
        // Puts back the stored state and the task type, since Dispose does not reset them.
        FileBasedPrefs.SetInt("eventLevelState2", (int)LevelState.Disabled);
        task.Type = type;
    }

    [Fact]
    public void TheSecondRestaurantOpensItsLockedWindowUntilItsLevelAndTheFirstOneItsKitchensUpgrades()
    {
        Kitchen.Map();
        RestaurantBuilding[] buildings = GameHost.FindAll<RestaurantBuilding>();
        GameHost.Tap(Part(buildings[1], "button"));
        EngineLoop.Run(1f);
        RestaurantWindow window = GameHost.Find<RestaurantWindow>();
        Assert.True(window.gameObject.activeInHierarchy);
        // A locked restaurant shows the current level index over 15.
        Assert.Equal(PlayerInfo.LevelIndex + "/15", Wiring.Get<TMPro.TextMeshProUGUI>(window, "keyCardsCountText").text);
        Steps.CloseWindows();

        GameHost.Tap(Part(buildings[0], "button"));
        Assert.True(GameHost.RunUntilScene(GameScene.Upgrade, 5f));
        // The first restaurant opens the Upgrade scene for the main kitchen's info.
        Assert.Same(GameAssets.Get<KitchenInfo>("kitchenInfo"), GameAssets.Get<UpgradingKitchenHolder>().KitchenInfo);
        Back();
        Assert.True(GameHost.Find<LevelButtonsManager>().gameObject.activeInHierarchy);
    }

    [Fact]
    public void TheEventRestaurantDownloadsItsKitchenThenItsUpgradesLeadBackToTheEventWorldOrWithNoSceneBeforeToWorldOne()
    {
        // A download size of 1000 shows the download button; the first tap downloads, which
        // replaces it with the upgrade object.
        AssetTable.SetDownloadSize("event1", 1000);
        GameAssets.Get<CurrentWorld>().IsEventWorld = true;
        LoadingManager.LoadScene(GameScene.World);
        Assert.True(EngineLoop.RunUntil(() => GameHost.Find<RestaurantBuilding_Event>() != null, 5f));
        EngineLoop.Run(1f);
        RestaurantBuilding_Event restaurant = GameHost.Find<RestaurantBuilding_Event>();
        Assert.True(Wiring.Get<GameObject>(restaurant, "downloadButton").activeSelf);
        GameHost.Tap(Part(restaurant, "button"));
        EngineLoop.Run(1f);
        Assert.False(Wiring.Get<GameObject>(restaurant, "downloadButton").activeSelf);
        Assert.True(Wiring.Get<GameObject>(restaurant, "upgradeObject").activeSelf);

        GameHost.Tap(Part(restaurant, "button"));
        Assert.True(GameHost.RunUntilScene(GameScene.Upgrade, 5f));
        // The second tap opens the Upgrade scene for the event kitchen.
        Assert.Same(GameAssets.Get<KitchenInfo>("eventKitchenInfo"), GameAssets.Get<UpgradingKitchenHolder>().KitchenInfo);
        Back();
        Assert.NotNull(GameHost.Find<LevelButton_Event>());

        GameHost.Tap(Part(GameHost.Find<RestaurantBuilding_Event>(), "button"));
        Assert.True(GameHost.RunUntilScene(GameScene.Upgrade, 5f));
        // Uses reflection to set previousScene to None through its non-public setter, so Back has
        // no scene to return to and goes to world 1 with the event world off.
        typeof(LoadingManager).GetProperty(nameof(LoadingManager.previousScene)).GetSetMethod(true).Invoke(null, new object[] { GameScene.None });
        Back();
        Assert.False(GameAssets.Get<CurrentWorld>().IsEventWorld);
        Assert.Equal(1, GameAssets.Get<CurrentWorld>().CurrentWorldNumber);
        Assert.Null(GameHost.Find<LevelButton_Event>());
    }
}
