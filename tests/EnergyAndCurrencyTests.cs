/*
 * Checks energy and currencies through the World scene's top bar, the energy window and the flying
 * icons. The constructor and Dispose finish both energy timers so each test starts at 5/5 with
 * nothing counting down. Steps.Later moves the recovery timer forward, and Shown reads a text
 * field of a component. The figures used here are a cap of 5, one unit back every 20 minutes, and
 * a refill that costs 10 gems.
 */
using System;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>Currencies and energy, in the World scene's top bar and energy window.</summary>
public class EnergyAndCurrencyTests : IDisposable
{
    private readonly Energy energy;
    private readonly Currency gems;

    public EnergyAndCurrencyTests()
    {
        TestGame.World();
        energy = GameAssets.Get<Energy>();
        gems = GameAssets.Get<Currency>("gem");
        // Finishing the unlimited timer makes Use spend energy; finishing the recovery timer
        // leaves the bar at 5/5, as the first test checks.
        energy.RecoveringTime.Finish();
        energy.UnlimitedTime.Finish();
    }

    public void Dispose()
    {
        Steps.CloseWindows();
        energy.RecoveringTime.Finish();
        energy.UnlimitedTime.Finish();
    }

    /// <summary>
    /// Returns the text of the TextMeshProUGUI stored in the named field.
    /// </summary>
    private static string Shown(Component component, string field)
    {
        return Wiring.Get<TextMeshProUGUI>(component, field).text;
    }

    /// <summary>The energy window's Refill button tapped.</summary>
    private static void Refill()
    {
        GameHost.Tap(GameHost.Find<EnergyWindow>().transform.Find("Refill").GetComponent<UnityEngine.UI.Button>());
    }

    [Fact]
    public void PlaysSpendEnergyShownOnTheBarThenAnEmptyStoreOpensTheWindowAndGemsRefillIt()
    {
        EnergyBar bar = GameHost.Find<EnergyBar>();
        Assert.Equal("5/5", Shown(bar, "countText"));

        // Each of the five uses succeeds, taking the count from 5 to 0.
        for (int i = 0; i < 5; i++)
        {
            Assert.True(energy.Use());
        }
        EngineLoop.Run(1.1f);
        Assert.Equal("0/5", Shown(bar, "countText"));
        Assert.True(Wiring.Get<TextMeshProUGUI>(bar, "recoveringTimeText").gameObject.activeSelf);
        // The countdown shows 20 minutes less the second already run, so anything from 19:50 to
        // 20:00 passes.
        Assert.Matches("^(19:5[0-9]|20:00)$", Shown(bar, "recoveringTimeText"));

        // A use at 0 fails and opens the energy window.
        Assert.False(energy.Use());
        EngineLoop.Run(0.5f);
        Assert.True(GameHost.Find<EnergyWindow>().gameObject.activeInHierarchy);

        gems.SetCount(25);
        Refill();
        EngineLoop.Run(0.5f);
        // Refilling with 25 gems costs 10, leaving 15 gems and full energy, and the countdown text
        // is hidden again.
        Assert.Equal(15, gems.Count);
        Assert.Equal(5, energy.Count);
        Assert.Equal("5/5", Shown(bar, "countText"));
        Assert.False(Wiring.Get<TextMeshProUGUI>(bar, "recoveringTimeText").gameObject.activeSelf);
    }

    [Fact]
    public void EachSpentUnitComesBackAfterThePeriodUpToTheCap()
    {
        energy.Use();
        energy.Use();
        Assert.Equal(3, energy.Count);

        // From 3: after 20 the count is 4; 19 more is not enough for the next unit, and 1 more
        // makes 5. Each unit needs a full period after the one before it.
        Steps.Later(energy.RecoveringTime, 20);
        Assert.Equal(4, energy.Count);
        Steps.Later(energy.RecoveringTime, 19);
        Assert.Equal(4, energy.Count);
        Steps.Later(energy.RecoveringTime, 1);
        Assert.Equal(5, energy.Count);
        // A long wait at the cap adds nothing and stops the recovery timer.
        Steps.Later(energy.RecoveringTime, 600);
        Assert.Equal(5, energy.Count);
        Assert.True(energy.IsMax);
        Assert.False(energy.RecoveringTime.IsCoolingDown);

        // A use after the cap starts a fresh period, not one shortened by the hours that passed.
        energy.Use();
        Assert.Equal(4, energy.Count);
        // The new period counts down from 20 minutes; the small margin allows for time spent in
        // the test.
        Assert.InRange(energy.RecoveringTime.RemainingTime.TotalMinutes, 19.9, 20);
    }

    [Fact]
    public void RefillIsRefusedWhenFullAndWithTooFewGemsOpensTheGemsPage()
    {
        gems.SetCount(25);
        GameHost.Tap(GameHost.Find<EnergyBar>().transform.Find("button").GetComponent<UnityEngine.UI.Button>());
        EngineLoop.Run(0.5f);
        // A refill at full energy costs nothing and only opens a notice.
        Refill();
        EngineLoop.Run(0.5f);
        Assert.Equal(25, gems.Count);
        Assert.True(GameHost.Find<NoticeWindow>().gameObject.activeInHierarchy);

        energy.Use();
        gems.SetCount(9);
        // Nine gems are below the cost of 10, so nothing changes and the shop opens on its gems
        // page.
        Refill();
        EngineLoop.Run(0.5f);
        Assert.Equal(9, gems.Count);
        Assert.Equal(4, energy.Count);
        Assert.Equal(ShopOpener.ShopPage.Gems, GameAssets.Get<ShopOpener>().CurrentShopPage);
        Assert.True(GameHost.Find<ShopWindow>().gameObject.activeInHierarchy);
    }

    [Fact]
    public void CurrencyIsSavedUnderItsNameAndTheTopBarCountsUpToAGainButDropsAtOnce()
    {
        Currency coins = GameAssets.Get<Currency>("coin");
        // Picks the top-bar element whose currency field holds the coin asset.
        TopBarElement coinBar = Array.Find(GameHost.FindAll<TopBarElement>(), e => Wiring.Get<Currency>(e, "currency") == coins);
        coins.SetCount(100);
        // Running 3.5 seconds lets the bar settle at 100 before the gain.
        EngineLoop.Run(3.5f);

        coins.Add(50);
        // The new count is saved at once under the currency's name followed by Count.
        Assert.Equal(150, FileBasedPrefs.GetInt("coinCount"));
        EngineLoop.Run(1f);
        // A gain counts up on the bar: after 1 second it still shows 100, and by 3.5 seconds it
        // shows 150.
        Assert.Equal("100", Shown(coinBar, "countText"));
        EngineLoop.Run(2.5f);
        Assert.Equal("150", Shown(coinBar, "countText"));

        coins.Sub(30);
        // A loss is shown at once, with no count-down.
        Assert.Equal("120", Shown(coinBar, "countText"));
        Assert.Equal(120, coins.Count);

        // Earned coins fly to their bar: ten icons, back in their pool once arrived.
        FlyingCurrenciesController.Instance.FlyMany(CurrencyType.Coin, Vector3.zero);
        EngineLoop.Run(0.2f);
        // After 0.2 seconds, at least one active icon carries the coin sprite.
        Assert.Contains(FlyingCurrenciesController.Instance.GetComponentsInChildren<FlyingObject>(), f => f.GetComponent<UnityEngine.UI.Image>().sprite.name == "currency0");
        EngineLoop.Run(1f);
        // Inactive icons are included: there are ten, all at the coin bar's position, and none is
        // still active.
        FlyingObject[] icons = FlyingCurrenciesController.Instance.GetComponentsInChildren<FlyingObject>(true);
        Assert.Equal(10, icons.Length);
        Assert.All(icons, f => Assert.Equal(coinBar.transform.position, f.transform.position));
        Assert.Empty(FlyingCurrenciesController.Instance.GetComponentsInChildren<FlyingObject>());
    }
}
