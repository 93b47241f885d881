/*
 * Shows the achievement button only when PlayerInfo.LevelIndex is at least 5.
 */
using UnityEngine;

public class AchievementButtonController : MonoBehaviour
{
    public GameObject achievementButton;

    public void Awake()
    {
        achievementButton.SetActive(PlayerInfo.LevelIndex >= 5);
    }
}
