/*
 * Tests the key chest on the world map. Keys from levels open it for gems and unlock the levels up
 * to the next chest, and too few keys send the player to a level. The chest before level 16 leads
 * to the second restaurant's window, and the reward formula reads remote data. OpenChest adds keys
 * through AddKeyCard, then goes through the chest window, Open, the reward window and Collect, and
 * returns the gems the chest gave. Tests share the world's save, so the second test first opens a
 * chest that another test left full.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The chest on the map of world 1, opened with the keys of the levels before it.</summary>
public class ChestTests
{
    private static PlayerInfo Player => GameAssets.Get<PlayerInfo>();

    private static Button ButtonOf(Component owner, string name)
    {
        return owner.transform.Find(name).GetComponent<Button>();
    }

    private static void OpenChestWindow()
    {
        GameHost.Tap(ButtonOf(GameHost.Find<ChestButton>(), "button"));
        EngineLoop.Run(0.5f);
        Assert.True(GameHost.Find<ChestWindow>().gameObject.activeInHierarchy);
    }

    private static string OpenButtonText => GameHost.Find<ChestWindow>().transform.Find("Open/Text").GetComponent<TextMeshProUGUI>().text;

    /// <summary>Opens the chest as the player does, once its keys are all held.</summary>
    private static int OpenChest()
    {
        // Adds keys one at a time up to the required count; if enough are already held, nothing is
        // added.
        while (Player.Keys < Player.RequiredKeys)
        {
            Player.AddKeyCard();
        }
        OpenChestWindow();
        Assert.Equal("Open", OpenButtonText);
        GameHost.Tap(ButtonOf(GameHost.Find<ChestWindow>(), "Open"));
        EngineLoop.Run(1.5f);
        ChestRewardWindow rewardWindow = GameHost.Find<ChestRewardWindow>();
        Assert.True(rewardWindow.gameObject.activeInHierarchy);
        // Read after the chest opens; the reward window must show the same number.
        int reward = GameAssets.Get<Chest>().GetRewardCount();
        Assert.Equal(reward.ToString(), rewardWindow.GetComponentInChildren<TextMeshProUGUI>(true).text);
        GameHost.Tap(ButtonOf(rewardWindow, "Collect"));
        EngineLoop.Run(1f);
        Assert.False(rewardWindow.gameObject.activeInHierarchy);
        return reward;
    }

    [Fact]
    public void OpeningTheChestGivesItsGemsAndUnlocksTheLevelsUpToTheNextChest()
    {
        Kitchen.Map();
        Currency gem = GameAssets.Get<Currency>("gem");
        int gems = gem.Count;
        int chestLevel = Player.ChestLevelIndex;

        int reward = OpenChest();

        Assert.Equal(gems + reward, gem.Count);
        // Opening moves the chest forward: the old chest index becomes the previous one, keys
        // return to 0, and the chest's level becomes a new playable level.
        Assert.Equal(chestLevel, Player.PreviousChestLevelIndex);
        Assert.True(Player.ChestLevelIndex > chestLevel);
        Assert.Equal(0, Player.Keys);
        Assert.Equal(LevelState.NewLevel, GameAssets.Get<LevelStateManager>().GetState(chestLevel));
    }

    [Fact]
    public void WithTooFewKeysTheChestSendsThePlayerToFindThem()
    {
        Kitchen.Map();
        // A player holding enough keys would see Open instead of Find, so that chest is opened
        // first, which also leaves 0 keys.
        if (Player.Keys >= Player.RequiredKeys)
        {
            OpenChest();
        }
        // The player stands in the chest's range of levels, as a save gives it (a chest opened by a test leaves the level before it).
        Steps.AtLevel(System.Math.Max(PlayerInfo.LevelIndex, Player.PreviousChestLevelIndex));
        bool findRaised = false;
        GameEvent find = GameAssets.Get<GameEvent>("FindKeyCardEvent");
        find.Register(() => findRaised = true);
        // Shows 0 of the required keys, and the button's animator stays off.
        Assert.Equal("0/" + Player.RequiredKeys, Wiring.Get<TextMeshProUGUI>(GameHost.Find<ChestButton>(), "keyCardsCountText").text);
        Assert.False(Wiring.Get<Animator>(GameHost.Find<ChestButton>(), "animator").enabled);

        OpenChestWindow();
        Assert.Equal("Find", OpenButtonText);
        GameHost.Tap(ButtonOf(GameHost.Find<ChestWindow>(), "Open"));
        EngineLoop.Run(1.5f);

        // Find raises FindKeyCardEvent and replaces the chest window with the level window, with
        // no reward window shown.
        Assert.True(findRaised);
        Assert.True(GameHost.Find<LevelWindow>().gameObject.activeInHierarchy);
        Assert.False(GameHost.Find<ChestWindow>().gameObject.activeInHierarchy);
        Assert.False(GameHost.Find<ChestRewardWindow>().gameObject.activeInHierarchy);
    }

    [Fact]
    public void AtTheSecondRestaurantsLevelTheChestOpensItsWindowWhoseCollectGivesItsRewardsAndGoesOnToTheNextLevel()
    {
        // Runs on a fresh save. Fifteen won levels put LevelIndex at 15, the sixteenth level.
        TestGame.OnNewSave(save =>
        {
            // A player who has won the first 15 levels: the chest before level 16 waits, then the second restaurant opens.
            for (int level = 0; level < 15; level++)
            {
                GameAssets.Get<LevelStateManager>().SetState(level, (int)LevelState.ThreeStars);
            }
            FileBasedPrefs.SetInt("PlayerLevelIndex", 15);
            Steps.EventTutorialSeen();
            TestGame.Start(save);
            Assert.Equal(15, PlayerInfo.LevelIndex);
            Currency gem = GameAssets.Get<Currency>("gem");
            // The expected total before the restaurant reward: the gems held plus what the chest
            // gave.
            int gems = gem.Count + OpenChest();
            EngineLoop.Run(1f);
            GameObject window = System.Array.Find(GameHost.FindAll<Transform>(), t => t.name == "NewRestaurantWindow").gameObject;
            Assert.True(window.activeInHierarchy);
            // The window shows the sprite of the second RestaurantBuilding found.
            Assert.Same(Wiring.Get<Sprite>(GameHost.FindAll<RestaurantBuilding>()[1], "sprite"), Wiring.Get<Image>(window.GetComponent<NewRestaurantWindow>(), "restaurantImage").sprite);
            Assert.False(GameHost.Find<LevelWindow>().gameObject.activeInHierarchy);

            GameHost.Tap(ButtonOf(window.transform, "Collect"));
            EngineLoop.Run(2f);
            // Collect adds the restaurant reward's gems, closes the window and opens the level
            // window at index 15.
            Assert.Equal(gems + NewRestaurantWindowManager.Reward.gemsCount, gem.Count);
            Assert.False(window.activeInHierarchy);
            Assert.True(GameHost.Find<LevelWindow>().gameObject.activeInHierarchy);
            Assert.Equal(15, GameAssets.Get<CurrentLevelHolder>().LevelIndex);
        });
    }

    [Fact]
    public void RewardGrowsWithTheLevelAndIsCappedAtTheMaximum()
    {
        TestGame.World();
        Chest_Remote remote = GameAssets.Get<Chest_Remote>();
        Chest_RemoteData data = remote.data;
        try
        {
            // The reward is minReward plus LevelIndex times rewardPerLevel, truncated; at index 10
            // that is 10 + 15 = 25.
            Wiring.Set(remote, "remoteObject", new Chest_RemoteData { minReward = 10, rewardPerLevel = 1.5f, maxReward = 1000 });
            Assert.Equal(10 + (int)(PlayerInfo.LevelIndex * 1.5f), GameAssets.Get<Chest>().GetRewardCount());
            // maxReward caps the result even below minReward: 40 is cut to 30.
            Wiring.Set(remote, "remoteObject", new Chest_RemoteData { minReward = 40, rewardPerLevel = 1.5f, maxReward = 30 });
            Assert.Equal(30, GameAssets.Get<Chest>().GetRewardCount());
        }
        finally
        {
            // Puts the kept remote data back even when an assertion fails.
            Wiring.Set(remote, "remoteObject", data);
        }
    }
}
