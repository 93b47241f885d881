// Stands in for the GameAnalytics SDK (GameAnalyticsSDK): prints what it is told; nothing is sent.
using System;
using System.Globalization;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Undefined = 0,
        Start = 1,
        Complete = 2,
        Fail = 3
    }

    public enum GAResourceFlowType
    {
        Undefined = 0,
        Source = 1,
        Sink = 2
    }

    public static class GameAnalytics
    {
        public static void Initialize()
        {
            Print("initialized");
        }

        public static void NewDesignEvent(string eventName)
        {
            Print("design " + eventName);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            Print("progression " + progressionStatus + " " + progression01);
        }

        /// <summary>
        /// Unlike the real SDK, which rejects currencies and item types not listed in its settings,
        /// any values are printed.
        /// </summary>
        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Print("resource " + flowType + " " + currency + " " + amount.ToString(CultureInfo.InvariantCulture) + " " + itemType + ":" + itemId);
        }

        private static void Print(string text)
        {
            Console.WriteLine("[GameAnalytics] " + text);
        }
    }
}
