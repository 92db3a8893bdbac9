/*
 * Picks the SmartLocalization language in Awake, so scripts that read strings in Start already see
 * it. With useDefaultLanguage set, it switches to the LanguageManager's default language.
 * Otherwise it maps the device's system language to a culture code.
 */
using UnityEngine;
using SmartLocalization;

public class LanguageChooser : MonoBehaviour {

    public bool useDefaultLanguage = false;

    void Awake()
    {
        if(useDefaultLanguage) { 
            string defaultLanguage = LanguageManager.Instance.defaultLanguage;
            // An empty or missing default leaves the current language unchanged.
            if (!string.IsNullOrEmpty(defaultLanguage))
            {
                LanguageManager.Instance.ChangeLanguage(defaultLanguage);
            }
        } else { 
            changeLanguageManual();
        }
    }
	
    void changeLanguageManual() {

        // The choice follows the device setting on each launch and is not read from a saved
        // preference.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Spanish:
                LanguageManager.Instance.ChangeLanguage("es");
                break;
            case SystemLanguage.Japanese:
                LanguageManager.Instance.ChangeLanguage("ja-JP");
                break;
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
                LanguageManager.Instance.ChangeLanguage("zh-CN");
                break;
            // Traditional Chinese gets plain English here, not zh-CN.
            case SystemLanguage.ChineseTraditional:
                LanguageManager.Instance.ChangeLanguage("en");
                break;
            case SystemLanguage.Russian:
                LanguageManager.Instance.ChangeLanguage("ru-RU");
                break;
            case SystemLanguage.Portuguese:
                LanguageManager.Instance.ChangeLanguage("pt");
                break;
            case SystemLanguage.Arabic:
                LanguageManager.Instance.ChangeLanguage("ar");
                break;
            case SystemLanguage.German:
                LanguageManager.Instance.ChangeLanguage("de");
                break;
            case SystemLanguage.French:
                LanguageManager.Instance.ChangeLanguage("fr");
                break;
            case SystemLanguage.Indonesian:
                LanguageManager.Instance.ChangeLanguage("id");
                break;
            case SystemLanguage.Italian:
                LanguageManager.Instance.ChangeLanguage("it");
                break;
            case SystemLanguage.Thai:
                LanguageManager.Instance.ChangeLanguage("th");
                break;
            case SystemLanguage.Turkish:
                LanguageManager.Instance.ChangeLanguage("tr");
                break;
            case SystemLanguage.Korean:
                LanguageManager.Instance.ChangeLanguage("ko-KR");
                break;
            // Every language not listed, English included, falls back to en-AU. Only
            // ChineseTraditional selects plain en.
            default:
                LanguageManager.Instance.ChangeLanguage("en-AU");
                break;
        }
    }
}
