/*
 * Plays levels to their end and checks what winning and losing change: coins, gems, keys, energy,
 * level states and the result LevelResultManager records. Wins come from KitchenPlayer.Play, which
 * plays the open level for up to the given seconds and reports the menu shown, the score and the
 * coins; losses come from letting the time limit pass. Coins, gems and states are read before
 * play, so each check is a difference from them. Dispose leaves for the map after each test.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A level's end, its menus and what it gives.</summary>
public class LevelResultTests : IDisposable
{
    private static Currency coins => GameAssets.Get<Currency>("coin");
    private static Currency gems => GameAssets.Get<Currency>("gem");

    public void Dispose()
    {
        Kitchen.Leave();
    }

    [Fact]
    public void WinningTheNewestLevelPaysItsCoinsAndGemsAddsAStarAndUnlocksTheNextLevel()
    {
        Kitchen.Map();
        int current = PlayerInfo.LevelIndex;
        LevelStateManager states = GameAssets.Get<LevelStateManager>();
        LevelState before = states.GetState(current);
        // The newest level must still lack a star, so a win can add one.
        Assert.InRange(before, LevelState.NewLevel, LevelState.TwoStars);
        // The next level opens unless it is the chest's level, which stays closed until the chest is opened.
        PlayerInfo player = GameAssets.Get<PlayerInfo>();
        // With the chest at index 5, a current level of 3 expects level 4 to become NewLevel,
        // while a current level of 4 expects level 5 to keep its state.
        LevelState next = current + 1 < player.ChestLevelIndex ? LevelState.NewLevel : states.GetState(current + 1);
        GameAssets.Get<Energy>().RecoveringTime.Finish();
        GameHost.Tap(Wiring.Get<Button>(GameHost.FindAll<LevelButton>()[current], "button"));
        EngineLoop.Run(1f);
        Kitchen.Play(GameHost.Find<LevelWindow>());
        int coinsBefore = coins.Count;
        int gemsBefore = gems.Count;

        KitchenPlayer.Result result = KitchenPlayer.Play(300f, false);

        Assert.Equal("WinMenu", result.Menu);
        Assert.True(result.Score >= result.Goal);
        // Coins grow by both earned and combo coins, and gems by the one the win menu shows.
        Assert.Equal(coinsBefore + result.CoinsEarned + result.ComboCoinsEarned, coins.Count);
        Assert.Equal(gemsBefore + 1, gems.Count);
        Assert.Equal("1", Wiring.Get<TextMeshProUGUI>(GameHost.Find<WinMenu>(), "gemRewardText").text);
        Assert.Equal(LevelResultManager.ResultState.Win, LevelResultManager.resultState);
        // A win on the newest level raises its state by one star and moves the player's level
        // index on by one; energy ends at five.
        Assert.Equal(before + 1, states.GetState(current));
        Assert.Equal(current + 1, PlayerInfo.LevelIndex);
        Assert.Equal(5, GameAssets.Get<Energy>().Count);

        KitchenPlayer.Continue();
        Assert.True(GameHost.RunUntilScene(GameScene.World, 5f));
        EngineLoop.Run(1f);
        Assert.Equal(next, states.GetState(current + 1));
        // The next level's button is interactable exactly when that level opened.
        Assert.Equal(next == LevelState.NewLevel, Wiring.Get<Button>(GameHost.FindAll<LevelButton>()[current + 1], "button").interactable);
    }

    [Fact]
    public void LevelFourIsPlayedThroughItsThreeSubLevelsAndItsThirdWinGivesItsKey()
    {
        TestGame.OnNewSave(save =>
        {
            Kitchen.Map();
            // Level index 3 is opened by setting its state, and the world is reloaded so its
            // button shows.
            GameAssets.Get<LevelStateManager>().SetState(3, (int)LevelState.NewLevel);
            LoadingManager.LoadScene(GameScene.World);
            EngineLoop.Run(1f);
            PlayerInfo player = GameAssets.Get<PlayerInfo>();
            for (int subLevel = 0; subLevel < 3; subLevel++)
            {
                GameAssets.Get<Energy>().RecoveringTime.Finish();
                GameHost.Tap(Wiring.Get<Button>(GameHost.FindAll<LevelButton>()[3], "button"));
                EngineLoop.Run(1f);
                // The seed is set before each Play, as Open does, so each sub level draws the same
                // customers.
                UnityEngine.Random.InitState(0);
                Kitchen.Play(GameHost.Find<LevelWindow>());
                int keys = player.Keys;

                Assert.Equal("WinMenu", KitchenPlayer.Play(300f, false).Menu);
                // Only the third win, sub level 2, adds a key.
                Assert.Equal(keys + (subLevel == 2 ? 1 : 0), player.Keys);
                KitchenPlayer.Continue();
                GameHost.RunUntilScene(GameScene.World, 5f);
                EngineLoop.Run(1f);
            }
        });
    }

    [Fact]
    public void TimeRunningOutBelowTheGoalOffersARevivalAndDecliningLosesWithNothingGiven()
    {
        LevelManager level = Kitchen.Open(0, 1);
        LevelState state = GameAssets.Get<LevelStateManager>().GetState(0);
        int coinsBefore = coins.Count;
        int gemsBefore = gems.Count;
        FailMenu failMenu = GameHost.Find<FailMenu>();

        Assert.True(EngineLoop.RunUntil(() => KitchenPlayer.IsShown(failMenu), level.CurrentSubLevel.TimeLimit + 5f));

        Assert.Equal(Wiring.Get<I2.Loc.LocalizedString>(failMenu, "header_noTime").ToString(), Wiring.Get<TextMeshProUGUI>(failMenu, "headerText").text);
        Assert.Equal(LevelManager.LevelState.finished, level.MyLevelState);
        GameHost.Tap(failMenu.transform.Find("CloseButton").GetComponent<Button>());
        Assert.True(KitchenPlayer.IsShown(GameHost.Find<LoseMenu>()));
        Assert.Equal(LevelResultManager.ResultState.Lose, LevelResultManager.resultState);
        // Declining gives nothing: coins, gems and the level state match what was read before
        // play.
        Assert.Equal(coinsBefore, coins.Count);
        Assert.Equal(gemsBefore, gems.Count);
        Assert.Equal(state, GameAssets.Get<LevelStateManager>().GetState(0));
        // The energy spent on Play is not returned, leaving four.
        Assert.Equal(4, GameAssets.Get<Energy>().Count);
    }

    [Fact]
    public void TheFailMenuBuysTheMissingAddTimeBoosterWithGemsAndThePlayGoesOn()
    {
        LevelManager level = Kitchen.Open(0, 1);
        ConsumableBooster addTime = GameAssets.Get<ConsumableBooster>("addTimeBooster");
        // With no add-time booster left, the fail menu's booster button sells one for gems at the
        // remote price.
        addTime.SetCount(0);
        FailMenu failMenu = GameHost.Find<FailMenu>();
        Assert.True(EngineLoop.RunUntil(() => KitchenPlayer.IsShown(failMenu), level.CurrentSubLevel.TimeLimit + 5f));
        int price = GameAssets.Get<FailBoosters_Remote>().AddTime;
        Assert.Equal(price.ToString(), Wiring.Get<TextMeshProUGUI>(failMenu, "boosterPriceText").text);

        // One gem short, the tap changes nothing and the fail menu stays.
        gems.SetCount(price - 1);
        GameHost.Tap(failMenu.transform.Find("UseBoosterButton").GetComponent<Button>());
        Assert.True(KitchenPlayer.IsShown(failMenu));
        Assert.Equal(price - 1, gems.Count);

        gems.SetCount(price + 5);
        GameHost.Tap(failMenu.transform.Find("UseBoosterButton").GetComponent<Button>());
        EngineLoop.Run(2f);

        // The price is taken from price plus 5, leaving 5; the bought booster is used at once, so
        // its count stays zero.
        Assert.Equal(5, gems.Count);
        Assert.Equal(0, addTime.Count);
        Assert.False(KitchenPlayer.IsShown(failMenu));
        Assert.False(KitchenPlayer.IsShown(GameHost.Find<LoseMenu>()));
        Assert.Equal(LevelManager.LevelState.playing, level.MyLevelState);
        Assert.Equal(1f, Time.timeScale);
        // The limit text must parse as a whole number from 26 to 29 after the two seconds of play.
        Assert.InRange(int.Parse(Wiring.Get<TextMeshProUGUI>(level, "limitText").text), 26, 29);
    }
}
