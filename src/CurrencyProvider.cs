/*
 * Maps each CurrencyType to its Currency asset and builds analytics strings from the current
 * counts. GetCurrency runs Init whenever the isInitialized flag is unset and then reads the map,
 * and both info methods fetch their counts through it.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Firebase.Analytics;

[CreateAssetMenu(menuName = "MainMenu/CurrencyProvider")]
public class CurrencyProvider : ScriptableObject
{
    private Dictionary<CurrencyType, Currency> currenciesDictionary = new Dictionary<CurrencyType, Currency>();
    [SerializeField] private Energy energy;
    [SerializeField] private Currency[] currencies;
    [System.NonSerialized] private bool isInitialized;

    public Currency GetCurrency(CurrencyType type)
    {
        if (!isInitialized)
            Init();

        // A type with no asset in the array throws KeyNotFoundException.
        return currenciesDictionary[type];
    }

    public Energy Energy => energy;

    private void Init()
    {
        // Clearing first lets Init run again without Add failing, but two assets with the same
        // Type still throw ArgumentException.
        currenciesDictionary.Clear();
        for (int i = 0; i < currencies.Length; i++)
        {
            currenciesDictionary.Add(currencies[i].Type, currencies[i]);
        }
    }


    public string ResourceInfo_Currency()
    {
        StringBuilder sb = new StringBuilder(3);
        // The level is shown 1-based: LevelIndex 4 with 30 gems and 120 coins yields
        // "_L.5_RAG.30_RAC.120".
        sb.Append("_L.");
        sb.Append(PlayerInfo.LevelIndex + 1);
        sb.Append("_RAG.");
        sb.Append(GetCurrency(CurrencyType.Gem).Count);
        sb.Append("_RAC.");
        sb.Append(GetCurrency(CurrencyType.Coin).Count);
        return sb.ToString();
    }

    public string ResourceInfo_Boosters()
    {
        // Same "_L." prefix, then nine booster counts each behind its own tag, followed by the
        // PlayerInfo LTC string.
        StringBuilder sb = new StringBuilder();
        sb.Append("_L.");
        sb.Append(PlayerInfo.LevelIndex + 1);
        sb.Append("_RBB.");
        sb.Append(GetCurrency(CurrencyType.NoBurn).Count);
        sb.Append("_RBD.");
        sb.Append(GetCurrency(CurrencyType.DoubleProfit).Count);
        sb.Append("_RBI.");
        sb.Append(GetCurrency(CurrencyType.InstantCook).Count);
        sb.Append("_RBW.");
        sb.Append(GetCurrency(CurrencyType.Waiter).Count);
        sb.Append("_RBC.");
        sb.Append(GetCurrency(CurrencyType.AddCustomers).Count);
        sb.Append("_RBT.");
        sb.Append(GetCurrency(CurrencyType.AddTime).Count);
        sb.Append("_RBP.");
        sb.Append(GetCurrency(CurrencyType.Pudding).Count);
        sb.Append("_RBK.");
        sb.Append(GetCurrency(CurrencyType.Cupcake).Count);
        sb.Append("_RBS.");
        sb.Append(GetCurrency(CurrencyType.SecondChance).Count);
        sb.Append(PlayerInfo.HappyTermString(PlayerInfoKeyEnum.LTC));
        return sb.ToString();
    }
}
