/*
 * Lists every achievement in a scroll view and scrolls to one that can be collected. Each enable
 * fetches the current list from the provider and grows the pool of items to match it. It then
 * rebinds each item with the reward amounts from dailyTask_Remote and hides any items beyond the
 * list's length.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievementWindow : MonoBehaviour
{
    public ScrollRect scrollRect;
    public DailyTask_Remote dailyTask_Remote;
    Transform content;
    [SerializeField] private AchievementItem achievementItemPrefab;
    private List<AchievementItem> achievementItems = new List<AchievementItem>();
    AchievementList achievementList;

    private void Awake()
    {
        content = scrollRect.content;
    }

    private void OnEnable()
    {
        achievementList = AchievementListProvider.Instance.GetAchievementList();

        // Generate Items if needed
        var achievementGenerationCount = achievementList.Achievements.Length - achievementItems.Count;
        // When the list is shorter than the pool, the count is negative and the loop adds nothing.
        // Items are never destroyed.
        for (int i = 0; i < achievementGenerationCount; i++)
        {
            var achievementItem = Instantiate(achievementItemPrefab, content);
            achievementItem.transform.SetAsLastSibling();
            achievementItems.Add(achievementItem);
        }
        

        //Initialize Items
        for (int i = 0; i < achievementItems.Count; i++)
        {
            if (i < achievementList.Achievements.Length)
                achievementItems[i].SetUI(achievementList.Achievements[i], dailyTask_Remote.AchievementRewards);
            else
                achievementItems[i].gameObject.SetActive(false);
        }

        // A zero-delay Invoke runs StartScroll on a later frame instead of inside OnEnable.
        Invoke(nameof(StartScroll), 0);

    }

    private void StartScroll()
    {
        var unlockedAchievements = achievementList.GetUnlockedAchievements();
        if (unlockedAchievements.Count > 0)
        {
            var unlockedAchievement = unlockedAchievements[0];
            // Uses the first collectable achievement in list order, and Ids 0 to 2 never scroll.
            // Id also serves as the item index, which relies on the achievement with Id i sitting
            // at position i in the list.
            if (unlockedAchievement.Id > 2)
                StartCoroutine(Scroll(unlockedAchievement));
        }
    }

    private IEnumerator Scroll(Achievement unlockedAchievement)
    {
        scrollRect.inertia = false;
        float timer = 0;
        while (timer < 0.6f)
        {
            timer += Time.deltaTime;
            // Lerps the content downward over 0.6 s, from 0 to the item's local y plus 225.
            // Inertia stays off during the move so the ScrollRect does not keep sliding on its
            // own.
            content.localPosition = Vector3.down * Mathf.Lerp(0, achievementItems[unlockedAchievement.Id].transform.localPosition.y + 225f, timer / 0.6f);
            yield return null;
        }
        scrollRect.inertia = true;
    }
}
