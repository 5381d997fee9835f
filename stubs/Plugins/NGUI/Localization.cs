// Stands in for NGUI's Localization: the language list and the current language. No language files are loaded, so the
// list is empty (null) and Get returns the key.
using UnityEngine;

public static class Localization
{
    static string[] mLanguages;
    static string mLanguage = "English";

    public static string[] knownLanguages { get { return mLanguages; } }

    public static string language
    {
        get { return mLanguage; }
        set { if (!string.IsNullOrEmpty(value)) mLanguage = value; }
    }

    public static string Get(string key) { return key; }
}
