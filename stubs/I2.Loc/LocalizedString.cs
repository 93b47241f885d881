// Replaces I2 Localization's LocalizedString: a term that reads as its text in the current language.
using System;

namespace I2.Loc
{
    [Serializable]
    public struct LocalizedString
    {
        public string mTerm;

        public LocalizedString(string term)
        {
            mTerm = term;
        }

        public static implicit operator string(LocalizedString localizedString)
        {
            return localizedString.ToString();
        }

        /// <summary>
        /// The translation; a term that the data file lacks reads as the term itself, and no term as "".
        /// </summary>
        public override string ToString()
        {
            return LocalizationManager.GetTranslation(mTerm) ?? mTerm ?? string.Empty;
        }
    }
}
