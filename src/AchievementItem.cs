/*
 * Displays one achievement row: its name, description, progress toward the current tier, the gem
 * reward for that tier, its cup sprite and earned stars. It also pays out a tier when the
 * take-reward button is pressed. SetUI with an achievement must run before TakeReward, and
 * gemsCount is indexed by tier. Collecting a reward raises onRewardCollected, which
 * AchievementButton uses to refresh its badge.
 */
using I2.Loc;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AchievementItem : MonoBehaviour
{
    public static event Action<Achievement> onRewardCollected;
    public Animator cupAnimator;
    public Animator[] starsAnimators;
    
    public TextMeshProUGUI _name;
    public TextMeshProUGUI desc;
    public TextMeshProUGUI count;
    public TextMeshProUGUI gems;    
    public GameObject gemReward;
    public GameObject takeRewardButton;
    public Image progressBar;
    public Image cup;
    public Image[] stars;
    public LocalizedString completedText;
    public Sprite[] cupSprites;
    public Currency gem;

    public Achievement achievement;
    private List<int> gemsCount;

    public void SetUI(Achievement achievement, List<int> gemsCount)
    {
        this.achievement = achievement;
        this.gemsCount = gemsCount;
        _name.text = achievement.Name;
        desc.text = achievement.Description;

        SetUI();
    }

    private void SetUI()
    {
        // The reward button and the progress bar are mutually exclusive. The button shows only
        // while tiers remain and Count has reached the target; otherwise the bar shows.
        takeRewardButton.SetActive(achievement.Stars < achievement.Counts.Length && !(achievement.Count < achievement.Counts[achievement.ClampStars]));

        progressBar.transform.parent.gameObject.SetActive(achievement.Stars >= achievement.Counts.Length || achievement.Count < achievement.Counts[achievement.ClampStars]);
        gemReward.SetActive(achievement.Stars < achievement.Counts.Length);
        if (achievement.Stars < achievement.Counts.Length)
        {
            // This branch runs only while Stars < Counts.Length, so here Stars and ClampStars are
            // the same index.
            count.text = achievement.Count + "/" + achievement.Counts[achievement.Stars];
            gems.text = gemsCount[achievement.Stars].ToString();
            progressBar.fillAmount = (float)achievement.Count / achievement.Counts[achievement.ClampStars];
        }
        else
        {
            count.text = completedText.ToString();
            progressBar.fillAmount = 1;
        }

        // Stars reaches Counts.Length once every tier is done, so cupSprites needs Counts.Length +
        // 1 entries.
        cup.sprite = cupSprites[achievement.Stars];
        for (int i = 0; i < stars.Length; i++)
            stars[i].enabled = achievement.Stars > i;
    }

    public void TakeReward()
    {
        gem.Add(gemsCount[achievement.ClampStars], true);
        // Subtracting the target carries any surplus into the next tier: a target of 10 with Count
        // 13 leaves 3. This runs before Stars++, so the setter compares the new value against the
        // tier just completed.
        achievement.Count -= achievement.Counts[achievement.ClampStars];
        cupAnimator.enabled = true;
        // The animator is indexed by the tier being earned, which is the value of Stars before the
        // increment.
        starsAnimators[achievement.Stars].enabled = true;
        achievement.Stars++;
        // Listeners run after Stars has advanced, so they see the new tier.
        onRewardCollected?.Invoke(achievement);

        SetUI();
        FlyingCurrenciesController.Instance.FlyMany(CurrencyType.Gem, gems.transform.position);
    }
}
