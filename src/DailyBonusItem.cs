/*
 * Daily bonus item with a claim button shown only on the item whose sibling index equals the
 * streak. Clicking invokes the shared static OnRewardClaimed callback.
 */
using UnityEngine.UI;

public class DailyBonusItem : DailyBonusItemBase
{
    [UnityEngine.SerializeField] Button claimButton;

    public static System.Action OnRewardClaimed;

    public override void SetUI(int streak, UnityEngine.Sprite sprite, UnityEngine.Sprite rewardIconSprite, int count, bool hasClaimed)
    {
        base.SetUI(streak, sprite, rewardIconSprite, count, hasClaimed);
        claimButton.gameObject.SetActive(streak == index);
    }

    public void ClaimReward()
    {
        OnRewardClaimed.Invoke();
    }
}
