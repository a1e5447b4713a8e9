using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The accolades panel (NewAchievementsPrefab, opened by the town's Stats button). An accolade id
/// is its category (a multiple of ten, as the callers pass it) plus its tier: each category counts
/// one lifetime total, and a tier is earned once that total reaches its amount.
/// </summary>
public class AccoladesScript : MonoBehaviour
{
    public static bool Clicked;
    public static bool Open;
    /// <summary>
    /// An accolade was earned and the panel has not been opened since; the town shows the Stats
    /// notice while it is set.
    /// </summary>
    public static bool AchievementPending;
    /// <summary>
    /// Ids of the accolades earned so far, kept with the save.
    /// </summary>
    public static List<int> Earned = new List<int>();

    // Indexed by category / 10.
    static readonly string[] Names = { "Gold Earned", "Hero Classes Unlocked", "Enemies Defeated", "Hours Played", "Highest Hero Level", "Dimensional Wizard Taps", "Time Warps" };
    static readonly double[][] Tiers =
    {
        new double[] { 1e3, 1e6, 1e9, 1e12, 1e15 },
        new double[] { 5, 10, 20, 40, 60 },
        new double[] { 100, 1000, 10000, 100000, 1000000 },
        new double[] { 1, 10, 100, 500, 1000 },
        new double[] { 10, 25, 50, 100, 200 },
        new double[] { 10, 100, 1000, 5000, 10000 },
        new double[] { 1, 10, 50, 100, 500 },
    };

    /// <summary>
    /// The lifetime total a category counts. Hours played and time warps change outside any
    /// check, so the town checks them (30, 60) on every entry.
    /// </summary>
    static double Progress(int category)
    {
        switch (category)
        {
            case 0:
                return Stats.totalGPEarned;
            case 10:
                return PrimaryData.unlockedHeroClasses.Count;
            case 20:
                return Stats.TotalKills;
            case 30:
                return Stats.TotalSecondsPlayed / 3600.0;
            case 40:
                int highest = 0;
                foreach (int level in PrimaryData.unlockedHeroLevels)
                    highest = Mathf.Max(highest, level);
                return highest;
            case 50:
                return Stats.WizardTaps;
            default:
                return PrimaryData.timesRebirthed;
        }
    }

    /// <summary>
    /// Earns every tier of the category whose amount the total has reached.
    /// </summary>
    public static void AchievementCheck(int category)
    {
        double progress = Progress(category);
        for (int tier = 0; tier < Tiers[category / 10].Length; tier++)
        {
            if (progress >= Tiers[category / 10][tier] && !Earned.Contains(category + tier))
            {
                Earned.Add(category + tier);
                AchievementPending = true;
                TownScript.GlobalSetAchievementNotice(true);
            }
        }
    }

    /// <summary>
    /// Lists each category's total and the tier amounts earned in it.
    /// </summary>
    void Start()
    {
        Open = true;
        AchievementPending = false;
        for (int c = 0; c < Names.Length; c++)
        {
            string earned = string.Empty;
            for (int tier = 0; tier < Tiers[c].Length; tier++)
            {
                if (Earned.Contains(c * 10 + tier))
                    earned += (earned == string.Empty ? "" : ", ") + new IdleNumber(Tiers[c][tier]).StringVersionC();
            }
            transform.Find("Frame/Accolade" + c).GetComponent<Text>().text = Names[c] + ": " + new IdleNumber(Progress(c * 10)).StringVersionC() + (earned == string.Empty ? "" : "  (earned: " + earned + ")");
        }
    }

    public void ClickClose()
    {
        SoundEffectScript.PlayClose();
        Clicked = false;
        Open = false;
        Destroy(gameObject);
    }
}
