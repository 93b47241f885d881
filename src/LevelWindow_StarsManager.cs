using UnityEngine;

/// <summary>
/// Shows the level's three stars in the level window, one per sub level: the stars already won
/// are full, and the sub level that gives the key card shows it until it is won.
/// </summary>
public class LevelWindow_StarsManager : MonoBehaviour
{
    [SerializeField] LevelWindow_Star[] stars;
    [SerializeField] LevelStateManager levelStateManager;
    [SerializeField] Sprite fullStarSprite;
    [SerializeField] Sprite emptyStarSprite;
    [SerializeField] Sprite keyCardSprite;

    //called by LevelWindow when it opens, after the current level is set.
    public void OnEnabled(CurrentLevelHolder currentLevel)
    {
        // A negative kitchen index marks an event level, which keeps its own states and gives no
        // key card.
        bool isEventLevel = currentLevel.CurrentSubLevel.MyKitchenInfo.Index <= -1;
        LevelState levelState = isEventLevel ? levelStateManager.GetEventLevelState(currentLevel.LevelIndex) : levelStateManager.GetState(currentLevel.LevelIndex);
        // As on the level buttons, a state value of 1 to 3 is the number of stars won.
        int wonStars = Mathf.Clamp((int)levelState, 0, stars.Length);

        for (int i = 0; i < stars.Length; i++)
        {
            bool hasKeyCard = !isEventLevel && i == currentLevel.Level.TicketSubLevelIndex && i >= wonStars;
            stars[i].UpdateUI(i < wonStars ? fullStarSprite : emptyStarSprite, hasKeyCard ? keyCardSprite : null);
        }
    }
}
