/*
 * Shows the level window's boosters and highlights at most one recommended booster, picked from
 * the current level's goal and limits. OnEnabled must run first because it stores the level that
 * SetRecommendedBooster reads.
 */
using UnityEngine;

public class LevelWindow_BoostersManager : MonoBehaviour
{
    [SerializeField] LevelWindow_Booster[] boosters;
    CurrentLevelHolder currentLevel;
    int recommendedBoosterIndex;
    
    //we should call this from outside,when level window starts in levelmenu scene.
    public void OnEnabled(CurrentLevelHolder currentLevel)
    {
        this.currentLevel = currentLevel;
        SetRecommendedBooster();
        for (int i = 0; i < boosters.Length; i++)
        {
            boosters[i].OnEnabled();
            boosters[i].Recommend(i == recommendedBoosterIndex);
        }
    }

    /// <summary>
    /// Checks run in priority order: a likes goal, then a time limit, then a coins goal, then a
    /// no-burn secondary limit, so a timed coins level gets index 2. The fallback of -1 matches no
    /// loop index, so no booster is highlighted.
    /// </summary>
    void SetRecommendedBooster()
    {
        //Search for the recommended boosters for this level
        if (currentLevel.CurrentSubLevel.MyGoalType == SubLevel.GoalType.likes)
        {
            recommendedBoosterIndex = 3;
            return;
        }

        if (currentLevel.CurrentSubLevel.MyLimitType == SubLevel.LimitType.time)
        {
            recommendedBoosterIndex = 2;
            return;
        }

        if (currentLevel.CurrentSubLevel.MyGoalType == SubLevel.GoalType.coins)
        {
            recommendedBoosterIndex = 1;
            return;
        }

        if (currentLevel.CurrentSubLevel.MySecondaryLimitType == SubLevel.SecondaryLimitType.noBurn)
        {
            recommendedBoosterIndex = 0;
            return;
        }

        // No booster is recommended for this level.
        recommendedBoosterIndex = -1;

    }

    public void SetBoostersEnabledState()
    {
        for (int i = 0; i < boosters.Length; i++)
        {
            // Each booster enables itself only if the player toggled it on.
            boosters[i].SetBoosterEnabledState();
        }
    }
}
