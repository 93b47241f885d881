/*
 * Stores the chosen level in the level holder and gives the upgrade holder that sub-level's
 * kitchen.
 */
using UnityEngine;

[CreateAssetMenu(menuName = ("MainMenu/CurrentLevelDefiner"))]
public class CurrentLevelDefiner : ScriptableObject
{
    [SerializeField] private CurrentLevelHolder currentLevelHolder;
    [SerializeField] private UpgradingKitchenHolder upgradingKitchenHolder;

    public void SetCurrentLevel(Level level, int levelIndex, int levelStateNumber, bool isEvent = false)
    {
        currentLevelHolder.LevelIndex = levelIndex;
        currentLevelHolder.Level = level;
        if (!isEvent)
            currentLevelHolder.IsExtraLevel = levelStateNumber == 4;
        // State 4 marks a non-event extra level, and states above 2 are stored as sub-level 2, so
        // 4 gives IsExtraLevel true and SubLevelIndex 2.
        if (levelStateNumber >2)
                levelStateNumber = 2;

        currentLevelHolder.SubLevelIndex = levelStateNumber;
        upgradingKitchenHolder.KitchenInfo = currentLevelHolder.CurrentSubLevel.MyKitchenInfo;
    }
}
