/*
 * Works out hero progression and the combat values derived from a hero's stats, for one part of
 * the HeroData class. The two XPToLevel overloads price each level. NewLevelPossible previews how
 * far the banked XP could reach, LevelUp spends XP one level at a time, and LevelToLevel jumps
 * several levels at once; both level paths grow base stats by rate × oldLevel^1.2. Reaching
 * MAX_LEVEL can trigger Prestige, which resets level, XP and base stats and raises PrestigeTier.
 * The static Random* factories pick a class from tier-gated pools. CalculateStats caches the seven
 * stats, and the getters and combat helpers read that cache, so it must run again after anything
 * those stats depend on changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class HeroData
{

    /// <summary>
    /// HEROES ///////////////////////////////////
    /// </summary>

    public double NewLevelPossible()
    {
        // Previews how far the banked XP reaches without changing Level or currentXP; its only
        // side effect is writing xpRemaningAfterNewLevel. Dragons pay double at every level,
        // including the flat level-1 cost. Trace for a non-dragon at tier 1, level 1, with 200 XP:
        // pay 10 to reach 2 (190 left), then 83 to reach 3 (107 left); 179 is then out of reach,
        // so it returns 3 and leaves 107.
        double modifier = 1;
        if (ClassType(classNum) == (int)UNIT_TYPES.DRAGON)
        {
            modifier = 2;
        }

        // The starting factor uses Level + 1, matching the public XPToLevel that LevelUp charges,
        // so the first step costs the same here as in a real level-up.
        double value2 = Math.Pow((1 + (int)((Level + 1) / 100)), 1.5);

        double currentXP_bank = currentXP.toDouble();
        double newLevel = Level;
        double baseXPForCurrentLevel = XPToLevel(newLevel, modifier, value2);

        // A cost under 1 stops the preview at the current level. It returns before
        // xpRemaningAfterNewLevel is written, so that field keeps its earlier value.
        if (baseXPForCurrentLevel < 1)
        {
            Debug.Log("negative xp issue");
            return newLevel;
        }

        // Each pass pays the current level's cost and then prices the next level. MAX_LEVEL bounds
        // the loop however large the bank is.
        while (currentXP_bank >= baseXPForCurrentLevel && newLevel < MAX_LEVEL)
        {
            newLevel++;
            // The cost factor steps every 100 levels and grows by the 1.5 power, taken from the
            // level after, as LevelUp charges: levels 1 to 98 use 1, levels 99 to 198 use 2^1.5.
            value2 = Math.Pow((1 + (int)((newLevel + 1) / 100)), 1.5);
            currentXP_bank -= baseXPForCurrentLevel;
            // baseXPForCurrentLevel now holds the price of leaving newLevel, which the next loop
            // test compares with what is left in the bank.
            baseXPForCurrentLevel = XPToLevel(newLevel, modifier, value2);
        }

        xpRemaningAfterNewLevel = currentXP_bank;

        if (newLevel >= MAX_LEVEL)
        {
            // At the cap nothing more can be bought, so the leftover XP is reported as zero rather
            // than carried.
            xpRemaningAfterNewLevel = 0;
        }

        return newLevel;
    }
    /// <summary>
    /// Prices leaving currentLevel, where modifier is the dragon doubling and value2 is the step
    /// factor the caller has already raised to the 1.5 power. The flat 10 × modifier applies at
    /// level 1 only below PrestigeTier 2. From tier 2 on, level 1 uses the full formula, so at tier
    /// 2 it costs modifier × (50 + 10^13) × value2.
    /// </summary>
    double XPToLevel(double currentLevel, double modifier, double value2)
    {
        if (currentLevel == 1 && PrestigeTier < 2)
        {
            return 10 * modifier;
        }


        // Each prestige tier above 1 multiplies the cost by 10 to the power 13.
        // Example at tier 1, level 3, factor 1: 50 + (1 + 4 * 32) = 179.
        return (modifier * (50 + (1 + Math.Pow(currentLevel - 1, 2) * 32) * Math.Pow(10f, (PrestigeTier - 1) * 13))) * value2;

    }

    /// <summary>
    /// Same cost formula as the private overload, but it reads Level directly and takes the
    /// 100-level step from Level + 1, as NewLevelPossible does.
    /// </summary>
    public IdleNumber XPToLevel()
    {
        double modifier = 1;
        if (ClassType(classNum) == (int)UNIT_TYPES.DRAGON)
        {
            modifier = 2;
        }

        if (Level == 1 && PrestigeTier < 2)
        {
            return new IdleNumber(10 * modifier);
        }

        // Here value2 is the raw step count. The 1.5 power is applied in the return, which gives
        // the same number the private overload gets when its caller passes the raised factor.
        double value2 = 1 + (int)((this.Level + 1) / 100);

        return new IdleNumber(modifier * (50 + (1 + Math.Pow(this.Level - 1, 2) * 32) * Math.Pow(10f, (PrestigeTier - 1) * 13)) * Math.Pow(value2, 1.5));
    }

    /// <summary>
    /// Cost grows with Level to the 1.85 power and with the square of heroTier, plus a cubic
    /// heroTier term that is zero at tier 1. Example: level 1, tier 1 gives 300 + 200 = 500. Level
    /// 10, tier 2 gives about 300 + 200 × 70.8 × 4 + 500 ≈ 57,400.
    /// </summary>
    public IdleNumber HireCost()
    {


        return new IdleNumber(300 + 200 * Math.Pow(this.Level, 1.85) * Math.Pow((double)heroTier, 2f) + Math.Pow((double)(heroTier - 1), 3f) * 500f);
    }

    /// <summary>
    /// Any hero whose HighLevel() is above zero costs nothing. Otherwise a fixed price is looked up
    /// by classNum, and a class number not listed also costs zero.
    /// </summary>
    public double GemCost()
    {
        if (this.HighLevel() > 0)
        {
            return 0;
        }

        switch (this.classNum)
        {
            case 108:
                return 75.0;
            case 303:
                return 100.0;
            case 13:
                return 50.0;
            case 601:
                return 200.0;
            case 205:
                return 150.0;
            case 305:
                return 150.0;
            case 110:
                return 200.0;
            case 111:
                return 200.0;
            case 504:
                return 300.0;
            case 10:
                return 150.0;
            case 308:
                return 200.0;
            case 607:
                return 100.0;
        }
        return 0;

    }

    /// <summary>
    /// Jumps straight to lvl without spending XP, adding the same per-level growth that LevelUp
    /// would add for each level passed. Example with strRate 2 from level 1 to 3: 2 × 1^1.2 + 2 ×
    /// 2^1.2 ≈ 2 + 4.59 = 6.59 strength.
    /// </summary>
    public void LevelToLevel(double lvl)
    {


        // A hero already at the cap is left untouched, with no stat gain, no recalculation and no
        // refresh.
        if (this.Level >= MAX_LEVEL)
        {
            return;
        }

        double count_baseStr = 0;
        double count_baseAgi = 0;
        double count_baseCha = 0;
        double count_baseSpi = 0;
        double count_baseInt = 0;
        double count_baseLck = 0;
        double count_baseVit = 0;

        // i runs over the levels being left (Level up to lvl − 1), mirroring LevelUp's use of the
        // old level as the base of the growth power.
        for (double i = this.Level; i < lvl; i++)
        {

            count_baseStr += strRate * Math.Pow(i, 1.2);
            count_baseAgi += agiRate * Math.Pow(i, 1.2);
            count_baseCha += chaRate * Math.Pow(i, 1.2);
            count_baseSpi += spiRate * Math.Pow(i, 1.2);
            count_baseInt += intRate * Math.Pow(i, 1.2);
            count_baseLck += lucRate * Math.Pow(i, 1.2);
            count_baseVit += vitRate * Math.Pow(i, 1.2);

        }

        this.baseStrength.AddNumber(count_baseStr);
        this.baseAgility.AddNumber(count_baseAgi);
        this.baseCharm.AddNumber(count_baseCha);
        this.baseVitality.AddNumber(count_baseVit);
        this.baseLuck.AddNumber(count_baseLck);
        this.baseIntelligence.AddNumber(count_baseInt);
        this.baseSpirit.AddNumber(count_baseSpi);



        // Level is set only after the stats are added. If auto-prestige then fires, Prestige
        // rebuilds base stats from class defaults, so the gains just added are discarded.
        this.Level = lvl;
        if (this.Level >= MAX_LEVEL && Settings.AutoPrestige)
        {
            this.Prestige();
        }
        // CalculateStats runs here even when Prestige has already run it, and Refresh comes last,
        // after the cached stats are current.
        CalculateStats();


        this.Refresh();



    }

    /// <summary>
    /// Only 1 through 15 map to numerals. Every other value, including 0 and negatives, comes back
    /// as its decimal string.
    /// </summary>
    public static string intToRoman(int n)
    {

        switch (n)
        {
            case 1:
                return "I";
            case 2:
                return "II";
            case 3:
                return "III";
            case 4:
                return "IV";
            case 5:
                return "V";
            case 6:
                return "VI";
            case 7:
                return "VII";
            case 8:
                return "VIII";
            case 9:
                return "IX";
            case 10:
                return "X";
            case 11:
                return "XI";
            case 12:
                return "XII";
            case 13:
                return "XIII";
            case 14:
                return "XIV";
            case 15:
                return "XV";
            default:
                return n.ToString();
        }
    }

    /// <summary>
    /// Equipment bonuses add to a base of 1, Dragon Mastery then multiplies, and tablets are added
    /// afterwards. Tablets are therefore not scaled by Dragon Mastery, but they are scaled by the
    /// pet and ad factors that follow. Example: items adding 0.2 give 1.2; one living Dragon
    /// Mastery hero, for a dragon, makes 1.44; a 0.5 tablet makes 1.94. With no pet trait and an ad
    /// multiplier of 1, the result stays 1.94.
    /// </summary>
    public float XPMultiplier()
    {
        float xpMulti = 1;

        foreach (Item item in this.AllEquipment())
        {
            xpMulti += item.PrefixXPPercentBonus() + (float)item.SuffixXPPercentBonus();
        }

        if (this.isDragon())
        {
            // Every living hero in the roster with the passive compounds another 1.2, so two such
            // heroes give 1.44.
            foreach (HeroData hero in PrimaryData.HeroList())
            {
                if (hero.IsAlive() && hero.HasPassive("Dragon Mastery"))
                {
                    xpMulti *= 1.2f;
                }
            }
        }

        for (int h = 0; h < InventoryScript.inventory.Count; h++)
        {
            // Any item whose name contains "Ancient Tablet" counts for every class. A Class Tablet
            // needs an exact name match and counts only when its bonusLevel equals this hero's
            // classNum.
            if (InventoryScript.inventory[h].Name().Contains("Ancient Tablet"))
            {
                xpMulti += (float)InventoryScript.inventory[h].tabletTierValue();
            }
            else if (InventoryScript.inventory[h]._name == "Class Tablet" && InventoryScript.inventory[h].bonusLevel == this.classNum)
            {
                xpMulti     += (float)InventoryScript.inventory[h].tabletTierValue();
            }
        }


        xpMulti *= 1 + Pet.TraitBenefitFromActivePet("Eggcellence");

        xpMulti *= AdScript.XPGainMultiplier();

        return xpMulti;
    }

    /// <summary>
    /// Intelligence and Luck each add up to 0.015, scaled down by Level^4, so extra is at most
    /// 0.03. Because NextDouble is in [0, 1), the result lies between extra/2 and 1.5 × extra.
    /// Example: level 2 with Intelligence 0.16 and Luck 0.5 gives 0.01 + 0.015 = 0.025, and a
    /// result in [0.0125, 0.0375).
    /// </summary>
    public float SneakAmbushAddition()
    {
        double extra = Math.Min(0.015, this.Intelligence().toDouble() / (Math.Pow(this.Level, 4)));
        extra += Math.Min(0.015, this.Luck().toDouble() / (Math.Pow(this.Level, 4)));
        return (float)(extra / 2.0 + PrimaryData.Rand.NextDouble() * extra);
    }

    /// <summary>
    /// Charm and Spirit each add up to 0.25, scaled down by Level^3, so extra is at most 0.5 and
    /// the roll stays below 1 in that range. Example: level 10 with Charm 100 and Spirit 400 gives
    /// 0.1 + 0.25 = 0.35, so the roll falls in [0, 0.85).
    /// </summary>
    public double StatusEffectResistRoll()
    {
        double extra = Math.Min(0.25, this.Charm().toDouble() / (Math.Pow(this.Level, 3)));
        extra += Math.Min(0.25, this.Spirit().toDouble() / (Math.Pow(this.Level, 3)));
        return PrimaryData.Rand.NextDouble() * 0.5 + PrimaryData.Rand.NextDouble() * extra;
    }

    /// <summary>
    /// Returns true only when this call takes the hero to MAX_LEVEL. A normal level gained, too
    /// little XP, or a hero already at the cap all return false. force skips the XP charge
    /// entirely, because || short-circuits before SubtractNumber runs.
    /// </summary>
    public bool LevelUp(bool force, bool owned, bool skipCalculateStats)
    {
        bool retVal = false;

        if (this.Level >= MAX_LEVEL)
        {
            return false;
        }
        // XPToLevel() is read before Level++, so the cost charged is the price of leaving the
        // current level, the same price NewLevelPossible uses.
        if (force || currentXP.SubtractNumber(this.XPToLevel()))
        {
            this.Level++;


            // After the increment, Level − 1 is the level just left, so growth is rate ×
            // oldLevel^1.2, matching the loop in LevelToLevel.
            this.baseStrength.AddNumber(strRate * Math.Pow((this.Level - 1), 1.2));
            this.baseAgility.AddNumber(agiRate * Math.Pow((this.Level - 1), 1.2));
            this.baseCharm.AddNumber(chaRate * Math.Pow((this.Level - 1), 1.2));
            this.baseSpirit.AddNumber(spiRate * Math.Pow((this.Level - 1), 1.2));
            this.baseIntelligence.AddNumber(intRate * Math.Pow((this.Level - 1), 1.2));
            this.baseLuck.AddNumber(lucRate * Math.Pow((this.Level - 1), 1.2));
            this.baseVitality.AddNumber(vitRate * Math.Pow((this.Level - 1), 1.2));

            // High-level bookkeeping is done only for owned heroes, and only when stats are
            // recalculated in this call.
            if (owned && !skipCalculateStats)
            {
                HighLevelCheck(this);
            }

            if (this.Level >= MAX_LEVEL)
            {
                if (Settings.AutoPrestige)
                {
                    this.Prestige();
                }
                // retVal is set even when Prestige has just reset Level to 1, so the caller still
                // learns that the cap was reached.
                retVal = true;
            }

            // With skipCalculateStats, Strength() and the other getters keep returning the old
            // cached values until CalculateStats runs.
            if (!skipCalculateStats)
            {
                CalculateStats();
            }

        }
        return retVal;
    }
    /// <summary>
    /// Raising PrestigeTier multiplies every later XPToLevel cost by 10^13 per tier above 1. From
    /// tier 2 on it also ends the flat level-1 price, and calculateStrength scales base strength by
    /// PrestigeStatMultiplier.
    /// </summary>
    public void Prestige()
    {
        this.Level = 1d;

        this.PrestigeTier += 1;

        this.currentXP = new IdleNumber(0);

        // A throwaway HeroData of the same class supplies the starting base stats. Each one is
        // wrapped in a new IdleNumber instead of reusing that temporary object's numbers.
        HeroData heroData = new HeroData();
        heroData.SetClass(this.classNum, true);

        this.baseStrength = new IdleNumber(heroData.baseStrength.toDouble());
        this.baseVitality = new IdleNumber(heroData.baseVitality.toDouble());
        this.baseSpirit = new IdleNumber(heroData.baseSpirit.toDouble());
        this.baseLuck = new IdleNumber(heroData.baseLuck.toDouble());
        this.baseIntelligence = new IdleNumber(heroData.baseIntelligence.toDouble());
        this.baseCharm = new IdleNumber(heroData.baseCharm.toDouble());
        this.baseAgility = new IdleNumber(heroData.baseAgility.toDouble());

        // Recalculation is needed because the cached stats still reflect the old level and base
        // values.
        CalculateStats();
    }
    /// <summary>
    /// Builds the pool from the tier list, optionally adds unlocked beast classes not already in
    /// it, and picks one uniformly with Rand.Next(list.Count). Unlocked classes are not added under
    /// the chicken or butterfly timelines, which keeps the pool at the single class those timelines
    /// force.
    /// </summary>
    public static HeroData RandomBeast(int tier, bool includeUnlocked)
    {
        List<int> list = HeroData.beastsAtOrBelowTier(tier);
        if (includeUnlocked && !AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_CHICKEN) && !AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_BUTTERFLY))
        {
            foreach (int num in PrimaryData.unlockedHeroClasses)
            {
                if (ClassType(num) == (int)UNIT_TYPES.BEAST && !list.Contains(num))
                {
                    list.Add(num);
                }
            }
        }
        HeroData heroData = new HeroData();
        heroData.SetClass(list[PrimaryData.Rand.Next(list.Count)], false);
        // Under the full-moon timeline the new unit has no weapon. CalculateStats runs after the
        // weapon is cleared.
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_FULL_MOON))
        {
            heroData.weapon = null;
        }
        heroData.CalculateStats();
        return heroData;
    }
    /// <summary>
    /// Same steps as RandomBeast, with the undead pool and the UNDEAD unit type, including the
    /// full-moon weapon removal.
    /// </summary>
    public static HeroData RandomUndead(int tier, bool includeUnlocked)
    {
        List<int> list = HeroData.undeadAtOrBelowTier(tier);
        if (includeUnlocked && !AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_CHICKEN) && !AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_BUTTERFLY))
        {
            foreach (int num in PrimaryData.unlockedHeroClasses)
            {
                if (ClassType(num) == (int)UNIT_TYPES.UNDEAD && !list.Contains(num))
                {
                    list.Add(num);
                }
            }
        }
        HeroData heroData = new HeroData();
        heroData.SetClass(list[PrimaryData.Rand.Next(list.Count)], false);
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_FULL_MOON))
        {
            heroData.weapon = null;
        }
        heroData.CalculateStats();
        return heroData;
    }
    /// <summary>
    /// Same steps as RandomBeast for machines, including the full-moon weapon removal.
    /// </summary>
    public static HeroData RandomMachine(int tier, bool includeUnlocked)
    {
        List<int> list = HeroData.machinesAtOrBelowTier(tier);
        if (includeUnlocked && !AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_CHICKEN) && !AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_BUTTERFLY))
        {
            foreach (int num in PrimaryData.unlockedHeroClasses)
            {
                if (ClassType(num) == (int)UNIT_TYPES.MACHINE && !list.Contains(num))
                {
                    list.Add(num);
                }
            }
        }
        HeroData heroData = new HeroData();
        heroData.SetClass(list[PrimaryData.Rand.Next(list.Count)], false);
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_FULL_MOON))
        {
            heroData.weapon = null;
        }
        heroData.CalculateStats();
        return heroData;
    }
    /// <summary>
    /// Same pool-and-pick steps with the dragon pool. Unlike beasts, undead, machines and heroes,
    /// dragons keep their weapon under the full-moon timeline.
    /// </summary>
    public static HeroData RandomDragon(int tier, bool includeUnlocked)
    {
        List<int> list = HeroData.dragonsAtOrBelow(tier);
        if (includeUnlocked && !AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_CHICKEN) && !AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_BUTTERFLY))
        {
            foreach (int num in PrimaryData.unlockedHeroClasses)
            {
                if (ClassType(num) == (int)UNIT_TYPES.DRAGON && !list.Contains(num))
                {
                    list.Add(num);
                }
            }
        }
        HeroData heroData = new HeroData();
        heroData.SetClass(list[PrimaryData.Rand.Next(list.Count)], false);
        heroData.CalculateStats();
        return heroData;
    }
    /// <summary>
    /// Same pool-and-pick steps with the magic pool, again with no full-moon weapon removal.
    /// </summary>
    public static HeroData RandomMagic(int tier, bool includeUnlocked)
    {
        List<int> list = HeroData.magicAtOrBelow(tier);
        if (includeUnlocked && !AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_CHICKEN) && !AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_BUTTERFLY))
        {
            foreach (int num in PrimaryData.unlockedHeroClasses)
            {
                if (ClassType(num) == (int)UNIT_TYPES.MAGIC && !list.Contains(num))
                {
                    list.Add(num);
                }
            }
        }
        HeroData heroData = new HeroData();
        heroData.SetClass(list[PrimaryData.Rand.Next(list.Count)], false);
        heroData.CalculateStats();
        return heroData;
    }
    /// <summary>
    /// Same pool-and-pick steps with the general hero pool and the HERO unit type, with full-moon
    /// weapon removal.
    /// </summary>
    public static HeroData RandomHero(int tier, bool includeUnlocked)
    {
        List<int> list = HeroData.classesAtOrBelowTier(tier);
        if (includeUnlocked && !AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_CHICKEN) && !AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_BUTTERFLY))
        {
            foreach (int num in PrimaryData.unlockedHeroClasses)
            {
                if (ClassType(num) == (int)UNIT_TYPES.HERO && !list.Contains(num))
                {
                    list.Add(num);
                }
            }
        }
        HeroData heroData = new HeroData();
        heroData.SetClass(list[PrimaryData.Rand.Next(list.Count)], false);
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_FULL_MOON))
        {
            heroData.weapon = null;
        }
        heroData.CalculateStats();
        return heroData;
    }

    /// <summary>
    /// Tiers are cumulative: each threshold adds its classes on top of the lower ones, so tier 1 or
    /// below gives five classes and tier 5 or above gives all 21. The chicken and butterfly
    /// timelines replace the whole pool with their single class, and chicken is checked first.
    /// </summary>
    public static List<int> classesAtOrBelowTier(int tier)
    {
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_CHICKEN))
        {
            return new List<int>
        {
            CLASS_CHICKEN
        };
        }
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_BUTTERFLY))
        {
            return new List<int>
            {
                CLASS_BUTTERFLY
            };
        }
        List<int> list = new List<int>();
        list.Add(2);
        list.Add(1);
        list.Add(4);
        list.Add(8);
        list.Add(CLASS_WIND_MAGE);
        if (tier >= 2)
        {
            list.Add(0);
            list.Add(6);
            list.Add(9);
            list.Add(CLASS_BARD);
            list.Add(CLASS_HUNTER);
        }
        if (tier >= 3)
        {
            list.Add(7);
            list.Add(CLASS_BLOOD_KNIGHT);
            list.Add(CLASS_MONK);
            list.Add(CLASS_SCOUT);
            list.Add(5);
        }
        if (tier >= 4)
        {
            list.Add(CLASS_LEGIONNAIRE);
            list.Add(CLASS_JESTER);
            list.Add(CLASS_BERSERKER);
        }
        if (tier >= 5)
        {
            list.Add(CLASS_ASSASSIN);
            list.Add(CLASS_TREASURE_HUNTER);
            list.Add(CLASS_BODYBUILDER);
        }
        return list;
    }

    /// <summary>
    /// Cumulative like classesAtOrBelowTier: 4 beasts at tier 1 or below, 8 at tier 2, 11 at tier 3
    /// and 13 from tier 4 up.
    /// </summary>
    public static List<int> beastsAtOrBelowTier(int tier)
    {
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_CHICKEN))
        {
            return new List<int>
        {
            CLASS_CHICKEN
        };
        }
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_BUTTERFLY))
        {
            return new List<int>
            {
                CLASS_BUTTERFLY
            };
        }
        List<int> list = new List<int>();
        list.Add(CLASS_NATURE_WOLF);
        list.Add(CLASS_RANGER);
        list.Add(CLASS_NATURE_BOAR);
        list.Add(CLASS_GIANT_SPIDER);
        if (tier >= 2)
        {
            list.Add(CLASS_LION);
            list.Add(CLASS_TOAD);
            list.Add(CLASS_BEAR);
            list.Add(CLASS_NATURE_ARCTIC_WOLF);
        }
        if (tier >= 3)
        {
            list.Add(CLASS_WEREWOLF);
            list.Add(CLASS_MUSHROOM);
            list.Add(CLASS_COBRA);
        }
        if (tier >= 4)
        {
            list.Add(CLASS_DRUIDESS);
            list.Add(CLASS_UNICORN);
        }
        return list;
    }

    /// <summary>
    /// Four undead classes below tier 2 and seven from tier 2 up; tiers above 2 add nothing more.
    /// </summary>
    public static List<int> undeadAtOrBelowTier(int tier)
    {
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_CHICKEN))
        {
            return new List<int>
        {
            CLASS_CHICKEN
        };
        }
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_BUTTERFLY))
        {
            return new List<int>
            {
                CLASS_BUTTERFLY
            };
        }
        List<int> list = new List<int>();
        list.Add(CLASS_SKELETON_FOOT_SOLDIER);
        list.Add(CLASS_GHOST);
        list.Add(CLASS_MUMMY);
        list.Add(CLASS_ZOMBIE);
        if (tier >= 2)
        {
            list.Add(CLASS_LICH);
            list.Add(CLASS_VAMPIRE);
            list.Add(CLASS_BEHOLDER);
        }
        return list;
    }

    /// <summary>
    /// Three machine classes at tier 1 or below, six at tier 2 and nine from tier 3 up.
    /// </summary>
    public static List<int> machinesAtOrBelowTier(int tier)
    {
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_CHICKEN))
        {
            return new List<int>
        {
            CLASS_CHICKEN
        };
        }
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_BUTTERFLY))
        {
            return new List<int>
            {
                CLASS_BUTTERFLY
            };
        }
        List<int> list = new List<int>();
        list.Add(CLASS_LASER_DRONE);
        list.Add(CLASS_BATTLE_WALKER);
        list.Add(CLASS_SUPPLY_BOT);
        if (tier >= 2)
        {
            list.Add(CLASS_GADGETEER);
            list.Add(CLASS_TANK);
            list.Add(CLASS_SEEKER);
        }
        if (tier >= 3)
        {
            list.Add(CLASS_CYBORG);
            list.Add(CLASS_OVERMIND);
            list.Add(CLASS_GOLEM);
        }
        return list;
    }

    /// <summary>
    /// Butterfly is in the base magic pool as well. The tier-3 addition is conditional: the
    /// Dimension Wizard joins only when it is already in the unlocked list, which is null-checked
    /// first.
    /// </summary>
    public static List<int> magicAtOrBelow(int tier)
    {
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_CHICKEN))
        {
            return new List<int>
        {
            CLASS_CHICKEN
        };
        }
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_BUTTERFLY))
        {
            return new List<int>
            {
                CLASS_BUTTERFLY
            };
        }
        List<int> list = new List<int>();
        list.Add(CLASS_BUTTERFLY);
        list.Add(CLASS_ILLUSIONIST);
        list.Add(3);
        if (tier >= 2)
        {
            list.Add(CLASS_RUNE_MAGE);
            list.Add(CLASS_COCKATRICE);
            list.Add(CLASS_SHADOW);
        }
        if (tier >= 3 && PrimaryData.unlockedHeroClasses != null && PrimaryData.unlockedHeroClasses.Contains(CLASS_DIMENSION_WIZARD))
        {
            list.Add(CLASS_DIMENSION_WIZARD);
        }
        return list;
    }

    /// <summary>
    /// One dragon is added per tier from 2 to 8 on top of the base two, so tier 8 or above gives
    /// nine.
    /// </summary>
    public static List<int> dragonsAtOrBelow(int tier)
    {
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_CHICKEN))
        {
            return new List<int>
        {
            CLASS_CHICKEN
        };
        }
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_BUTTERFLY))
        {
            return new List<int>
            {
                CLASS_BUTTERFLY
            };
        }
        List<int> list = new List<int>();
        list.Add(CLASS_RED_DRAGON);
        list.Add(CLASS_DRAGOON);
        if (tier >= 2)
        {
            list.Add(CLASS_HYDRA);
        }
        if (tier >= 3)
        {
            list.Add(CLASS_GHOST_DRAGON);
        }
        if (tier >= 4)
        {
            list.Add(CLASS_GREEN_DRAGON);
        }
        if (tier >= 5)
        {
            list.Add(CLASS_LIGHT_DRAGON);
        }
        if (tier >= 6)
        {
            list.Add(CLASS_DARK_DRAGON);
        }
        if (tier >= 7)
        {
            list.Add(CLASS_METAL_DRAGON);
        }
        if (tier >= 8)
        {
            list.Add(CLASS_BARBED_DRAKE);
        }
        return list;
    }

    /// <summary>
    /// Agility and Luck each add (stat − 5) / (25 × Level²). Their average plus the equipment
    /// prefix bonus is clamped to at least 0.04 and at most 0.25 plus that prefix bonus. Example:
    /// level 2 with Agility 105 and Luck 55 gives 1.0 and 0.5, averaging 0.75, which is capped at
    /// 0.25 with no prefix. With both stats at 5 and a 0.1 prefix the result is 0.1, because the
    /// 0.04 floor does not include the prefix.
    /// </summary>
    public float CriticalHitChance()
    {
        // Sharpshot bypasses the formula and both clamps.
        if (this.usingSharpshot)
        {
            return 100;
        }


        float agiExtra = (float)((this.Agility().toDouble() - 5f) / (this.Level * this.Level * 25f));
        float luckExtra = (float)((this.Luck().toDouble() - 5f) / (this.Level * this.Level * 25f));
        float prefixExtra = 0;
        foreach (Item item in this.AllEquipment())
        {
            prefixExtra += item.PrefixCriticalHitChanceBonus();
        }

        float criticalRoll = Math.Min(Math.Max(0.04f, ((agiExtra + luckExtra) / 2f) + prefixExtra), 0.25f + prefixExtra);
        return criticalRoll;
    }

    /// <summary>
    /// Adds each item's suffix bonus to a base of 1, so a hero with no bonuses gets 1.
    /// </summary>
    public float WizardPowerModifier()
    {
        float power = 1f;
        foreach (Item item in this.AllEquipment())
        {
            power += item.SuffixWizardPowerBonus();
        }
        return power;
    }

    /// <summary>
    /// Charm and Luck each contribute (stat − 5) / (20 × Level), capped at 2. Their sum is scaled
    /// by 1 plus the treasure-find prefixes, divided by 100 and clamped to [0, 0.04]. Example:
    /// level 1 with Charm 45 and Luck 25 gives 2 + 1 = 3, hence 0.03. A 0.5 treasure bonus would
    /// make 0.045, which is cut to 0.04.
    /// </summary>
    public float LootChanceModifier()
    {
        float charmPart = Math.Min(2f, (float)((this.Charm().toDouble() - 5f) / (this.Level * 20f)));
        float luckPart = Math.Min(2f, (float)((this.Luck().toDouble() - 5f) / (this.Level * 20f)));
        float treasurePercent = 1;
        foreach (Item item in this.AllEquipment())
        {
            treasurePercent += item.PrefixTreasureFindBonus();
        }

        float lootRoll = Math.Min(Math.Max(0f, ((charmPart + luckPart) * treasurePercent) / 100f), 0.04f);
        return lootRoll;
    }

    /// <summary>
    /// Item multipliers compound rather than add, and no equipment leaves the result at 1.
    /// </summary>
    public float HealingSkillMultiplier()
    {
        float healingSkillMultiplier = 1f;
        foreach (Item item in this.AllEquipment())
        {
            healingSkillMultiplier *= item.SuffixHealingSkillMultiplier();
        }
        return healingSkillMultiplier;
    }

    /// <summary>
    /// Only the nature element has a modifier; any other element returns 1.
    /// </summary>
    public float DefenseModifier(ElementalTrait attackingElement)
    {
        float multiplier = 1;
        switch (attackingElement.trait)
        {
            case (int)ELEMENTAL_TRAITS.NATURE:
                foreach (Item item in this.AllEquipment())
                {
                    multiplier *= item.SuffixNatureDefenseMultiplier();
                }
                break;
        }
        return multiplier;
    }

    /// <summary>
    /// Returns a percentage, not a fraction: item prefix bonuses are summed, and Adamant Spikes
    /// adds a flat 20.
    /// </summary>
    public double SpikePercentage()
    {
        double spikePercentage = 0.0;

        foreach (Item item in this.AllEquipment())
        {
            spikePercentage += item.PrefixSpikeBonus().toDouble();
        }

        if (this.HasPassive("Adamant Spikes"))
        {
            spikePercentage += 20;
        }

        return spikePercentage;
    }

    /// <summary>
    /// Without Spirit Aura this is zero. With it, the Spirit of every living hero in battle is
    /// summed, divided by 3 + Level^1.25 and floored at 1. Example at level 1: spirits of 10, 20
    /// and 30 give 60 / 4 = 15.
    /// </summary>
    public IdleNumber Spikes()
    {
        IdleNumber result = new IdleNumber(0);

        if (HasPassive("Spirit Aura"))
        {
            double spikesFlat = 0;
            List<HeroScript> heroList = Battle.livingHeroes();
            for (int k = 0; k < heroList.Count; k++)
            {
                spikesFlat += heroList[k].heroData.Spirit().toDouble();
            }

            spikesFlat /= 3.0 + Math.Pow(this.Level, 1.25);
            if (spikesFlat < 1)
            {
                spikesFlat = 1;
            }
            result.AddNumber(new IdleNumber(spikesFlat));
        }

        return result;
    }

    /// <summary>
    /// Example: level 16 gives 16^1.25 = 32, so with Vitality 10 the maximum is 45. Vitality comes
    /// from the cache set by CalculateStats.
    /// </summary>
    public IdleNumber MaxHealth()
    {
        return new IdleNumber(3 + Math.Pow(this.Level, 1.25) + this.Vitality().toDouble());
    }

    /// <summary>
    /// Ratio of current to maximum health. It reads the cached Vitality through MaxHealth, so it
    /// can lag until stats are recalculated.
    /// </summary>
    public float HealthPercentage()
    {
        return (float)(this.currentHealth.toDouble() / this.MaxHealth().toDouble());
    }

    public IdleNumber MPCostReduction()
    {
        IdleNumber result = new IdleNumber(0);

        foreach (Item item in this.AllEquipment())
        {
            result.AddNumber(item.SuffixManaCostReduction());
        }

        return result;
    }

    /// <summary>
    /// Same shape as MaxHealth, with Intelligence in place of Vitality.
    /// </summary>
    public IdleNumber MaxMana()
    {
        return new IdleNumber(3 + Math.Pow(this.Level, 1.25) + this.Intelligence().toDouble());
    }
    /// <summary>
    /// Item suffixes scale only the TP part, not the base of 1. Example: TP 500 with a 0.2 suffix
    /// gives 1 + 0.5 × 1.2 = 1.6.
    /// </summary>
    float TPBonusMultiplier()
    {
        float tpMultiplier = 1f;
        foreach (Item item in this.AllEquipment())
        {
            tpMultiplier += (float)item.SuffixTPPercentBonus();
        }
        return 1f + this.TP / 1000f * tpMultiplier;
    }

    /// <summary>
    /// Caches all seven stats as doubles. The getters below only wrap these values, so a change to
    /// level, equipment, status effects or roster passives shows up only after this runs again.
    /// PetMultiplier combines item multipliers additively: two items at 1.2 give 1.4, not 1.44.
    /// </summary>
    public void CalculateStats()
    {
        this._calculatedStrength = this.calculateStrength().toDouble();
        this._calculatedAgility = this.calculatedAgility().toDouble();
        this._calculatedVitality = this.calculatedVitality().toDouble();
        this._calculatedIntelligence = this.calculatedIntelligence().toDouble();
        this._calculatedSpirit = this.calculatedSpirit().toDouble();
        this._calculatedCharm = this.calculatedCharm().toDouble();
        this._calculatedLuck = this.calculatedLuck().toDouble();

        this.PetMultiplier = 1;
        foreach (Item item in this.AllEquipment())
        {
            this.PetMultiplier += item.petBonusMultiplier() - 1;
        }
    }
    /// <summary>
    /// Returns the value cached by CalculateStats, not a fresh calculation; the six getters below
    /// work the same way.
    /// </summary>
    public IdleNumber Strength()
    {
        return new IdleNumber(this._calculatedStrength);
    }

    public IdleNumber Luck()
    {
        return new IdleNumber(this._calculatedLuck);
    }

    public IdleNumber Vitality()
    {
        return new IdleNumber(this._calculatedVitality);
    }

    public IdleNumber Agility()
    {
        return new IdleNumber(this._calculatedAgility);
    }

    public IdleNumber Intelligence()
    {
        return new IdleNumber(this._calculatedIntelligence);
    }

    public IdleNumber Spirit()
    {
        return new IdleNumber(this._calculatedSpirit);
    }

    public IdleNumber Charm()
    {
        return new IdleNumber(this._calculatedCharm);
    }

    /// <summary>
    /// Final strength is (base + itemsStrength) × flatPercentBonus × multiplierBonus × the
    /// achievement and statue factors. Item strength therefore counts both as a flat addition and,
    /// divided by 100, inside the multiplier. Example with every other factor at 1 and TP 0: base
    /// 10 and item strength 20 give multiplierBonus 1.2, so strength is (10 + 20) × 1.2 = 36.
    /// </summary>
    public IdleNumber calculateStrength()
    {
        double itemsStrength = 0;
        double flatPercentBonus = 1;
        foreach (Item item in this.AllEquipment())
        {
            itemsStrength += item.netStrength();

            // On a dragon, an item whose name contains "Amulet" counts its strength three times in
            // total.
            if (item._name.Contains("Amulet") && this.isDragon())
            {
                itemsStrength += item.netStrength() * 2;
            }

            // A gemstone adds its StrengthBonus as a percentage to the flat factor, and it counts
            // twice when the item is gem equipment.
            if (item.gemstone != null)
            {
                flatPercentBonus += item.gemstone.StrengthBonus() / 100.0;
                if (item.IsGemEquipment())
                {
                    flatPercentBonus += item.gemstone.StrengthBonus() / 100.0;
                }
            }

            // The Troubadour's prefix turns a tenth of base Charm into strength, with the same
            // prestige scaling that base strength gets.
            if (item._prefix == "Troubadour's")
            {
                double amount = this.baseCharm.toDouble();
                if (PrestigeTier > 1)
                {
                    amount *= PrestigeStatMultiplier();
                }
                itemsStrength += amount / 10.0;
            }
        }

        // Each Tenacity effect adds a third, so three stacks add a full 1.0 to the multiplier.
        float multiplierBonus = 1f + statusEffects.Where(x => x.effectNumber == (int)STATUS_EFFECTS.TENACITY).Count() / 3.0f + (float)(itemsStrength / 100.0) + SlimeMult;

        // Frenzy stacks multiply by count + 1: one stack doubles the multiplier and two triple it.
        if (statusEffects.Where(x => x.effectNumber == (int)STATUS_EFFECTS.FRENZY).Count() > 0)
        {
            multiplierBonus *= statusEffects.Where(x => x.effectNumber == (int)STATUS_EFFECTS.FRENZY).Count() + 1;
        }

        if (statusEffects.Where(x => x.effectNumber == (int)STATUS_EFFECTS.TREASURE_FRENZY).Count() > 0)
        {
            // A TREASURE_FRENZY effect multiplies by 1.5.
            multiplierBonus *= 1.5f;
        }

        multiplierBonus *= this.TPBonusMultiplier();

        // Immobile stacks divide by twice the count: one stack halves the multiplier and two
        // quarter it.
        if (statusEffects.Where(x => x.effectNumber == (int)STATUS_EFFECTS.IMMOBILE).Count() > 0)
        {
            multiplierBonus /= statusEffects.Where(x => x.effectNumber == (int)STATUS_EFFECTS.IMMOBILE).Count() * 2;
        }

        if (statusEffects.Where(x => x.effectNumber == (int)STATUS_EFFECTS.BARRIER).Count() > 0)
        {
            multiplierBonus *= 1.5f;
        }

        if (this.classNum == CLASS_BUTTERFLY && this.accessory != null && this.accessory._name == "Butterfly Wings")
        {
            multiplierBonus *= 5;
        }

        // Every hero in the roster with Pump Up applies its factor, so several holders compound,
        // and a hero holding both passives gives 1.15 × 1.3.
        foreach (HeroData hero in PrimaryData.HeroList())
        {
            if (hero.HasPassive("Pump Up"))
            {
                multiplierBonus *= 1.15f;
            }

            if (hero.HasPassive("Pump Up II"))
            {
                multiplierBonus *= 1.3f;
            }
        }

        // Each other hero whose class name contains Wolf, or that is a werewolf, multiplies by
        // 1.15. The reference check skips the hero itself.
        if (this.characterClass.Contains("Wolf"))
        {
            foreach (HeroData otherHero in PrimaryData.HeroList())
            {
                if (otherHero != this)
                {
                    if (otherHero.characterClass.Contains("Wolf") || otherHero.classNum == CLASS_WEREWOLF)
                    {
                        multiplierBonus *= 1.15f;
                    }
                }
            }
        }
        else if (this.characterClass.Contains("Vampire") && this.spriteSheetName == "bat")
        {
            multiplierBonus *= 0.25f;
        }

        if (ClassType(this.classNum) == UNDEAD)
        {
            foreach (HeroData hero in PrimaryData.HeroList())
            {
                if (hero.HasPassive("Undead, Halloween Spirit"))
                {
                    multiplierBonus *= 1.2f;
                }
            }
        }

        // Night Vision needs a non-null Skill and applies only in area levels 7, 8 and 9, where it
        // stacks with Night Mastery for a factor of 3.
        if (this.Skill != null && this.HasPassive("Night Vision") && (PrimaryData.AreaLevel() == 7 || PrimaryData.AreaLevel() == 8 || PrimaryData.AreaLevel() == 9))
        {
            multiplierBonus *= 2.0f;
        }

        if (this.HasPassive("Night Mastery") && (PrimaryData.AreaLevel() == 7 || PrimaryData.AreaLevel() == 8 || PrimaryData.AreaLevel() == 9))
        {
            multiplierBonus *= 1.5f;
        }

        if (this.HasPassive("Friend of the Forest") && (PrimaryData.AreaLevel() == 1 || PrimaryData.AreaLevel() == 2 || PrimaryData.AreaLevel() == 3))
        {
            multiplierBonus *= 1.5f;
        }

        if (this.Skill != null && this.spriteSheetName == "Werewolf")
        {
            multiplierBonus *= 1.3f;
        }

        // A machine unit, or one whose gem skill name contains Machine, gets 1.1 per Mechanical
        // Tweaking holder in the roster.
        if (ClassType(this.classNum) == MACHINE || GemSkillName().Contains("Machine"))
        {
            foreach (HeroData hero in PrimaryData.HeroList())
            {
                if (hero.HasPassive("Mechanical Tweaking"))
                {
                    multiplierBonus *= 1.1f;
                }
            }
        }

        // Each rank bonus applies only when its HighLevel threshold is met and its stat slot names
        // Strength; all three can stack.
        if (HighLevel() >= 10 && Rank1Stat == "Strength")
        {
            multiplierBonus *= 1 + Rank1Bonus;
        }
        if (HighLevel() >= 25 && Rank2Stat == "Strength")
        {
            multiplierBonus *= 1 + Rank2Bonus;
        }
        if (HighLevel() >= 50 && Rank3Stat == "Strength")
        {
            multiplierBonus *= 1 + Rank3Bonus;
        }

        // All tablets are summed into one factor before it is applied, so two 0.5 tablets give a
        // factor of 2, not 2.25. A Tablet of Ascension adds highestDimension times a tenth of its
        // tier value.
        if (InventoryScript.inventory != null)
        {
            float brawnExtra = 1f;


            for (int j = 0; j < InventoryScript.inventory.Count; j++)
            {
                if (InventoryScript.inventory[j]._name == "Tablet of Brawn")
                {
                    brawnExtra += (float)InventoryScript.inventory[j].tabletTierValue();
                }
                else if (InventoryScript.inventory[j]._name == "Class Tablet" && InventoryScript.inventory[j].bonusLevel == this.classNum)
                {
                    brawnExtra += (float)InventoryScript.inventory[j].tabletTierValue();
                }
                else if (InventoryScript.inventory[j]._name == "Tablet of Ascension")
                {
                    brawnExtra += (float)(PrimaryData.highestDimension * (InventoryScript.inventory[j].tabletTierValue() / 10.0));
                }
            }
            multiplierBonus *= brawnExtra;
        }

        // The Magi timeline cuts strength to one percent.
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_MAGI))
        {
            multiplierBonus *= 0.01f;
        }

        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_FULL_MOON) && (ClassType(this.classNum) == (int)UNIT_TYPES.UNDEAD || this.classNum == CLASS_NATURE_WOLF || this.classNum == CLASS_NATURE_ARCTIC_WOLF || this.classNum == CLASS_WEREWOLF))
        {
            multiplierBonus *= 2;
        }

        if (WizardPower.PowerIsActive(WizardPower.TYPE_BOLSTER))
        {
            multiplierBonus *= (float)(WizardPower.PowerPercent(WizardPower.TYPE_BOLSTER) + 1);
        }

        multiplierBonus *= AdScript.StrengthMultiplier();

        // Pet traits multiply as 1 plus their benefit, so a trait with no benefit leaves the value
        // unchanged.
        multiplierBonus *= 1 + Pet.TraitBenefitFromActivePet("Strength Up");
        multiplierBonus *= 1 + Pet.TraitBenefitFromActivePet("Omni-Stat");
        multiplierBonus *= 1 + Pet.TraitBenefitFromAllInactivePets("Nest Egg");


        double baseStrCurrentValue = this.baseStrength.toDouble();

        // Prestige scaling applies to base strength only, not to itemsStrength.
        if (PrestigeTier > 1)
        {
            baseStrCurrentValue *= PrestigeStatMultiplier();
        }

        return new IdleNumber((baseStrCurrentValue + itemsStrength) * flatPercentBonus * multiplierBonus * AchievementsScript.StrengthMultiplier * TempleTimeScript.StatueStrengthMultiplier(PrimaryData.StatueLevelStrength));
    }
}
