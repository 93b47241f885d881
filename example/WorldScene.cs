using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the World scene (the map of levels, the top bar, the windows and the menu buttons) with the
/// game's components, as its scene file would. Each window is a WindowController over an inactive panel, opened by its
/// GameEvent, with the close animation's event that hides it.
/// </summary>
public static class WorldScene
{
    public const int LevelButtons = 5;

    public static void Build()
    {
        Transform canvas = Wiring.Make("World", null, typeof(Canvas)).transform;

        Transform map = Wiring.Make("Map", canvas, typeof(BetterScrollRect), typeof(LevelButtonsManager), typeof(ScrollManager), typeof(LevelFinder), typeof(LevelUnlockerUI)).transform;
        map.GetComponent<BetterScrollRect>().content = Wiring.Make("Content", map).GetComponent<RectTransform>();
        LevelButton[] buttons = new LevelButton[LevelButtons];
        for (int i = 0; i < LevelButtons; i++)
        {
            buttons[i] = Wiring.Make<LevelButton>(map, "Level " + (i + 1));
            Button button = Wiring.Make<Button>(buttons[i].transform, "button");
            Wiring.Set(buttons[i], "button", button);
            UnityEngine.Events.UnityEventTools.AddPersistentListener(button.onClick, buttons[i].OnClick);
            Wiring.Set(buttons[i], "stars", new[] { new GameObject("star 1"), new GameObject("star 2"), new GameObject("star 3") });
        }
        Wiring.Set(map.GetComponent<LevelButtonsManager>(), "levelButtons", buttons);
        Wiring.Set(map.GetComponent<ScrollManager>(), "speed", AnimationCurve.Constant(0f, 1f, 1000f));
        Wiring.Set(map.GetComponent<ScrollManager>(), "scrollTimePerDistance", AnimationCurve.Constant(0f, 1f, 0.1f));

        Transform topBar = Wiring.Make("TopBar", canvas).transform;
        Wiring.With(Wiring.Make<TopBarElement>(topBar, "Coins"), "currency", GameAssets.Get<Currency>("coin"), "animationCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
        Wiring.With(Wiring.Make<TopBarElement>(topBar, "Gems"), "currency", GameAssets.Get<Currency>("gem"), "animationCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
        Wiring.Make<EnergyBar>(topBar);

        GameObject levelWindow = Window(canvas, "OpenLevelWindowEvent", typeof(LevelWindow));
        Transform boosters = Wiring.Make("Boosters", levelWindow.transform, typeof(LevelWindow_BoostersManager)).transform;
        Wiring.Set(boosters.GetComponent<LevelWindow_BoostersManager>(), "boosters", new[]
        {
            LevelWindowBooster(boosters, "doubleProfitBooster"), LevelWindowBooster(boosters, "instantCookBooster"),
            LevelWindowBooster(boosters, "noBurnBooster"), LevelWindowBooster(boosters, "waiterBooster")
        });
        Transform stars = Wiring.Make("Stars", levelWindow.transform, typeof(LevelWindow_StarsManager)).transform;
        Wiring.Set(stars.GetComponent<LevelWindow_StarsManager>(), "stars", new[] { Wiring.Make<LevelWindow_Star>(stars), Wiring.Make<LevelWindow_Star>(stars), Wiring.Make<LevelWindow_Star>(stars) });
        Button play = Wiring.Make<Button>(levelWindow.transform, "Play");
        UnityEngine.Events.UnityEventTools.AddPersistentListener(play.onClick, levelWindow.GetComponent<LevelWindow>().LaunchLevel);

        Window(canvas, "OpenEnergyWindowEvent", typeof(EnergyWindow));
        Window(canvas, "OpenShopEvent", typeof(ShopWindow));
        Window(canvas, "OpenShopEvent_Panel", typeof(ShopPanel));
        Window(canvas, "OpenAdWindowEvent", typeof(AdWindow));
        Window(canvas, "OpenCollectingWindowEvent", typeof(CupcakeCollectingWindow));
        Window(canvas, "OpenDescriptionWindowEvent", typeof(BoosterDescriptionWindow));
        Window(canvas, "OpenPurchaseWindowEvent", typeof(BoosterPurchaseWindow));
        Window(canvas, "OpenLockedWindowEvent", typeof(BoosterLockedWindow));
        Window(canvas, "OpenRestaurantWindowEvent", typeof(RestaurantWindow));
        Window(canvas, "OpenNewWindowEvent", typeof(WorldsWindow));
        Window(canvas, "OpenNoticeWindowEvent", typeof(NoticeWindow));
        Window(canvas, "OpenRewardWindowEvent", typeof(RewardWindow));
        Window(canvas, "OpenSpecialOfferWindowEvent", typeof(SpecialOfferWindow));
        Window(canvas, "OpenCharacterOfferWindow", typeof(CharacterOfferMenu));
        Window(canvas, "settingsWindowEvent", typeof(SettingWindow_Manager));
        Window(canvas, "OpenDailyBonusWindowEvent", typeof(DailyBonusWindow));
        Window(canvas, "OpenAchievementWindowEvent", typeof(AchievementWindow));
        Window(canvas, "OpenChestWindowEvent", typeof(ChestWindow));
        Window(canvas, "OpenCupcakeWindowEvent", typeof(CupcakeWindow));
        Window(canvas, "OpenTaskRewardWindowEvent", typeof(TaskRewardWindow));
        Window(canvas, "OpenChestRewardWindowEvent", typeof(ChestRewardWindow));

        foreach (Type type in new[]
        {
            typeof(AdRewardInitializer), typeof(LocalNotificationManager), typeof(AllWindowsManager), typeof(AllForegroundManager),
            typeof(AllOtherManager), typeof(BackButton), typeof(FlyingCurrenciesController), typeof(TutorialProvider), typeof(MapTutorialManager),
            typeof(ShopButton), typeof(DailyBonusButtonController), typeof(DailyTaskController), typeof(AchievementButtonController),
            typeof(ChestButton), typeof(ChestWindowController), typeof(CupcakeButtonController), typeof(SettingsButton), typeof(EventButton),
            typeof(SpecialOfferButton), typeof(GemAdButtonController), typeof(AdWindowController), typeof(RestaurantBuilding), typeof(OfferManager),
            typeof(CharacterOfferBtn), typeof(RateUs), typeof(UpdateMenu), typeof(GameTimer), typeof(BannerAd), typeof(BGMPlayer),
            typeof(AchievementListProvider), typeof(WorldItemInfoListProvider), typeof(GameplayBackButton)
        })
        {
            Wiring.Make(type.Name, canvas, type);
        }

        MapTutorial tutorial = Wiring.Make<MapTutorial>(canvas, "Level 2 tutorial");
        Wiring.With(tutorial, "levelIndex", 1, "openLevelWindow", true);
        Wiring.Set(canvas.Find("MapTutorialManager").GetComponent<MapTutorialManager>(), "newMapTutorials", new[] { tutorial });

        Wiring.Fill(canvas.gameObject);
    }

    private static LevelWindow_Booster LevelWindowBooster(Transform parent, string booster)
    {
        return Wiring.Set(Wiring.Make<LevelWindow_Booster>(parent, booster), "booster", GameAssets.Get<ToggleableBooster>(booster));
    }

    /// <summary>A window: its controller, opened by the event, over an inactive panel holding the window's components.</summary>
    public static GameObject Window(Transform parent, string openEvent, params Type[] components)
    {
        WindowController controller = Wiring.Make<WindowController>(parent, components[0].Name + "Controller");
        GameObject panel = Wiring.Make(components[0].Name, controller.transform, components);
        panel.SetActive(false);
        Animator animator = controller.gameObject.AddComponent<Animator>();
        Wiring.ClipEvent(animator, "Window_Close", "OnWindowClosed");
        Wiring.With(controller, "windowPanel", panel, "animator", animator, "OpenWindowEvent", GameAssets.Get<GameEvent>(openEvent));
        return panel;
    }
}
