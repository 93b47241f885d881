/*
 * Stores one currency's amount in file-based prefs under _name plus "Count", re-reading it on
 * every get. All changes pass through the private Count setter, which sends the delta to
 * analytics, saves the value and notifies listeners unless Add asked to skip that one
 * notification.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MainMenu/Currency")]
public class Currency : ScriptableObject
{
    [System.NonSerialized]
    private int count;
    [System.NonSerialized]
    private bool raiseEvent = true;

    [SerializeField]
    private int defaultCount;


    [SerializeField] protected string _name;
    [SerializeField] protected CurrencyType type;

    private event System.Action OnCountChanged;

    public int Count
    {
        get
        {
            count = FileBasedPrefs.GetInt(_name + "Count", defaultCount);
            return count;
        }
        private set
        {
            // The delta is reported against the stored count, read again here.
            SendResourceEvent(value - Count);
            count = value;
            FileBasedPrefs.SetInt(_name + "Count", value);
            if (raiseEvent)
                OnCountChanged?.Invoke();
            else
                raiseEvent = true;
        }
    }

    public CurrencyType Type => type;

    private void SendResourceEvent(int value)
    {
        string flowType;
        // Gem and Coin use their own name as flow type and every other type uses "Booster"; a
        // count going from 10 to 7 reports -3.
        if (type == CurrencyType.Gem || type == CurrencyType.Coin)
            flowType = type.ToString();
        else
            flowType = "Booster";

        HappyAnalyticEvents.ResourceEvent(type.ToString(), value, flowType);
    }

    public void Add(int value, bool raise = true)
    {
        // Only positive coin gains add to the lifetime total.
        if (type == CurrencyType.Coin  &&  value > 0)
        { 
            PlayerInfo.lifetimeCoin += value;
        }
        if (!raise)
            raiseEvent = false;
        Count += value;
    }

    public void Sub(int value)
    {
        Count -= value;
    }

    public void SetCount(int value)
    {
        Count = value;
    }

    public void Raise()
    {
        OnCountChanged?.Invoke();
    }

    public void Register(System.Action listener)
    {
        OnCountChanged += listener;
    }

    public void UnRegister(System.Action listener)
    {
        OnCountChanged -= listener;
    }
}

[System.Serializable]
public class SaveFile_Currency
{
    public string name;
    public int count;


    public SaveFile_Currency(string name, int count)
    {
        this.name = name;
        this.count = count;
    }
}
