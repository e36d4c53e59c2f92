/*
 * Wraps the SmartLocalization LanguageManager singleton. A single lazily created instance picks
 * the device culture if it is supported when it is built. It looks up text by key and exposes the
 * chosen language as a .NET CultureInfo. SetCulture repeats the constructor's culture selection.
 */
using UnityEngine;
using SmartLocalization;

public class LocalizationManager
{
    private SmartCultureInfo m_culture;
    /// <summary>
    /// Falls back to the invariant culture when the language code is not a culture name .NET
    /// recognises, so callers formatting numbers still get a usable culture.
    /// </summary>
    public System.Globalization.CultureInfo culture { get { try { return System.Globalization.CultureInfo.GetCultureInfo(m_culture.languageCode); } catch (System.Globalization.CultureNotFoundException) { return System.Globalization.CultureInfo.InvariantCulture; } } }

    private static LocalizationManager mInstance = null;

    public static LocalizationManager GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new LocalizationManager();
        }
        return mInstance;
    }

    public LocalizationManager()
    {
        SmartLocalization.LanguageManager languageManager = SmartLocalization.LanguageManager.Instance;
        m_culture = languageManager.GetDeviceCultureIfSupported();
        languageManager.ChangeLanguage(m_culture);
    }

    /// <summary>
    /// A missing translation comes back as the key itself rather than null or an exception.
    /// </summary>
    public string GetText(string key)
    {
        SmartLocalization.LanguageManager languageManager = SmartLocalization.LanguageManager.Instance;

        if (languageManager.HasKey(key))
        {

            return languageManager.GetTextValue(key);
        }
        else
            return key;
    }

    public void SetCulture()
    {
        SmartLocalization.LanguageManager languageManager = SmartLocalization.LanguageManager.Instance;
        m_culture = languageManager.GetDeviceCultureIfSupported();
        languageManager.ChangeLanguage(m_culture);
    }

}
