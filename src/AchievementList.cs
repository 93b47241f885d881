/*
 * Holds the achievement assets and reports which of them have reached their current tier target.
 * Results come back in array order.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "MainMenu/AchievementList")]
public class AchievementList : ScriptableObject
{
    [SerializeField] private Achievement[] achievements;

    public Achievement[] Achievements => achievements;

    /// <summary>
    /// Returns achievements with tiers left whose Count has reached their current tier target.
    /// </summary>
    public List<Achievement> GetUnlockedAchievements()
    {
        var unlockedAchievements = new List<Achievement>();
        for (int i = 0; i < achievements.Length; i++)
            if (achievements[i].Stars < achievements[i].Counts.Length && achievements[i].Count >= achievements[i].Counts[achievements[i].ClampStars])
                unlockedAchievements.Add(achievements[i]);

        return unlockedAchievements;
    }

    public List<Achievement> GetRecentlyUnlockedAchievements()
    {
        var recentlyUnlockedAchievements = new List<Achievement>();
        // Applies the same test as GetUnlockedAchievements and additionally requires the
        // recently-unlocked flag.
        for (int i = 0; i < achievements.Length; i++)
            if (achievements[i].IsRecentlyUnlocked && achievements[i].Stars < achievements[i].Counts.Length && achievements[i].Count >= achievements[i].Counts[achievements[i].ClampStars])
            {
                recentlyUnlockedAchievements.Add(achievements[i]);
                // Clearing the flag means later calls skip this achievement. The flag is not
                // serialized, so it lasts only for the session.
                achievements[i].IsRecentlyUnlocked = false;
            }

        return recentlyUnlockedAchievements;
    }
}
