/*
 * Drives the main-menu achievement button. On Awake it queues one popup per achievement flagged as
 * recently unlocked, and it shows a badge while any reward can be collected. A click opens the
 * achievement window unless the map tutorial is running. While enabled, it advances the day
 * achievement on each new-day event and refreshes the badge after a reward is collected.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementButton : MonoBehaviour
{
    public GameEvent openAchievementWindowEvent;
    public GameObject availableSign;
    public GameEvent achievementUnlockedPopupEvent;
    /// <summary>
    /// This is static so the popup can read the name when it opens in response to the raised event.
    /// </summary>
    public static string CurrentPopupAchievementName { get; private set; }

    public Achievement dayAchievement;

    private void Awake()
    {
        // GetRecentlyUnlockedAchievements clears each flag it returns, so every achievement gets
        // its popup only once.
        var recentlyUnlockedAchievements = AchievementListProvider.Instance.GetAchievementList().GetRecentlyUnlockedAchievements();
        if (recentlyUnlockedAchievements.Count > 0)
            StartCoroutine(ShowPopup(recentlyUnlockedAchievements));

        SetAvailableSignState();
    }

    private void OnEnable()
    {
        AchievementItem.onRewardCollected += OnAchievementRewardCollected;
        GameTimer.NewDayEvent += NewDay;
    }

    private void OnDisable()
    {
        AchievementItem.onRewardCollected -= OnAchievementRewardCollected;
        GameTimer.NewDayEvent -= NewDay;
    }

    private void NewDay(int hours)
    {
        // Going through the Count setter lets this increment flag the achievement as recently
        // unlocked when it reaches its tier target.
        dayAchievement.Count++;
    }

    private void SetAvailableSignState()
    {
        availableSign.SetActive(AchievementListProvider.Instance.GetAchievementList().GetUnlockedAchievements().Count > 0);
    }

    private void OnAchievementRewardCollected(Achievement achievement)
    {
        SetAvailableSignState();
    }

    public void OnClick()
    {
        if (MapTutorialManager.IsTutorialRunning) return;

        openAchievementWindowEvent.Raise();
    }

    private System.Collections.IEnumerator ShowPopup(List<Achievement> recentlyUnlockedAchievements)
    {
        var waitForSeconds = new WaitForSeconds(2.4f);

        // Waits 0.3 s first, then raises one popup every 2.4 s. Each popup closes itself after 1.8
        // s, so the popups do not overlap.
        yield return new WaitForSeconds(0.3f);
        for (int i = 0; i < recentlyUnlockedAchievements.Count; i++)
        {
            CurrentPopupAchievementName = recentlyUnlockedAchievements[i].Name;
            achievementUnlockedPopupEvent.Raise();
            yield return waitForSeconds;
        }
    }
}
