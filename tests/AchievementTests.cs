/*
 * Tests achievements through their counters and the achievement window. Each test sets an
 * Achievement's Count and Stars directly, opens the window from the menu button, and checks the
 * item's texts, progress bar, reward button and stars. OpenWindowAt moves the player to at least
 * level index 5 and keeps the level it left in the static levelBefore. CloseWindow must follow it,
 * because it closes the window and goes back to that level.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Achievements counted by play, claimed tier by tier in the achievement window of the menu's button (from level 6 on).</summary>
public class AchievementTests
{
    /// <summary>
    /// Written by OpenWindowAt and read by CloseWindow. It is static, so each test must pair the
    /// two calls.
    /// </summary>
    private static int levelBefore;

    private static AchievementItem OpenWindowAt(Achievement achievement)
    {
        Steps.EventTutorialSeen();
        // Math.Max leaves a player already past index 5 where they are. AtLevel returns the level
        // it left, which CloseWindow restores.
        levelBefore = Steps.AtLevel(System.Math.Max(PlayerInfo.LevelIndex, 5));
        GameHost.Tap(GameHost.Find<AchievementButton>().transform.Find("button").GetComponent<Button>());
        EngineLoop.Run(0.5f);
        // Single throws unless exactly one active item shows this achievement, so inactive items
        // for it are skipped by activeInHierarchy.
        return GameHost.FindAll<AchievementItem>().Single(x => x.gameObject.activeInHierarchy && x.achievement == achievement);
    }

    private static void CloseWindow()
    {
        GameHost.Find<AchievementWindow>().transform.parent.GetComponent<WindowController>().CloseWindow();
        EngineLoop.Run(1f);
        Steps.AtLevel(levelBefore);
    }

    [Fact]
    public void ClaimingAReachedTierGivesItsGemsAndCarriesTheSurplusToTheNextTier()
    {
        TestGame.World();
        Achievement served = GameAssets.Get<Achievement>("customerServeAchievement");
        Currency gem = GameAssets.Get<Currency>("gem");
        int gems = gem.Count;
        // A Count of 4 passes the first tier of 3 by one.
        served.Count = 4;

        AchievementItem item = OpenWindowAt(served);
        Assert.Equal("Chef in Training", item._name.text);
        Assert.Equal("Serve 3 customers", item.desc.text);
        // The progress bar's container stays hidden while a reward waits to be claimed.
        Assert.False(item.progressBar.transform.parent.gameObject.activeSelf);
        GameHost.Tap(item.takeRewardButton.GetComponent<Button>());

        Assert.Equal(gems + 5, gem.Count);
        Assert.Equal(1, served.Stars);
        // Claiming takes the tier's 3 from 4, leaving 1 toward the next tier of 10, which shows as
        // 1/10 with a fill of 0.1.
        Assert.Equal(1, served.Count);
        Assert.Equal("1/10", item.count.text);
        Assert.Equal("10", item.gems.text);
        Assert.Equal(0.1f, item.progressBar.fillAmount, 3);
        Assert.False(item.takeRewardButton.activeSelf);
        Assert.True(item.stars[0].enabled);
        CloseWindow();
    }

    [Fact]
    public void ReachingATierFlagsTheAchievementOnceForItsPopup()
    {
        TestGame.World();
        Achievement like = GameAssets.Get<Achievement>("likeAchievement");
        AchievementList list = AchievementListProvider.Instance.GetAchievementList();
        like.Count = 2;
        // At 2, the tier of 3 is not reached yet; the increment below reaches it.
        Assert.DoesNotContain(like, list.GetRecentlyUnlockedAchievements());
        Assert.DoesNotContain(like, list.GetUnlockedAchievements());

        like.Count++;

        Assert.Contains(like, list.GetUnlockedAchievements());
        Assert.Equal(new[] { like }, list.GetRecentlyUnlockedAchievements());
        // The recently unlocked list empties once it is read, so a second call returns nothing and
        // each unlock reaches one popup.
        Assert.Empty(list.GetRecentlyUnlockedAchievements());
    }

    [Fact]
    public void AfterTheLastTierTheAchievementIsCompletedAndCountsNoMore()
    {
        TestGame.World();
        Achievement combo = GameAssets.Get<Achievement>("x5ComboAchievement");
        combo.Count = 0;
        // With all three stars earned, the next increment leaves Count at 0.
        combo.Stars = 3;
        combo.Count++;
        Assert.Equal(0, combo.Count);

        AchievementItem item = OpenWindowAt(combo);

        Assert.Equal("Combo Master", item._name.text);
        Assert.Equal("Completed", item.count.text);
        Assert.Equal(1f, item.progressBar.fillAmount);
        Assert.False(item.takeRewardButton.activeSelf);
        Assert.False(item.gemReward.activeSelf);
        Assert.True(item.stars.All(x => x.enabled));
        CloseWindow();
    }
}
