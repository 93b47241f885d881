/*
 * Checks the map's level buttons against the saved level states, and what the level window and its
 * Play button do. Tests read states from LevelStateManager, tap buttons through GameHost and move
 * play forward with EngineLoop. Dispose leaves for the map and finishes energy recovery, since
 * Play spends energy.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The map's level buttons, the level window, and Play.</summary>
public class LevelChoiceTests : IDisposable
{
    private static Energy energy => GameAssets.Get<Energy>();

    public void Dispose()
    {
        Kitchen.Leave();
        energy.RecoveringTime.Finish();
    }

    private static string Title(LevelWindow window)
    {
        return window.transform.Find("Title").GetComponent<TextMeshProUGUI>().text;
    }

    [Fact]
    public void ALevelsButtonOpensItsWindowOnItsNextSubLevelWhosePlaySpendsEnergyAndOpensItsKitchen()
    {
        Kitchen.Map();
        energy.RecoveringTime.Finish();
        LevelStateManager states = GameAssets.Get<LevelStateManager>();
        LevelButton[] buttons = GameHost.FindAll<LevelButton>();
        // The first level with a sub level left to win; its state is the sub level its button opens.
        int current = Enumerable.Range(0, buttons.Length).First(i => states.GetState(i) >= LevelState.NewLevel && states.GetState(i) < LevelState.ThreeStars);
        // The cast turns the state into the index of the sub level the button opens; the title
        // shows both one-based, so a state cast to 1 on level index 2 gives a title containing
        // 3-2.
        int subLevel = (int)states.GetState(current);
        for (int i = 0; i < buttons.Length; i++)
        {
            LevelState state = states.GetState(i);
            // A button is shown only above NotActive, and a shown button is tappable only from
            // NewLevel up.
            Assert.Equal(state > LevelState.NotActive, buttons[i].gameObject.activeSelf);
            Assert.True(state == LevelState.NotActive || (state >= LevelState.NewLevel) == Wiring.Get<Button>(buttons[i], "button").interactable);
        }

        GameHost.Tap(Wiring.Get<Button>(buttons[current], "button"));
        EngineLoop.Run(1f);
        LevelWindow window = GameHost.Find<LevelWindow>();
        Assert.True(window.gameObject.activeInHierarchy);
        Assert.Contains((current + 1) + "-" + (subLevel + 1), Title(window));
        CurrentLevelHolder holder = GameAssets.Get<CurrentLevelHolder>();
        Assert.Same(KitchenScene.Levels.Levels[current], holder.Level);
        Assert.Equal(subLevel, holder.SubLevelIndex);

        Kitchen.Play(window);

        // Play spends one energy, leaving four of what Finish restored.
        Assert.Equal(4, energy.Count);
        Assert.Equal(GameScene.Kitchen, LoadingManager.currentScene);
        Assert.Same(KitchenScene.Levels.Levels[current].GetSubLevel(subLevel), LevelManager.Instance.CurrentSubLevel);
    }

    [Fact]
    public void TheWindowShowsTheStarsWonAndTheKeyCardOnTheTicketSubLevelNotYetWon()
    {
        Kitchen.Map();
        LevelStateManager states = GameAssets.Get<LevelStateManager>();
        LevelState before = states.GetState(0);
        // The world is reloaded after the state change so the button and window read it; finally
        // restores the state and reloads again.
        states.SetState(0, (int)LevelState.TwoStars);
        try
        {
            LoadingManager.LoadScene(GameScene.World);
            EngineLoop.Run(1f);
            GameHost.Tap(Wiring.Get<Button>(GameHost.FindAll<LevelButton>()[0], "button"));
            EngineLoop.Run(1f);

            LevelWindow_StarsManager stars = GameHost.Find<LevelWindow>().GetComponentInChildren<LevelWindow_StarsManager>();
            Sprite full = Wiring.Get<Sprite>(stars, "fullStarSprite");
            LevelWindow_Star[] shown = Wiring.Get<LevelWindow_Star[]>(stars, "stars");
            Assert.Equal(new[] { true, true, false }, shown.Select(s => Wiring.Get<Image>(s, "starImage").sprite == full));
            // Two stars fill the first two stars, and the key card sits on the ticket sub level,
            // index 2, which two stars have not yet won.
            Assert.Equal(2, KitchenScene.Levels.Levels[0].TicketSubLevelIndex);
            Assert.Equal(new[] { false, false, true }, shown.Select(s => Wiring.Get<Image>(s, "rewardIcon").enabled));
        }
        finally
        {
            states.SetState(0, (int)before);
            LoadingManager.LoadScene(GameScene.World);
            EngineLoop.Run(1f);
        }
    }

    [Fact]
    public void WithNoEnergyLeftPlayOpensTheEnergyWindowAndTheLevelDoesNotStart()
    {
        LevelWindow window = Kitchen.Window(0, 0);
        // Use is called until it fails, leaving no energy.
        while (energy.Use())
        {
        }

        GameHost.Tap(window.transform.Find("Play").GetComponent<Button>());
        EngineLoop.Run(2f);

        // No kitchen opens: the scene stays the world and there is no LevelManager.
        Assert.Equal(GameScene.World, LoadingManager.currentScene);
        Assert.Null(LevelManager.Instance);
        Assert.Equal(0, energy.Count);
        Assert.True(GameHost.Find<EnergyWindow>().gameObject.activeInHierarchy);
        // Both windows are closed through their controllers so the next test finds a clear map.
        GameHost.Find<EnergyWindow>().transform.parent.GetComponent<WindowController>().CloseWindow();
        window.transform.parent.GetComponent<WindowController>().CloseWindow();
        EngineLoop.Run(1f);
    }
}
