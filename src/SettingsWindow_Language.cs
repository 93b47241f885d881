/*
 * Settings row that cycles the game language through GameLanguageSettings and labels it with the
 * localized name of the active language.
 */
using I2.Loc;
using TMPro;
using UnityEngine;

public class SettingsWindow_Language : MonoBehaviour
{
    [SerializeField]
    private GameLanguageSettings gameLanguageSettings;
    [SerializeField]
    private TextMeshProUGUI languageText;
    [SerializeField]
    private LocalizedString englishString;
    [SerializeField]
    private LocalizedString persianString;
    [SerializeField]
    private LocalizedString arabicString;

    private void OnEnable()
    {
        UpdateUI();
    }
    public void ChangeLanguage()
    {
        gameLanguageSettings.ChangeLanguage();
        // Refreshes after the change so the label names the newly active language.
        UpdateUI();
    }

    public void UpdateUI()
    {
        // Compares I2's current language name with the same strings GameLanguageSettings sets; any
        // other name leaves the label unchanged.
        switch (LocalizationManager.CurrentLanguage)
        {
            case "Persian":
                SetLanguageText(persianString.ToString());
                break;
            case "English":
                SetLanguageText(englishString.ToString());
                break;
            case "Arabic":
                SetLanguageText(arabicString.ToString());
                break;
        }
    }
    private void SetLanguageText(string str)
    {
        languageText.text = str;
    }
}
