/*
 * Tests boosters in the kitchen: toggleable ones picked in the level window before play, and
 * consumable ones tapped during play. The constructor keeps every tested booster's count and lock.
 * Dispose leaves the kitchen, switches the toggles off and restores what was kept, because the
 * tests unlock boosters and set their counts freely. Pick gives one booster a count of 1 and taps
 * its entry in the level window; the count drops only when play starts.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Boosters picked in the level window or tapped in the kitchen, changing play and used up.</summary>
public class BoosterTests : IDisposable
{
    /// <summary>
    /// Parallel arrays: counts[i] and locks[i] belong to boosters[i].
    /// </summary>
    private readonly Booster[] boosters;
    private readonly int[] counts;
    private readonly bool[] locks;

    public BoosterTests()
    {
        TestGame.World();
        boosters = new Booster[]
        {
            GameAssets.Get<ToggleableBooster>("doubleProfitBooster"), GameAssets.Get<ToggleableBooster>("instantCookBooster"),
            GameAssets.Get<ToggleableBooster>("noBurnBooster"), GameAssets.Get<ConsumableBooster>("puddingBooster"), GameAssets.Get<ConsumableBooster>("cupcakeBooster")
        };
        counts = boosters.Select(b => b.Count).ToArray();
        locks = boosters.Select(b => b.IsLocked).ToArray();
    }

    public void Dispose()
    {
        Kitchen.Leave();
        for (int i = 0; i < boosters.Length; i++)
        {
            (boosters[i] as ToggleableBooster)?.Disable(false);
            boosters[i].SetCount(counts[i]);
            boosters[i].IsLocked = locks[i];
        }
    }

    /// <summary>The level window's booster of that name tapped on, with one in store.</summary>
    private static ToggleableBooster Pick(LevelWindow window, string name)
    {
        ToggleableBooster booster = GameAssets.Get<ToggleableBooster>(name);
        booster.IsLocked = false;
        booster.SetCount(1);
        // Finds the entry by its wired booster field rather than by name, and searches inactive
        // children too.
        GameHost.Tap(window.GetComponentsInChildren<LevelWindow_Booster>(true).First(b => Wiring.Get<ToggleableBooster>(b, "booster") == booster)
            .transform.Find("Button").GetComponent<UnityEngine.UI.Button>());
        return booster;
    }

    [Fact]
    public void DoubleProfitPickedInTheLevelWindowIsUsedUpAndDoublesWhatACustomerPays()
    {
        LevelWindow window = Kitchen.Window(0, 2);
        ToggleableBooster doubleProfit = Pick(window, "doubleProfitBooster");
        // Picking alone does not spend the booster.
        Assert.Equal(1, doubleProfit.Count);

        Kitchen.Play(window);
        KitchenPlayer.ShowTarget(false);
        Assert.True(doubleProfit.IsEnabled);
        // Starting play switches it on and spends the one in store.
        Assert.Equal(0, doubleProfit.Count);
        LevelManager level = LevelManager.Instance;
        int price = level.KitchenDatabase.GetPrice(level.KitchenDatabase.GetIdFromIndex(0));

        KitchenTests.ServeDough();

        // Coins earned must fall between twice the dish price and 1.2 times that, rounded. For a
        // price of 10 the range is 20 to 24, which leaves room above the doubled price.
        Assert.InRange(level.MyScoreManager.CoinsEarned, 2 * price, Mathf.RoundToInt(2 * price * 1.2f));
    }

    [Fact]
    public void InstantCookBakesAtOnceAndNoBurnKeepsTheBakedDishOnANoBurnLevel()
    {
        LevelWindow window = Kitchen.Window(0, 1);
        Pick(window, "instantCookBooster");
        Pick(window, "noBurnBooster");
        Kitchen.Play(window);
        KitchenPlayer.ShowTarget(false);

        Kitchen.Tap(Kitchen.Dispenser("DoughDispenser"));
        // With instant cook, the dough is already baked as soon as it is in the oven.
        Assert.True(EngineLoop.RunUntil(() => Kitchen.Oven.Any(p => !p.IsEmpty()), 5f));
        BakePlace place = Kitchen.Oven.First(p => !p.IsEmpty());
        Assert.Equal(BakePlace.State.baked, place.MyState);
        // Fifteen seconds later it is still baked and the level is still playing, so nothing
        // burned.
        EngineLoop.Run(15f);

        Assert.Equal(BakePlace.State.baked, place.MyState);
        Assert.Equal(LevelManager.LevelState.playing, LevelManager.Instance.MyLevelState);
    }

    private static UnityEngine.UI.Button Button(string booster)
    {
        return GameHost.FindAll<BoosterButton>().First(b => b.name.StartsWith(booster)).transform.Find("Button").GetComponent<UnityEngine.UI.Button>();
    }

    [Fact]
    public void PuddingAndCupcakeRefillWaitingCustomersPatienceAndAreUsedOnlyWhenSomeoneWaits()
    {
        LevelManager level = Kitchen.Open(0, 2);
        ConsumableBooster pudding = GameAssets.Get<ConsumableBooster>("puddingBooster");
        ConsumableBooster cupcake = GameAssets.Get<ConsumableBooster>("cupcakeBooster");
        pudding.IsLocked = false;
        cupcake.IsLocked = false;
        pudding.SetCount(1);
        cupcake.SetCount(1);
        UnityEngine.UI.Button puddingButton = Button("pudding");
        UnityEngine.UI.Button cupcakeButton = Button("cupcake");
        GameHost.Tap(puddingButton);
        // A pudding tapped while no one waits is not spent.
        Assert.Equal(1, pudding.Count);

        Assert.True(EngineLoop.RunUntil(() => Kitchen.Waiting.Length > 0, 10f));
        Customer customer = Kitchen.Waiting[0];
        float patience = level.CurrentSubLevel.CustomerPatience;
        // Lets the customer's timer run down 10 seconds so the refill can be seen: afterwards the
        // timer is above the level's full patience.
        EngineLoop.Run(10f);
        GameHost.Tap(puddingButton);
        Assert.Equal(0, pudding.Count);
        Assert.True(customer.IsPuddinged);
        Assert.True(customer.TimerRemainingTime > patience);

        EngineLoop.Run(20f);
        // After 20 more seconds, every waiting customer has between 1 second and patience minus 5
        // left, so no timer is still near full.
        Assert.All(Kitchen.Waiting, c => Assert.InRange(c.TimerRemainingTime, 1f, patience - 5f));
        GameHost.Tap(cupcakeButton);
        Assert.Equal(0, cupcake.Count);
        // The cupcake puts exactly one waiting customer back at between patience and patience plus
        // one second.
        Assert.Single(Kitchen.Waiting, c => c.TimerRemainingTime >= patience && c.TimerRemainingTime <= patience + 1f);
    }
}
