using System;
using Firebase.Analytics;
using GameAnalyticsSDK;
using UnityEngine;

/// <summary>
/// The game's analytics calls. Design, progression and resource events go to GameAnalytics,
/// where names are split by ':'; the same events and the extra-info events go to Firebase, where
/// names are split by '_'. Extra info is a string of terms such as "_L.5_GR.Win".
/// </summary>
public static class HappyAnalyticEvents
{
    private const string extraInfoParameter = "extraInfo";

    private const string firstOpenDateKey = "HappyAnalytics_FirstOpenDate";

    /// <summary>
    /// Dates the first start, so RetuntionDay counts from the install day.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    private static void SaveFirstOpenDate()
    {
        if (!PlayerPrefs.HasKey(firstOpenDateKey))
        {
            PlayerPrefs.SetString(firstOpenDateKey, DateTime.Today.Ticks.ToString());
        }
    }

    public static void LogEvent(string designEventName, string firebaseEventName, string extraInfo = "")
    {
        GameAnalytics.NewDesignEvent(designEventName);
        Firebase_ExtraInfo(firebaseEventName, extraInfo);
    }

    /// <summary>
    /// An empty extra info sends the event without the parameter.
    /// </summary>
    public static void Firebase_ExtraInfo(string eventName, string extraInfo)
    {
        if (string.IsNullOrEmpty(extraInfo))
        {
            FirebaseAnalytics.LogEvent(eventName);
        }
        else
        {
            FirebaseAnalytics.LogEvent(eventName, new Parameter(extraInfoParameter, extraInfo));
        }
    }

    /// <summary>
    /// The AppMetrica plugin is not part of the game's build, so its events are only printed.
    /// </summary>
    public static void AppMetrica_Event(string eventName)
    {
        Debug.Log("AppMetrica event: " + eventName);
    }

    /// <summary>
    /// isContinue marks a lost level that goes on with a booster or an ad from the fail menu.
    /// </summary>
    public static void GameplayResult(bool isWin, bool isContinue)
    {
        Firebase_ExtraInfo("GameplayResult", "_W." + (isWin ? 1 : 0) + "_C." + (isContinue ? 1 : 0) + "_L." + (PlayerInfo.LevelIndex + 1));
    }

    public static void ProgressionEvent(GAProgressionStatus progressionStatus, string stageName)
    {
        GameAnalytics.NewProgressionEvent(progressionStatus, stageName);
    }

    /// <summary>
    /// A positive value was gained (source), a negative one spent (sink); the scene it happened in
    /// is the item id. A zero change sends nothing.
    /// </summary>
    public static void ResourceEvent(string currency, int value, string itemType)
    {
        if (value == 0)
        {
            return;
        }
        GAResourceFlowType flowType = value > 0 ? GAResourceFlowType.Source : GAResourceFlowType.Sink;
        GameAnalytics.NewResourceEvent(flowType, currency, Math.Abs(value), itemType, LoadingManager.currentScene.ToString());
    }

    /// <summary>
    /// Purchases made so far; Shop_Ecommerce counts each one.
    /// </summary>
    public static int ShopCount()
    {
        return PlayerPrefs.GetInt("HappyAnalytics_ShopCount", 0);
    }

    public static void Shop_Ecommerce(ShoppingItem itemInfo, string moreInfo, string playerInfo, string level)
    {
        PlayerPrefs.SetInt("HappyAnalytics_ShopCount", ShopCount() + 1);

        FirebaseAnalytics.LogEvent("ecommerce_purchase",
            new Parameter("item_id", itemInfo.itemId.ToString()),
            new Parameter("item_category", itemInfo.type),
            new Parameter("price", itemInfo.priceString()),
            new Parameter("level", level),
            new Parameter(extraInfoParameter, playerInfo + moreInfo + "_SC." + ShopCount()));
    }

    /// <summary>
    /// Made once per install and kept in PlayerPrefs; players read it from the settings window.
    /// </summary>
    public static string PlayerID()
    {
        if (!PlayerPrefs.HasKey("HappyAnalytics_PlayerID"))
        {
            PlayerPrefs.SetString("HappyAnalytics_PlayerID", Guid.NewGuid().ToString("N"));
        }
        return PlayerPrefs.GetString("HappyAnalytics_PlayerID", "");
    }

    /// <summary>
    /// Whole days since the first start: 0 on the install day.
    /// </summary>
    public static int RetuntionDay()
    {
        SaveFirstOpenDate();
        return (DateTime.Today - new DateTime(long.Parse(PlayerPrefs.GetString(firstOpenDateKey, "0")))).Days;
    }

    /// <summary>
    /// For example GR after a won level gives "_GR.Win", and RD on the third day "_RD.2".
    /// </summary>
    public static string HappyTermString(HappyTermEnum termType, string moreInfo = "")
    {
        string result = "_" + termType + ".";
        switch (termType)
        {
            case HappyTermEnum.GR:
                result += LevelResultManager.resultState;
                break;
            case HappyTermEnum.RD:
                result += RetuntionDay();
                break;
            default:
                result += "Null";
                break;
        }
        return result;
    }
}
