using System;
using System.Globalization;
using UnityEngine;

public static class StaticCommon
{
    // The mission server and its backup: a setting that points at this machine.
    public static string url = "http://127.0.0.1:5080/";
    public static string urlSecondary = "http://127.0.0.1:5081/";

    public enum AddRemove
    {
        add,
        remove
    }

    /// <summary>
    /// The name of the game's language for a device language; English for any language it has no
    /// strings for.
    /// </summary>
    public static string LanguageToString(SystemLanguage language)
    {
        switch (language)
        {
            case SystemLanguage.Spanish:
                return "Spanish";
            case SystemLanguage.Portuguese:
                return "Portuguese";
            case SystemLanguage.Chinese:
                return "Chinese";
            default:
                return "English";
        }
    }

    public static string GetTimeFormatted(DateTime date)
    {
        return date.ToString("HH:mm", CultureInfo.InvariantCulture);
    }
}
