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
        SaveDataEngine.SetConsecutiveSolvedCases(StaticCommon.AddRemove.remove);
        Assert.Equal(0, PlayerPrefs.GetInt("consecutive_solved_cases"));
    }

    [Fact]
    public void LegacyRankMovesOnceToOneBasedIds()
    {
        Assert.Equal("Rookie", SaveDataEngine.GetAgentRankString());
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
        Assert.Equal("Spanish", StaticCommon.LanguageToString(SystemLanguage.Spanish));
        Assert.Equal("Portuguese", StaticCommon.LanguageToString(SystemLanguage.Portuguese));
        Assert.Equal("Chinese", StaticCommon.LanguageToString(SystemLanguage.Chinese));
        Assert.Equal("English", StaticCommon.LanguageToString(SystemLanguage.French));
        Language.SetLanguage("Portuguese");
        Assert.Equal("pt", Language.GetLanguageCode());
        Assert.Equal("domingo", Language.GetDayName(new DateTime(2026, 12, 13)));
        Assert.Equal("Você é promovido a detetive.", Language.GetString("promotion_1").Trim());
    }

    [Fact]
    public void ResetAgentProfileClearsTheAgentButNotTheSettings()
    {
        SaveDataEngine.SetAgentName("Ann");
        SaveDataEngine.SetAgentRank(4);
        SaveDataEngine.SetLanguage("Spanish");
        PlayerPrefs.SetInt("games_won", 6);
        SaveDataEngine.ResetAgentProfile();
        Assert.Equal(string.Empty, SaveDataEngine.GetAgentName());
        Assert.Equal("Rookie", SaveDataEngine.GetAgentRankString());
        Assert.False(PlayerPrefs.HasKey("games_won"));
        Assert.Equal("Spanish", SaveDataEngine.GetLanguage());
        Assert.Equal(1, PlayerPrefs.GetInt("sounds"));
    }

    [Fact]
    public void RestartGameValuesKeepsTheTimeSpent()
    {
        Core.time_left = 3;
        Core.warrantOptionsUsed = 2;
        Core.minTravelTime = 7;
        Core.timeSpent = 40;
        Core.RestartGameValues();
        Assert.Equal((128, 0, 2, 40), (Core.time_left, Core.warrantOptionsUsed, Core.minTravelTime, Core.timeSpent));
        Assert.Equal("09:05", StaticCommon.GetTimeFormatted(new DateTime(2026, 1, 1, 9, 5, 0)));
    }
}
