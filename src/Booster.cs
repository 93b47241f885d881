/*
 * Base for boosters, a kind of currency. Its name and description come from localized strings, and
 * its price comes from remote config by currency type. Lock state is kept in FileBasedPrefs and a
 * use count in PlayerPrefs, both keyed by the booster's name. Subclasses implement Enable and
 * raise BoosterToggledEvent through the protected helper. They call OnUsage, which adds one to the
 * use count and logs an analytics event tagged with the level, the sub-level and a booster code.
 */
using UnityEngine;
using UnityEngine.Events;
using I2.Loc;
using System;
using UnityEngine.UI;

/// <summary>
/// Contains the attributes of  Boosters. Boosters are objects
/// applied to the gameplay to improve the outcome of the game as the user progresses
/// through the game levels
/// </summary>
public abstract class Booster : Currency
{
    #region Fields
    [SerializeField]
    private LocalizedString localizedBoosterName;
    [SerializeField]
    private LocalizedString localizedBoosterDescription;   
    [SerializeField]
    protected bool isLockedByDefault;
    [SerializeField]
    private Sprite sprite;
    [SerializeField]
    private Boosters_Remote boosters_Remote;
    [SerializeField]
    private int unlockLevelIndex;
    [SerializeField]
    protected DailyTaskManager dailyTaskManager;
    [SerializeField]
    protected Achievement achievement;
    #endregion

    public string LocalizedBoosterName
    {
        get
        {
            return localizedBoosterName.ToString();
        }
        
    }

    public string LocalizedBoosterDescription
    {
        get
        {
            return localizedBoosterDescription.ToString();
        }
    }

    public int Price
    {
        get
        {
            // The cost is looked up on every access, so it follows whatever the remote data holds
            // at that moment.
            return boosters_Remote.GetBooster(type).purchaseCost;
        }
    }

    public int UnlockLevelIndex
    {
        get
        {
            return unlockLevelIndex;
        }
    }

    public bool IsLocked
    {
        get
        {
            // A booster with no saved value falls back to the serialized default lock.
            return FileBasedPrefs.GetBool(_name + "IsLocked", isLockedByDefault);
        }
        set
        {
            FileBasedPrefs.SetBool(_name + "IsLocked", value);
        }
    }

    private int UseCount { get => PlayerPrefs.GetInt(_name + "UseCount", 0); set => PlayerPrefs.SetInt(_name + "UseCount", value); }

    public Sprite Sprite {
        get {
            return sprite;
        }
    }
    public abstract void Enable();
    public event Action<bool> BoosterToggledEvent;

    protected void InvokeBoosterToggledEvent(bool value)
    {
        // Subclasses cannot raise the event directly, so they call this wrapper.
        BoosterToggledEvent?.Invoke(value);
    }
    
    protected void OnUsage() {
        UseCount += 1;
        string subLevel = "";
        if (CurrentLevelHolder.Instance != null) {
            // Indexes are logged 1-based. Level index 0 with sub-level 1 gives _L.1_SL.2, followed
            // by the GR and RD terms and this booster's code.
            subLevel = "_SL." + (CurrentLevelHolder.Instance.SubLevelIndex + 1);
        }
        HappyAnalyticEvents.LogEvent("BoosterUse",
            "BoosterUse",
            "_L." + (CurrentLevelHolder._LevelIndex + 1) +
            subLevel +
            HappyAnalyticEvents.HappyTermString(HappyTermEnum.GR) +
            HappyAnalyticEvents.HappyTermString(HappyTermEnum.RD) +
            GetTerm());
    }

    string GetTerm() {
        // Maps the type to a two-letter code. For example, NoBurn gives _BT.NB, and types not
        // listed give _BT.Null.
        string ret = "_BT.";
        switch (type) {
            case CurrencyType.NoBurn: ret += "NB"; break;
            case CurrencyType.DoubleProfit: ret += "DP"; break;
            case CurrencyType.InstantCook: ret += "IC"; break;
            case CurrencyType.Waiter: ret += "WT"; break;
            case CurrencyType.AddCustomers: ret += "AC"; break;
            case CurrencyType.AddTime: ret += "AT"; break;
            case CurrencyType.Pudding: ret += "PD"; break;
            case CurrencyType.Cupcake: ret += "CC"; break;
            case CurrencyType.SecondChance: ret += "SC"; break;
            default: ret += "Null"; break;
        }
        return ret;
    }
}
