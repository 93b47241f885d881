/*
 * Starts a rewarded ad for a given reward and, once the video finishes, grants the reward and
 * opens the reward window. The reward being shown is kept in one field until the callback runs, so
 * a new ShowAd replaces it.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MainMenu/AdManager")]
public class AdManager : ScriptableObject
{
    [SerializeField] AdEvent adEvent;
    [SerializeField] RewardWindowEvent rewardWindowEvent;

    AdReward adReward;

    public void ShowAd(AdReward adReward, string adName)
    {
        this.adReward = adReward;
        
        adEvent.ShowAd(OnAdWatched, adName, adReward.RemainingAds);
    }

    public void OnAdWatched()
    {
        adReward.AddReward();
        
        rewardWindowEvent.OpenRewardWindow(adReward);
    }
}
