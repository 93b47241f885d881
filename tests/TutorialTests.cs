/*
 * Checks when tutorials appear and end by driving the game through test helpers: the map tutorial
 * on level 3's window, and the kitchen's fail, burn and combo tutorials. Each test reads the
 * overlay's message through Message and moves steps by tapping the overlay background or a real
 * button. Kitchen tutorials are marked unseen through saved "tutorial_isFinished_" flags, and each
 * test then replays the same level to check that the tutorial does not come back. Dispose leaves
 * the kitchen and puts Steps back at level 0, so every fact starts from the same place.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The map tutorial of its level, and the kitchen's burn, fail and combo tutorials.</summary>
public class TutorialTests : System.IDisposable
{
    public void Dispose()
    {
        Kitchen.Leave();
        Steps.AtLevel(0);
    }

    /// <summary>A tap on the overlay's background, which moves a step that waits for one.</summary>
    private static void TapBackground(TutorialProvider provider)
    {
        // The overlay's "content" object carries the Button that a background tap reaches.
        GameHost.Tap(Wiring.Get<GameObject>(provider, "content").GetComponent<Button>());
    }

    private static string Message(TutorialProvider provider)
    {
        // Null stands for "no message shown", so a test can assert that a tutorial step has ended;
        // the text is read only while the holder is active in the hierarchy.
        return Wiring.Get<GameObject>(provider, "messageHolder").activeInHierarchy ? Wiring.Get<TMPro.TextMeshProUGUI>(provider, "messageText").text : null;
    }

    /// <summary>The kitchen's tutorials run once per save; the test starts as a player who has not seen them.</summary>
    private static TutorialProvider KitchenProvider(params string[] keys)
    {
        foreach (string key in keys)
        {
            // Each key becomes a flag such as "tutorial_isFinished_fail"; setting it to false
            // makes that tutorial count as unseen.
            FileBasedPrefs.SetBool("tutorial_isFinished_" + key, false);
        }
        return GameHost.Find<TutorialProvider>();
    }

    [Fact]
    public void AtItsLevelTheMapTutorialShowsItsWordThenLetsOnlyPlayBeTappedAndIsDoneForGood()
    {
        Kitchen.Map();
        GameAssets.Get<Energy>().RecoveringTime.Finish();
        Steps.AtLevel(3);
        EngineLoop.Run(1f);
        MapTutorialManager manager = GameHost.Find<MapTutorialManager>();
        TutorialProvider provider = GameHost.Find<TutorialProvider>();
        // Index 1 of newMapTutorials is the tutorial whose second message is checked after the tap
        // and whose first message is checked again after the replay.
        MapTutorial tutorial = Wiring.Get<MapTutorial[]>(manager, "newMapTutorials")[1];
        Assert.True(MapTutorialManager.IsTutorialRunning);
        Assert.True(GameHost.Find<LevelWindow>().gameObject.activeInHierarchy);
        Assert.Equal(3, GameAssets.Get<CurrentLevelHolder>().LevelIndex);
        Assert.Equal("A new level is ready for you!", Message(provider));

        // A tap on the background goes on to the Play button, the only place that takes taps.
        TapBackground(provider);
        Assert.Equal(tutorial.TutorialActions[1].LocalizedMessageContent.ToString(), Message(provider));
        Button play = GameHost.Find<LevelWindow>().transform.Find("Play").GetComponent<Button>();
        RaycastMask mask = Wiring.Get<RaycastMask>(provider, "raycastMask");
        // The mask answers false at Play's position, so taps pass through to the button there, and
        // true 500 units to the right, where it takes the raycast itself.
        Assert.False(mask.IsRaycastLocationValid(play.transform.position, null));
        Assert.True(mask.IsRaycastLocationValid(play.transform.position + new Vector3(500f, 0f, 0f), null));

        GameHost.Tap(play);
        Assert.True(manager.IsTutorialFinished);
        Assert.Null(Message(provider));
        // Tapping Play starts the level, so the scene must change to the Kitchen within 5 seconds
        // of engine time.
        Assert.True(GameHost.RunUntilScene(GameScene.Kitchen, 5f));
        EngineLoop.Run(0.5f);
        Assert.False(MapTutorialManager.IsTutorialRunning);

        // Back on level 3, the finished tutorial must neither show its first message nor open the
        // level window.
        Kitchen.Leave();
        Steps.AtLevel(3);
        EngineLoop.Run(1f);
        Assert.NotEqual(tutorial.TutorialActions[0].LocalizedMessageContent.ToString(), Message(GameHost.Find<TutorialProvider>()));
        Assert.False(GameHost.Find<LevelWindow>().gameObject.activeInHierarchy);
    }

    [Fact]
    public void ABurnOnANoBurnLevelShowsTheFailTutorialOnTheOvenOverTheFailMenuOnceAndOnOtherLevelsTheBurnTutorial()
    {
        LevelManager level = Kitchen.Open(0, 1);
        TutorialProvider provider = KitchenProvider("fail");
        FailTutorial fail = GameHost.Find<FailTutorial>();
        BakePlace place = Kitchen.BakeDough();
        // Running half a second past the oven's BurnTime lets the dough burn.
        EngineLoop.Run(Wiring.Get<BakePlaceManager>(place, "myPlaceManager").MyParams.BurnTime + 0.5f);
        Assert.Equal(Wiring.Get<I2.Loc.LocalizedString>(fail, "burnString").ToString(), Message(provider));
        // The fail tutorial's first action targets the burned place itself.
        Assert.Same(place.transform, Wiring.Get<System.Collections.Generic.List<Tutorial.TutorialAction>>(fail, "tutorialActions")[0].VisibleAreas[0].target);
        Assert.True(KitchenPlayer.IsShown(GameHost.Find<FailMenu>()));
        EngineLoop.Run(1f);
        TapBackground(provider);
        Assert.Null(Message(provider));

        // The next time, the fail menu comes alone.
        Kitchen.Leave();
        // KitchenProvider is not called this time, so the "fail" flag keeps the value the first
        // run left.
        level = Kitchen.Open(0, 1);
        provider = GameHost.Find<TutorialProvider>();
        place = Kitchen.BakeDough();
        EngineLoop.Run(Wiring.Get<BakePlaceManager>(place, "myPlaceManager").MyParams.BurnTime + 0.5f);
        Assert.True(KitchenPlayer.IsShown(GameHost.Find<FailMenu>()));
        Assert.Null(Message(provider));

        // On a level without that limit the burn tutorial says its word, then points its hand at the burned place.
        Kitchen.Leave();
        level = Kitchen.Open(0, 0);
        provider = KitchenProvider("burn");
        BurnTutorial burn = GameHost.Find<BurnTutorial>();
        place = Kitchen.BakeDough();
        EngineLoop.Run(Wiring.Get<BakePlaceManager>(place, "myPlaceManager").MyParams.BurnTime + 0.5f);
        // On this level a burn does not end play: the fail menu stays hidden and the level is
        // still playing at the end.
        Assert.Equal(BakePlace.State.burned, place.MyState);
        Assert.False(KitchenPlayer.IsShown(GameHost.Find<FailMenu>()));
        System.Collections.Generic.List<Tutorial.TutorialAction> actions = Wiring.Get<System.Collections.Generic.List<Tutorial.TutorialAction>>(burn, "tutorialActions");
        Assert.Equal(actions[0].LocalizedMessageContent.ToString(), Message(provider));
        EngineLoop.Run(1f);
        TapBackground(provider);
        Assert.Null(Message(provider));
        // After the tap, the first visible area sits at the burned place, compared on x only.
        TutorialVisibleArea area = provider.GetComponentsInChildren<TutorialVisibleArea>()[0];
        Assert.Equal(place.transform.position.x, area.transform.position.x);
        Assert.Same(place.transform, actions[1].VisibleAreas[0].target);
        Assert.Equal(LevelManager.LevelState.playing, level.MyLevelState);
    }

    [Fact]
    public void TheComboTutorialRunsOnItsLevelForAPlayerOfFewCombosOnce()
    {
        KitchenProvider("combo");
        // A player of few combos: no four-dish combo yet, whatever the plays before made.
        Achievement combo4 = GameAssets.Get<Achievement>("x4ComboAchievement");
        // Zeroing both stars and count of the four-dish combo achievement makes the player qualify
        // whatever earlier tests did.
        combo4.Stars = 0;
        combo4.Count = 0;
        Kitchen.Open(3, 0);
        // The combo tutorial is found as the provider's sibling named "ComboTutorial".
        Tutorial combo = GameHost.Find<TutorialProvider>().transform.parent.Find("ComboTutorial").GetComponent<Tutorial>();
        Assert.Equal(Wiring.Get<System.Collections.Generic.List<Tutorial.TutorialAction>>(combo, "tutorialActions")[0].LocalizedMessageContent.ToString(),
            Message(GameHost.Find<TutorialProvider>()));
        Kitchen.Leave();

        // Reopening the same level shows no message, since the first run finished the tutorial.
        Kitchen.Open(3, 0);
        Assert.Null(Message(GameHost.Find<TutorialProvider>()));
    }
}
