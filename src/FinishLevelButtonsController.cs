/*
 * Keeps five navigation buttons hidden every time the component is enabled, so each showing of
 * this panel starts with none of them visible. The serialized references to managers, level and
 * world holders and boosters are only wired here and not read.
 */
using System.Collections.Generic;
using UnityEngine;

public class FinishLevelButtonsController : MonoBehaviour
{
    [SerializeField]
    private GameObject finishLevelButton;

    [SerializeField]
    private GameObject finishAllSubLevelsButton;

    [SerializeField]
    private GameObject goTutorialLevelButton;

    [SerializeField]
    private GameObject goLastLevelButton;

    [SerializeField]
    private GameObject goNextChestButton;

    [SerializeField]
    private LevelResultManager levelResultManager;

    [SerializeField]
    private MapTutorialManager mapTutorialManager;

    [SerializeField]
    private CurrentLevelHolder currentLevel;

    [SerializeField]
    private LevelUnlocker levelUnlocker;

    [SerializeField]
    private PlayerInfo playerInfo;

    [SerializeField]
    private CurrentLevelDefiner currentLevelDefiner;

    [SerializeField]
    private CurrentWorld currentWorld;

    [SerializeField]
    private List<Booster> boosters;

    /// <summary>
    /// Runs on every enable, not once, so buttons turned on during an earlier showing are reset
    /// when the panel reopens.
    /// </summary>
    private void OnEnable()
    {
        finishLevelButton.SetActive(false);
        finishAllSubLevelsButton.SetActive(false);
        goTutorialLevelButton.SetActive(false);
        goLastLevelButton.SetActive(false);
        goNextChestButton.SetActive(false);
    }
}
