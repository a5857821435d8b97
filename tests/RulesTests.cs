/*
 * Calls SaveDataEngine, StaticCommon and Language directly, without loading a scene. It checks the
 * win streak, the one-time move of a legacy rank to one-based ids, and the fallback to English
 * strings.
 */
using System;
using UnityEngine;
using Xunit;

public class RulesTests : GameTest
{
    [Fact]
    public void StreakCountsSolvedCasesInARowAndBreaksOnALoss()
    {
        SaveDataEngine.SetConsecutiveSolvedCases(StaticCommon.AddRemove.add);
        SaveDataEngine.SetConsecutiveSolvedCases(StaticCommon.AddRemove.add);
        Assert.Equal(2, PlayerPrefs.GetInt("consecutive_solved_cases"));
        // A single remove resets the streak to 0 instead of subtracting one.
        SaveDataEngine.SetConsecutiveSolvedCases(StaticCommon.AddRemove.remove);
        Assert.Equal(0, PlayerPrefs.GetInt("consecutive_solved_cases"));
    }

    [Fact]
    public void LegacyRankMovesOnceToOneBasedIds()
    {
        Assert.Equal("Rookie", SaveDataEngine.GetAgentRankString());
        // A saved rank of 0 becomes Rookie. After SetAppVersion saves the version, a second call
        // leaves the rank alone.
        PlayerPrefs.SetInt("agent_rank", 0);
        SaveDataEngine.RefactorLegacyAgentRank();
        SaveDataEngine.SetAppVersion();
        SaveDataEngine.RefactorLegacyAgentRank();
        Assert.Equal("Rookie", SaveDataEngine.GetAgentRankString());
        Assert.Equal("1.9", PlayerPrefs.GetString("app_version"));
    }

    [Fact]
    public void LanguagesWithoutStringsFallBackToEnglish()
    {
        // A system language without strings maps to English.
        Assert.Equal("English", StaticCommon.LanguageToString(SystemLanguage.Unknown));
        Language.SetLanguage(StaticCommon.LanguageToString(SystemLanguage.Portuguese));
        Assert.Equal("pt", Language.GetLanguageCode());
        Assert.Equal("domingo", Language.GetDayName(new DateTime(2026, 12, 13)));
        Assert.Equal("Você é promovido a detetive.", Language.GetString("promotion_1").Trim());
    }
}
