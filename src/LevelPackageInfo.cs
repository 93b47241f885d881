/*
 * Tracks a level-gated offer package. It collects the shop items of type "level", picks the one
 * matching the player's progress, and keeps the package's end time, last finished level and
 * started flag in FileBasedPrefs. Each level item carries a 1-based level in a text tagged
 * "level", and every lookup turns it into a 0-based index by subtracting one. The item list and
 * the end time are loaded once per asset instance and then served from fields. The finished level
 * and the started flag are read from storage on every access.
 */
using MonetizationTools;

using System;
using System.Globalization;
using System.Collections.Generic;

using UnityEngine;

[CreateAssetMenu(menuName = "MainMenu/LevelPackageInfo")]
public class LevelPackageInfo : ScriptableObject
{
    #region Fields

    /// <summary>
    /// Filled from Shopping.items on the first read of LevelItems. The flag below blocks a second
    /// fill, so shop items added later are not picked up.
    /// </summary>
    [NonSerialized]
    private List<ShoppingItem> levelItems = new List<ShoppingItem>();

    private DateTime endTime;

    [NonSerialized]
    private bool isEndTimeLoaded;

    [NonSerialized]
    private bool areLevelItemsLoaded;

    #endregion Fields

    #region Properties

    public List<ShoppingItem> LevelItems
    {
        get
        {
            if (!areLevelItemsLoaded)
            {
                for (int i = 0; i < Shopping.items.Count; i++)
                {
                    if (Shopping.items[i].type == "level")
                    {
                        levelItems.Add(Shopping.items[i]);
                    }
                }

                areLevelItemsLoaded = true;
            }

            return levelItems;
        }
    }

    /// <summary>
    /// True only when a level item applies and its level is past the last finished one, e.g.
    /// LevelIndex 9 with FinishedLevelIndex 4.
    /// </summary>
    public bool IsAvailable { get => CurrentLevelItem != null && LevelIndex > FinishedLevelIndex; }

    public DateTime EndTime
    {
        get
        {
            if (!isEndTimeLoaded)
            {
                // Parsed with the invariant culture, the same way it is written below, so a culture
                // change between save and load does not matter.
                endTime = DateTime.Parse(FileBasedPrefs.GetString("LevelPackageEndTime", DateTime.MinValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
                isEndTimeLoaded = true;
            }

            return endTime;
        }

        set
        {
            // Updates the cached field as well as the store, so later reads return the new value
            // without parsing again.
            endTime = value;
            FileBasedPrefs.SetString("LevelPackageEndTime", value.ToString(CultureInfo.InvariantCulture));
        }
    }

    public int FinishedLevelIndex
    {
        // Defaults to 0 when nothing has been stored.
        get => FileBasedPrefs.GetInt("LevelPackageFinishedLevel", 0);

        set => FileBasedPrefs.SetInt("LevelPackageFinishedLevel", value);
    }

    public bool IsStarted
    {
        get => FileBasedPrefs.GetBool("LevelPackageIsStarted", false);
        set => FileBasedPrefs.SetBool("LevelPackageIsStarted", value);
    }

    public ShoppingItem CurrentLevelItem
    {
        get
        {
            // Starts at 0 and needs a strictly greater level, so an item tagged "1" (index 0) is
            // never chosen.
            int maxLevel = 0;
            ShoppingItem item = null;

            for (int i = 0; i < LevelItems.Count; i++)
            {
                for (int k = 0; k < LevelItems[i].texts.Count; k++)
                {
                    if (LevelItems[i].texts[k].tag == "level")
                    {
                        int level = int.Parse(LevelItems[i].texts[k].key) - 1;

                        // Keeps the highest level not beyond the player's. For example, tags "3"
                        // and "6" give 2 and 5, and with PlayerInfo.LevelIndex 4 only the item at
                        // 2 qualifies.
                        if (level <= PlayerInfo.LevelIndex && level > maxLevel)
                        {
                            maxLevel = level;
                            item = LevelItems[i];
                        }
                    }
                }
            }

            return item;
        }
    }

    public int LevelIndex
    {
        get
        {
            // Returns the first level tag of the current item, 0-based. It returns 0 when no item
            // applies or the item has no level tag.
            for (int i = 0; CurrentLevelItem != null && i < CurrentLevelItem.texts.Count; i++)
            {
                if (CurrentLevelItem.texts[i].tag == "level")
                {
                    return int.Parse(CurrentLevelItem.texts[i].key) - 1;
                }
            }

            return 0;
        }
    }

    public bool IsNewPackageLevel
    {
        get
        {
            int level = 0;

            for (int i = 0; i < LevelItems.Count; i++)
            {
                for (int j = 0; j < LevelItems[i].texts.Count; j++)
                {
                    if (LevelItems[i].texts[j].tag == "level")
                    {
                        // Only the first "level" text of each item is used.
                        level = int.Parse(LevelItems[i].texts[j].key) - 1;
                        break;
                    }
                }

                // Reading this property has a side effect: the first item whose level lies
                // strictly between the stored finished level and LevelIndex becomes the new
                // FinishedLevelIndex. Each true result raises the stored value, so reads return
                // false once no item lies in that range.
                if (level < LevelIndex && level > FinishedLevelIndex)
                {
                    FinishedLevelIndex = level;
                    return true;
                }
            }

            return false;
        }
    }

    #endregion Properties
}
