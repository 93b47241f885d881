/*
 * Decides which special offer is live and answers every question the menu asks about it. The kind
 * of offer is chosen in priority order: early package, then level package, then a custom shop
 * item. Both the kind and the resolved ShoppingItem stay cached until ReloadSpecialOffer clears
 * their flags. The start, end and purchase methods change the stored package state, reload the
 * cache and raise OnSpecialOfferEnded so listeners refresh. Labels come from tagged texts on the
 * offer, localized under the "Shop/" prefix.
 */
using I2.Loc;

using MonetizationTools;

using System;

using UnityEngine;

[CreateAssetMenu(menuName = "MainMenu/SpecialOfferInfo")]
public class SpecialOfferInfo : ScriptableObject
{
    #region Enums

    public enum PackageType
    {
        Early, Level, Custom
    }

    #endregion Enums

    #region Fields

    /// <summary>
    /// Holds the cached result of SpecialOffer. ReloadSpecialOffer only clears the flag, so when an
    /// early lookup finds no match this keeps the previous offer.
    /// </summary>
    private ShoppingItem specialOffer;

    [NonSerialized]
    private bool isSpecialOfferLoaded;

    public CustomerList customerList_purchasable;

    [SerializeField]
    private EarlyPackageInfo earlyPackageInfo;

    [SerializeField]
    private LevelPackageInfo levelPackageInfo;

    [SerializeField]
    private GameEvent OnSpecialOfferEnded;

    [SerializeField]
    private MainInfo_RemoteConfigData remote_mainInfo;

    [SerializeField]
    private LocalizedString defaultTopTitleString;

    private PackageType type;

    [NonSerialized]
    private bool isTypeLoaded;

    #endregion Fields

    #region Properties

    public EarlyPackageInfo EarlyPackageInfo
    {
        get
        {
            return earlyPackageInfo;
        }
    }

    public LevelPackageInfo LevelPackageInfo
    {
        get
        {
            return levelPackageInfo;
        }
    }

    /// <summary>
    /// Not serialized, so it is not stored in the asset; StartEarlyTime and StartLevelTime reset it
    /// to false.
    /// </summary>
    [field: NonSerialized]
    public bool ShownOnce { get; set; }

    public ShoppingItem SpecialOffer
    {
        get
        {
            if (!isSpecialOfferLoaded)
            {
                switch (Type)
                {
                    case PackageType.Early:

                        // Matches type "early" plus the package number, e.g. CurrentEarlyPackage 2
                        // looks for "early2".
                        for (int i = 0; i < earlyPackageInfo.EarlyItems.Count; i++)
                        {
                            if (earlyPackageInfo.EarlyItems[i].type == "early" + earlyPackageInfo.CurrentEarlyPackage)
                            {
                                specialOffer = earlyPackageInfo.EarlyItems[i];
                                break;
                            }
                        }

                        break;

                    case PackageType.Level:
                        specialOffer = levelPackageInfo.CurrentLevelItem;
                        break;

                    default:
                        // Takes the first shop item of type "custom".
                        specialOffer = Shopping.itemsByType("custom")[0];
                        break;
                }

                isSpecialOfferLoaded = true;
            }

            return specialOffer;
        }
    }

    /// <summary>
    /// Clears both caches together, so Type is chosen again before the offer is resolved. Call it
    /// after any change to package state.
    /// </summary>
    public void ReloadSpecialOffer()
    {
        isTypeLoaded = false;
        isSpecialOfferLoaded = false;
    }

    public TimeSpan RemainingTime
    {
        get
        {
            switch (Type)
            {
                case PackageType.Early:
                    // An early offer that is not yet unlocked reports -1 s, which IsCountingDown
                    // treats as ended.
                    return IsOfferAvailable ? earlyPackageInfo.EndTime - DateTime.Now : TimeSpan.FromSeconds(-1);

                case PackageType.Level:
                    return levelPackageInfo.EndTime - DateTime.Now;

                default:
                    // The duration is in hours from the item's start date. For example, 24 h
                    // started 20 h ago leaves 4 h, and the value turns negative once the time has
                    // passed.
                    return TimeSpan.FromHours(SpecialOffer.duration) - (DateTime.Now - SpecialOffer.startDate);
            }
        }
    }

    public bool IsCountingDown
    {
        get
        {
            // Anything under one second counts as ended, including the -1 s reported above.
            return RemainingTime >= TimeSpan.FromSeconds(1);
        }
    }

    public bool CanShowWindow
    {
        get
        {
            if (MapTutorialManager.IsTutorialRunning)
            {
                return false;
            }

            if (!IsButtonAvailable)
            {
                return false;
            }

            return true;
        }
    }

    public bool IsButtonAvailable
    {
        get
        {
            if (!IsOfferAvailable)
            {
                return false;
            }

            // An offer that was bought stays hidden unless the level package still has an
            // unfinished level.
            if (!levelPackageInfo.IsAvailable && IsPurchased)
            {
                return false;
            }

            if (!IsCountingDown)
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// SpecialStartLevel is compared as a 1-based level against the 0-based player index, so a
    /// value of 5 unlocks at LevelIndex 4. Either condition alone is enough.
    /// </summary>
    public bool IsOfferAvailable { get => HappySegment.appOpenCount >= remote_mainInfo.SpecialAppOpen || PlayerInfo.LevelIndex >= remote_mainInfo.SpecialStartLevel - 1; }

    public PackageType Type
    {
        get
        {
            // Early wins over level, and level wins over custom, whenever more than one is
            // available.
            if (!isTypeLoaded)
            {
                if (earlyPackageInfo.IsAvailable)
                {
                    type = PackageType.Early;
                }
                else if (levelPackageInfo.IsAvailable)
                {
                    type = PackageType.Level;
                }
                else
                {
                    type = PackageType.Custom;
                }

                isTypeLoaded = true;
            }

            return type;
        }
    }

    #endregion Properties

    #region Methods

    public void StartEarlyTime()
    {
        // Reads the duration of the offer currently cached, so the cache has to point at the early
        // item being started.
        TimeSpan time = TimeSpan.FromHours(SpecialOffer.duration);
        earlyPackageInfo.EndTime = DateTime.Now + time;
        ShownOnce = false;
    }

    public void StartLevelTime()
    {
        // Reloads first so SpecialOffer resolves to the current level item before its duration is
        // read.
        ReloadSpecialOffer();

        TimeSpan time = TimeSpan.FromHours(SpecialOffer.duration);
        levelPackageInfo.EndTime = DateTime.Now + time;
        levelPackageInfo.IsStarted = true;

        ShownOnce = false;
    }

    public void OnEarlyTimeEnded()
    {
        // The package number goes up before the reload, so StartEarlyTime reads the duration of
        // the next early item.
        earlyPackageInfo.CurrentEarlyPackage++;
        ReloadSpecialOffer();
        StartEarlyTime();
        OnSpecialOfferEnded.Raise();
    }

    public void OnLevelTimeEnded()
    {
        ReloadSpecialOffer();
        levelPackageInfo.IsStarted = false;
        // Recording this level as finished makes LevelPackageInfo.IsAvailable false until a higher
        // package level is reached.
        levelPackageInfo.FinishedLevelIndex = levelPackageInfo.LevelIndex;
        OnSpecialOfferEnded.Raise();
    }

    public string PurchasedUniqueId
    {
        // Stored in PlayerPrefs, not FileBasedPrefs. The default "null" text only matches an offer
        // whose uniqueId is that same text.
        get => PlayerPrefs.GetString("PurchasedItemUId", "null");
        set => PlayerPrefs.SetString("PurchasedItemUId", value);
    }

    public bool IsPurchased { get => PurchasedUniqueId == SpecialOffer.uniqueId; }

    public void OnPurchased()
    {
        if (SpecialOffer.type.Contains("early"))
        {
            earlyPackageInfo.IsPurchased = true;
        }

        if (SpecialOffer.type == "custom")
        {
            PurchasedUniqueId = SpecialOffer.uniqueId;
        }

        // Reads the field directly; the SpecialOffer reads above have already loaded it.
        if (specialOffer.type == "level")
        {
            levelPackageInfo.FinishedLevelIndex = levelPackageInfo.LevelIndex;
        }

        ReloadSpecialOffer();
        // Every purchase clears the level package's started flag, whatever the offer type.
        levelPackageInfo.IsStarted = false;

        OnSpecialOfferEnded.Raise();
    }

    public string SaleText
    {
        get
        {
            // Returns the first "sale" text, localized under "Shop/", or null when the offer has
            // none.
            for (int i = 0; i < SpecialOffer.texts.Count; i++)
            {
                if (SpecialOffer.texts[i].tag == "sale")
                {
                    return new LocalizedString("Shop/" + SpecialOffer.texts[i].key).ToString();
                }
            }

            return null;
        }
    }

    public string OffText
    {
        get
        {
            for (int i = 0; i < SpecialOffer.texts.Count; i++)
            {
                if (SpecialOffer.texts[i].tag == "off")
                {
                    return new LocalizedString("Shop/" + SpecialOffer.texts[i].key).ToString();
                }
            }

            return null;
        }
    }

    public string TopTitleText
    {
        get
        {
            for (int i = 0; i < SpecialOffer.texts.Count; i++)
            {
                if (SpecialOffer.texts[i].tag == "topTitle")
                {
                    return new LocalizedString("Shop/" + SpecialOffer.texts[i].key).ToString();
                }
            }

            // Falls back to the title set in the inspector when no text is tagged "topTitle".
            return defaultTopTitleString.ToString();
        }
    }

    #region CUSTOMER_OFFER

    /// <summary>
    /// Check if the customer can be offered to the character or not.
    /// </summary>
    /// <param name="customerName">Serialized Customer Name</param>
    /// <returns>Is offered.</returns>
    public bool CharacterOffer_Purchasable(string customerName)
    {
        if (customerList_purchasable.FindCustomer(customerName) == null)
        {
            return false;
        }

        // A customer who is already available is not offered again; an unknown name also gives
        // false.
        return !customerList_purchasable.FindCustomer(customerName).IsAvailable;
    }

    /// <summary>
    /// Makes the Customer Available.
    /// </summary>
    public void Character_Purchased(PurchaseClass purchaseInfo)
    {
        CustomerDatabase.CustomerPack customer = customerList_purchasable.FindCustomer(purchaseInfo.info);

        // Names with no matching customer are ignored.
        if (customer != null)
        {
            customer.Purchased();
        }
    }

    #endregion CUSTOMER_OFFER

    #endregion Methods
}
