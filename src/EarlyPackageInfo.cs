/*
 * Holds the early package offer's state as a ScriptableObject asset. It collects shop items typed
 * "early1", "early2" and so on in numeric order, and stores the end time, current package index
 * and purchased flag through FileBasedPrefs. IsAvailable combines these with remote limits on
 * retention day and shop count to decide whether the offer can be shown. The item list and end
 * time are cached in non-serialized fields, so each loads once while the asset stays loaded.
 */
using I2.Loc;
using System;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Monetization;

[CreateAssetMenu(menuName = "MainMenu/EarlyPackageInfo")]
public class EarlyPackageInfo : ScriptableObject
{
    [System.NonSerialized]
    private List<ShoppingItem> earlyItems = new List<ShoppingItem>();

    private DateTime endTime;

    [System.NonSerialized]
    private bool isEndTimeLoaded = false;

    [System.NonSerialized]
    private bool areEarlyItemsLoaded = false;

    [SerializeField] private MainInfo_RemoteConfigData remote_mainInfo;

    public List<ShoppingItem> EarlyItems
    {
        get
        {
            // For each i from 0 to the shop item count minus one, the loop looks for the type
            // "early" + (i+1) and adds the first match. Items typed early2 and early1 give the
            // list [early1, early2]; a missing number is skipped and the search continues. Shop
            // changes made after the first load are not picked up.
            if (!areEarlyItemsLoaded)
            {
                for (int i = 0; i < MonetizationTools.Shopping.items.Count; i++)
                {
                    for (int j = 0; j < MonetizationTools.Shopping.items.Count; j++)
                    {
                        if (MonetizationTools.Shopping.items[j].type == "early" + (i + 1).ToString())
                        {
                            earlyItems.Add(MonetizationTools.Shopping.items[j]);
                            break;
                        }
                    }

                }

                areEarlyItemsLoaded = true;
            }

            return earlyItems;
        }
    }

    public bool IsAvailable
    {
        get
        {
            if (EarlyItems.Count == 0)
            {
                return false;
            }

            // The stored package index is compared with the list size; an index greater than the
            // count makes the offer unavailable.
            if(CurrentEarlyPackage > EarlyItems.Count)
            {
                return false;
            }
            if (IsPurchased)
            {
                return false;
            }

            // Both remote limits are reached at equality: a retention day or shop count equal to
            // the limit already hides the offer.
            if (HappyAnalyticEvents.RetuntionDay() >= remote_mainInfo.EarlyLimit_RD)
            {
                return false;
            }

            if (HappyAnalyticEvents.ShopCount() >= remote_mainInfo.EarlyLimit_SC)
            {
                return false;
            }

            return true;
        }
    }

    public DateTime EndTime
    {
        get
        {
            System.TimeSpan duration = TimeSpan.FromHours(EarlyItems[0].duration);
            if (!isEndTimeLoaded)
            {
                // The stored value is a DateTime in string form, read and written with the invariant
                // culture; until one is saved, DateTime.MinValue is returned.
                endTime = DateTime.Parse(FileBasedPrefs.GetString("EarlyPackageEndTime", DateTime.MinValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
                // Later reads return the cached field; the setter updates both the cache and the
                // stored string.
                isEndTimeLoaded = true;
            }
            return endTime;
        }
        set
        {
            endTime = value;
            FileBasedPrefs.SetString("EarlyPackageEndTime", value.ToString(CultureInfo.InvariantCulture));
        }

    }

    public int CurrentEarlyPackage
    {
        get
        {
            // With nothing stored, the default comes from the first early item's type: the text
            // after its first five characters, parsed as an int, minus one. For "early1" that
            // gives 0. This needs at least one early item.
            return FileBasedPrefs.GetInt("CurrentEarlyPackageIndex", int.Parse(EarlyItems[0].type.Substring(5))-1);
        }
        set
        {
            FileBasedPrefs.SetInt("CurrentEarlyPackageIndex", value);
        }
    }

    public bool IsPurchased
    {
        get
        {
            return FileBasedPrefs.GetBool("IsEarlyPurchased", false);
        }
        set
        {
            FileBasedPrefs.SetBool("IsEarlyPurchased", value);
        }
    }

}
