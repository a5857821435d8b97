/*
 * Loads one language's column of the strings resource into a key-to-text map and answers lookups
 * from it. Any key without a translation comes back as the key itself, so every lookup gives the
 * raw key until SetLanguage has run. The current language also maps to a culture code, which picks
 * the localized day names.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The game's strings in the current language, from the tab-separated Resources/strings: a key
/// column, then a column for each language.
/// </summary>
public static class Language
{
    public static string currentLanguage;
    private static Dictionary<string, string> strings = new Dictionary<string, string>();

    public static void SetLanguage(string language)
    {
        string[] lines = Resources.Load<TextAsset>("strings").text.Replace("\r", "").Split('\n');
        // The header row names the languages, so the column index comes from it; a name that is
        // not there gives -1.
        int column = Array.IndexOf(lines[0].Split('\t'), language);
        strings = new Dictionary<string, string>();
        foreach (string line in lines)
        {
            string[] cells = line.Split('\t');
            // column > 0 rejects both a missing language and the key column, which leaves the map
            // empty so that GetString echoes keys. Rows too short to reach the column, such as a
            // trailing blank line, are skipped.
            if (column > 0 && cells.Length > column)
                strings[cells[0]] = cells[column].Replace("\\n", "\n");
        }
        currentLanguage = language;
    }

    public static string GetString(string key)
    {
        return strings.TryGetValue(key, out string text) ? text : key;
    }

    public static string GetLanguageCode()
    {
        switch (currentLanguage)
        {
            case "Spanish":
                return "es";
            case "Portuguese":
                return "pt";
            case "Chinese":
                return "zh";
            default:
                return "en";
        }
    }

    public static string GetDayName(DateTime date)
    {
        return new CultureInfo(GetLanguageCode()).DateTimeFormat.GetDayName(date.DayOfWeek);
    }
}
