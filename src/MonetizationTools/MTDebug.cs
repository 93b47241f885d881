/*
 * Writes through Unity's Debug log with an "MTools >>>>" prefix on every message; the generic
 * overloads also put the type argument's full name before the message, such as
 * "MonetizationTools.Shopping initializing...".
 */
using UnityEngine;

namespace MonetizationTools
{
    // prints MT messages with a identifier
    public class MTDebug
    {
        public static void Log(object message)
        {
            Debug.Log("MTools >>>> " + message);
        }
        public static void LogError(object message)
        {
            Debug.LogError("MTools >>>> " + message);
        }
        public static void LogError<T>(object message)
        {
            LogError(typeof(T).ToString() + " " + message);
        }
        public static void Log<T>(object message)
        {
            Log(typeof(T).ToString() + " " + message);
        }
    }
}
