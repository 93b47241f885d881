using UnityEngine;

/// <summary>
/// Remote chest reward range: a minimum, a gain per level and a cap.
/// </summary>
[CreateAssetMenu(menuName = "Remotes/Chest")]
public class Chest_Remote : RemoteConfigData<Chest_RemoteData>
{
    public int MinReward => data.minReward;
    public float RewardPerLevel => data.rewardPerLevel;
    public int MaxReward => data.maxReward;
}
