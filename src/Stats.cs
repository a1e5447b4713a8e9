using System.Collections.Generic;

/// <summary>
/// Lifetime counters, kept by SaveData and shown by the accolades.
/// </summary>
public class Stats
{
    public static double totalGPEarned;
    public static double totalTimeManaSpent;
    public static double TotalKills;
    public static double TotalSecondsPlayed;
    public static double WizardTaps;
    public static bool RatingClicked;
    public static double HighestDamage;
    public static string HighestDamageBy = string.Empty;
    /// <summary>Timeline id -> times it was beaten.</summary>
    public static Dictionary<int, int> TimelinesBeaten = new Dictionary<int, int>();

    public static void BeatTimeline(int timeline)
    {
        TimelinesBeaten[timeline] = TimesTimelineBeaten(timeline) + 1;
    }

    public static int TimesTimelineBeaten(int timeline)
    {
        int count;
        TimelinesBeaten.TryGetValue(timeline, out count);
        return count;
    }

    /// <summary>
    /// Keeps the highest single hit and who dealt it.
    /// </summary>
    public static void CheckHighDamage(double damage, string dealtBy)
    {
        if (damage > HighestDamage)
        {
            HighestDamage = damage;
            HighestDamageBy = dealtBy;
        }
    }
}
