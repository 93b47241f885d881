/*
 * Checks the Upgrade scene, reached from the first level button's window, against the coin count
 * and against play. The constructor plays and leaves level 1 once, so the oven is unlocked, and
 * records the coins. Dispose sets the oven's upgradeState back to -1 through reflection and
 * restores those coins, so a bought tier never carries over. One test buys the oven's tier and
 * times a bake with it; the other checks that too few coins, or a locked ingredient, change
 * nothing.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The Upgrade scene buys a kitchen part's next tier with coins, and play uses it.</summary>
public class UpgradeTests : IDisposable
{
    /// <summary>
    /// Both values are looked up by name on each access.
    /// </summary>
    private static Currency coins => GameAssets.Get<Currency>("coin");
    private static BakePlaceManagerParameters oven => GameAssets.Get<BakePlaceManagerParameters>("oven");
    private readonly int coinsBefore;

    /// <summary>A player who has played level 1: its kitchen's dough, and so the oven, is unlocked.</summary>
    public UpgradeTests()
    {
        Kitchen.Open(0, 0);
        Kitchen.Leave();
        coinsBefore = coins.Count;
    }

    public void Dispose()
    {
        // -1 is the unbought state, which the refused-purchase test also expects.
        typeof(Upgradable).GetProperty("upgradeState").SetValue(oven, -1);
        coins.SetCount(coinsBefore);
        Kitchen.Leave();
    }

    /// <summary>The Upgrade scene, as the level window's upgrade button opens it: the display of each upgradable.</summary>
    private static UpgradeDisplay[] Displays()
    {
        // Taps the first LevelButton, waits a second for its window, then taps that window's
        // Upgrade button.
        GameHost.Tap(Wiring.Get<Button>(GameHost.FindAll<LevelButton>()[0], "button"));
        EngineLoop.Run(1f);
        GameHost.Tap(GameHost.Find<LevelWindow>().transform.Find("Upgrade").GetComponent<Button>());
        Assert.True(GameHost.RunUntilScene(GameScene.Upgrade, 5f));
        EngineLoop.Run(0.5f);
        return GameHost.Find<UpgradePopulator>().UpgradeDisplays.ToArray();
    }

    private static UpgradeDisplay Display(Upgradable upgradable)
    {
        return Displays().Single(d => d.Upgradable == upgradable);
    }

    [Fact]
    public void AnOvenTierBoughtWithCoinsCostsItsPriceAndBakesFasterInPlay()
    {
        UpgradeDisplay display = Display(oven);
        int price = display.CurrentPrice;
        // The first tier costs 25 coins times the remote multiplier, rounded; for example, a
        // multiplier of 1.2 gives 30.
        Assert.Equal(Mathf.RoundToInt(25 * UpgradePrice_Remote.Multiplier), price);
        // Ten coins over the price leaves exactly 10 after the purchase.
        coins.SetCount(price + 10);

        GameHost.Tap(display.GetComponent<Button>());

        Assert.Equal(10, coins.Count);
        // A price of -1 marks that no tier is left to buy.
        Assert.Equal(-1, display.CurrentPrice);
        Assert.False(display.Upgradable.HasUpgradesLeft);
        GameHost.Tap(GameHost.Find<PreviousSceneLoader>().transform.Find("Button").GetComponent<Button>());
        Assert.True(GameHost.RunUntilScene(GameScene.World, 5f));

        Kitchen.Open(0, 2);
        Kitchen.Tap(Kitchen.Dispenser("DoughDispenser"));
        Assert.True(EngineLoop.RunUntil(() => Kitchen.Oven.Any(p => p.MyState == BakePlace.State.baking), 5f));
        BakePlace place = Kitchen.Oven.First(p => p.MyState == BakePlace.State.baking);
        // The base bake takes 3 seconds, so finishing within 1.6 seconds of the start of baking
        // shows that the bought tier is in use.
        Assert.True(EngineLoop.RunUntil(() => place.MyState == BakePlace.State.baked, 1.6f));
    }

    [Fact]
    public void AnUpgradeIsRefusedWithoutEnoughCoinsAndALockedOneShowsTheLevelThatUnlocksIt()
    {
        Kitchen.Window(0, 0);
        UpgradeDisplay[] displays = Displays();
        UpgradeDisplay ovenDisplay = displays.Single(d => d.Upgradable == oven);
        // One coin short of the price.
        coins.SetCount(ovenDisplay.CurrentPrice - 1);

        GameHost.Tap(ovenDisplay.GetComponent<Button>());

        Assert.Equal(ovenDisplay.CurrentPrice - 1, coins.Count);
        Assert.Equal(-1, oven.upgradeState);
        Assert.Equal(3f, oven.BakeTime);

        // The lock flag is saved per ingredient name; it is forced on here and restored in
        // finally, with a missing flag read as locked.
        string key = "IsLocked_" + KitchenScene.Cream.ingredientName;
        bool wasLocked = FileBasedPrefs.GetBool(key, true);
        FileBasedPrefs.SetBool(key, true);
        try
        {
            UpgradeDisplay cream = displays.Single(d => d.Upgradable == KitchenScene.Cream);
            int creamState = cream.Upgradable.upgradeState;
            GameHost.Tap(cream.GetComponent<Button>());
            LockedUpgradableMenu menu = GameHost.Find<LockedUpgradableMenu>();
            Assert.True(KitchenPlayer.IsShown(menu));
            // The menu names the unlocking level as (UnlockLevel + 1)-1, so an UnlockLevel of 2
            // reads "3-1".
            Assert.Contains((KitchenScene.Cream.UnlockLevel + 1) + "-1", menu.transform.Find("Text").GetComponent<TextMeshProUGUI>().text);
            Assert.Equal(creamState, cream.Upgradable.upgradeState);
            Assert.Equal(ovenDisplay.CurrentPrice - 1, coins.Count);
        }
        finally
        {
            FileBasedPrefs.SetBool(key, wasLocked);
        }
    }
}
