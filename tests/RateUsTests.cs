using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rate-us prompt at the remote's levels: five stars send the player to the store.</summary>
public class RateUsTests : System.IDisposable
{
    private readonly string shared;
    private readonly int[] rateLevels;

    /// <summary>Each test starts on a new save, as a new player whose newest level has no map tutorial.</summary>
    public RateUsTests()
    {
        TestGame.World();
        shared = GameHost.SaveFolder;
        rateLevels = GameAssets.Get<RateUs_Remote>().data.rateLevels;
        TestGame.Start(TestGame.NewSave());
    }

    public void Dispose()
    {
        GameAssets.Get<RateUs_Remote>().data.rateLevels = rateLevels;
        TestGame.Start(shared);
    }

    private static void Star(RateUs rateUs, int star)
    {
        rateUs.transform.Find("Star " + star).GetComponent<RateUsStar>().OnPointerDown(null);
    }

    /// <summary>The newest level's window, its Upgrade button and the Upgrade scene's back button: the map comes back.</summary>
    private static void BackFromTheUpgrades()
    {
        GameHost.Tap(Wiring.Get<Button>(GameHost.FindAll<LevelButton>()[PlayerInfo.LevelIndex], "button"));
        EngineLoop.Run(1f);
        GameHost.Tap(GameHost.Find<LevelWindow>().transform.Find("Upgrade").GetComponent<Button>());
        Assert.True(GameHost.RunUntilScene(GameScene.Upgrade, 5f));
        GameHost.Tap(GameHost.Find<PreviousSceneLoader>().transform.Find("Button").GetComponent<Button>());
        Assert.True(GameHost.RunUntilScene(GameScene.World, 5f));
        EngineLoop.Run(0.5f);
    }

    private static void Submit(RateUs rateUs)
    {
        GameHost.Tap(rateUs.transform.Find("Submit").GetComponent<Button>());
        EngineLoop.Run(1.5f);
    }

    [Fact]
    public void TheMapBackAtARateLevelOpensThePromptAndFiveStarsOpenTheStoreAndThePromptComesNoMore()
    {
        // The remote makes the player's newest level a rate level; the map comes back there after the level is lost.
        Kitchen.Map();
        GameAssets.Get<RateUs_Remote>().data.rateLevels = new[] { PlayerInfo.LevelIndex + 1 };
        PlayerPrefsX.SetBool("isRateDone", false);
        GameAssets.Get<Energy>().RecoveringTime.Finish();
        GameHost.Tap(Wiring.Get<Button>(GameHost.FindAll<LevelButton>()[PlayerInfo.LevelIndex], "button"));
        EngineLoop.Run(1f);
        Kitchen.Play(GameHost.Find<LevelWindow>());
        KitchenPlayer.ShowTarget(false);
        FailMenu failMenu = GameHost.Find<FailMenu>();
        Assert.True(EngineLoop.RunUntil(() => KitchenPlayer.IsShown(failMenu), 300f));
        GameHost.Tap(failMenu.transform.Find("CloseButton").GetComponent<Button>());
        KitchenPlayer.Continue();
        Assert.True(GameHost.RunUntilScene(GameScene.World, 5f));
        EngineLoop.Run(0.5f);
        RateUs rateUs = GameHost.Find<RateUs>();
        Assert.True(rateUs.gameObject.activeInHierarchy);

        Star(rateUs, 5);
        Assert.All(rateUs.starImages, x => Assert.Equal(rateUs.color_selectd, x.color));
        Submit(rateUs);

        // The store's app is asked to show the game's page, in portrait until the game has the focus again.
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        EngineLoop.SetFocus(true);
        Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
        Assert.False(rateUs.gameObject.activeInHierarchy);
        Assert.False(rateUs.RateUs_Availability(8));
        Assert.False(rateUs.RateUs_Availability(8, true));
    }

    [Fact]
    public void FewerStarsRateWithoutTheStoreAndNoStarsKeepThePromptOpen()
    {
        // The map comes back from the Upgrade scene at a rate level.
        Kitchen.Map();
        int rateLevel = PlayerInfo.LevelIndex + 1;
        GameAssets.Get<RateUs_Remote>().data.rateLevels = new[] { rateLevel };
        PlayerPrefsX.SetBool("isRateDone", false);
        int urls = Application.OpenedURLs.Count;
        BackFromTheUpgrades();
        RateUs rateUs = GameHost.Find<RateUs>();

        Submit(rateUs);
        Assert.True(rateUs.gameObject.activeInHierarchy);
        Assert.True(rateUs.RateUs_Availability(rateLevel));

        Star(rateUs, 2);
        Assert.Equal(new[] { true, true, false, false, false }, rateUs.starImages.Select(x => x.color == rateUs.color_selectd));
        Submit(rateUs);

        Assert.False(rateUs.gameObject.activeInHierarchy);
        Assert.False(rateUs.RateUs_Availability(rateLevel));
        Assert.Equal(urls, Application.OpenedURLs.Count);
    }

    [Fact]
    public void ARemoteWithNoRateLevelsBringsTheMapBackWithNoPrompt()
    {
        Kitchen.Map();
        GameAssets.Get<RateUs_Remote>().data.rateLevels = null;
        PlayerPrefsX.SetBool("isRateDone", false);
        int errors = EngineLoop.Exceptions.Count;
        BackFromTheUpgrades();

        Assert.Equal(errors, EngineLoop.Exceptions.Count);
        Assert.False(GameHost.Find<RateUs>().gameObject.activeInHierarchy);
    }
}
