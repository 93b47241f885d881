/*
 * Chest reward payload that Chest_Remote exposes unchanged through one read-only property per
 * field.
 */
using System;

[Serializable]
public class Chest_RemoteData
{
    public int minReward;
    public float rewardPerLevel;
    public int maxReward;
}
