/*
 * Passes the granted reward to the reward window. The reward is stored before the open event is
 * raised, so the window can read it in OnEnable.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "MainMenu/RewardWindowEvent")]
public class RewardWindowEvent : ScriptableObject
{
    [SerializeField] GameEvent OpenRewardWindowEvent;

    public AdReward AdReward { get; private set; }

    public void OpenRewardWindow(AdReward adReward)
    {
        AdReward = adReward;
        
        OpenRewardWindowEvent.Raise();
    }
}
