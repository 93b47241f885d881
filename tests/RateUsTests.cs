using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Job 18: the rate-us prompt at the remote's levels: five stars send the player to the store.</summary>
public class RateUsTests
{
    private static void Star(RateUs rateUs, int star)
    {
        rateUs.transform.Find("Star " + star).GetComponent<RateUsStar>().OnPointerDown(null);
    }

    private static void Submit(RateUs rateUs)
    {
        GameHost.Tap(rateUs.transform.Find("Submit").GetComponent<Button>());
        EngineLoop.Run(1.5f);
    }

    [Fact]
    public void FiveStarsAtARateLevelOpenTheStoreAndThePromptComesNoMore()
    {
        TestGame.World();
        RateUs rateUs = GameHost.Find<RateUs>();
        PlayerPrefsX.SetBool("isRateDone", false);
        Assert.False(rateUs.RateUs_IsRateTime(4));
        Assert.True(rateUs.RateUs_IsRateTime(3));
        EngineLoop.Run(0.5f);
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
        TestGame.World();
        LoadingManager.LoadScene(GameScene.World);
        EngineLoop.Run(2f);
        RateUs rateUs = GameHost.Find<RateUs>();
        PlayerPrefsX.SetBool("isRateDone", false);
        int urls = Application.OpenedURLs.Count;
        Assert.True(rateUs.RateUs_Availability(5, true));
        rateUs.GetComponentInParent<WindowController>().OpenWindow();
        EngineLoop.Run(0.5f);

        Submit(rateUs);
        Assert.True(rateUs.gameObject.activeInHierarchy);
        Assert.True(rateUs.RateUs_Availability(8));

        Star(rateUs, 2);
        Assert.Equal(new[] { true, true, false, false, false }, rateUs.starImages.Select(x => x.color == rateUs.color_selectd));
        Submit(rateUs);

        Assert.False(rateUs.gameObject.activeInHierarchy);
        Assert.False(rateUs.RateUs_Availability(8));
        Assert.Equal(urls, Application.OpenedURLs.Count);
    }
}
