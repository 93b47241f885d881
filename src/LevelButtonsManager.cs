using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

//the only item array has all level buttons of this world in the kitchen designed background scroll view.

public class LevelButtonsManager : MonoBehaviour
{
    [SerializeField] LevelButton[] levelButtons;
    /// <summary>
    /// The getter refreshes button states only on first access; later reads return the cached
    /// buttons.
    /// </summary>
    public LevelButton[] LevelButtons { get { UpdateLevelButtonsStates(); return levelButtons; } }

    [SerializeField] LevelStateManager levelStateManager;
    [SerializeField] LevelList levelList;
    [SerializeField] CurrentLevelDefiner currentLevelDefiner;

    [SerializeField] GameEvent OnLevelButtonClicked;
    [SerializeField] GameEvent FindJobWindowEvent = null;


    [SerializeField] ExtraJobManager extraJobManager = null;

    [SerializeField] int wolrdIndex;
    [SerializeField] CurrentWorld currentWorld;
    [SerializeField] PlayerInfo playerInfo;

    /// <summary>
    /// One State value is reused for every button; being a struct, each UpdateUI call receives its
    /// own copy.
    /// </summary>
    LevelButton.State levelButtonState = new LevelButton.State();
    /// <summary>
    /// Stays true once set, so later calls to UpdateLevelButtonsStates skip the work.
    /// </summary>
    [NonSerialized] bool areLevelButtonsStatesUpdated = false;

    private void Awake()
    {
        // Extra jobs are set before button states are computed.
        extraJobManager.SetFirstExtraJobs();
        UpdateLevelButtonsStates();
    }

    void OnEnable()
    {
        //this static action is called by every buttons instances, when they're clicked.
        //every level button sends it's own index, and because of this, we can control which button is clicked from this script.
        LevelButton.OnClicked = OnClick;
    }

    void UpdateLevelButtonsStates()
    {
        if (areLevelButtonsStatesUpdated)
            return;

        // Key cards are initialized only while viewing the last unlocked world.
        if (currentWorld.CurrentWorldNumber == currentWorld.LastUnlockedWorld)
        {
            List<int> ticketLevelIndexList = new List<int>();
            for (int i = 0; i < levelList.Levels.Count; i++)
            {
                ticketLevelIndexList.Add(levelList.Levels[i].TicketSubLevelIndex);
            }

            //init keycards to be able to get the correct number of keycards in playerinfo
            playerInfo.InitKeyCards(ticketLevelIndexList, LevelList.count * wolrdIndex);
        }

        for (int i = 0; i < levelButtons.Length; i++)
        {
            // Each world spans 120 levels, e.g. world 2 button 5 is global level 245.
            UpdateLevelButtonState(wolrdIndex * LevelList.count + i);
        }

        areLevelButtonsStatesUpdated = true;
    }

    public void UpdateLevelButtonState(int levelIndex)
    {
        levelButtons[levelIndex % LevelList.count].UpdateUI(levelIndex, GetLevelButtonState(levelIndex));
    }

    LevelButton.State GetLevelButtonState(int levelIndex)
    {
        LevelState levelState = levelStateManager.GetState(levelIndex);
        levelButtonState.LevelState = levelState;
        levelButtonState.Sprite = levelStateManager.GetLevelButtonSprite(levelState);
        levelButtonState.IsEnabled = levelState > LevelState.NotActive;
        levelButtonState.InterActable = levelState >= LevelState.NewLevel;
        // The key card shows while the state value has not passed this level's ticket sub-level
        // index.
        levelButtonState.KeyCard = levelState >= LevelState.NewLevel && (int)levelState <= levelList.Levels[levelIndex % LevelList.count].TicketSubLevelIndex;
        // Any button with a key card, a new level or an extra job keeps its animator running.
        levelButtonState.IsAnimating = levelButtonState.KeyCard || levelState == LevelState.NewLevel || levelState == LevelState.Extra;

        return levelButtonState;
    }

    void OnClick(int levelIndex, int levelStateNumber)
    {
        SetLevel(levelIndex, levelStateNumber);
        // State value 3 opens the job finder instead of the level window, and only from level
        // index 15 onward.
        if (levelStateNumber == 3)
        {
            if (PlayerInfo.LevelIndex >= 15)
                FindJobWindowEvent.Raise();
        }
        else
        {
            //We want to be sure this event is raised after setting the current level.
            OnLevelButtonClicked.Raise();
        }
    }

    public void SetLevel(int levelIndex, int levelStateNumber)
    {
        //define current level with level index from kitchen
        currentLevelDefiner.SetCurrentLevel(levelList.Levels[levelIndex - wolrdIndex * LevelList.count], levelIndex, levelStateNumber, false);

    }


    [ContextMenu("Init")]
    public void Init()
    {
        // Editor-only setup from the context menu: collects child buttons in hierarchy order and
        // numbers them by world.
        levelButtons = GetComponentsInChildren<LevelButton>();
        for (int i = 0; i < levelButtons.Length; i++)
        {
            levelButtons[i].LevelNumberText.text = (wolrdIndex * LevelList.count + i + 1).ToString();
        }
    }
}
