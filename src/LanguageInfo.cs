/*
 * Reports whether the active I2 localization language exactly matches one of two configurable
 * language names.
 */
using UnityEngine;
using I2.Loc;

public class LanguageInfo: MonoBehaviour
{
    public static string nativeLanguageName = "Persian";
    public static string arabicLanguageName = "Arabic";


    public static bool isNativeLanguage => LocalizationManager.CurrentLanguage == nativeLanguageName;

    public static bool isArabicLanguage => LocalizationManager.CurrentLanguage == arabicLanguageName;

}
