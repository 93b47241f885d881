/*
 * Opens the next chest block. PlayerInfo.UnlockChest moves the block bounds forward, the levels in
 * the new block are advanced, and listeners are then notified.
 */
using System;
using UnityEngine;


[CreateAssetMenu(menuName = "MainMenu/LevelUnlocker")]
public class LevelUnlocker : ScriptableObject
{
    [SerializeField]
    private LevelStateManager levelStateManager;
    [SerializeField]
    private PlayerInfo playerInfo;

    public event Action OnNewLevelsUnlocked;
    public void UnlockLevels()
    {
        playerInfo.UnlockChest();

        // Together with the loop below, this moves the block's first level up two states and every
        // other level in the block up one.
        levelStateManager.GoNextState(playerInfo.PreviousChestLevelIndex);
        for (int i = playerInfo.PreviousChestLevelIndex; i < playerInfo.ChestLevelIndex; i++)
        {
            levelStateManager.GoNextState(i);
        }

        OnNewLevelsUnlocked?.Invoke();
    }
}
