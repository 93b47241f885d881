/*
 * Drives kitchen levels the way a player would and checks what they pay, fail and show. The static
 * Kitchen helper walks from the map through a level window and its Play button into the kitchen.
 * It also offers taps and lookups on dispensers, ovens, trays and waiting customers, and every
 * test in the class builds on it. Each test starts with Open, Window or Map and moves game time
 * forward with EngineLoop's Run and RunUntil. Dispose calls Leave after each test, even a failed
 * one, so the next test starts on the map with the game unpaused.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The kitchen as the player reaches it: from the map, a level's window and its Play button; then taps on the kitchen's
/// dispensers and places. Leaves the game on the map, unpaused.
/// </summary>
public static class Kitchen
{
    /// <summary>The map of world 1; a new player enters it first, as Program does.</summary>
    public static void Map()
    {
        TestGame.World();
        // If the first level button is hidden, the map is not showing its levels, so the world
        // button is tapped, the world scene awaited, and two more seconds given for the buttons to
        // appear.
        if (!GameHost.FindAll<LevelButton>()[0].gameObject.activeSelf)
        {
            GameHost.Tap(GameHost.Find<WorldButton>().transform.Find("button").GetComponent<Button>());
            GameHost.RunUntilScene(GameScene.World, 5f);
            EngineLoop.Run(2f);
        }
    }

    /// <summary>A level's window opened on the given sub level, as its button does for a level in that state.</summary>
    public static LevelWindow Window(int level, int subLevel)
    {
        Map();
        // Finishing energy recovery first keeps Play from meeting an empty energy count, which
        // opens the energy window instead of the kitchen.
        GameAssets.Get<Energy>().RecoveringTime.Finish();
        // The level and sub level are set first; raising OpenLevelWindowEvent then opens the
        // window on them, so any sub level can be reached whatever the save's progress.
        GameHost.Find<LevelButtonsManager>().SetLevel(level, subLevel);
        GameAssets.Get<GameEvent>("OpenLevelWindowEvent").Raise();
        // One second lets the window finish opening before it is looked up.
        EngineLoop.Run(1f);
        return GameHost.Find<LevelWindow>();
    }

    public static void Play(LevelWindow window)
    {
        GameHost.Tap(window.transform.Find("Play").GetComponent<Button>());
        // The result of this wait is not checked here; callers that need the kitchen assert on the
        // scene or the level themselves.
        GameHost.RunUntilScene(GameScene.Kitchen, 5f);
    }

    /// <summary>
    /// The kitchen of a level's sub level, past its goal menu: the level runs, from the same random draws (the customers'
    /// kind, place, side and arrival) whatever ran before.
    /// </summary>
    public static LevelManager Open(int level, int subLevel)
    {
        LevelWindow window = Window(level, subLevel);
        // The seed is set after the window opens and just before Play, so draws made on the map
        // cannot shift it and the customers' draws start from the same state each run.
        UnityEngine.Random.InitState(0);
        Play(window);
        // With the goal menu passed, the level is already running when Open returns.
        KitchenPlayer.ShowTarget(false);
        return LevelManager.Instance;
    }

    /// <summary>Back to the map, the game unpaused.</summary>
    public static void Leave()
    {
        // Only the kitchen has a LevelManager instance, so on the map there is nothing to exit and
        // TestGame.World alone restores the map state.
        if (LevelManager.Instance != null)
        {
            LevelManager.Instance.ExitScene();
            GameHost.RunUntilScene(GameScene.World, 5f);
        }
        TestGame.World();
    }

    public static void Tap(IPointerDownHandler target)
    {
        // Calls the handler directly with an event built on the current event system, with no
        // position set, as a press of a touch would reach it.
        target.OnPointerDown(new PointerEventData(EventSystem.current));
    }

    public static SideDishDispenser Dispenser(string name)
    {
        // First throws when no dispenser has the name, so a misnamed dispenser fails the test
        // here.
        return GameHost.FindAll<SideDishDispenser>().First(d => d.name == name);
    }

    /// <summary>
    /// Both properties search the scene on every read, so they see places whose contents change
    /// during play.
    /// </summary>
    public static BakePlace[] Oven => GameHost.FindAll<BakePlace>();
    public static ServePlace[] Tray => GameHost.FindAll<ServePlace>();

    /// <summary>A dough from the dispenser into the oven, baked there: the bake place that holds it.</summary>
    public static BakePlace BakeDough()
    {
        Tap(Dispenser("DoughDispenser"));
        // Doughs baked earlier are no longer in the baking state, so the first baking place is the
        // new dough's; this lets BakeDough be called again while earlier doughs wait baked.
        Assert.True(EngineLoop.RunUntil(() => Oven.Any(p => p.MyState == BakePlace.State.baking), 5f));
        BakePlace place = Oven.First(p => p.MyState == BakePlace.State.baking);
        // Baking gets up to ten seconds of game time before the assert fails.
        Assert.True(EngineLoop.RunUntil(() => place.MyState == BakePlace.State.baked, 10f));
        return place;
    }

    /// <summary>
    /// Only customers in the waiting state count, so arriving or leaving customers are left out.
    /// </summary>
    public static Customer[] Waiting => GameHost.FindAll<Customer>().Where(c => c.MyState == Customer.CustomerState.waiting).ToArray();
}

/// <summary>A kitchen level played by taps on its dispensers and places.</summary>
public class KitchenTests : IDisposable
{
    public void Dispose()
    {
        Kitchen.Leave();
    }

    /// <summary>A baked dough taken from the oven to the tray, then tapped to the customer who ordered it.</summary>
    public static void ServeDough()
    {
        // Tapping the bake place moves its dough to the tray; the tray is tapped only once a
        // customer waits, with 0.4 seconds of play between, and the last three seconds let the
        // serve and its payment finish before callers check them.
        Kitchen.Tap(Kitchen.BakeDough());
        Assert.True(EngineLoop.RunUntil(() => Kitchen.Waiting.Length > 0, 10f));
        EngineLoop.Run(0.4f);
        Kitchen.Tap(Kitchen.Tray.First(p => !p.IsEmpty()));
        EngineLoop.Run(3f);
    }

    [Fact]
    public void AnOrderPreparedBakedAndServedPaysItsPriceWithATipAndLeavesALike()
    {
        LevelManager level = Kitchen.Open(0, 2);
        Assert.Equal(SubLevel.GoalType.likes, level.CurrentGoalType);
        // The price of the kitchen's first dish, which the served dough is.
        int price = level.KitchenDatabase.GetPrice(level.KitchenDatabase.GetIdFromIndex(0));

        ServeDough();

        // The coins must lie between the price and the price plus 20 percent, rounded: for a price
        // of 10, RoundToInt(12f) is 12, so 10 to 12 passes.
        Assert.InRange(level.MyScoreManager.CoinsEarned, price, Mathf.RoundToInt(price * 1.2f));
        // One like scores one on a likes goal, and the tray is left empty.
        Assert.Equal(1, level.MyScoreManager.Score);
        Assert.All(Kitchen.Tray, p => Assert.True(p.IsEmpty()));
        Assert.Equal(LevelManager.LevelState.playing, level.MyLevelState);
    }

    [Fact]
    public void ACustomerWhosePatienceRunsOutLeavesUnhappyAndFailsANoUnhappyCustomerLevelWhoseMapRunsOn()
    {
        LevelManager level = Kitchen.Open(0, 2);
        Assert.True(EngineLoop.RunUntil(() => Kitchen.Waiting.Length > 0, 10f));
        Customer customer = Kitchen.Waiting[0];
        FailMenu failMenu = GameHost.Find<FailMenu>();

        // The wait is capped at the sub level's patience plus two seconds; its result is not
        // asserted here, so the asserts below say which part failed.
        EngineLoop.RunUntil(() => KitchenPlayer.IsShown(failMenu), level.CurrentSubLevel.CustomerPatience + 2f);

        // Once patience runs out the customer has left the waiting state, and no like was scored.
        Assert.NotEqual(Customer.CustomerState.waiting, customer.MyState);
        Assert.Equal(0, level.MyScoreManager.Score);
        Assert.True(KitchenPlayer.IsShown(failMenu));
        Assert.Equal(Wiring.Get<I2.Loc.LocalizedString>(failMenu, "header_unhappyCustomer").ToString(), Wiring.Get<TMPro.TextMeshProUGUI>(failMenu, "headerText").text);
        // An unhappy customer pauses the level with time stopped, whereas the burn and time-up
        // fail menus leave it finished.
        Assert.Equal(LevelManager.LevelState.paused, level.MyLevelState);
        Assert.Equal(0f, Time.timeScale);

        // Declined, the level is lost and finished, so the lose menu's exit records no second loss; the map runs.
        GameHost.Tap(failMenu.transform.Find("CloseButton").GetComponent<Button>());
        Assert.Equal(LevelManager.LevelState.finished, level.MyLevelState);
        // Continue passes the lose menu; the map must then come back with time at normal speed.
        KitchenPlayer.Continue();
        Assert.True(GameHost.RunUntilScene(GameScene.World, 5f));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ThreeServesEachWithinTheComboTimeOfTheLastPayTheX3ComboCoinsAndTheScoreShowsTheDishes()
    {
        LevelManager level = Kitchen.Open(0, 1);
        // Three doughs are baked in turn; the first two are tapped onto the tray at once, while
        // the third stays in its bake place.
        Kitchen.Tap(Kitchen.BakeDough());
        Kitchen.Tap(Kitchen.BakeDough());
        BakePlace third = Kitchen.BakeDough();
        // The first two customers order three doughs between them.
        Assert.True(EngineLoop.RunUntil(() => Kitchen.Waiting.Length == 2, 10f));

        // Each step is half a second apart, inside the combo time, so the serves chain.
        Kitchen.Tap(Kitchen.Tray[0]);
        EngineLoop.Run(0.5f);
        Kitchen.Tap(Kitchen.Tray[1]);
        EngineLoop.Run(0.5f);
        // The third dough goes from its bake place to the tray before it is served.
        Kitchen.Tap(third);
        EngineLoop.Run(0.5f);
        // Two chained serves pay no combo coins yet.
        Assert.Equal(0, level.MyScoreManager.ComboCoinsEarned);
        Kitchen.Tap(Kitchen.Tray.First(p => !p.IsEmpty()));
        EngineLoop.Run(0.5f);

        // The expected amount is read from the score manager's x3ComboCoin field, so the check
        // follows its configured value.
        Assert.Equal(Wiring.Get<int>(level.MyScoreManager, "x3ComboCoin"), level.MyScoreManager.ComboCoinsEarned);
        Assert.Equal(3, level.MyScoreManager.comboCount);
        // Two more seconds let the score display catch up; three dishes served show as 3/ followed
        // by the goal amount.
        EngineLoop.Run(2f);
        Assert.Equal("3/" + level.CurrentSubLevel.GoalAmount, Wiring.Get<TMPro.TextMeshProUGUI>(GameHost.Find<ScoreDisplay>(), "scoreText").text);
    }

    [Fact]
    public void ADishLeftInTheOvenBurnsAndFailsANoBurnLevel()
    {
        LevelManager level = Kitchen.Open(0, 1);
        // The no-burn limit is what turns a burned dish into a failure.
        Assert.Equal(SubLevel.SecondaryLimitType.noBurn, level.CurrentSubLevel.MySecondaryLimitType);
        FailMenu failMenu = GameHost.Find<FailMenu>();
        BakePlace place = Kitchen.BakeDough();
        // Burn time comes from the place manager's parameters: for a burn time of 8, the runs end
        // at 7 seconds, still baked with no fail menu, and at 8.5 seconds, burned.
        float burnTime = Wiring.Get<BakePlaceManager>(place, "myPlaceManager").MyParams.BurnTime;
        EngineLoop.Run(burnTime - 1f);
        Assert.Equal(BakePlace.State.baked, place.MyState);
        Assert.False(KitchenPlayer.IsShown(failMenu));

        EngineLoop.Run(1.5f);

        Assert.Equal(BakePlace.State.burned, place.MyState);
        Assert.True(KitchenPlayer.IsShown(failMenu));
        Assert.Equal(Wiring.Get<I2.Loc.LocalizedString>(failMenu, "header_burn").ToString(), Wiring.Get<TMPro.TextMeshProUGUI>(failMenu, "headerText").text);
        Assert.Equal(LevelManager.LevelState.finished, level.MyLevelState);

        // Declined, the level is lost because of the secondary limit.
        GameHost.Tap(failMenu.transform.Find("CloseButton").GetComponent<Button>());
        LoseMenu loseMenu = GameHost.Find<LoseMenu>();
        Assert.True(KitchenPlayer.IsShown(loseMenu));
        // The lose menu marks the broken secondary limit with the x-mark sprite.
        Assert.Same(Wiring.Get<Sprite>(loseMenu, "xmarkSprite"), Wiring.Get<Image>(loseMenu, "secondaryLimitStateImage").sprite);
        Assert.Equal(LevelResultManager.ResultState.Lose, LevelResultManager.resultState);
    }

    private static void BackKey()
    {
        // Escape is the back key; half a second lets the pause menu open or close.
        Input.PressKey(KeyCode.Escape);
        EngineLoop.Run(0.5f);
    }

    private static Button Part(PopupMenu menu, string path)
    {
        // Transform.Find takes a slash path, so nested buttons such as a toggle's Button are
        // reached from the menu.
        return menu.transform.Find(path).GetComponent<Button>();
    }

    [Fact]
    public void TheBackKeyPausesAndResumesApplyingTheBoostersToggledInThePauseMenuWhoseExitWarnsThenLeavesForARunningMap()
    {
        LevelManager level = Kitchen.Open(0, 2);
        PopupMenu pauseMenu = GameHost.FindAll<PopupMenu>().Single(m => m.name == "PauseMenu");
        // The instant cook booster is unlocked and given one use, so its pause menu toggle has
        // something to apply.
        ToggleableBooster instantCook = GameAssets.Get<ToggleableBooster>("instantCookBooster");
        instantCook.IsLocked = false;
        instantCook.SetCount(1);

        BackKey();
        Assert.True(KitchenPlayer.IsShown(pauseMenu));
        Assert.Equal(LevelManager.LevelState.paused, level.MyLevelState);
        Assert.Equal(0f, Time.timeScale);
        GameHost.Tap(Part(pauseMenu, "instantCookBoosterToggle/Button"));
        Assert.False(instantCook.IsEnabled);
        BackKey();

        Assert.False(KitchenPlayer.IsShown(pauseMenu));
        Assert.Equal(LevelManager.LevelState.playing, level.MyLevelState);
        Assert.Equal(1f, Time.timeScale);
        // On resume the booster's one use is spent.
        Assert.Equal(0, instantCook.Count);
        Kitchen.Tap(Kitchen.Dispenser("DoughDispenser"));
        Assert.True(EngineLoop.RunUntil(() => Kitchen.Oven.Any(p => !p.IsEmpty()), 5f));
        // The dough is checked as soon as it reaches the oven, so a baked state there shows the
        // booster took effect rather than baking time.
        Assert.Equal(BakePlace.State.baked, Kitchen.Oven.First(p => !p.IsEmpty()).MyState);

        // The level's energy is spent, so the exit warns before it leaves.
        BackKey();
        GameHost.Tap(Part(pauseMenu, "ExitButton/Button"));
        PopupMenu warning = GameHost.FindAll<PopupMenu>().Single(m => m.name == "ExitWarning");
        Assert.True(KitchenPlayer.IsShown(warning));
        // The warning holds the game in the kitchen until its own exit button is tapped.
        Assert.Equal(SceneManager.GetActiveScene().name, GameScene.Kitchen.ToString());
        GameHost.Tap(Part(warning, "ExitButton"));
        Assert.True(GameHost.RunUntilScene(GameScene.World, 5f));
        Assert.Equal(1f, Time.timeScale);
        // Leaving through the warning records a loss.
        Assert.Equal(LevelResultManager.ResultState.Lose, LevelResultManager.resultState);
    }

    [Fact]
    public void APauseMenuBoosterAtZeroOpensItsPurchaseWindowWhoseBuyGivesItAndWithTooFewGemsOpensTheGemsPage()
    {
        Kitchen.Open(0, 2);
        PopupMenu pauseMenu = GameHost.FindAll<PopupMenu>().Single(m => m.name == "PauseMenu");
        // The waiter booster at zero, with exactly its price in gems, lets the first buy succeed
        // and the second fail.
        ToggleableBooster waiter = GameAssets.Get<ToggleableBooster>("waiterBooster");
        waiter.IsLocked = false;
        waiter.SetCount(0);
        Currency gems = GameAssets.Get<Currency>("gem");
        gems.SetCount(waiter.Price);

        BackKey();
        GameHost.Tap(Part(pauseMenu, "waiterBoosterToggle/Button"));
        EngineLoop.Run(0.5f);
        BoosterPurchaseWindow purchase = GameHost.Find<BoosterPurchaseWindow>();
        Assert.True(purchase.gameObject.activeInHierarchy);
        Button buy = purchase.transform.Find("Buy").GetComponent<Button>();
        GameHost.Tap(buy);
        // One buy gives three boosters and spends the whole price, so gems end at zero.
        Assert.Equal((3, 0), (waiter.Count, gems.Count));

        // The second buy, with no gems left, keeps the count at three and opens the shop on its
        // third page.
        GameHost.Tap(buy);
        EngineLoop.Run(0.5f);
        Assert.Equal(3, waiter.Count);
        ShopWindow shop = GameHost.Find<ShopWindow>();
        Assert.True(shop.gameObject.activeInHierarchy);
        Assert.Equal(new[] { false, false, true }, Wiring.Get<GameObject[]>(shop, "pages").Select(p => p.activeSelf));
    }

    [Fact]
    public void TheMusicPlaysWithTheLevelStopsWhenItsTimeIsUpAndPlaysAgainWhenABoosterAddsTime()
    {
        LevelManager level = Kitchen.Open(0, 1);
        // One add-time booster lets the fail menu's booster button add time.
        GameAssets.Get<ConsumableBooster>("addTimeBooster").SetCount(1);
        // The source is looked up by the audio event's group name, so the test follows whichever
        // source that group plays on.
        AudioSource music = AudioEvent.audioSources[GameAssets.Get<AudioEvent>("kitchenMusic").groupName];
        Assert.True(music.isPlaying);
        Assert.Equal("kitchenMusic", music.clip.name);
        FailMenu failMenu = GameHost.Find<FailMenu>();

        // Time limit plus five seconds gives the time-up fail menu room to appear; by then the
        // music has stopped.
        Assert.True(EngineLoop.RunUntil(() => KitchenPlayer.IsShown(failMenu), level.CurrentSubLevel.TimeLimit + 5f));
        Assert.False(music.isPlaying);

        // Using the booster from the fail menu resumes the level and its music.
        GameHost.Tap(failMenu.transform.Find("UseBoosterButton").GetComponent<Button>());
        Assert.Equal(LevelManager.LevelState.playing, level.MyLevelState);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void OutOfTimeAWatchedAdAddsTimeToAnInfinitePatienceLevelWhoseCustomersStayPatientAndAtTheDaysLimitNoAdIsOffered()
    {
        // The revive ads are offered from level 3 on.
        Kitchen.Map();
        // AtLevel returns the level the player was at, which finally passes back to it.
        int levelBefore = Steps.AtLevel(2);
        SubLevel subLevel = KitchenScene.Levels.Levels[0].GetSubLevel(1);
        // The sub level is changed through its private field and turned back in finally, so later
        // tests see it as before.
        Wiring.Set(subLevel, "infinitePatience", true);
        // Both revive watch counts start at zero so the day's limit is unused; the test then
        // spends the time ad once.
        PlayerPrefs.SetInt("ReviveWatchCount_AT", 0);
        PlayerPrefs.SetInt("ReviveWatchCount_SC", 0);
        try
        {
            LevelManager level = Kitchen.Open(0, 1);
            FailMenu failMenu = GameHost.Find<FailMenu>();
            GameObject adGroup = Wiring.Get<GameObject>(failMenu, "adGroup");
            Assert.True(EngineLoop.RunUntil(() => Kitchen.Waiting.Length > 0, 10f));
            Customer customer = Kitchen.Waiting[0];
            Assert.True(EngineLoop.RunUntil(() => KitchenPlayer.IsShown(failMenu), subLevel.TimeLimit + 5f));
            Assert.True(adGroup.activeSelf);

            GameHost.Tap(failMenu.transform.Find("WatchAdButton").GetComponent<Button>());
            Assert.True(EngineLoop.RunUntil(() => level.MyLevelState == LevelManager.LevelState.playing, 5f));
            // With infinite patience, the customer's remaining time is the same after five more
            // seconds.
            float patience = customer.TimerRemainingTime;
            EngineLoop.Run(5f);
            Assert.Equal(patience, customer.TimerRemainingTime);

            // The time is up again: the day's one time ad is watched, so only the booster is offered.
            Assert.True(EngineLoop.RunUntil(() => KitchenPlayer.IsShown(failMenu), 10f));
            Assert.False(adGroup.activeSelf);
        }
        finally
        {
            // Leave closes the kitchen before the sub level and the player's level are restored.
            Kitchen.Leave();
            Wiring.Set(subLevel, "infinitePatience", false);
            Steps.AtLevel(levelBefore);
        }
    }
}
