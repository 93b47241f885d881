using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The host's part for the tutorials and the event map, as the World and Kitchen scene files hold them: the tutorial
/// overlay (message, visible areas, raycast mask), the map tutorials, the kitchen's burn, fail and combo tutorials, the
/// restaurant buildings, and the event world's map, back button and restaurant.
/// </summary>
public static class TutorialAndEventParts
{
    /// <summary>
    /// The overlay of a scene: a tinted background that masks clicks and whose tap moves a step on, the message (a text
    /// that animates in) and the visible areas made from their prefab.
    /// </summary>
    public static TutorialProvider Provider(TutorialProvider provider)
    {
        GameObject content = Wiring.Make("Content", provider.transform, typeof(Image), typeof(RaycastMask));
        GameObject holder = Wiring.Make("MessageHolder", content.transform);
        GameObject text = Wiring.Make("Message", holder.transform, typeof(TMPro.TextMeshProUGUI), typeof(TextAnimation), typeof(I2.Loc.Localize));
        GameObject area = EngineLoop.CreatePrefab("TutorialVisibleArea");
        area.AddComponent<TutorialVisibleArea>();
        Wiring.Fill(area);
        UnityEventTools.AddPersistentListener(content.AddComponent<Button>().onClick, provider.OnBackgroundClicked);
        return Wiring.With(provider, "content", content, "background", content.GetComponent<Image>(), "raycastMask", content.GetComponent<RaycastMask>(),
            "messageHolder", holder, "messageText", text.GetComponent<TMPro.TextMeshProUGUI>(), "messageTextAnimation", text.GetComponent<TextAnimation>(),
            "messageLocalize", text.GetComponent<I2.Loc.Localize>(), "visibleAreaPrefab", area.GetComponent<TutorialVisibleArea>());
    }

    /// <summary>
    /// The map tutorials: the first level's (turned off by the remote, as the kitchen teaches that level), the fourth
    /// level's (a word, then the level window's Play button), the first extra job's (a word over the job's level) and the
    /// event's (the event button).
    /// </summary>
    public static void MapTutorials(Transform canvas)
    {
        TutorialProvider provider = Provider(canvas.GetComponentInChildren<TutorialProvider>());
        GameEvent clicked = GameAssets.Get<GameEvent>("clickedEvent");
        MapTutorial first = Wiring.With(Wiring.Make<MapTutorial>(canvas, "Level 1 tutorial"), "levelIndex", 0, "tutorialActions", new MapTutorial.TutorialAction[0]);
        MapTutorial level4 = Wiring.With(Wiring.Make<MapTutorial>(canvas, "Level 4 tutorial"), "levelIndex", 3, "openLevelWindow", true, "tutorialActions", new[]
        {
            MapAction("Tutorial/Level4", null, clicked),
            MapAction("Tutorial/Play", canvas.GetComponentInChildren<LevelWindow>(true).transform.Find("Play"), GameAssets.Get<GameEvent>("GoNextTutorialEvent"))
        });
        // The extra job's word shows the job's level: the manager points the area at it.
        MapTutorial extraJobTutorial = Wiring.With(Wiring.Make<MapTutorial>(canvas, "Extra job tutorial"), "tutorialActions", new[]
        {
            MapAction("Tutorial/ExtraJob", canvas.Find("Map"), clicked)
        });
        MapTutorial eventTutorial = Wiring.With(Wiring.Make<MapTutorial>(canvas, "Event tutorial"), "tutorialActions", new[]
        {
            MapAction("Tutorial/Event", canvas.GetComponentInChildren<EventButton>(true).transform, GameAssets.Get<GameEvent>("eventTutorialEvent"))
        });
        Wiring.With(canvas.GetComponentInChildren<MapTutorialManager>(), "newMapTutorials", new[] { first, level4 }, "extraJobTutorial", extraJobTutorial, "eventTutorial", eventTutorial, "delay", 0.5f);
    }

    private static MapTutorial.TutorialAction MapAction(string message, Transform target, GameEvent next)
    {
        TutorialVisibleArea.Properties[] areas = target == null ? new TutorialVisibleArea.Properties[0]
            : new[] { new TutorialVisibleArea.Properties { target = target, showCircle = true, showHand = true } };
        return Wiring.With(new MapTutorial.TutorialAction(), "hasMessage", true, "localizedMessageContent", new I2.Loc.LocalizedString(message),
            "visibleAreas", areas, "goNextTutorialAction", next);
    }

    /// <summary>
    /// The kitchen's tutorials, after the scene's references are linked: the finisher of a map tutorial that led here;
    /// a burned dish's (the word, then the hand on the oven place) and a failed limit's (the offender shown over the fail
    /// menu), once each; and the combo tutorial that the invoker starts on the fourth level for a player of few combos.
    /// </summary>
    public static void KitchenTutorials()
    {
        GameObject root = Wiring.Make("Tutorials", null, typeof(TutorialFinisher));
        TutorialProvider provider = Provider(Wiring.Make<TutorialProvider>(root.transform));
        GameEvent clicked = GameAssets.Get<GameEvent>("clickedEvent");
        BurnTutorial burn = Wiring.Make<BurnTutorial>(root.transform);
        Wiring.With(burn, "runOnce", true, "key", "burn", "tutorialActions", new System.Collections.Generic.List<Tutorial.TutorialAction>
        {
            KitchenAction("Tutorial/Burn", clicked, null), KitchenAction(null, clicked, null)
        });
        FailTutorial fail = Wiring.Make<FailTutorial>(root.transform);
        Tutorial.TutorialAction failAction = KitchenAction("", clicked, fail.OnRunFinished);
        failAction.VisibleAreas = new[] { new TutorialVisibleArea.Properties { showCircle = true, showHand = true } };
        Wiring.With(fail, "runOnce", true, "key", "fail", "burnString", new I2.Loc.LocalizedString("Tutorial/Burn"),
            "trashString", new I2.Loc.LocalizedString("Tutorial/Trash"), "unhappyCustomerString", new I2.Loc.LocalizedString("Tutorial/UnhappyCustomer"),
            "tutorialActions", new System.Collections.Generic.List<Tutorial.TutorialAction> { failAction });
        Tutorial combo = Wiring.Make<Tutorial>(root.transform, "ComboTutorial");
        Wiring.With(combo, "runOnce", true, "key", "combo", "correspondingSublevel", GameAssets.Get<SubLevel>("subLevel4_1"),
            "GoToNextEvent", GameAssets.Get<GameEvent>("RunComboTutorialEvent"),
            "tutorialActions", new System.Collections.Generic.List<Tutorial.TutorialAction> { KitchenAction("Tutorial/Combo", clicked, null) });
        Wiring.With(Wiring.Make<ComboTutorialInvoker>(root.transform), "combo3Achievement", GameAssets.Get<Achievement>("x3ComboAchievement"),
            "combo4Achievement", GameAssets.Get<Achievement>("x4ComboAchievement"), "combo5Achievement", GameAssets.Get<Achievement>("x5ComboAchievement"),
            "minComboCount", 3, "minCombo4Count", 1);
        Wiring.Fill(root);
        foreach (Tutorial tutorial in new Tutorial[] { burn, fail })
        {
            Wiring.With(tutorial, "correspondingSublevel", null, "GoToNextEvent", null);
        }
    }

    /// <summary>An action of a kitchen tutorial: its message (none hides it), its next event and what it runs.</summary>
    private static Tutorial.TutorialAction KitchenAction(string message, GameEvent next, UnityAction onRun)
    {
        UnityEvent run = new UnityEvent();
        if (onRun != null)
        {
            UnityEventTools.AddPersistentListener(run, onRun);
        }
        return Wiring.With(new Tutorial.TutorialAction(), "messageMode", message == null ? Tutorial.TutorialModifier.hide : Tutorial.TutorialModifier.show,
            "localizedMessageContent", new I2.Loc.LocalizedString(message ?? ""), "backgroundTint", 0.5f, "goToNextEvent", next, "onRun", run,
            "visibleAreas", new TutorialVisibleArea.Properties[0]);
    }

    /// <summary>The map's restaurants, by sibling order: the first one open, the second one unlocked at level 15.</summary>
    public static void Restaurants(Transform map)
    {
        Transform restaurants = Wiring.Make("Restaurants", map).transform;
        for (int i = 0; i < 2; i++)
        {
            RestaurantBuilding building = Wiring.Make<RestaurantBuilding>(restaurants, "Restaurant " + (i + 1));
            KitchenScene.OnTap(building.transform, "button", building.OnClick);
        }
    }

    /// <summary>
    /// The event world, in place of the map: a button per event level over a scrolled content, the back button to the
    /// world, and the event restaurant of the event kitchen.
    /// </summary>
    public static void EventMap(Transform canvas)
    {
        Transform map = Wiring.Make("EventMap", canvas, typeof(BetterScrollRect), typeof(LevelbuttonsManager_Event), typeof(ScrollManager_Event)).transform;
        map.GetComponent<BetterScrollRect>().content = Wiring.Make("Content", map).GetComponent<RectTransform>();
        LevelButton_Event[] buttons = new LevelButton_Event[KitchenScene.EventLevels.Levels.Count];
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i] = Wiring.Make<LevelButton_Event>(map, "Event level " + (i + 1));
            buttons[i].transform.localPosition = new Vector3(300f * i, 0f, 0f);
            Wiring.With(buttons[i], "button", KitchenScene.OnTap(buttons[i].transform, "button", buttons[i].OnClick),
                "stars", new[] { new GameObject("star 1"), new GameObject("star 2"), new GameObject("star 3") });
        }
        Wiring.Set(map.GetComponent<LevelbuttonsManager_Event>(), "levelButtons", buttons);
        Wiring.Set(map.GetComponent<ScrollManager_Event>(), "speed", AnimationCurve.Linear(0f, 0f, 1f, 1f));
        WorldScene.EventButton(Wiring.Make<EventWorld_BackButton>(canvas).transform, "button", "OnBackButtonClicked");
        RestaurantBuilding_Event restaurant = Wiring.Make<RestaurantBuilding_Event>(canvas, "EventRestaurant");
        Wiring.Set(restaurant, "kitchenInfo", GameAssets.Get<KitchenInfo>("eventKitchenInfo"));
        KitchenScene.OnTap(restaurant.transform, "button", restaurant.OnClick);
    }

    /// <summary>The event kitchen's exit (its pause menu's), back to the scene before it.</summary>
    public static void EventKitchenExit()
    {
        PreviousSceneLoader exit = Wiring.Make<PreviousSceneLoader>(null, "ExitButton");
        KitchenScene.OnTap(exit.transform, "Button", exit.LoadPreviousScene);
        Wiring.Set(exit, "energyRecoveringTime", GameAssets.Get<Energy>().RecoveringTime);
        Wiring.Fill(exit.gameObject);
    }
}
