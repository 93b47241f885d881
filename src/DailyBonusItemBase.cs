/*
 * One day slot of the daily bonus panel. Its day number is its sibling position, compared with the
 * streak to set the claimed panel, check mark and today banner.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class DailyBonusItemBase : MonoBehaviour
{
    protected int index;
    [SerializeField] protected Image background;
    [SerializeField] protected Image rewardIcon;
    [SerializeField] protected TextMeshProUGUI countText;
    [SerializeField] protected Image claimedPanel;
    [SerializeField] protected Image checkSign;
    [SerializeField] protected GameObject todayBanner;

    public virtual void SetUI(int streak, Sprite sprite, Sprite rewardIconSprite, int count, bool hasClaimed)
    {
        // Streak 3 claimed gives today 2, so items 0 and 1 get the panel, items 0 to 2 the check,
        // and item 2 the banner.
        int todayIndex = hasClaimed ? streak - 1 : streak;


        index = transform.GetSiblingIndex();

        background.sprite = sprite;
        rewardIcon.sprite = rewardIconSprite;
        countText.text = count.ToString();
        claimedPanel.enabled = todayIndex > index;
        checkSign.enabled = streak > index;
        todayBanner.SetActive(index == todayIndex);
    }

    public void SetTodayEarnedReward()
    {
        checkSign.enabled = true;
    }
}
