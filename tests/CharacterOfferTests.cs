/*
 * Tests the chef character offer bought through the store, and a gift that shows in settings for
 * one player ID. The constructor keeps the current analytics player ID. Dispose closes windows,
 * turns off the store's paid answer and restores that ID. It also deletes the offer's start, end
 * and removed keys and the chef purchase key, so the offer can run again in the next test.
 */
using System;
using Billing;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The character offer on the World scene (its button, menu and purchase) and the remote gift.</summary>
public class CharacterOfferTests : IDisposable
{
    /// <summary>
    /// Prefix of the PlayerPrefs keys for the offer's start, end and removal.
    /// </summary>
    private const string Pack = "HappyShop_character_character_chef";
    private readonly string playerId;

    public CharacterOfferTests()
    {
        TestGame.World();
        playerId = HappyAnalyticEvents.PlayerID();
    }

    public void Dispose()
    {
        Steps.CloseWindows();
        Store.AnswerPaidForTests(false);
        PlayerPrefs.SetString("HappyAnalytics_PlayerID", playerId);
        foreach (string key in new[] { Pack + "_Start", Pack + "_End", Pack + "_Removed", "customerPurchase_chef" })
        {
            PlayerPrefs.DeleteKey(key);
        }
    }

    [Fact]
    public void TheCharacterOfferButtonOpensItsMenuAndAPaidPurchaseGivesTheCharacterAndEndsTheOffer()
    {
        Steps.AtLevel(PlayerInfo.LevelIndex);
        CharacterOfferBtn button = GameHost.Find<CharacterOfferBtn>();
        Assert.True(button.gameObject.activeSelf);
        Assert.StartsWith("47:", button.timerText.text);

        // Close closes the menu as a window: none stays counted open.
        Button open = button.transform.Find("button").GetComponent<Button>();
        GameHost.Tap(open);
        EngineLoop.Run(0.5f);
        GameHost.Tap(GameHost.Find<CharacterOfferMenu>().transform.Find("Close").GetComponent<Button>());
        EngineLoop.Run(1f);
        Assert.False(WindowController.IsWindowOpen);
        GameHost.Tap(open);
        EngineLoop.Run(0.5f);
        CharacterOfferMenu menu = GameHost.Find<CharacterOfferMenu>();
        Assert.True(menu.gameObject.activeInHierarchy);
        Assert.Equal("35,000", menu.priceText.text);
        Assert.Equal("Chef", menu.titleText.text);
        Assert.StartsWith("47:", menu.timerText.text);
        Assert.Equal(1, menu.characterPlace.childCount);

        SpecialOfferInfo info = GameAssets.Get<SpecialOfferInfo>();
        Button buy = menu.transform.Find("Buy").GetComponent<Button>();
        // Without a paid answer from the store the purchase does not complete: the offer stays
        // purchasable and the menu stays open.
        GameHost.Tap(buy);
        EngineLoop.Run(0.5f);
        Assert.True(info.CharacterOffer_Purchasable("chef"));
        Assert.True(menu.gameObject.activeInHierarchy);

        // From here the store reports purchases as paid.
        Store.AnswerPaidForTests(true);
        GameHost.Tap(buy);
        EngineLoop.Run(0.5f);
        Assert.False(info.CharacterOffer_Purchasable("chef"));
        Assert.False(menu.gameObject.activeInHierarchy);
        // A paid purchase hides both the menu and the offer button.
        Assert.False(button.gameObject.activeSelf);
        // The purchase closes the menu as a window too: with its notice closed, the back key asks to exit.
        GameHost.Tap(GameHost.Find<NoticeWindow>().transform.Find("Ok").GetComponent<Button>());
        EngineLoop.Run(1f);
        Assert.False(WindowController.IsWindowOpen);
        // Escape with no window open brings up the exit window.
        Input.PressKey(KeyCode.Escape);
        EngineLoop.Run(0.5f);
        Assert.True(GameHost.Find<ExitWindowController>().transform.Find("ExitWindow").gameObject.activeInHierarchy);

        // The offer does not come back on the next start.
        Steps.AtLevel(PlayerInfo.LevelIndex);
        Assert.False(GameHost.Find<CharacterOfferBtn>().gameObject.activeSelf);
    }

    [Fact]
    public void AGiftShowsInTheSettingsOnlyForItsPlayerAndGivesItsItemsOnce()
    {
        Assert.False(OpenSettings().Find("Gift").gameObject.activeSelf);
        Steps.CloseWindows();

        // The gift is bound to this player ID; the ID restored in Dispose does not see it.
        PlayerPrefs.SetString("HappyAnalytics_PlayerID", "player_42");
        Transform gift = OpenSettings().Find("Gift");
        Assert.True(gift.gameObject.activeSelf);
        Currency gems = GameAssets.Get<Currency>("gem");
        int before = gems.Count;
        GameHost.Tap(gift.GetComponent<Button>());
        // Two taps add 25 gems only once, so the second tap gives nothing.
        GameHost.Tap(gift.GetComponent<Button>());
        Assert.Equal(before + 25, gems.Count);
        Steps.CloseWindows();

        // Once claimed, the gift stays hidden even for its player.
        Assert.False(OpenSettings().Find("Gift").gameObject.activeSelf);
    }

    private static Transform OpenSettings()
    {
        GameHost.Tap(GameHost.Find<SettingsButton>().transform.Find("button").GetComponent<Button>());
        EngineLoop.Run(0.5f);
        return GameHost.Find<SettingWindow_Manager>().transform;
    }
}
