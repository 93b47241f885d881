/*
 * Tests the menu's cupcake collector. A collect adds five cupcakes and starts a cool-down. A
 * collect that would pass the storage capacity opens a second window that fills the store instead,
 * and gems upgrade the capacity. The constructor ends any cool-down and empties the store. Dispose
 * ends the cool-down again, sets the capacity back to 15 and closes the cupcake window, which
 * every test opens.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Cupcakes collected from the menu in fives, on a cool-down, into a storage that can be upgraded.</summary>
public class CupcakeTests : IDisposable
{
    private readonly MainMenuCupcake cupcake;

    public CupcakeTests()
    {
        TestGame.World();
        cupcake = GameAssets.Get<MainMenuCupcake>();
        cupcake.CoolDown.Finish();
        cupcake.Cupcake.SetCount(0);
    }

    public void Dispose()
    {
        cupcake.CoolDown.Finish();
        cupcake.StorageCapacity = 15;
        GameHost.Find<CupcakeWindow>().transform.parent.GetComponent<WindowController>().CloseWindow();
        EngineLoop.Run(1f);
    }

    private static CupcakeWindow OpenWindow()
    {
        GameHost.Tap(GameHost.Find<CupcakeButton>().transform.Find("button").GetComponent<Button>());
        EngineLoop.Run(0.5f);
        CupcakeWindow window = GameHost.Find<CupcakeWindow>();
        Assert.True(window.gameObject.activeInHierarchy);
        return window;
    }

    private static Button ButtonOf(Component owner, string name)
    {
        return owner.transform.Find(name).GetComponent<Button>();
    }

    [Fact]
    public void CollectingGivesFiveCupcakesThenCoolsDown()
    {
        CupcakeWindow window = OpenWindow();
        Assert.Equal("Collect 15", ButtonOf(window, "Collect").GetComponentInChildren<TextMeshProUGUI>().text);

        GameHost.Tap(ButtonOf(window, "Collect"));
        EngineLoop.Run(1.5f);

        // One collect from 0 gives 5, shown as 5/15 in both the window and the menu button.
        Assert.Equal(5, cupcake.Cupcake.Count);
        Assert.Equal("5/15", window.transform.Find("Count").GetComponent<TextMeshProUGUI>().text);
        Assert.True(cupcake.CoolDown.IsCoolingDown);
        // Right after collecting, between 59 and 60 minutes of cool-down remain.
        Assert.InRange(cupcake.CoolDown.RemainingTime.TotalMinutes, 59, 60);
        Assert.False(ButtonOf(window, "Collect").interactable);
        Assert.Equal("5/15", Wiring.Get<TextMeshProUGUI>(GameHost.Find<CupcakeButton>(), "countText").text);
        Assert.StartsWith("59:", Wiring.Get<TextMeshProUGUI>(GameHost.Find<CupcakeButton>(), "timeText").text);

        // During the cool-down a collect gives nothing.
        GameHost.Tap(ButtonOf(window, "Collect"));
        // No loop run is needed: during the cool-down the tap changes nothing at once.
        Assert.Equal(5, cupcake.Cupcake.Count);
    }

    [Fact]
    public void ACollectThatWouldOverflowOpensTheCollectingWindowWhichFillsTheStoreAndAFullStoreShowsANotice()
    {
        // Twelve plus 5 would pass 15, so the collect opens the collecting window for the 3 free
        // places; its fill shows 12/15 = 0.8.
        cupcake.Cupcake.SetCount(12);
        CupcakeWindow window = OpenWindow();
        GameHost.Tap(ButtonOf(window, "Collect"));
        EngineLoop.Run(0.5f);
        CupcakeCollectingWindow collecting = GameHost.Find<CupcakeCollectingWindow>();
        Assert.True(collecting.gameObject.activeInHierarchy);
        Assert.Equal("Storage 15, 3 empty", collecting.transform.Find("Description").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal(0.8f, Wiring.Get<Image>(collecting, "fillAmountImage").fillAmount, 3);
        Assert.Equal("Collect 3", ButtonOf(collecting, "Collect").GetComponentInChildren<TextMeshProUGUI>().text);
        GameHost.Tap(ButtonOf(collecting, "Collect"));
        EngineLoop.Run(1f);
        Assert.Equal(15, cupcake.Cupcake.Count);
        Assert.False(collecting.gameObject.activeInHierarchy);

        // With the store full, the collect only shows the notice and starts no cool-down.
        GameHost.Tap(ButtonOf(window, "Collect"));
        EngineLoop.Run(0.5f);

        Assert.Equal("The cupcake storage is full", GameAssets.Get<NoticeTextManager>().Text);
        Assert.Equal(15, cupcake.Cupcake.Count);
        Assert.False(cupcake.CoolDown.IsCoolingDown);
    }

    [Fact]
    public void StorageUpgradesCostMoreEachStepUpToTheMaximum()
    {
        Currency gem = GameAssets.Get<Currency>("gem");
        // Adds 100 gems so that both upgrades, 35 in all, can be paid.
        gem.Add(100);
        int gems = gem.Count;
        CupcakeWindow window = OpenWindow();

        // The first upgrade costs 10 gems and raises capacity from 15 to 20; the next price then
        // shows 25.
        GameHost.Tap(ButtonOf(window, "Upgrade"));
        Assert.Equal(20, cupcake.StorageCapacity);
        Assert.Equal(gems - 10, gem.Count);
        Assert.Equal("25", Wiring.Get<TextMeshProUGUI>(window, "priceText").text);
        Assert.Equal("0/20", window.transform.Find("Count").GetComponent<TextMeshProUGUI>().text);

        GameHost.Tap(ButtonOf(window, "Upgrade"));
        // The second step raises capacity to 25 for 25 more gems, 35 in all. After it the upgrade
        // button is hidden and the description reports the storage as fully upgraded.
        Assert.Equal(25, cupcake.StorageCapacity);
        Assert.Equal(gems - 35, gem.Count);
        Assert.False(ButtonOf(window, "Upgrade").gameObject.activeSelf);
        Assert.Equal("Storage fully upgraded", Wiring.Get<TextMeshProUGUI>(window, "upgradeDescription").text);
    }
}
