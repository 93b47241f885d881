/*
 * Tracks tiered progress for one achievement and stores both its progress count and its earned
 * star count in FileBasedPrefs, keyed by id. counts holds the target for each tier, and Stars is
 * the index of the current tier. ClampStars keeps that index valid once every tier is done.
 * Setting Count flags IsRecentlyUnlocked when the new value first reaches the current tier's
 * target.
 */
using I2.Loc;
using System;
using UnityEngine;
using static FileBasedPrefs;

[CreateAssetMenu(menuName = "MainMenu/Achievement")]
public class Achievement : ScriptableObject
{
    [field: NonSerialized]
    public bool IsRecentlyUnlocked { get; set; }

    [SerializeField] private int id;
    [SerializeField] private int[] counts;

    public int[] Counts => counts;
    public int Id => id;

    public int Count
    {
        get 
        {
            return GetInt("AchivementCount" + id, 0);
        }
        set
        {
            // Once Stars reaches counts.Length every tier is done, and further progress is dropped
            // without being stored.
            if (Stars >= counts.Length)  return;
      
            // The flag is set only on crossing the target: with a target of 10, going from 9 to 10
            // sets it, but going from 12 to 13 does not.
            if (value >= counts[ClampStars] && Count < counts[ClampStars])
                IsRecentlyUnlocked = true;

            SetInt("AchivementCount" + id, value);
        }
    }

    public int TotalCount
    {
        get
        {
            int count = Count;

            // Adds the targets of completed tiers back on. With counts {10, 50}, Stars 1 and Count
            // 5, the total is 5 + 10 = 15.
            for (int i = 0; i < ClampStars; i++)
                count += counts[i];

            return count;
        }
    }

    public string Name => new LocalizedString($"Achievements/AchieveName_{id}").ToString();
    /// <summary>
    /// The "000" placeholder in the localized text becomes the current tier's target.
    /// </summary>
    public string Description => new LocalizedString($"Achievements/AchieveDesc_{id}").ToString().Replace("000", counts[ClampStars].ToString());

    
    public int Stars
    {
        get => GetInt("AchivementStars" + id, 0);
        set => SetInt("AchivementStars" + id, value);
    }

    public int ClampStars => Mathf.Clamp(Stars, 0, counts.Length - 1);

}
