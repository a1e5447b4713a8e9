using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The achievements panel (AchievementsPrefab): every hero class unlocked, with its record level
/// and ranks. A class whose record reaches level 100 is an achievement: it raises the global
/// multiplier of the class's first bonus stat for every hero, and is reported to Play Games.
/// </summary>
public class AchievementsScript : MonoBehaviour
{
    public static bool Clicked;

    const float BonusPerAchievement = 0.05f;
    const int AchievementLevel = 100;

    public static float StrengthMultiplier = 1f;
    public static float AgilityMultiplier = 1f;
    public static float CharmMultiplier = 1f;
    public static float IntelligenceMultiplier = 1f;
    public static float LuckMultiplier = 1f;
    public static float SpiritMultiplier = 1f;
    public static float VitalityMultiplier = 1f;

    /// <summary>
    /// Recomputes the multipliers from the unlocked classes' record levels.
    /// </summary>
    public static void SetMultipliers()
    {
        StrengthMultiplier = AgilityMultiplier = CharmMultiplier = IntelligenceMultiplier = 1f;
        LuckMultiplier = SpiritMultiplier = VitalityMultiplier = 1f;
        for (int i = 0; i < PrimaryData.unlockedHeroClasses.Count; i++)
        {
            if (PrimaryData.unlockedHeroLevels[i] < AchievementLevel)
                continue;
            switch (HeroData.BonusStat1(PrimaryData.unlockedHeroClasses[i]))
            {
                case "Strength": StrengthMultiplier += BonusPerAchievement; break;
                case "Agility": AgilityMultiplier += BonusPerAchievement; break;
                case "Charm": CharmMultiplier += BonusPerAchievement; break;
                case "Intelligence": IntelligenceMultiplier += BonusPerAchievement; break;
                case "Luck": LuckMultiplier += BonusPerAchievement; break;
                case "Spirit": SpiritMultiplier += BonusPerAchievement; break;
                case "Vitality": VitalityMultiplier += BonusPerAchievement; break;
            }
        }
    }

    /// <summary>
    /// Reports the class's achievement to Play Games once its record has reached level 100.
    /// </summary>
    public static void googleAchievementCheck(int classNum)
    {
        int index = PrimaryData.unlockedHeroClasses.IndexOf(classNum);
        if (index >= 0 && PrimaryData.unlockedHeroLevels[index] >= AchievementLevel && GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("hero_class_" + classNum, 100.0, null);
        }
    }

    /// <summary>
    /// Reports the achievements that are not a class's (the accolades earned) to Play Games.
    /// </summary>
    public static void OtherAchievementCheck()
    {
        if (!GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated)
            return;
        foreach (int id in AccoladesScript.Earned)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("accolade_" + id, 100.0, null);
        }
    }

    /// <summary>
    /// Lists each unlocked class with its record level and ranks (10, 25, 50), and the multipliers.
    /// </summary>
    void Start()
    {
        for (int i = 0; i < PrimaryData.unlockedHeroClasses.Count; i++)
        {
            int level = PrimaryData.unlockedHeroLevels[i];
            int rank = level >= 50 ? 3 : level >= 25 ? 2 : level >= 10 ? 1 : 0;
            transform.Find("Frame/Class" + i).GetComponent<Text>().text = HeroData.ClassName(PrimaryData.unlockedHeroClasses[i]) + "  Lv. " + level + (rank > 0 ? "  Rank " + HeroData.intToRoman(rank) : "") + (level >= AchievementLevel ? "  Achievement: +" + BonusPerAchievement * 100 + "% " + HeroData.BonusStat1(PrimaryData.unlockedHeroClasses[i]) : "");
        }
        transform.Find("Frame/Multipliers").GetComponent<Text>().text = "Strength x" + StrengthMultiplier + "  Agility x" + AgilityMultiplier + "  Charm x" + CharmMultiplier + "  Intelligence x" + IntelligenceMultiplier + "  Luck x" + LuckMultiplier + "  Spirit x" + SpiritMultiplier + "  Vitality x" + VitalityMultiplier;
    }

    public void ClickClose()
    {
        SoundEffectScript.PlayClose();
        Clicked = false;
        Destroy(gameObject);
    }
}
