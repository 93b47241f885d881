// Stands in for Firebase Analytics (Firebase.Analytics): events and user properties are printed to the console.
using System;
using System.Globalization;
using System.Linq;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string name;
        internal readonly object value;

        public Parameter(string parameterName, string parameterValue)
        {
            name = parameterName;
            value = parameterValue;
        }

        public Parameter(string parameterName, long parameterValue)
        {
            name = parameterName;
            value = parameterValue;
        }

        public Parameter(string parameterName, double parameterValue)
        {
            name = parameterName;
            value = parameterValue;
        }

        public override string ToString()
        {
            return name + "=" + Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name)
        {
            Print(name);
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Print(name, parameters);
        }

        public static void SetUserProperty(string name, string property)
        {
            Console.WriteLine("[Firebase Analytics] user property " + name + "=" + property);
        }

        private static void Print(string name, params Parameter[] parameters)
        {
            string text = "[Firebase Analytics] event " + name;
            if (parameters != null && parameters.Length > 0)
            {
                text += " (" + string.Join(", ", parameters.Select(x => x.ToString())) + ")";
            }
            Console.WriteLine(text);
        }
    }
}
