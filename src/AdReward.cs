/*
 * Base asset for a rewarded-ad prize that decides whether another ad may be watched and counts
 * watches in PlayerPrefs until ResetWatchCount clears them. Init supplies the limits. AddReward
 * counts a watch and notifies registered listeners, and subclasses add the actual prize.
 */
using UnityEngine;
using System;

public abstract class AdReward : ScriptableObject
{
    [SerializeField] Sprite sprite;
    [SerializeField] AdType type;
    
    public Sprite Sprite => sprite;
    public AdType Type => type;
    public int RewardCount { get; private set; }
    public int WatchLimit { get; private set; }

    int WatchCount
    {
        // Keyed by type, e.g. "GemWatchCount", so every asset of the same AdType shares one
        // counter that survives restarts.
        get { return PlayerPrefs.GetInt($"{type}WatchCount", 0); }
        set { PlayerPrefs.SetInt($"{type}WatchCount", value); }
    }

    public int RemainingAds => WatchLimit - WatchCount;

    /// <summary>
    /// Until Init runs, WatchLimit is 0, so this stays false.
    /// </summary>
    public bool CanWatch => WatchCount < WatchLimit && Application.internetReachability != NetworkReachability.NotReachable
        && passedLevelLimit && SpacingCondition;

    Action onAdWatched;

    public abstract void AddRewardUI();

    bool passedLevelLimit;
    protected int spaceCount;
    int spacing;

    /// <summary>
    /// Each Init adds one to spaceCount; with spacing 3, the third Init since the last reset
    /// passes.
    /// </summary>
    protected virtual bool SpacingCondition => spaceCount >= spacing;

    public void Init(int rewardCount, int adLimit, bool passedLevelLimit, int spacing)
    {
        RewardCount = rewardCount;
        WatchLimit = adLimit;
        this.passedLevelLimit = passedLevelLimit;
        this.spacing = spacing;
        spaceCount++;
    }

    public void ResetWatchCount()
    {
        WatchCount = 0;
    }

    public void Register(Action listener)
    {
        onAdWatched += listener;
    }
    
    public void Unregister(Action listener)
    {
        onAdWatched -= listener;
    }

    public virtual void AddReward()
    {
        WatchCount++;

        onAdWatched?.Invoke();
    }
}
