/*
 * Saves the chosen language as an int in FileBasedPrefs, falling back to the serialized default.
 * It applies the language by setting I2's LocalizationManager.CurrentLanguage to a language name.
 * LoadLanguage applies the saved choice and sends a language analytics event once, guarded by a
 * PlayerPrefsX flag. ChangeLanguage cycles Persian → English → Arabic → Persian and reports every
 * change.
 */
using I2.Loc;
using UnityEngine;


[CreateAssetMenu(menuName = "MainMenu/GameLanguageSettings")]
public class GameLanguageSettings : ScriptableObject
{
    /// <summary>
    /// Saved by its int value, so reordering these members would change what existing saved values
    /// mean.
    /// </summary>
    public enum Language { Persian, English, Arabic };
    [SerializeField]
    private Language defaultLanguage;

    /// <summary>
    /// Returns defaultLanguage until a language has been saved; only ChangeLanguage's Set methods
    /// write it.
    /// </summary>
    private Language CurrentLanguage
    {
        get
        {
            return (Language)FileBasedPrefs.GetInt("CurrentLanguage", (int)defaultLanguage);
        }
        set
        {
            FileBasedPrefs.SetInt("CurrentLanguage", (int)value);
        }
    }
    public void LoadLanguage()
    {
        switch (CurrentLanguage)
        {
            case Language.Persian:
                SetLanguage(persianString);
                break;
            case Language.English:
                SetLanguage(englishString);
                break;
            case Language.Arabic:
                SetLanguage(arabicString);
                break;
        }
        // Runs after the language is applied, so the event reports the language that is now
        // active.
        SendFirstAnalytics();
    }

    public void ChangeLanguage()
    {
        switch (CurrentLanguage)
        {
            case Language.Persian:
                SetEnglish();
                break;
            case Language.English:
                SetArabic();
                break;
            case Language.Arabic:
                SetPersian();
                break;
        }
        SendAnalytics();
    }

    private void SetPersian()
    {
        CurrentLanguage = Language.Persian;
        SetLanguage(persianString);
    }

    private void SetEnglish()
    {
        CurrentLanguage = Language.English;
        SetLanguage(englishString);
    }

    private void SetArabic()
    {
        CurrentLanguage = Language.Arabic;
        SetLanguage(arabicString);
    }

    private void SetLanguage(string languageString)
    {
        LocalizationManager.CurrentLanguage = languageString;
    }

    private void SendFirstAnalytics()
    {
        // The flag is set after the first send, so later loads skip the event.
        if (PlayerPrefsX.GetBool("GameLanguageSettingsFirstEvent", false) == false)
        {
            SendAnalytics();
            PlayerPrefsX.SetBool("GameLanguageSettingsFirstEvent", true);
        }
    }
    private void SendAnalytics()
    {
        // Reports the I2 language name string, not the enum value.
        HappySegment.Segment_language(LocalizationManager.CurrentLanguage);
    }

    /// <summary>
    /// Names handed to I2. SettingsWindow_Language switches on the same literal strings, so the two
    /// must stay in step.
    /// </summary>
    private string persianString = "Persian";
    private string englishString = "English";
    private string arabicString = "Arabic";
}
