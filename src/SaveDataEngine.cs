using UnityEngine;

/// <summary>
/// The agent's profile and settings, saved in PlayerPrefs.
/// </summary>
public static class SaveDataEngine
{
    private const string AppVersion = "1.9";

    public static string GetAgentName() { return PlayerPrefs.GetString("agent_name"); }
    public static void SetAgentName(string name) { PlayerPrefs.SetString("agent_name", name); }

    /// <summary>
    /// Ranks go from 1 to 6; a new agent has rank 1.
    /// </summary>
    public static int GetAgentRank() { return PlayerPrefs.HasKey("agent_rank") ? PlayerPrefs.GetInt("agent_rank") : 1; }
    public static void SetAgentRank(int rank) { PlayerPrefs.SetInt("agent_rank", rank); }
    public static string GetAgentRankString() { return Language.GetString("rank_" + GetAgentRank()); }

    public static int GetTotalCases() { return PlayerPrefs.GetInt("total_cases"); }
    public static void SetTotalCases(int cases) { PlayerPrefs.SetInt("total_cases", cases); }
    public static int GetSolvedCases() { return PlayerPrefs.GetInt("solved_cases"); }
    public static void SetSolvedCases(int cases) { PlayerPrefs.SetInt("solved_cases", cases); }
    public static int GetTotalTime() { return PlayerPrefs.GetInt("total_time"); }
    public static void SetTotalTime(int hours) { PlayerPrefs.SetInt("total_time", hours); }

    /// <summary>
    /// add counts one more solved case in a row; remove breaks the streak.
    /// </summary>
    public static void SetConsecutiveSolvedCases(StaticCommon.AddRemove action)
    {
        if (action == StaticCommon.AddRemove.add)
            PlayerPrefs.SetInt("consecutive_solved_cases", PlayerPrefs.GetInt("consecutive_solved_cases") + 1);
        else
            PlayerPrefs.SetInt("consecutive_solved_cases", 0);
    }

    public static int GetGoldMedals() { return PlayerPrefs.GetInt("gold_medals"); }
    public static int GetSilverMedals() { return PlayerPrefs.GetInt("silver_medals"); }
    public static int GetBronzeMedals() { return PlayerPrefs.GetInt("bronze_medals"); }
    public static int GetCherryGums() { return PlayerPrefs.GetInt("cherry_gums"); }

    public static string GetLanguage() { return PlayerPrefs.GetString("language"); }
    public static void SetLanguage(string language) { PlayerPrefs.SetString("language", language); }

    public static void ResetAgentProfile()
    {
        foreach (string key in new[] { "agent_name", "agent_rank", "total_cases", "solved_cases", "total_time", "consecutive_solved_cases",
            "gold_medals", "silver_medals", "bronze_medals", "cherry_gums", "games_won", "rounds" })
            PlayerPrefs.DeleteKey(key);
    }

    public static void SetAppVersion() { PlayerPrefs.SetString("app_version", AppVersion); }

    /// <summary>
    /// Before any app version was recorded, ranks were saved counting from 0; they move once to the
    /// ids that SetAgentRank uses.
    /// </summary>
    public static void RefactorLegacyAgentRank()
    {
        if (!PlayerPrefs.HasKey("app_version") && PlayerPrefs.HasKey("agent_rank"))
            SetAgentRank(PlayerPrefs.GetInt("agent_rank") + 1);
    }
}
