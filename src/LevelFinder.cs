/*
 * Chooses a level for the player and scrolls the map to it, in response to three GameEvents it
 * registers while enabled. FindAnyLevel tries a key card level first and falls back to the current
 * kitchen's extra job. A found level is made current through LevelButtonsManager.SetLevel before
 * scrolling, and OnLevelFound.Raise is passed as the scroll callback.
 */
using UnityEngine;

public class LevelFinder : MonoBehaviour
{
    [SerializeField] LevelList levelList;
    [SerializeField] LevelButtonsManager levelButtonsManager;
    [SerializeField] LevelStateManager levelStateManager;
    [SerializeField] CurrentLevelHolder currentLevelHolder;
    [SerializeField] ExtraJobManager extraJobManager;
    [SerializeField] GameEvent OnLevelFound;
    [SerializeField] PlayerInfo playerInfo = null;
    [SerializeField] ScrollManager scrollManager = null;
    [SerializeField] GameEvent FindKeyCardEvent;
    [SerializeField] GameEvent FindExtraJobEvent;
    [SerializeField] GameEvent FindAnyLevelEvent;


    void OnEnable()
    {
        FindKeyCardEvent.Register(FindKeyCardLevel);
        FindExtraJobEvent.Register(FindExtraJobLevel);
        FindAnyLevelEvent.Register(FindAnyLevel);
    }

    void OnDisable()
    {
        FindKeyCardEvent.UnRegister(FindKeyCardLevel);
        FindExtraJobEvent.UnRegister(FindExtraJobLevel);
        FindAnyLevelEvent.UnRegister(FindAnyLevel);

    }

    public void FindKeyCardLevel()
    {
        TryFindKeyCardLevel();
    }

    public bool TryFindKeyCardLevel()
    {
        int currentChestLevelIndex = playerInfo.ChestLevelIndex % LevelList.count;
        // The chest branch applies only when the chest index within the world is neither 0 nor the
        // world's level count and the player has enough keys; it scrolls with no callback and sets
        // no level.
        if (currentChestLevelIndex != 0 &&
            currentChestLevelIndex != levelList.Levels.Count &&
            playerInfo.Keys >= playerInfo.RequiredKeys)
        {
            scrollManager.Scroll(playerInfo.ChestLevelIndex, null);
            return true;
        }
        // Pass j accepts a level whose ticket sub-level index exceeds its state number by exactly
        // j, so the closest levels win: ticket 3 with state 2 is matched on the second pass. The
        // search runs from the previous chest level through the current one.
        for (int j = 0; j < 3; j++)
        {
            for (int i = playerInfo.PreviousChestLevelIndex; i <= PlayerInfo.LevelIndex; i++)
            {
                int levelIndex = i % LevelList.count;
                if (levelIndex < levelList.Levels.Count && levelList.Levels[levelIndex].TicketSubLevelIndex - (int)levelStateManager.GetState(i) == j)
                {
                    levelButtonsManager.SetLevel(i, (int)levelStateManager.GetState(i));
                    scrollManager.Scroll(i, OnLevelFound.Raise);
                    return true;
                }
            }
        }
        return false;
    }

    public void FindExtraJobLevel()
    {
        // Levels are grouped 40 per kitchen, so a level index of 85 asks for kitchen 2's extra
        // job.
        int extraJobLevelIndex = extraJobManager.GetExtraJobIndex(currentLevelHolder.LevelIndex / 40);
        levelButtonsManager.SetLevel(extraJobLevelIndex, (int)levelStateManager.GetState(extraJobLevelIndex));
        scrollManager.Scroll(extraJobLevelIndex, OnLevelFound.Raise);

    }

    public void FindAnyLevel()
    {
        if (!TryFindKeyCardLevel())
        {
            FindExtraJobLevel();
        }
    }

    public void FindFirstLevelOfKitchen(int kitchenIndex)
    {
        int startIndex = kitchenIndex * 40;
        int endIndexexclusive = (kitchenIndex + 1) * 40;

        // Picks the kitchen's first level with a state below Lose; kitchen 1 scans levels 40 to
        // 79. If no level qualifies, nothing is set or scrolled.
        for (int i = startIndex; i < endIndexexclusive; i++)
        {
            if (levelStateManager.GetState(i) < LevelState.Lose)
            {
                levelButtonsManager.SetLevel(i, (int)levelStateManager.GetState(i));
                scrollManager.Scroll(i, OnLevelFound.Raise);
                break;
            }
        }
    }
}
