// Replaces I2 Localization's LocalizationManager: terms and translations read from Localization.csv, the current language and its direction.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        public delegate void OnLocalizeCallback();

        /// <summary>
        /// Raised after the language changed and the enabled Localize components translated their text again.
        /// </summary>
        public static event OnLocalizeCallback OnLocalizeEvent;

        /// <summary>
        /// The data file's name; it is read from the program's directory (AppContext.BaseDirectory).
        /// </summary>
        public const string DataFileName = "Localization.csv";

        private static readonly string[] RightToLeftLanguages = { "Arabic", "Persian", "Hebrew", "Urdu" };

        private static List<string> languages;
        private static Dictionary<string, string[]> terms;
        private static List<string> termOrder;
        private static string currentLanguage;

        internal static readonly List<Localize> ActiveLocalizeComponents = new List<Localize>();

        /// <summary>
        /// The language whose column translations come from; at first the file's first language. Setting a language
        /// that the file does not hold is ignored with a warning.
        /// </summary>
        public static string CurrentLanguage
        {
            get
            {
                EnsureLoaded();
                return currentLanguage;
            }
            set
            {
                EnsureLoaded();
                if (!languages.Contains(value))
                {
                    Debug.LogWarning("Localization: no language named '" + value + "' in " + DataFileName);
                    return;
                }
                if (currentLanguage == value)
                {
                    return;
                }
                currentLanguage = value;
                LocalizeAll();
            }
        }

        public static bool IsRight2Left
        {
            get
            {
                return Array.IndexOf(RightToLeftLanguages, CurrentLanguage) >= 0;
            }
        }

        /// <summary>
        /// The terms of one category (the part of a term before its last '/'), in file order; all terms when the
        /// category is null.
        /// </summary>
        public static List<string> GetTermsList(string category = null)
        {
            EnsureLoaded();
            var result = new List<string>();
            foreach (string term in termOrder)
            {
                if (category == null || GetCategory(term) == category)
                {
                    result.Add(term);
                }
            }
            return result;
        }

        /// <summary>
        /// The term's text in the current language, or null when the file has no such term or no text for it.
        /// </summary>
        public static string GetTranslation(string term)
        {
            EnsureLoaded();
            if (string.IsNullOrEmpty(term) || !terms.TryGetValue(term, out string[] row))
            {
                return null;
            }
            int column = languages.IndexOf(currentLanguage);
            if (column < 0 || column >= row.Length || string.IsNullOrEmpty(row[column]))
            {
                return null;
            }
            return row[column];
        }

        /// <summary>
        /// Fills each {[NAME]} in the text with the value that a LocalizationParamsManager on the object holds.
        /// </summary>
        internal static string ApplyLocalizationParams(string translation, GameObject root)
        {
            if (string.IsNullOrEmpty(translation) || root == null || translation.IndexOf("{[", StringComparison.Ordinal) < 0)
            {
                return translation;
            }
            foreach (LocalizationParamsManager manager in root.GetComponents<LocalizationParamsManager>())
            {
                translation = manager.ApplyParameters(translation);
            }
            return translation;
        }

        private static void LocalizeAll()
        {
            foreach (Localize localize in ActiveLocalizeComponents.ToArray())
            {
                localize.OnLocalize(true);
            }
            OnLocalizeEvent?.Invoke();
        }

        private static string GetCategory(string term)
        {
            int slash = term.LastIndexOf('/');
            return slash < 0 ? string.Empty : term.Substring(0, slash);
        }

        private static void EnsureLoaded()
        {
            if (terms != null)
            {
                return;
            }
            languages = new List<string>();
            terms = new Dictionary<string, string[]>();
            termOrder = new List<string>();
            string path = Path.Combine(AppContext.BaseDirectory, DataFileName);
            if (!File.Exists(path))
            {
                Debug.LogError("Localization: " + path + " not found; every term stays untranslated");
                return;
            }
            List<List<string>> rows = Csv.Parse(File.ReadAllText(path));
            if (rows.Count == 0)
            {
                return;
            }
            // Header: Term, then one column per language.
            for (int i = 1; i < rows[0].Count; i++)
            {
                languages.Add(rows[0][i].Trim());
            }
            for (int r = 1; r < rows.Count; r++)
            {
                List<string> row = rows[r];
                if (row.Count == 0 || string.IsNullOrWhiteSpace(row[0]))
                {
                    continue;
                }
                string term = row[0].Trim();
                var texts = new string[languages.Count];
                for (int i = 0; i < texts.Length; i++)
                {
                    texts[i] = i + 1 < row.Count ? row[i + 1] : string.Empty;
                }
                if (!terms.ContainsKey(term))
                {
                    termOrder.Add(term);
                }
                terms[term] = texts;
            }
            currentLanguage = languages.Count > 0 ? languages[0] : null;
        }
    }
}
