/*
 * Runs step-by-step map tutorials whose progress is saved in FileBasedPrefs. There is a numbered
 * main sequence, one MapTutorial per entry of newMapTutorials and each tied to a level index, plus
 * a one-time extra job tutorial and a one-time event tutorial. StartTutorial picks the first of
 * the three whose check passes, enables interactablePanel, then either waits in Delay or scrolls
 * the map before calling RunTutorialAction. RunTutorialAction shows one action per call and is
 * called again through each action's GoNextTutorialAction event; past the last action it restores
 * input and calls the matching Finish method. IsTutorialRunning is static and is also cleared by
 * TutorialFinisher.
 */
using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class MapTutorialManager : MonoBehaviour
{
    [SerializeField] private TutorialProvider tutorialProvider = default;

    [SerializeField] private Image interactablePanel = default;

    [SerializeField] private BetterScrollRect scrollRect = default;

    [SerializeField] private float delay = default;

    [SerializeField] private Button settingsButton = default;

    [SerializeField] private Button worldButton = default;

    [SerializeField] private Button playButton = default;

    [SerializeField] private ScrollRect boosterScrollRect = default;

    [SerializeField] private ScrollRect bundleScrollRect = default;

    [SerializeField] private MapTutorial_Remote mapTutorial_Remote = default;

    [SerializeField] private PlayerInfo playerInfo = default;

    [SerializeField] private GameEvent OpenLevelWindowEvent = default;

    [SerializeField] private GameEvent OnShopClosed = default;

    /// <summary>
    /// The main sequence, indexed by CurrentTutorialIndex; at run time entries 6 and 8 may be
    /// replaced in place by newShopTutorial or newDailyBonusTutorial.
    /// </summary>
    [SerializeField] private MapTutorial[] newMapTutorials = default;

    [SerializeField] private MapTutorial extraJobTutorial = default;

    [SerializeField] private ExtraJobManager extraJobManager = default;

    [SerializeField] private ScrollManager scrollManager = default;

    [SerializeField] private MapTutorial eventTutorial = default;

    [SerializeField] private MainInfo_RemoteConfigData mainInfo_Remote = default;

    [SerializeField] private MapTutorial newShopTutorial = default;

    [SerializeField] private MapTutorial newDailyBonusTutorial = default;

    [SerializeField] private Event_Remote event_Remote = default;

    [SerializeField] private LevelButtonsManager levelButtonsManager = default;

    /// <summary>
    /// Set in RunTutorialAction on each extra job step, before ShowTutorial points the first
    /// visible area at it.
    /// </summary>
    private Transform extraJobLevelTransform;
    /// <summary>
    /// Counts how many actions of the running tutorial have been shown; it isn't saved, and Start
    /// and every Finish method reset it to 0.
    /// </summary>
    private int currentTutorialActionIndex;
    private const string saveName = "MapTutorialManagerCurrentTutorialIndex";

    /// <summary>
    /// Saved index into newMapTutorials, 0 when nothing is saved; reaching newMapTutorials.Length
    /// means the main sequence is done.
    /// </summary>
    private int CurrentTutorialIndex
    {
        get => FileBasedPrefs.GetInt(saveName, 0);
        set => FileBasedPrefs.SetInt(saveName, value);
    }

    private bool IsExtraJobTutorialFinished
    {
        get => FileBasedPrefs.GetBool("IsExtraJobTutorialFinished");
        set => FileBasedPrefs.SetBool("IsExtraJobTutorialFinished", value);
    }

    private bool IsEventTutorialFinished
    {
        get => FileBasedPrefs.GetBool("IsEventTutorialFinished");
        set => FileBasedPrefs.SetBool("IsEventTutorialFinished", value);
    }

    /// <summary>
    /// Stays 0 until UpdateTutorialVersion runs once, then becomes 1; the remote disabled list is
    /// applied only when it is 1.
    /// </summary>
    private int TutorialUpdateVersion
    {
        get => FileBasedPrefs.GetInt("UpdateVersion");
        set => FileBasedPrefs.SetInt("UpdateVersion", value);
    }

    private System.DateTime TutorialUpdateVersionDate
    {
        // Saved and parsed in the invariant culture's date format. With nothing saved, this yields
        // DateTime.MinValue.
        get => System.DateTime.Parse(FileBasedPrefs.GetString("UpdateVersionDate", System.DateTime.MinValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
        set => FileBasedPrefs.SetString("UpdateVersionDate", value.ToString(CultureInfo.InvariantCulture));
    }

    public static bool IsTutorialRunning { get; set; }

    /// <summary>
    /// The clamp keeps the lookup in range after the sequence ends, e.g. with 10 entries and a
    /// saved index of 10, entry 9's level is compared.
    /// </summary>
    public bool IsTutorialLevel => PlayerInfo.LevelIndex == newMapTutorials[Mathf.Clamp(CurrentTutorialIndex, 0, newMapTutorials.Length - 1)].LevelIndex;

    public bool IsNextLevelTutorial => PlayerInfo.LevelIndex + 1 == newMapTutorials[CurrentTutorialIndex].LevelIndex;

    public bool IsTutorialFinished => CurrentTutorialIndex >= newMapTutorials.Length;


    /// <summary>
    /// Sets the static flag in Awake, using the same order and level 120 rule as StartTutorial, so
    /// it is already set before Start runs.
    /// </summary>
    private void Awake()
    {
        if (CanRunTutorial())
        {
            IsTutorialRunning = true;
        }
        else if (CanRunExtraJobTutorial())
        {
            IsTutorialRunning = true;
        }
        else if (CanRunEventTutorial)
        {
            if (PlayerInfo.LevelIndex >= 120)
            {
                IsEventTutorialFinished = true;
            }
            else
            {
                IsTutorialRunning = true;
            }
        }
    }

    private void Start()
    {
        UpdateTutorialVersion();

        // A player at level index 1 whose index is still 0 skips tutorial 0 for good, since the
        // increment is saved.
        if (CurrentTutorialIndex == 0 && PlayerInfo.LevelIndex == 1)
        {
            CurrentTutorialIndex++;
        }

        currentTutorialActionIndex = 0;
        
        interactablePanel.enabled = false;
        
        StartTutorial();
    }
    
    /// <summary>
    /// One-time step, guarded by a saved version of 0: a player past level index 13 skips one
    /// tutorial index, then the version becomes 1 and the date is saved, so this never runs again.
    /// </summary>
    private void UpdateTutorialVersion()
    {
        if (TutorialUpdateVersion == 0)
        {
            if (PlayerInfo.LevelIndex > 1 + 12)
            {
                CurrentTutorialIndex++;
            }

            TutorialUpdateVersion++;
            TutorialUpdateVersionDate = System.DateTime.Now;
        }
    }
    /// <summary>
    /// The index is checked once, on enable: only at tutorial 5 or 6 does closing the shop call
    /// StartTutorial again.
    /// </summary>
    private void OnEnable()
    {
        if (CurrentTutorialIndex == 5 || CurrentTutorialIndex == 6)
        {
            OnShopClosed.Register(StartTutorial);
        }
    }

    private void OnDisable()
    {
        // Unregistered whatever the index is now, since a tutorial may have finished since OnEnable.
        OnShopClosed.UnRegister(StartTutorial);
    }

    /// <summary>
    /// At most one tutorial starts per call, in the order main, extra job, event. The extra job
    /// path waits one second, then Scroll hands RunTutorialAction to the scroll manager as its
    /// callback.
    /// </summary>
    private void StartTutorial()
    {
        if (CanRunTutorial())
        {
            IsTutorialRunning = true;
            
            StartCoroutine("Delay");
        }
        else if (CanRunExtraJobTutorial())
        {
            IsTutorialRunning = true;

            interactablePanel.enabled = true;
            
            Invoke("Scroll", 1f);
        }
        else if (CanRunEventTutorial)
        {
            // At level 120 or later, the event tutorial is marked finished and never shown, as in
            // Awake.
            if (PlayerInfo.LevelIndex >= 120)
            {
                IsEventTutorialFinished = true;
            }
            else
            {
                IsTutorialRunning = true;

                StartCoroutine("Delay");
            }
        }
    }

    private void Scroll()
    {
        // Integer division groups levels in blocks of 40, e.g. level index 85 gives 2;
        // CanRunExtraJobTutorial uses the same group.
        scrollManager.Scroll(extraJobManager.GetExtraJobIndex(PlayerInfo.LevelIndex / 40), RunTutorialAction);
    }

    /// <summary>
    /// Keeps the panel on for delay seconds. If the main tutorial can still run after the wait and
    /// its entry sets OpenLevelWindow, the level is selected and the level window raised before the
    /// first action shows.
    /// </summary>
    private IEnumerator Delay()
    {
        interactablePanel.enabled = true;

        yield return new WaitForSeconds(delay);

        interactablePanel.enabled = false;

        if (CanRunTutorial())
        {
            if (newMapTutorials[CurrentTutorialIndex].OpenLevelWindow)
            {
                SetTutorialLevel();

                OpenLevelWindowEvent.Raise();
            }
        }

        RunTutorialAction();
    }

    /// <summary>
    /// Each call shows action currentTutorialActionIndex, subscribes to its GoNextTutorialAction
    /// and unsubscribes from the previous action's, so one action's event is registered at a time.
    /// With 3 actions, calls 1 to 3 show actions 0 to 2 and call 4 finishes.
    /// </summary>
    private void RunTutorialAction()
    {
        if (CanRunTutorial())
        {
            if (currentTutorialActionIndex < newMapTutorials[CurrentTutorialIndex].TutorialActions.Length)
            {
                // During tutorial 6 the settings, world and play buttons are locked. With the
                // Default shop, the booster list scrolls vertically except during action 1; any
                // other shop type swaps in newShopTutorial before the register below, so its
                // actions are the ones used.
                if (CurrentTutorialIndex == 6)
                {
                    settingsButton.interactable = false;
                    worldButton.interactable = false;
                    playButton.interactable = false;

                    if (mainInfo_Remote.ShopType == MainInfo_RemoteConfigData.ShopTypes.Default)
                    {
                        boosterScrollRect.vertical = currentTutorialActionIndex == 1 ? false : true;
                    }
                    else
                    {
                        newMapTutorials[CurrentTutorialIndex] = newShopTutorial;
                    }
                }

                // Same rule as tutorial 6, using the bundle list and newDailyBonusTutorial.
                if (CurrentTutorialIndex == 8)
                {
                    settingsButton.interactable = false;
                    worldButton.interactable = false;
                    playButton.interactable = false;

                    if (mainInfo_Remote.ShopType == MainInfo_RemoteConfigData.ShopTypes.Default)
                    {
                        bundleScrollRect.vertical = currentTutorialActionIndex == 1 ? false : true;
                    }
                    else
                    {
                        newMapTutorials[CurrentTutorialIndex] = newDailyBonusTutorial;
                    }
                }

                // The map can't scroll sideways while an action shows; the finishing branch turns
                // it back on.
                scrollRect.horizontal = false;

                if (currentTutorialActionIndex > 0)
                {
                    newMapTutorials[CurrentTutorialIndex].TutorialActions[currentTutorialActionIndex - 1].GoNextTutorialAction.UnRegister(RunTutorialAction);
                }

                newMapTutorials[CurrentTutorialIndex].TutorialActions[currentTutorialActionIndex].GoNextTutorialAction.Register(RunTutorialAction);

                ShowTutorial(newMapTutorials[CurrentTutorialIndex].TutorialActions[currentTutorialActionIndex]);

                currentTutorialActionIndex++;
            }
            else
            {
                if (CurrentTutorialIndex == 6)
                {
                    settingsButton.interactable = true;
                    worldButton.interactable = true;
                    playButton.interactable = true;

                    if (mainInfo_Remote.ShopType == MainInfo_RemoteConfigData.ShopTypes.Default)
                    {
                        boosterScrollRect.vertical = true;
                    }
                }

                if (CurrentTutorialIndex == 8)
                {
                    settingsButton.interactable = true;
                    worldButton.interactable = true;
                    playButton.interactable = true;

                    if (mainInfo_Remote.ShopType == MainInfo_RemoteConfigData.ShopTypes.Default)
                    {
                        bundleScrollRect.vertical = true;
                    }
                }

                scrollRect.horizontal = true;

                // currentTutorialActionIndex - 1 is the last action shown, whose handler is still
                // registered.
                newMapTutorials[CurrentTutorialIndex].TutorialActions[currentTutorialActionIndex - 1].GoNextTutorialAction.UnRegister(RunTutorialAction);

                tutorialProvider.HideMessage();
                tutorialProvider.HideAllVisibleAreas();

                FinishTutorial();
            }
        }
        else if (CanRunExtraJobTutorial())
        {
            extraJobLevelTransform = scrollManager.GetLevelTransform(extraJobManager.GetExtraJobIndex(PlayerInfo.LevelIndex / 40));
            
            // The panel enabled before the one-second Invoke stays on through the scroll and is
            // turned off once this step is reached.
            interactablePanel.enabled = false;
            
            if (currentTutorialActionIndex < extraJobTutorial.TutorialActions.Length)
            {
                scrollRect.horizontal = false;

                if (currentTutorialActionIndex > 0)
                {
                    extraJobTutorial.TutorialActions[currentTutorialActionIndex - 1].GoNextTutorialAction.UnRegister(RunTutorialAction);
                }

                extraJobTutorial.TutorialActions[currentTutorialActionIndex].GoNextTutorialAction.Register(RunTutorialAction);

                ShowTutorial(extraJobTutorial.TutorialActions[currentTutorialActionIndex]);

                currentTutorialActionIndex++;
            }
            else
            {
                scrollRect.horizontal = true;

                extraJobTutorial.TutorialActions[currentTutorialActionIndex - 1].GoNextTutorialAction.UnRegister(RunTutorialAction);

                tutorialProvider.HideMessage();
                tutorialProvider.HideAllVisibleAreas();

                FinishExtraJobTutorial();
            }
        }
        else if (CanRunEventTutorial)
        {
            if (currentTutorialActionIndex < eventTutorial.TutorialActions.Length)
            {
                scrollRect.horizontal = false;

                if (currentTutorialActionIndex > 0)
                {
                    eventTutorial.TutorialActions[currentTutorialActionIndex - 1].GoNextTutorialAction.UnRegister(RunTutorialAction);
                }

                eventTutorial.TutorialActions[currentTutorialActionIndex].GoNextTutorialAction.Register(RunTutorialAction);

                ShowTutorial(eventTutorial.TutorialActions[currentTutorialActionIndex]);

                currentTutorialActionIndex++;
            }
            else
            {
                scrollRect.horizontal = true;

                eventTutorial.TutorialActions[currentTutorialActionIndex - 1].GoNextTutorialAction.UnRegister(RunTutorialAction);

                tutorialProvider.HideMessage();
                tutorialProvider.HideAllVisibleAreas();

                FinishEventTutorial();
            }
        }
    }

    /// <summary>
    /// The background is switched on only when there is a message or visible areas, and is never
    /// switched off here. The extra job case writes over the first visible area's target.
    /// </summary>
    private void ShowTutorial(MapTutorial.TutorialAction tutorialAction)
    {
        if (tutorialAction.HasMessage)
        {
            tutorialProvider.ShowMessage(tutorialAction.LocalizedMessageContent.ToString(), tutorialAction.MessageTarget);
            
            tutorialProvider.SetBackground(true);
        }
        else
        {
            tutorialProvider.HideMessage();
        }

        if (CanRunExtraJobTutorial())
        {
            tutorialAction.VisibleAreas[0].target = extraJobLevelTransform; // for scrolling level in extra job tutorial

            tutorialProvider.ShowVisibleAreas(tutorialAction.VisibleAreas);
            
            tutorialProvider.SetBackground(true);
        }
        else
        {
            if (tutorialAction.VisibleAreas.Length > 0)
            {
                tutorialProvider.ShowVisibleAreas(tutorialAction.VisibleAreas);
                
                tutorialProvider.SetBackground(true);
            }
            else
            {
                tutorialProvider.HideAllVisibleAreas();
            }
        }
    }

    /// <summary>
    /// The analytics event goes out before the increment, so it carries the finished tutorial's
    /// number. Once the index reaches 7 nothing is started here; otherwise StartTutorial runs at
    /// once and starts the next one only if its level matches.
    /// </summary>
    public void FinishTutorial()
    {
        IsTutorialRunning = false;

        SendAnalyticEvent();
        
        CurrentTutorialIndex++;

        currentTutorialActionIndex = 0;

        if (CurrentTutorialIndex != 7)
        {
            StartTutorial();
        }
    }

    public void FinishExtraJobTutorial()
    {
        IsTutorialRunning = false;

        IsExtraJobTutorialFinished = true;

        currentTutorialActionIndex = 0;
    }

    public void FinishEventTutorial()
    {
        IsTutorialRunning = false;

        IsEventTutorialFinished = true;

        currentTutorialActionIndex = 0;
    }

    /// <summary>
    /// Not a pure check: a tutorial on the remote disabled list is finished here, which advances
    /// the index and calls StartTutorial again, so several disabled tutorials on one level are
    /// skipped in one chain. At level index 120 with fewer than 120 keys, the tutorial is held
    /// back.
    /// </summary>
    private bool CanRunTutorial()
    {
        if (CurrentTutorialIndex < newMapTutorials.Length)
        {
            if (IsTutorialLevel)
            {
                if (TutorialUpdateVersion == 1)
                {
                    for (int i = 0; i < mapTutorial_Remote.DisabledTutorials.Count; i++)
                    {
                        if (CurrentTutorialIndex == mapTutorial_Remote.DisabledTutorials[i])
                        {
                            FinishTutorial();
                            return false;
                        }
                    }
                }
                
                if (PlayerInfo.LevelIndex == 120 && playerInfo.AllKeys < 120)
                {
                    return false;
                }

                return true;
            }
        }

        return false;
    }

    private bool CanRunExtraJobTutorial()
    {
        // Runs only at levels that don't belong to the main tutorial at the current index.
        return !IsExtraJobTutorialFinished && !IsTutorialLevel && extraJobManager.HasExtraJob(PlayerInfo.LevelIndex / 40) && mapTutorial_Remote.IsExtraJobTutorialAvailable;
    }

    /// <summary>
    /// Because of the + 1, the event tutorial is offered from one level index below StartLevel,
    /// e.g. StartLevel 30 allows it from level index 29.
    /// </summary>
    private bool CanRunEventTutorial => event_Remote.IsEnabled && PlayerInfo.LevelIndex + 1 >= event_Remote.StartLevel && !IsEventTutorialFinished;

    /// <summary>
    /// At level index 11 the previous level is selected with a second argument of 1; every other
    /// level is selected itself with 0.
    /// </summary>
    private void SetTutorialLevel()
    {
        if (PlayerInfo.LevelIndex != 11)
        {
            levelButtonsManager.SetLevel(PlayerInfo.LevelIndex, 0);
        }
        else
        {
            levelButtonsManager.SetLevel(PlayerInfo.LevelIndex - 1, 1);
        }
    }

    private void SendAnalyticEvent()
    {
        // Both parts are one-based, e.g. tutorial index 2 at level index 9 gives "3_10", logged
        // under a colon-separated and an underscore-separated name.
        string tutorialID = (CurrentTutorialIndex + 1) + "_" + (PlayerInfo.LevelIndex + 1);
        
        HappyAnalyticEvents.LogEvent("Tutorial:MainMenu:" + tutorialID, "Tutorial_MainMenu_" + tutorialID);
    }
}
