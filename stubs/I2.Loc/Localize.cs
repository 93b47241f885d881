// Replaces I2 Localization's Localize component: translates its term into the TextMeshPro or UI Text on its object.
using TMPro;
using UnityEngine;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        public string mTerm = string.Empty;

        /// <summary>
        /// In the real library the secondary term names a font; it is kept, and no font is changed here.
        /// </summary>
        public string mTermSecondary = string.Empty;

        public string Term
        {
            get
            {
                return mTerm;
            }
            set
            {
                SetTerm(value);
            }
        }

        public void SetTerm(string primary)
        {
            if (!string.IsNullOrEmpty(primary))
            {
                mTerm = primary;
            }
            OnLocalize(true);
        }

        public void SetTerm(string primary, string secondary)
        {
            if (!string.IsNullOrEmpty(primary))
            {
                mTerm = primary;
            }
            if (secondary != null)
            {
                mTermSecondary = secondary;
            }
            OnLocalize(true);
        }

        /// <summary>
        /// Writes the term's translation, with its {[NAME]} parameters filled, into the text on this object. Without a
        /// term the text itself serves as the term; when there is no translation, the text is left as it is. Unless
        /// forced, an inactive or disabled component does nothing (it translates when it is enabled).
        /// </summary>
        public void OnLocalize(bool force = false)
        {
            if (!force && (!enabled || !gameObject.activeInHierarchy))
            {
                return;
            }
            TMP_Text tmpText = GetComponent<TMP_Text>();
            UnityEngine.UI.Text uiText = tmpText == null ? GetComponent<UnityEngine.UI.Text>() : null;
            if (tmpText == null && uiText == null)
            {
                return;
            }
            string term = string.IsNullOrEmpty(mTerm) ? (tmpText != null ? tmpText.text : uiText.text) : mTerm;
            string translation = LocalizationManager.GetTranslation(term);
            if (translation == null)
            {
                return;
            }
            translation = LocalizationManager.ApplyLocalizationParams(translation, gameObject);
            if (tmpText != null)
            {
                tmpText.text = translation;
            }
            else
            {
                uiText.text = translation;
            }
        }

        private void OnEnable()
        {
            if (!LocalizationManager.ActiveLocalizeComponents.Contains(this))
            {
                LocalizationManager.ActiveLocalizeComponents.Add(this);
            }
            OnLocalize();
        }

        private void OnDisable()
        {
            LocalizationManager.ActiveLocalizeComponents.Remove(this);
        }
    }
}
