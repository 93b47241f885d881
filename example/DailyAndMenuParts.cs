using System.Collections.Generic;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The host's part for the World scene's daily bonus, daily tasks, chest, cupcake collecting window, music and exit
/// window, as the scene file holds them: the buttons that call the game's handlers, the windows' labels and terms.
/// </summary>
public static class DailyAndMenuParts
{
    /// <summary>The assets of these parts: the map's music, played in a loop through the music group.</summary>
    public static void MakeData()
    {
        GameAssets.Make<SimpleAudioEvent>("worldMusic", "groupName", "MUSIC", "playType", AudioEvent.PlayTypes.Loop);
    }

    /// <summary>
    /// Shop type 1: the menu's daily bonus button (its sign; its tap opens the window) and the window's claim and ad
    /// labels. Shop type 0: the sign on the shop button (the days are on the shop's Bundles page). The sign of the shop
    /// type in use rolls the streak over at day change.
    /// </summary>
    public static void DailyBonus(Transform canvas)
    {
        Transform controller = canvas.Find("DailyBonusButtonController");
        DailyBonusButton menuButton = Wiring.Set(Wiring.Make<DailyBonusButton>(controller, "DailyBonusButton"), "shopType", 1);
        WorldScene.EventButton(menuButton.transform, "button", "OpenDailyBonusWindowEvent");
        Wiring.Set(controller.GetComponent<DailyBonusButtonController>(), "dailyBonusButton", menuButton.gameObject);
        Wiring.Make<DailyBonusButton>(canvas.Find("ShopButton"), "DailyBonusSign");

        DailyBonusWindow window = canvas.GetComponentInChildren<DailyBonusWindow>(true);
        Button ad = window.transform.Find("Ad").GetComponent<Button>();
        DailyBonusWindowButtonController buttons = Wiring.With(window.gameObject.AddComponent<DailyBonusWindowButtonController>(), "adButton", ad,
            "claimButtonText", Wiring.Make<TextMeshProUGUI>(window.transform.Find("Claim"), "Text"),
            "adButtonParam", KitchenScene.LocalizedText(ad.transform, "Text", "UI/AdMultiplier").GetComponent<LocalizationParamsManager>(),
            "okString", new LocalizedString("UI/Ok"), "claimString", new LocalizedString("UI/Claim"));
        Wiring.With(window, "dailyBonusWindowButtonController", buttons, "timeString", new LocalizedString("UI/DailyBonusTime"));
        WorldScene.CloseButton(window.gameObject, "Close");
        // The shop's daily bonus stands before the window's days: the window is linked to its own.
        Wiring.Set(window, "dailyBonusBase", window.transform.Find("Days").GetComponent<DailyBonusBase>());
    }

    /// <summary>
    /// The menu's task button (the controller's), the task popup that closes by its clip's event, each task's collect and
    /// refresh buttons, and the window's collect button, its "tasks left" text and close buttons.
    /// </summary>
    public static void DailyTasks(Transform canvas)
    {
        DailyTaskController controller = canvas.GetComponentInChildren<DailyTaskController>();
        DailyTaskButton button = canvas.GetComponentInChildren<DailyTaskButton>();
        KitchenScene.OnTap(button.transform, "button", button.OnClick);
        DailyTaskPopup popup = Wiring.Make("TaskPopup", controller.transform, typeof(Animator), typeof(DailyTaskPopup)).GetComponent<DailyTaskPopup>();
        popup.animator = popup.GetComponent<Animator>();
        // The close clip ends before the next popup, 2.2 s after this one, starts.
        Wiring.ClipEvent(popup.animator, "TaskPopup_Close", "OnAnimationEnded", 0.3f);
        popup.gameObject.SetActive(false);
        controller.taskButton = button.gameObject;
        controller.taskPopup = popup;

        TaskWindowReward window = canvas.GetComponentInChildren<TaskWindowReward>(true);
        foreach (DailyTaskItem item in window.GetComponentsInChildren<DailyTaskItem>(true))
        {
            item.collectButton = KitchenScene.OnTap(item.transform, "Collect", item.CollectReward).gameObject;
            item.adButton = KitchenScene.OnTap(item.transform, "Ad", item.RefreshAd).gameObject;
            item.gemButton = KitchenScene.OnTap(item.transform, "Gem", item.RefreshGem).gameObject;
        }
        window.collectButton = KitchenScene.OnTap(window.transform, "Collect", window.CollectReward).gameObject;
        window.leftRewardDesc = KitchenScene.LocalizedText(window.transform, "TasksLeft", "UI/TasksLeft");
        window.leftRewardDescParam = window.leftRewardDesc.GetComponent<LocalizationParamsManager>();
        WorldScene.CloseButton(window.gameObject, "Close");
        WorldScene.CloseButton(canvas.GetComponentInChildren<TaskRewardWindow>(true).gameObject, "Ok");
    }

    /// <summary>
    /// The chest on the map: the button that the level unlocker places, whose tap also tells the tutorial hand (shown when
    /// the keys are all held, again once a chest's reward is collected); the chest window's label and close button.
    /// </summary>
    public static void Chest(Transform canvas)
    {
        Transform chest = canvas.Find("ChestButton");
        Wiring.Set(canvas.GetComponentInChildren<LevelUnlockerUI>(true), "chestButton", chest);
        UnityEventTools.AddPersistentListener(chest.Find("button").GetComponent<Button>().onClick, GameAssets.Get<GameEvent>("OnChestButtonClicked").Raise);
        Wiring.With(chest.gameObject.AddComponent<ChestTutorialHandController>(), "tutorialHand", Wiring.Make("TutorialHand", chest, typeof(Image)),
            "OnChestUnlocked", GameAssets.Get<GameEvent>("OnChestRewardCollected"));
        ChestWindow window = canvas.GetComponentInChildren<ChestWindow>(true);
        Wiring.With(window, "buttonText", Wiring.Make<TextMeshProUGUI>(window.transform.Find("Open"), "Text"),
            "openString", new LocalizedString("UI/Open"), "findString", new LocalizedString("UI/Find"));
        WorldScene.CloseButton(window.gameObject, "Close");
    }

    /// <summary>The cupcake collecting window: its collect button fills the storage and closes it; its close button.</summary>
    public static void CupcakeCollecting(Transform canvas)
    {
        CupcakeCollectingWindow window = canvas.GetComponentInChildren<CupcakeCollectingWindow>(true);
        Button fill = KitchenScene.OnTap(window.transform, "Collect", GameAssets.Get<MainMenuCupcake>().FillStorage);
        UnityEventTools.AddPersistentListener(fill.onClick, window.transform.parent.GetComponent<WindowController>().CloseWindow);
        Wiring.Set(window, "buttonTextLocalizationParamsManager", KitchenScene.LocalizedText(fill.transform, "Text", "UI/CupcakeFill").GetComponent<LocalizationParamsManager>());
        WorldScene.CloseButton(window.gameObject, "Close");
    }

    /// <summary>
    /// The map's music and the exit window. The loading screen's fade-out ends after the scene is loaded, when the sound
    /// sources are on again, and its event starts the music, which stops when the scene goes. The back key opens the
    /// exit window when no window is open (else closes the newest one); Yes leaves the game, No closes it.
    /// </summary>
    public static void MusicAndExit(Transform canvas)
    {
        Wiring.With(canvas.GetComponentInChildren<BGMPlayer>(), "musics", new List<AudioEvent> { GameAssets.Get<AudioEvent>("worldMusic") },
            "eventsToPlayOn", new[] { GameAssets.Get<GameEvent>("playBgmEvent") }, "stopOnDisable", true);
        AnimationEventListener loading = Wiring.Make<AnimationEventListener>(canvas, "Loading");
        UnityEventTools.AddPersistentListener(Wiring.Get<UnityEvent>(loading, "Listener"), GameAssets.Get<GameEvent>("playBgmEvent").Raise);
        AnimationClip fadeOut = new AnimationClip { name = "Loading_FadeOut", length = 0.3f };
        fadeOut.AddEvent(new AnimationEvent { functionName = "OnAnimationEventInvoked", time = 0.3f });
        loading.gameObject.AddComponent<Animation>().clip = fadeOut;
        ExitWindowController exit = Wiring.Make<ExitWindowController>(canvas);
        GameObject panel = Wiring.Make("ExitWindow", exit.transform, typeof(ExitGameButton));
        panel.SetActive(false);
        Animator animator = exit.gameObject.AddComponent<Animator>();
        Wiring.ClipEvent(animator, "Window_Close", "OnWindowClosed");
        Wiring.With(exit, "windowPanel", panel, "animator", animator, "OpenWindowEvent", GameAssets.Get<GameEvent>("OnBackButtonClicked"));
        KitchenScene.OnTap(panel.transform, "Yes", panel.GetComponent<ExitGameButton>().ExitGame);
        WorldScene.CloseButton(panel, "No");
    }
}
