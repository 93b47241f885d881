// Stands in for Firebase Remote Config (Firebase.RemoteConfig): no server; a fetch completes with nothing new, so every value is the default that the code set.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
    public struct ConfigValue
    {
        private readonly string value;

        internal ConfigValue(string value)
        {
            this.value = value;
        }

        // A key with no default answers the empty string, as the SDK's static value does.
        public string StringValue => value ?? "";
    }

    public static class FirebaseRemoteConfig
    {
        private static readonly object sync = new object();
        private static readonly Dictionary<string, string> defaults = new Dictionary<string, string>();

        public static void SetDefaults(IDictionary<string, object> defaultValues)
        {
            lock (sync)
            {
                defaults.Clear();
                foreach (var pair in defaultValues)
                {
                    defaults[pair.Key] = ToConfigString(pair.Value);
                }
            }
        }

        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            return Task.CompletedTask;
        }

        // Nothing was fetched, so there is nothing to activate.
        public static bool ActivateFetched()
        {
            return false;
        }

        public static ConfigValue GetValue(string key)
        {
            lock (sync)
            {
                if (key != null && defaults.TryGetValue(key, out var value))
                {
                    return new ConfigValue(value);
                }
            }
            return new ConfigValue("");
        }

        private static string ToConfigString(object value)
        {
            switch (value)
            {
                case null:
                    return "";
                case string text:
                    return text;
                case bool flag:
                    return flag ? "true" : "false";
                case IFormattable formattable:
                    return formattable.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return value.ToString();
            }
        }
    }
}
