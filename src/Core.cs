using System;

/// <summary>
/// The case in play: the mission from the server, its dates and the values the case counts.
/// </summary>
public static class Core
{
    [Serializable]
    public class mision
    {
        public string initial_speech;
    }

    public static mision mision_retrieved;
    public static DateTime start_date;
    public static DateTime final_date;

    // The hours a case lasts.
    public static int time_left = 128;
    public static int timeSpent = 0;
    public static int warrantOptionsUsed = 0;
    public static int minTravelTime = 2;

    /// <summary>
    /// A random day of the coming week, at 9:00.
    /// </summary>
    public static DateTime RandomDay()
    {
        return DateTime.Today.AddDays(UnityEngine.Random.Range(0, 7)).AddHours(9);
    }

    /// <summary>
    /// Back to the start values of a case; timeSpent and the mission stay, since EndGame.GoFax adds
    /// the time to the total afterwards and a retried case plays the same mission again.
    /// </summary>
    public static void RestartGameValues()
    {
        time_left = 128;
        warrantOptionsUsed = 0;
        minTravelTime = 2;
    }
}
