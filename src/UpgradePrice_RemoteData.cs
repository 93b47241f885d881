/*
 * Serializable payload carrying the upgrade price multiplier, which defaults to 1.
 */
using UnityEngine;

[System.Serializable]
public class UpgradePrice_RemoteData
{
    public float multiplier = 1f;
}
