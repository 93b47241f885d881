/*
 * Shows the chest button at its level and animates newly unlocked level buttons. Start places or
 * hides the chest, and raises OnCardLockFinished when it hides it. While enabled, each
 * OnNewLevelsUnlocked from the LevelUnlocker starts a coroutine that repositions or hides the
 * chest, raises the OnNewLevelsUnlocked GameEvent, and then unlocks buttons one by one.
 */
using System.Collections;
using UnityEngine;

public class LevelUnlockerUI : MonoBehaviour
{
    [SerializeField] LevelList levelList = null;
    [SerializeField] LevelButtonsManager levelButtonsManager = null;
    [SerializeField] Transform chestButton = null;
    [SerializeField] LevelUnlocker levelUnlocker = null;

    [SerializeField] GameEvent OnCardLockFinished;
    [SerializeField] GameEvent OnNewLevelsUnlocked;

    [SerializeField] PlayerInfo playerInfo = null;

    void Start()
    {
        int chestLevelIndex = playerInfo.ChestLevelIndex % LevelList.count;
        bool isChestActive = chestLevelIndex != 0 && chestLevelIndex != levelList.Levels.Count;
        chestButton.gameObject.SetActive(isChestActive);
        if (isChestActive)
        {
            chestButton.position = levelButtonsManager.LevelButtons[playerInfo.ChestLevelIndex % LevelList.count].transform.position;
        }
        else
        {
            OnCardLockFinished.Raise();
        }
    }

    void OnEnable()
    {
        levelUnlocker.OnNewLevelsUnlocked += StartUnlockLevelsCoroutine;
    }

    void OnDisable()
    {
        levelUnlocker.OnNewLevelsUnlocked -= StartUnlockLevelsCoroutine;
    }

    void StartUnlockLevelsCoroutine()
    {
        StartCoroutine(UnlockLevelsCoroutine());
    }

    IEnumerator UnlockLevelsCoroutine()
    {
        //if we are not yet in unlocked range.
        int currentLevelIndex = PlayerInfo.LevelIndex % LevelList.count;
        // A current level at index 0 or at the world's level count within its world ends the
        // coroutine before the chest or any event is touched.
        if (currentLevelIndex == 0 || currentLevelIndex == levelList.Levels.Count)
            yield break;

        //if chest is not active. and there should be one more level after this
        int chestLevelIndex = playerInfo.ChestLevelIndex % LevelList.count;

        if (chestLevelIndex != 0 && chestLevelIndex % levelList.Levels.Count != 0)
        {
            chestButton.transform.position = levelButtonsManager.LevelButtons[chestLevelIndex].transform.position;
        }
        else
        {
            chestButton.gameObject.SetActive(false);
            OnCardLockFinished.Raise();
        }

        OnNewLevelsUnlocked.Raise();

        WaitForSeconds waitForSeconds = new WaitForSeconds(0.14f);

        // With a previous chest level of 10 and a chest level of 15, levels 10 to 14 unlock 0.14 s
        // apart, about 0.7 s in all; equal indexes unlock nothing.
        for (int i = playerInfo.PreviousChestLevelIndex; i < playerInfo.ChestLevelIndex; i++)
        {
            // Refreshing the state first means OnUnlockingAnimationEnded reads the new state.
            levelButtonsManager.UpdateLevelButtonState(i);
            levelButtonsManager.LevelButtons[i % LevelList.count].AnimateUnlocking();
            yield return waitForSeconds;
        }
    }



}
