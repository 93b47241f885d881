using System;
using UnityEngine;

//the level buttons of the event map, one per event level; the event counterpart of LevelButtonsManager.

public class LevelbuttonsManager_Event : MonoBehaviour
{
    [SerializeField] LevelButton_Event[] levelButtons;
    /// <summary>
    /// The getter refreshes button states only on first access; later reads return the cached
    /// buttons.
    /// </summary>
    public LevelButton_Event[] LevelButtons { get { UpdateLevelButtonsStates(); return levelButtons; } }

    [SerializeField] LevelStateManager levelStateManager;
    [SerializeField] LevelList eventLevelList;
    [SerializeField] CurrentLevelDefiner currentLevelDefiner;

    [SerializeField] GameEvent OnLevelButtonClicked;

    LevelButton_Event.State levelButtonState = new LevelButton_Event.State();
    [NonSerialized] bool areLevelButtonsStatesUpdated = false;

    private void Awake()
    {
        // A new event opens its first level and locks the next, the states that a win passes on.
        if (levelStateManager.GetEventLevelState(0) == LevelState.Disabled)
        {
            levelStateManager.GoNextEventLevelState(0);
            levelStateManager.GoNextEventLevelState(0);
            levelStateManager.GoNextEventLevelState(1);
        }
        UpdateLevelButtonsStates();
    }

    void OnEnable()
    {
        //every event level button calls this static action with its own index when it's clicked.
        LevelButton_Event.OnClicked = OnClick;
    }

    void UpdateLevelButtonsStates()
    {
        if (areLevelButtonsStatesUpdated)
            return;

        for (int i = 0; i < levelButtons.Length; i++)
        {
            levelButtons[i].UpdateUI(i, GetLevelButtonState(i));
        }

        areLevelButtonsStatesUpdated = true;
    }

    LevelButton_Event.State GetLevelButtonState(int levelIndex)
    {
        LevelState levelState = levelStateManager.GetEventLevelState(levelIndex);
        levelButtonState.LevelState = levelState;
        levelButtonState.Sprite = levelStateManager.GetLevelButtonSprite(levelState);
        levelButtonState.IsEnabled = levelState > LevelState.NotActive;
        levelButtonState.InterActable = levelState >= LevelState.NewLevel;
        levelButtonState.IsAnimating = levelState == LevelState.NewLevel;

        return levelButtonState;
    }

    void OnClick(int levelIndex, int levelStateNumber)
    {
        SetLevel(levelIndex, levelStateNumber);
        //raised after setting the current level, so the level window shows this level.
        OnLevelButtonClicked.Raise();
    }

    public void SetLevel(int levelIndex, int levelStateNumber)
    {
        currentLevelDefiner.SetCurrentLevel(eventLevelList.Levels[levelIndex], levelIndex, levelStateNumber, true);
    }
}
