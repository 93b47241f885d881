/*
 * Checks game start. One test covers what a fresh boot of the World scene sets up. The other
 * checks that a second start on a saved game restores level progress, chest keys, world and event
 * level from what was saved. That second test runs on a new save and always restarts the shared
 * one in finally.
 */
using System.Linq;
using MonetizationTools;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BootTests
{
    [Fact]
    public void BootLoadsTheSaveStartsTheToolkitAndOpensTheWorld()
    {
        TestGame.World();

        Assert.True(FileBasedPrefs.LoadFinished);
        Assert.Equal("World", SceneManager.GetActiveScene().name);
        Assert.Equal(GameScene.World, LoadingManager.currentScene);
        Assert.True(MonetizationToolsManager.Initialized);
        Assert.NotNull(Object.FindObjectOfType<AudioManager>());
        Assert.NotNull(Object.FindObjectOfType<SafeAreaChangeDetector>());
        Assert.Equal(3, GameAssets.Get<Ad_Remote>().StartLevel);
    }

    [Fact]
    public void ASecondStartOnASaveBringsBackTheLevelKeysChestWorldAndEventLevelAndTheWorldButtonUnlocksNothingAgain()
    {
        TestGame.World();
        // Kept so that finally can return to the save the other tests use.
        string shared = GameHost.SaveFolder;
        string save = TestGame.NewSave();
        try
        {
            // A new player's first start: the first map, then the world button enters world 1.
            TestGame.Start(save);
            // This first entry into world 1 is what the second start must not repeat.
            GameHost.Tap(GameHost.Find<WorldButton>().transform.Find("button").GetComponent<Button>());
            GameHost.RunUntilScene(GameScene.World, 5f);
            EngineLoop.Run(1f);
            Assert.Empty(EngineLoop.Exceptions);
            // What its play saved: level 1 won to its key, level 2 won once (the chest's level 3 is next), event levels 1
            // and 2 won and 3 reached.
            LevelStateManager states = GameAssets.Get<LevelStateManager>();
            // Level index 0 is won with three stars and index 1 with one star; after the restart,
            // LevelIndex is expected to be 2.
            states.SetState(0, (int)LevelState.ThreeStars);
            states.SetState(1, (int)LevelState.OneStar);
            int[] eventStates = { (int)LevelState.OneStar, (int)LevelState.OneStar, (int)LevelState.NewLevel };
            for (int i = 0; i < eventStates.Length; i++)
            {
                // Event level states are written by index under eventLevelState keys directly in
                // FileBasedPrefs.
                FileBasedPrefs.SetInt("eventLevelState" + i, eventStates[i]);
            }

            TestGame.Start(save);

            PlayerInfo player = GameAssets.Get<PlayerInfo>();
            CurrentWorld world = GameAssets.Get<CurrentWorld>();
            Assert.Equal(2, PlayerInfo.LevelIndex);
            // Expected: chest at index 2, previous chest index 0, and one key held.
            Assert.Equal((2, 0, 1), (player.ChestLevelIndex, player.PreviousChestLevelIndex, player.Keys));
            // Event index 2 is the third event level, reached but not won.
            Assert.Equal(2, player.EventLevelIndex);
            Assert.Equal((1, 1), (world.CurrentWorldNumber, world.LastUnlockedWorld));

            GameHost.Tap(GameHost.Find<WorldButton>().transform.Find("button").GetComponent<Button>());
            EngineLoop.Run(1f);
            Assert.True(GameHost.Find<WorldsWindow>().gameObject.activeInHierarchy);
            // Index 2 stays Disabled: the world button opens the worlds window and unlocks no
            // level again.
            Assert.Equal(new[] { LevelState.ThreeStars, LevelState.OneStar, LevelState.Disabled }, Enumerable.Range(0, 3).Select(states.GetState));
            Assert.Equal((2, 1), (player.ChestLevelIndex, world.LastUnlockedWorld));
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            TestGame.Start(shared);
        }
    }
}
