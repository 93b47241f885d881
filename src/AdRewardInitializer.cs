/*
 * Configures the gem, coin and energy reward assets from remote settings once on Awake. While this
 * component is enabled, it clears all three watch counters whenever GameTimer raises its new-day
 * event.
 */
using UnityEngine;
using System;

public class AdRewardInitializer : MonoBehaviour
{
    [SerializeField] Ad_Remote remote;
    [SerializeField] AdReward gemAd;
    [SerializeField] AdReward coinAd;
    [SerializeField] AdReward energyAd;
    [NonSerialized] bool isInitialized;

    void Awake()
    {
        if (isInitialized)
        {
            return;
        }

        Init();

        isInitialized = true;
    }

    void OnEnable()
    {
        GameTimer.NewDayEvent += ResetWatchedCount;
    }

    void OnDisable()
    {
        GameTimer.NewDayEvent -= ResetWatchedCount;
    }

    void Init()
    {
        // LevelIndex is zero-based, so index 4 is level 5 and meets a StartLevel of 5.
        bool passedLevelLimit = PlayerInfo.LevelIndex + 1 >= remote.StartLevel;

        gemAd.Init(remote.FreeGems, remote.GemAdLimit, passedLevelLimit, remote.Spacing);
        coinAd.Init(remote.FreeCoins, remote.CoinAdLimit, passedLevelLimit, remote.Spacing);
        // Energy always grants one unit per watch.
        energyAd.Init(1, remote.EnergyAdLimit, passedLevelLimit, remote.Spacing);
    }

    void ResetWatchedCount(int hours)
    {
        // The hours argument is not used; each new day simply zeroes every counter.
        gemAd.ResetWatchCount();
        coinAd.ResetWatchCount();
        energyAd.ResetWatchCount();
    }
}
