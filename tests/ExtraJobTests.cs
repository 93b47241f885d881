using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>From level 15 on, a three-star level of the kitchen is its extra job, played again, and each win moves it on.</summary>
public class ExtraJobTests
{
    [Fact]
    public void TheTutorialShowsTheFirstJobTheFinderOpensItAWinMovesItOnAndTheMapsPlayFindsTheNewestLevel()
    {
        TestGame.OnNewSave(save =>
        {
            // A player at level 20 who has won levels 1 to 19 with three stars: levels 16 to 19 can be extra jobs.
            LevelStateManager states = GameAssets.Get<LevelStateManager>();
            for (int level = 0; level < 19; level++)
            {
                states.SetState(level, (int)LevelState.ThreeStars);
            }
            states.SetState(19, (int)LevelState.NewLevel);
            FileBasedPrefs.SetInt("PlayerLevelIndex", 19);
            Steps.EventTutorialSeen();
            TestGame.Start(save);
            EngineLoop.Run(3f);
            TutorialProvider provider = GameHost.Find<TutorialProvider>();
            Assert.True(MapTutorialManager.IsTutorialRunning);
            Assert.Equal(LevelState.Extra, states.GetState(15));
            Assert.Equal("A new job! Play a finished level again", Wiring.Get<TextMeshProUGUI>(provider, "messageText").text);
            GameHost.Tap(Wiring.Get<GameObject>(provider, "content").GetComponent<Button>());
            Assert.False(MapTutorialManager.IsTutorialRunning);
            Assert.False(Wiring.Get<GameObject>(provider, "messageHolder").activeInHierarchy);

            // A three-star level's tap opens the job finder, whose Find goes to the job's level.
            GameAssets.Get<Energy>().RecoveringTime.Finish();
            GameHost.Tap(Wiring.Get<Button>(GameHost.FindAll<LevelButton>()[18], "button"));
            EngineLoop.Run(1f);
            GameObject finder = System.Array.Find(GameHost.FindAll<Transform>(), t => t.name == "JobFinderWindow").gameObject;
            LevelWindow levelWindow = GameHost.Find<LevelWindow>();
            Assert.True(finder.activeInHierarchy);
            Assert.False(levelWindow.gameObject.activeInHierarchy);
            GameHost.Tap(finder.transform.Find("Find").GetComponent<Button>());
            EngineLoop.Run(3f);
            Assert.False(finder.activeInHierarchy);
            Assert.True(levelWindow.gameObject.activeInHierarchy);
            Assert.Equal(15, GameAssets.Get<CurrentLevelHolder>().LevelIndex);
            Assert.True(Wiring.Get<GameObject>(levelWindow, "ExtraJobBanner").activeSelf);

            // Its win gives no gem and moves the job on. The map's Play finds the level to play: the newest, whose key card waits.
            Currency gem = GameAssets.Get<Currency>("gem");
            int gems = gem.Count;
            UnityEngine.Random.InitState(0);
            Kitchen.Play(levelWindow);
            KitchenPlayer.ShowTarget(false);
            Assert.Equal("WinMenu", KitchenPlayer.Play(300f, false).Menu);
            Assert.Equal(gems, gem.Count);
            Assert.Equal(1, GameAssets.Get<ExtraJobManager>().PlayedCount);
            KitchenPlayer.Continue();
            GameHost.RunUntilScene(GameScene.World, 5f);
            EngineLoop.Run(1f);
            Assert.Equal(LevelState.ThreeStars, states.GetState(15));
            Assert.Equal(LevelState.Extra, states.GetState(16));
            Assert.False(GameHost.Find<LevelWindow>().gameObject.activeInHierarchy);
            GameHost.Tap(Wiring.Get<Button>(GameHost.Find<MapTutorialManager>(), "playButton"));
            EngineLoop.Run(3f);
            Assert.True(GameHost.Find<LevelWindow>().gameObject.activeInHierarchy);
            Assert.Equal(19, GameAssets.Get<CurrentLevelHolder>().LevelIndex);
        });
    }
}
