using UnityEngine;
using LanguageSelectBase = SettingSystem.LanguageSelectBase;

/// <summary>
/// Small helpers shared by the screens.
/// </summary>
public static class Util
{
    /// <summary>
    /// The device language as one of the game's languages; any language other than Japanese and
    /// Spanish is shown in English.
    /// </summary>
    public static LanguageSelectBase.Lang L10nLangCode()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Japanese:
                return LanguageSelectBase.Lang.Ja;
            case SystemLanguage.Spanish:
                return LanguageSelectBase.Lang.Es;
            default:
                return LanguageSelectBase.Lang.En;
        }
    }
}
