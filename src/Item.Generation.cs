/*
 * Builds randomized gear and answers stat questions about an item's name and affixes. The static
 * generators (RandomLegendary, RandomWeapon, RandomDefense, RandomArmor, RandomHelmet) pick a base
 * name from lists that grow with MaxLevel. For rare items they draw a prefix and/or suffix from
 * the Random*Prefix/Suffix pickers, roll tier, sockets and quality, and construct an Item. The
 * instance methods then read the stored _name, _prefix, _suffix, itemLevel, bonusLevel and tier to
 * derive bonuses. All randomness comes from the shared PrimaryData.Rand. Several pickers also
 * consult global state (AlternateTimeline, Level.level, PrimaryData.inBattle,
 * RecruitmentBuildingScript.ForestUnlocked), so the same MaxLevel can yield different pools
 * depending on game progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Item
{
    /// <summary>
    /// Returns the elemental trait used for an item's suffix damage. A specific item name is
    /// checked before the suffix, so that name wins regardless of its suffix; any suffix not
    /// listed, including an empty one, falls to the default trait.
    /// </summary>
    public ElementalTrait SuffixBonusDamageElement()
    {
        // Exact, case-sensitive comparison against the stored _name field, not the Name() accessor
        // used elsewhere.
        if (_name == "Ring of Twilight")
        {
            return new ElementalTrait(6);
        }
        // Several suffixes map to the same trait value; only the listed strings match, so a prefix
        // never influences the result.
        switch (_suffix)
        {
            case "Pain":
                return new ElementalTrait(6);
            case "Light":
                return new ElementalTrait(5);
            case "Darkness":
                return new ElementalTrait(6);
            case "the Nether":
                return new ElementalTrait(3);
            case "Holy War":
                return new ElementalTrait(5);
            default:
                return new ElementalTrait(1);
        }
    }
    /// <summary>
    /// Decides whether this item blocks a status effect. A name match grants immunity to every
    /// status number, while the affix rule below applies only to the poison value of
    /// PrimaryData.STATUS_EFFECT.
    /// </summary>
    public bool GrantsImmunity(int statusEffectNumber)
    {
        // Substring match on Name(), so any item whose displayed name contains this text
        // qualifies, regardless of the rest of the name.
        if (Name().Contains("Gizzard Girdle"))
        {
            return true;
        }
        // Either the Antivenom suffix or the Swarming prefix is enough, but both must be paired
        // with a poison status number; any other status returns false here.
        if ((this._suffix == "Antivenom" || this._prefix == "Swarming") && statusEffectNumber == (int)PrimaryData.STATUS_EFFECT.POISON)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Flat dodge chance added only by the Evasion suffix; every other item contributes zero.
    /// </summary>
    public float BonusDodge()
    {
        if (this._suffix == "Evasion")
        {
            return 0.03f;
        }
        return 0;
    }

    /// <summary>
    /// Strength from suffixes. The Bear gives half the item level plus bonusLevel; Might gives the
    /// full sum. Both are floored at 1, e.g. itemLevel 1 and bonusLevel 0 with the Bear gives
    /// max(1, 0.5) = 1.
    /// </summary>
    public IdleNumber SuffixStrengthBonus()
    {
        switch (this._suffix)
        {
            case "the Bear":
                return new IdleNumber(Math.Max(1, itemLevel / 2f + bonusLevel));
            case "Might":
                return new IdleNumber(Math.Max(1, itemLevel+bonusLevel));
            default:
                return new IdleNumber(0);
        }
    }
    /// <summary>
    /// Vitality from suffixes. The Bear mirrors its strength formula. The Colossus scales both
    /// levels by 1.5 with no floor, e.g. itemLevel 10 and bonusLevel 2 gives 15 + 3 = 18.
    /// </summary>
    public IdleNumber SuffixVitalityBonus()
    {
        switch (this._suffix)
        {
            case "the Bear":
                return new IdleNumber(Math.Max(itemLevel / 2f + bonusLevel, 1));
            case "the Colossus":
                // No Math.Max here, so zero levels yield a zero bonus rather than the minimum of 1
                // used by the Bear.
                return new IdleNumber((itemLevel) * 1.5 + (bonusLevel * 1.5));
            default:
                return new IdleNumber(0);
        }
    }
    /// <summary>
    /// Agility comes only from the Serpent suffix, which the timeline-gated weapon suffix picker
    /// can produce. It doubles both levels, e.g. itemLevel 8 and bonusLevel 1 gives 16 + 2 = 18.
    /// </summary>
    public IdleNumber SuffixAgilityBonus()
    {
        switch (this._suffix)
        {
            case "the Serpent":
                return new IdleNumber((itemLevel) * 2d + (bonusLevel * 2));
            default:
                return new IdleNumber(0);
        }
    }
    /// <summary>
    /// Intelligence from Wit, equal to itemLevel + bonusLevel with a floor of 1.
    /// </summary>
    public IdleNumber SuffixIntelligenceBonus()
    {
        switch (this._suffix)
        {
            case "Wit":
                return new IdleNumber(Math.Max(itemLevel + bonusLevel, 1));
            default:
                return new IdleNumber(0);
        }
    }
    /// <summary>
    /// Spirit from the Soul suffix; unlike Wit and Plumage, the sum is not floored at 1.
    /// </summary>
    public IdleNumber SuffixSpiritBonus()
    {
        switch (this._suffix)
        {
            case "the Soul":
                return new IdleNumber(itemLevel + bonusLevel);
            default:
                return new IdleNumber(0);
        }
    }
    /// <summary>
    /// Charm from Plumage, the same floored sum as Wit.
    /// </summary>
    public IdleNumber SuffixCharmBonus()
    {
        switch (this._suffix)
        {
            case "Plumage":
                return new IdleNumber(Math.Max(itemLevel + bonusLevel, 1));
            default:
                return new IdleNumber(0);
        }
    }
    /// <summary>
    /// Always zero in this code; no suffix adds luck here.
    /// </summary>
    public IdleNumber SuffixLuckBonus()
    {
        return new IdleNumber(0);
    }
    /// <summary>
    /// Flat gold bonus from Greed only, combining half the item level, bonusLevel and an extra
    /// share that grows with tier.
    /// </summary>
    public IdleNumber SuffixFlatGoldBonus()
    {
        switch (this._suffix)
        {
            case "Greed":
                // Worked example: itemLevel 10, bonusLevel 3, tier 4 gives 5 + 3 + (3 × 3) / 3 =
                // 11. At tier 0 the (tier - 1) term is negative, and Math.Max keeps the result at
                // least 1.
                return new IdleNumber(Math.Max(itemLevel / 2f + bonusLevel + (tier - 1) * bonusLevel / 3, 1));
            default:
                return new IdleNumber(0);
        }
    }
    /// <summary>
    /// Always zero in this code regardless of affixes.
    /// </summary>
    public IdleNumber SuffixManaCostReduction()
    {
        return new IdleNumber(0);
    }

    /// <summary>
    /// Treats a mod as weapon-only when it is absent from the full armor list of the same kind. The
    /// value 10000 is passed as MaxLevel only to clear every level gate in the list builders.
    /// Shared names such as Shiny or Time are on both sides and return false.
    /// </summary>
    public static bool ModIsWeaponOnly(string mod, bool isPrefix)
    {
        // isPrefix selects which armor list is consulted, so Light as a weapon suffix is judged
        // against armor suffixes even though it also exists as an armor prefix. A name found in
        // neither list yields true.
        return (!ArmorPrefixes(10000).Contains(mod) && isPrefix) || (!ArmorSuffixes(10000).Contains(mod) && !isPrefix);
    }
    /// <summary>
    /// Mirror of ModIsWeaponOnly, testing absence from the full weapon prefix or suffix list
    /// instead.
    /// </summary>
    public static bool ModIsArmorOnly(string mod, bool isPrefix)
    {
        return (!WeaponPrefixes(10000).Contains(mod) && isPrefix) || (!WeaponSuffixes(10000).Contains(mod) && !isPrefix);
    }

    /// <summary>
    /// Returns every weapon prefix unlocked at or below MaxLevel. The blocks are cumulative
    /// thresholds, so MaxLevel 30 includes the 1, 10 and 25 groups (14 names) but not the 50 or 75
    /// groups. A MaxLevel below 1 yields an empty list.
    /// </summary>
    public static List<string> WeaponPrefixes(int MaxLevel)
    {
        List<string> ret = new List<string>();
        // Each threshold uses >=, so a MaxLevel exactly on a boundary already unlocks that group.
        if (MaxLevel >= 1)
        {
            ret.Add("Flaming");
            ret.Add("Sharp");
            ret.Add("Quicksilver");
            ret.Add("Shiny");
            ret.Add("Modified");
            ret.Add("Natural");
        }
        if (MaxLevel >= 10)
        {
            ret.Add("Scholar's");
            ret.Add("Fortuitous");
            ret.Add("Precise");
            ret.Add("Lucrative");
        }
        if (MaxLevel >= 25)
        {
            ret.Add("Vicious");
            ret.Add("Charmed");
            ret.Add("Stalwart");
            ret.Add("Adaptable");
        }
        if (MaxLevel >= 50)
        {
            ret.Add("Massive");
            ret.Add("Eternal");
        }
        if (MaxLevel >= 75)
        {
            ret.Add("Galactic");
        }
        return ret;
    }
    /// <summary>
    /// Cumulative weapon suffix list built the same way; these lists drive
    /// ModIsWeaponOnly/ModIsArmorOnly, while the Random* pickers below use their own hard-coded
    /// tables and levels.
    /// </summary>
    public static List<string> WeaponSuffixes(int MaxLevel)
    {
        List<string> ret = new List<string>();
        if (MaxLevel >= 1)
        {
            ret.Add("Pain");
            ret.Add("the Soul");
            ret.Add("Venom");
        }
        if (MaxLevel >= 10)
        {
            ret.Add("Light");
            ret.Add("Darkness");
            ret.Add("the Nether");
        }
        if (MaxLevel >= 25)
        {
            ret.Add("Efficiency");
            ret.Add("Deception");
        }
        if (MaxLevel >= 50)
        {
            ret.Add("Quick Strikes");
            ret.Add("Holy War");
            ret.Add("Time");
        }
        return ret;
    }
    /// <summary>
    /// Cumulative armor prefix list; some names here, such as Looter's, are gated at different
    /// levels than the per-entry levels in RandomArmorPrefix.
    /// </summary>
    public static List<string> ArmorPrefixes(int MaxLevel)
    {
        List<string> ret = new List<string>();
        if (MaxLevel >= 1)
        {
            ret.Add("Sturdy");
            ret.Add("Reinforced");
            ret.Add("Light");
            ret.Add("Shiny");
        }
        if (MaxLevel >= 10)
        {
            ret.Add("Scholar's");
            ret.Add("Jester's");
            ret.Add("Spiked");
        }
        if (MaxLevel >= 25)
        {
            ret.Add("Vigorous");
            ret.Add("Learner's");
            ret.Add("Healthy");
            ret.Add("Stalwart");
            ret.Add("Lucrative");
        }
        if (MaxLevel >= 50)
        {
            ret.Add("Looter's");
            ret.Add("Adaptable");
            ret.Add("Eternal");
        }
        return ret;
    }
    /// <summary>
    /// Cumulative armor suffix list, shared by armor and accessory checks in
    /// ModIsWeaponOnly/ModIsArmorOnly.
    /// </summary>
    public static List<string> ArmorSuffixes(int MaxLevel)
    {
        List<string> ret = new List<string>();
        if (MaxLevel >= 1)
        {
            ret.Add("the Bear");
            ret.Add("Wit");
            ret.Add("Taming");
            ret.Add("Aid");
            ret.Add("Plumage");
        }
        if (MaxLevel >= 10)
        {
            ret.Add("Greed");
            ret.Add("the Colossus");
            ret.Add("Might");
        }
        if (MaxLevel >= 25)
        {
            ret.Add("Antivenom");
            ret.Add("Defiance");
        }
        if (MaxLevel >= 50)
        {
            ret.Add("Replenishing");
            ret.Add("Evasion");
            ret.Add("Time");
        }
        return ret;
    }

    /// <summary>
    /// Picks a weapon prefix whose level is at most MaxLevel. Special prefixes are tried first and
    /// return immediately without a level check. Otherwise one of 16 table entries is drawn
    /// uniformly; if its level exceeds MaxLevel, the method recurses with MaxLevel + 1. Each failed
    /// draw therefore loosens the cap by one, which guarantees termination even for very low caps.
    /// </summary>
    public static string RandomWeaponPrefix(double MaxLevel)
    {
        int level = 1;
        string ret = "Flaming";
        // The random draw runs only when the timeline is active because && short-circuits, so
        // inactive timelines do not consume numbers from PrimaryData.Rand.
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_GIANTS) && PrimaryData.Rand.NextDouble() < 0.02)
        {
            level = 50;
            return "Giant's";
        }
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_STAGNATION) && PrimaryData.Rand.NextDouble() < 0.02)
        {
            level = 150;
            return "Momentous";
        }
        // Endless-dungeon battles get their own rare prefixes. With MaxLevel below 500, or when
        // the 0.3% roll misses, a second independent 1% roll for Phasal follows.
        if (Level.level == Level.ENDLESSDUNGEON && PrimaryData.inBattle)
        {
            // The level local is assigned before each early return but never consulted on these
            // paths.
            if (MaxLevel >= 500 && PrimaryData.Rand.NextDouble() < 0.003)
            {
                level = 500;
                return "Dimensional";
            }
            else if (PrimaryData.Rand.NextDouble() < 0.01)
            {
                level = 100;
                return "Phasal";
            }
        }
        else if (Level.level == Level.SPACE && PrimaryData.inBattle)
        {
            if (PrimaryData.Rand.NextDouble() < 0.005)
            {
                level = 100;
                return "Galactic";
            }
        }
        // Index 10 is a gated entry (Eternal) and the rest are fixed. With MaxLevel 5, any of
        // indexes 0–5 returns directly, while higher entries force a retry at 6.
        int itemNumber = PrimaryData.Rand.Next(16);
        if (itemNumber == 0)
        {
            level = 1;
            ret = "Flaming";
        }
        else if (itemNumber == 1)
        {
            level = 1;
            ret = "Sharp";
        }
        else if (itemNumber == 2)
        {
            level = 1;
            ret = "Quicksilver";
        }
        else if (itemNumber == 3)
        {
            level = 1;
            ret = "Shiny";
        }
        else if (itemNumber == 4)
        {
            level = 1;
            ret = "Modified";
        }
        else if (itemNumber == 5)
        {
            level = 1;
            ret = "Natural";
        }
        else if (itemNumber == 6)
        {
            level = 10;
            ret = "Scholar's";
        }
        else if (itemNumber == 7)
        {
            level = 10;
            ret = "Fortuitous";
        }
        else if (itemNumber == 8)
        {
            level = 10;
            ret = "Precise";
        }
        else if (itemNumber == 9)
        {
            level = 15;
            ret = "Massive";
        }
        else if (itemNumber == 10)
        {
            // Eternal is accepted only 15% of the time this index comes up, about 1/16 × 0.15 ≈
            // 0.94% per draw; otherwise a fresh draw is made with the cap raised.
            if (PrimaryData.Rand.NextDouble() < 0.15)
            {
                level = 15;
                ret = "Eternal";
            }
            else
            {
                return Item.RandomWeaponPrefix(MaxLevel+1f);
            }
        }
        else if (itemNumber == 11)
        {
            level = 7;
            ret = "Lucrative";
        }
        else if (itemNumber == 12)
        {
            level = 20;
            ret = "Vicious";
        }
        else if (itemNumber == 13)
        {
            level = 20;
            ret = "Charmed";
        }
        else if (itemNumber == 14)
        {
            level = 30;
            ret = "Stalwart";
        }
        else if (itemNumber == 15)
        {
            level = 25;
            ret = "Adaptable";
        }
        // Gate against the (possibly raised) cap; a failure recurses rather than looping, so each
        // rejected draw adds a stack frame.
        if (level <= MaxLevel)
        {
            return ret;
        }
        return Item.RandomWeaponPrefix(MaxLevel+1f);
    }
    /// <summary>
    /// Weapon suffix picker using the same pattern: timeline-only specials first, then a uniform
    /// draw over 11 entries with cap-raising retries.
    /// </summary>
    public static string RandomWeaponSuffix(double MaxLevel)
    {
        int level = 1;
        string ret = "Pain";
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_POISON) && PrimaryData.Rand.NextDouble() < 0.02)
        {
            level = 50;
            return "the Serpent";
        }
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_HEROES_DESTINY) && PrimaryData.Rand.NextDouble() < 0.02)
        {
            level = 100;
            return "Mastery";
        }
        // Eons needs both timelines active at once. Stagnation is checked first, so the
        // Faster/Stronger lookup and the 2% roll happen only when Stagnation is present.
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_STAGNATION) && AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_FASTER_STRONGER) && PrimaryData.Rand.NextDouble() < 0.02)
        {
            level = 200;
            return "Eons";
        }
        // Entry levels are not in ascending order with the index, e.g. Efficiency at index 7 needs
        // level 7 while Quick Strikes at index 6 needs 17.
        int itemNumber = PrimaryData.Rand.Next(11);
        if (itemNumber == 0)
        {
            level = 1;
            ret = "Pain";
        }
        else if (itemNumber == 1)
        {
            level = 1;
            ret = "the Soul";
        }
        else if (itemNumber == 2)
        {
            level = 1;
            ret = "Venom";
        }
        else if (itemNumber == 3)
        {
            level = 10;
            ret = "Light";
        }
        else if (itemNumber == 4)
        {
            level = 10;
            ret = "Darkness";
        }
        else if (itemNumber == 5)
        {
            level = 10;
            ret = "the Nether";
        }
        else if (itemNumber == 6)
        {
            level = 17;
            ret = "Quick Strikes";
        }
        else if (itemNumber == 7)
        {
            level = 7;
            ret = "Efficiency";
        }
        else if (itemNumber == 8)
        {
            level = 25;
            ret = "Holy War";
        }
        else if (itemNumber == 9)
        {
            level = 15;
            ret = "Deception";
        }
        else if (itemNumber == 10)
        {
            // Time, like Eternal, needs a secondary 15% roll; a miss restarts with MaxLevel + 1.
            if (PrimaryData.Rand.NextDouble() < 0.15)
            {
                level = 15;
                ret = "Time";
            }
            else
            {
                return Item.RandomWeaponSuffix(MaxLevel+1f);
            }
        }
        if (level <= MaxLevel)
        {
            return ret;
        }
        return Item.RandomWeaponSuffix(MaxLevel + 1f);
    }
    /// <summary>
    /// Armor prefix picker. Unlike the weapon picker, the endless-dungeon specials come before the
    /// timeline specials. Dimensional here needs only MaxLevel 100.
    /// </summary>
    public static string RandomArmorPrefix(double MaxLevel)
    {
        int level = 1;
        string ret = "Sturdy";
        // Inside an endless-dungeon battle, a failed Dimensional roll is followed by a separate 1%
        // Phasal roll before any timeline roll is tried.
        if (Level.level == Level.ENDLESSDUNGEON && PrimaryData.inBattle)
        {
            if (MaxLevel >= 100 && PrimaryData.Rand.NextDouble() < 0.003)
            {
                level = 200;
                return "Dimensional";
            }
            else if (PrimaryData.Rand.NextDouble() < 0.01)
            {
                level = 100;
                return "Phasal";
            }
        }
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_KUNG_FU) && PrimaryData.Rand.NextDouble() < 0.02)
        {
            level = 120;
            return "Tiger's";
        }
        // The Swarming prefix chosen here is one of the affixes GrantsImmunity treats as poison
        // protection.
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_BEE) && PrimaryData.Rand.NextDouble() < 0.007)
        {
            level = 150;
            return "Swarming";
        }
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_DIAMOND) && PrimaryData.Rand.NextDouble() < 0.02)
        {
            level = 120;
            return "Diamond";
        }
        // Draws over 18 indexes; entries 16 and 17 are further gated by dimension and a 10% roll.
        int itemNumber = PrimaryData.Rand.Next(18);
        if (itemNumber == 0)
        {
            level = 1;
            ret = "Sturdy";
        }
        else if (itemNumber == 1)
        {
            level = 1;
            ret = "Reinforced";
        }
        else if (itemNumber == 2)
        {
            level = 1;
            ret = "Light";
        }
        else if (itemNumber == 3)
        {
            level = 1;
            ret = "Shiny";
        }
        else if (itemNumber == 4)
        {
            level = 10;
            ret = "Scholar's";
        }
        else if (itemNumber == 5)
        {
            level = 10;
            ret = "Jester's";
        }
        else if (itemNumber == 6)
        {
            level = 20;
            ret = "Looter's";
        }
        else if (itemNumber == 7)
        {
            level = 10;
            ret = "Spiked";
        }
        else if (itemNumber == 8)
        {
            level = 15;
            ret = "Vigorous";
        }
        else if (itemNumber == 9)
        {
            level = 15;
            ret = "Learner's";
        }
        else if (itemNumber == 10)
        {
            if (PrimaryData.Rand.NextDouble() < 0.15)
            {
                level = 15;
                ret = "Eternal";
            }
            else
            {
                return Item.RandomArmorPrefix(MaxLevel+1f);
            }
        }
        else if (itemNumber == 11)
        {
            level = 10;
            ret = "Lucrative";
        }
        else if (itemNumber == 13)
        {
            level = 20;
            ret = "Stalwart";
        }
        else if (itemNumber == 14)
        {
            level = 20;
            ret = "Healthy";
        }
        else if (itemNumber == 15)
        {
            level = 25;
            ret = "Adaptable";
        }
        else if (itemNumber == 16)
        {
            // Colossal is possible only when PrimaryData.Dimension() exceeds 1 and a 10% roll
            // passes; otherwise the whole pick restarts with the cap raised.
            if (PrimaryData.Dimension() > 1 && PrimaryData.Rand.NextDouble() < 0.1)
            {
                level = 100;
                ret = "Colossal";
            }
            else
            {
                return Item.RandomArmorPrefix(MaxLevel+1f);
            }
        }
        else if (itemNumber == 17)
        {
            if (PrimaryData.Dimension() > 1 && PrimaryData.Rand.NextDouble() < 0.1)
            {
                level = 100;
                ret = "Troubadour's";
            }
            else
            {
                return Item.RandomArmorPrefix(MaxLevel+1f);
            }
        }
        // For MaxLevel 12, a draw of Looter's (level 20) fails here and retries at 13; repeated
        // misses keep raising the cap until an entry fits.
        if (level <= MaxLevel)
        {
            return ret;
        }
        return Item.RandomArmorPrefix(MaxLevel+1f);
    }
    /// <summary>
    /// Accessory suffix picker over 12 entries, sharing most names and levels with
    /// RandomArmorSuffix but without Defiance. Timeline specials return first without any level
    /// check.
    /// </summary>
    public static string RandomAccessorySuffix(double MaxLevel)
    {
        int level = 1;
        string ret = "Pain";
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_ZOMBIES) && PrimaryData.Rand.NextDouble() < 0.014)
        {
            level = 50;
            return "the Lich";
        }
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_HEROES_DESTINY) && PrimaryData.Rand.NextDouble() < 0.02)
        {
            level = 100;
            return "Mastery";
        }
        // Replenishing (index 4) and Time (index 10) each need an extra roll, 20% and 15%
        // respectively; a miss restarts the pick with MaxLevel + 1.
        int itemNumber = PrimaryData.Rand.Next(12);
        if (itemNumber == 0)
        {
            level = 1;
            ret = "the Bear";
        }
        else if (itemNumber == 1)
        {
            level = 1;
            ret = "Greed";
        }
        else if (itemNumber == 2)
        {
            level = 10;
            ret = "the Colossus";
        }
        else if (itemNumber == 3)
        {
            level = 28;
            ret = "Antivenom";
        }
        else if (itemNumber == 4)
        {
            // Replenishing's level of 20 is checked only after this 20% roll passes; a pass at a
            // lower cap still falls to the gate below.
            if (PrimaryData.Rand.NextDouble() < 0.2)
            {
                level = 20;
                ret = "Replenishing";
            }
            else
            {
                return Item.RandomAccessorySuffix(MaxLevel+1f);
            }
        }
        else if (itemNumber == 5)
        {
            level = 5;
            ret = "Might";
        }
        else if (itemNumber == 6)
        {
            level = 5;
            ret = "Aid";
        }
        else if (itemNumber == 7)
        {
            level = 1;
            ret = "Taming";
        }
        else if (itemNumber == 8)
        {
            level = 1;
            ret = "Wit";
        }
        else if (itemNumber == 9)
        {
            level = 1;
            ret = "Plumage";
        }
        else if (itemNumber == 10)
        {
            if (PrimaryData.Rand.NextDouble() < 0.15)
            {
                level = 15;
                ret = "Time";
            }
            else
            {
                return Item.RandomAccessorySuffix(MaxLevel+1f);
            }
        }
        else if (itemNumber == 11)
        {
            level = 25;
            ret = "Evasion";
        }
        if (level <= MaxLevel)
        {
            return ret;
        }
        return Item.RandomAccessorySuffix(MaxLevel+1f);
    }
    /// <summary>
    /// Accessory prefix picker: endless-dungeon and Kung Fu specials, then a switch over 12 indexes
    /// with the same cap-raising retry on a level miss.
    /// </summary>
    public static string RandomAccessoryPrefix(double MaxLevel)
    {
        int level = 1;
        string ret = "Sturdy";
        // Both rolls here are separate ifs rather than else-if, which behaves the same because the
        // Dimensional branch returns.
        if (Level.level == Level.ENDLESSDUNGEON && PrimaryData.inBattle)
        {
            if (MaxLevel >= 100 && PrimaryData.Rand.NextDouble() < 0.003)
            {
                level = 200;
                return "Dimensional";
            }
            if (PrimaryData.Rand.NextDouble() < 0.01)
            {
                level = 100;
                return "Phasal";
            }
        }
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_KUNG_FU) && PrimaryData.Rand.NextDouble() < 0.02)
        {
            level = 120;
            return "Tiger's";
        }
        int itemNumber = PrimaryData.Rand.Next(12);
        // Cases are matched by value, so their listed order has no effect; Lucrative and Healthy
        // sit at indexes 1 and 0.
        switch (itemNumber)
        {
            case 2:
                level = 1;
                ret = "Light";
                break;
            case 3:
                level = 1;
                ret = "Shiny";
                break;
            case 4:
                level = 10;
                ret = "Scholar's";
                break;
            case 5:
                level = 10;
                ret = "Jester's";
                break;
            case 6:
                level = 20;
                ret = "Looter's";
                break;
            case 7:
                level = 10;
                ret = "Spiked";
                break;
            case 8:
                level = 15;
                ret = "Vigorous";
                break;
            case 9:
                level = 15;
                ret = "Learner's";
                break;
            case 10:
                // The break after this if/else is reached only when Eternal was accepted, since
                // the else branch returns.
                if (PrimaryData.Rand.NextDouble() < 0.15)
                {
                    level = 15;
                    ret = "Eternal";
                }
                else
                {
                    return Item.RandomAccessoryPrefix(MaxLevel+1f);
                }
                break;
            case 1:
                level = 10;
                ret = "Lucrative";
                break;
            case 0:
                level = 20;
                ret = "Healthy";
                break;
        }
        // An index with no case keeps the initial Sturdy at level 1, which always passes this gate
        // for MaxLevel >= 1.
        if (level <= MaxLevel)
        {
            return ret;
        }
        return Item.RandomAccessoryPrefix(MaxLevel+1f);
    }
    /// <summary>
    /// Armor suffix picker over 13 entries; compared with RandomAccessorySuffix it adds Defiance
    /// and moves Antivenom to the last index.
    /// </summary>
    public static string RandomArmorSuffix(double MaxLevel)
    {
        int level = 1;
        string ret = "Pain";
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_ZOMBIES) && PrimaryData.Rand.NextDouble() < 0.014)
        {
            level = 50;
            return "the Lich";
        }
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_HEROES_DESTINY) && PrimaryData.Rand.NextDouble() < 0.02)
        {
            level = 100;
            return "Mastery";
        }
        // Index 12 (Antivenom, level 28) makes this table one entry longer than the accessory
        // version, so each fixed entry has a 1/13 chance per draw.
        int itemNumber = PrimaryData.Rand.Next(13);
        if (itemNumber == 0)
        {
            level = 1;
            ret = "the Bear";
        }
        else if (itemNumber == 1)
        {
            level = 1;
            ret = "Greed";
        }
        else if (itemNumber == 2)
        {
            level = 10;
            ret = "the Colossus";
        }
        else if (itemNumber == 3)
        {
            level = 20;
            ret = "Defiance";
        }
        else if (itemNumber == 4)
        {
            if (PrimaryData.Rand.NextDouble() < 0.2)
            {
                level = 20;
                ret = "Replenishing";
            }
            else
            {
                return Item.RandomArmorSuffix(MaxLevel+1f);
            }
        }
        else if (itemNumber == 5)
        {
            level = 5;
            ret = "Might";
        }
        else if (itemNumber == 6)
        {
            level = 5;
            ret = "Aid";
        }
        else if (itemNumber == 7)
        {
            level = 1;
            ret = "Taming";
        }
        else if (itemNumber == 8)
        {
            level = 1;
            ret = "Wit";
        }
        else if (itemNumber == 9)
        {
            level = 1;
            ret = "Plumage";
        }
        else if (itemNumber == 10)
        {
            if (PrimaryData.Rand.NextDouble() < 0.15)
            {
                level = 15;
                ret = "Time";
            }
            else
            {
                return Item.RandomArmorSuffix(MaxLevel + 1f);
            }
        }
        else if (itemNumber == 11)
        {
            level = 25;
            ret = "Evasion";
        }
        else if(itemNumber == 12)
        {
            level = 28;
            ret = "Antivenom";
        }
        if (level <= MaxLevel)
        {
            return ret;
        }
        return Item.RandomArmorSuffix(MaxLevel+1f);
    }

    /// <summary>
    /// Rolls a quality multiplier in the range [1, 2]. The base is uniform in [1, 2); an active
    /// Treasure Hunt power and a collection rank above 1 for this item name each scale it up, then
    /// the result is clamped to 2.
    /// </summary>
    public static double RandomItemQuality(string itemname)
    {
        // NextDouble is in [0, 1), so before any boost the score is at least 1 and below 2.
        double rarityScore = PrimaryData.Rand.NextDouble() + 1;
        // Example: a base of 1.5 with a 0.2 power percent becomes 1.8, and a collection rank above
        // 1 makes it 2.16, which the final Math.Min cuts to 2.
        if (WizardPower.PowerIsActive(WizardPower.TYPE_TREASURE_HUNT))
        {
            rarityScore *= 1 + WizardPower.PowerPercent(WizardPower.TYPE_TREASURE_HUNT);
        }
        // The rank is looked up per item name, so boosting one item does not affect the others.
        if(CollectionData.Rank((int)CollectionData.QUEST_ID.ITEMS, itemname) > 1)
        {
            rarityScore *= 1.2;
        }
        return Math.Min(rarityScore, 2f);
    }

    /// <summary>
    /// Builds a random legendary item. itemranges and itemrefer are parallel lists: each name's
    /// equip-type code sits at the same index, so every Add must stay paired or names and types
    /// misalign. More names unlock as MaxLevel grows and with certain timelines. The item gets no
    /// affixes, a possible tier, a rare socket and a rolled quality.
    /// </summary>
    public static Item RandomLegendary(double MaxLevel)
    {
        // Index i of itemranges must correspond to index i of itemrefer; the draw at the end uses
        // one index for both.
        List<string> itemranges = new List<string>();
        List<int> itemrefer = new List<int>();
        itemranges.Add("Midas' Spear");
        itemrefer.Add(1);
        itemranges.Add("Staff of Growth");
        itemrefer.Add(1);
        itemranges.Add("Dragon Tooth");
        itemrefer.Add(1);
        itemranges.Add("Soul Slicer");
        itemrefer.Add(1);
        itemranges.Add("Lancelot's Visage");
        itemrefer.Add(3);
        itemranges.Add("King's Mantle");
        itemrefer.Add(2);
        itemranges.Add("Knight's Wall");
        itemrefer.Add(2);
        itemranges.Add("Minor Aegis");
        itemrefer.Add(4);
        itemranges.Add("Victor's Target");
        itemrefer.Add(4);
        itemranges.Add("Ice Talons");
        itemrefer.Add(9);
        itemranges.Add("Ring of the Green Shaman");
        itemrefer.Add(500);
        itemranges.Add("Charon's Coin");
        itemrefer.Add(500);
        // Thresholds are cumulative, so MaxLevel 40 includes every group up to 40 but none of the
        // 100 or 200 groups.
        if (MaxLevel >= 9)
        {
            itemranges.Add("Bone Crusher");
            itemrefer.Add(1);
            itemranges.Add("Staff of Divinity");
            itemrefer.Add(1);
        }
        if (MaxLevel >= 14)
        {
            itemranges.Add("Vivirax's Cloak");
            itemrefer.Add(2);
            itemranges.Add("Helm of the Gladiator");
            itemrefer.Add(3);
        }
        if (MaxLevel >= 17)
        {
            itemranges.Add("Shaman's Conduit");
            itemrefer.Add(1);
            itemranges.Add("Halberd of the Mountain");
            itemrefer.Add(1);
        }
        if (MaxLevel >= 23)
        {
            itemranges.Add("Ghostly Curtain");
            itemrefer.Add(2);
            itemranges.Add("Ring of Moments");
            itemrefer.Add(500);
            if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_ANIMAL_KINGDOM))
            {
                itemranges.Add("Cerberus' Collar");
                itemrefer.Add(3);
            }
        }
        if (MaxLevel >= 30)
        {
            itemranges.Add("The Spark");
            itemrefer.Add(1);
            itemranges.Add("The Pendulum");
            itemrefer.Add(1);
        }
        if (MaxLevel >= 40)
        {
            itemranges.Add("Blood Blade");
            itemrefer.Add(1);
            itemranges.Add("Titan Bow");
            itemrefer.Add(1);
            itemranges.Add("Excalibur");
            itemrefer.Add(1);
            if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_SLOTHS))
            {
                itemranges.Add("Ring of the Sloth King");
                itemrefer.Add(500);
            }
        }
        // Boots of Avarice is re-rolled on every call: the timeline and MaxLevel 100 only make it
        // eligible, and a 20% roll decides whether it joins this call's pool.
        if (MaxLevel >= 100 && AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_GOLDEN) && PrimaryData.Rand.NextDouble() < 0.2)
        {
            itemranges.Add("Boots of Avarice");
            itemrefer.Add(9);
        }
        if (MaxLevel >= 200)
        {
            itemranges.Add("Zoltan's Vengeance");
            itemrefer.Add(1);
            itemranges.Add("Swordsman's Honor");
            itemrefer.Add(500);
            itemranges.Add("Sir Duck's Shield");
            itemrefer.Add(4);
            itemranges.Add("Komi's Armor");
            itemrefer.Add(2);
            // Guard's Axe joins the pool in only 10% of calls with MaxLevel 200 or more; when it
            // does, it has the same chance as any other entry.
            if (PrimaryData.Rand.NextDouble() < 0.1)
            {
                itemranges.Add("Guard's Axe");
                itemrefer.Add(1);
            }
        }
        // Tier stays 0 unless a 15% roll passes.
        int tier = 0;
        if (PrimaryData.Rand.NextDouble() < 0.15)
        {
            // The bound uses two-thirds of MaxLevel raised to 0.66, e.g. MaxLevel 30 gives 20^0.66
            // ≈ 7.2, truncated to 7, so the tier falls in 1–7. For very small MaxLevel the bound
            // truncates to 0, Next(0) returns 0, and the tier is 1.
            tier = PrimaryData.Rand.Next((int)Math.Pow(MaxLevel * 2f / 3f, 0.66)) + 1;
        }
        // Uniform over the pool as built in this call, so adding names dilutes the chance of each
        // existing legendary.
        int number = PrimaryData.Rand.Next(itemranges.Count);
        int numSockets = 0;
        // Only items whose equip code matches one of these PrimaryData.EQUIP_TYPE values or
        // ACCESSORY can roll a socket; the others always get zero.
        if (itemrefer[number] == (int)PrimaryData.EQUIP_TYPE.ONEHANDED || itemrefer[number] == (int)PrimaryData.EQUIP_TYPE.ARMOR || itemrefer[number] == (int)PrimaryData.EQUIP_TYPE.SHIELD || itemrefer[number] == (int)PrimaryData.EQUIP_TYPE.HELMET || itemrefer[number] == (int)PrimaryData.EQUIP_TYPE.BOOT || itemrefer[number] == ACCESSORY)
        {
            if (PrimaryData.Rand.NextDouble() < 0.01)
            {
                numSockets = 1;
            }
        }
        // Affixes are empty strings and quality is rolled against the chosen name, so collection
        // rank for that specific legendary matters.
        Item ret = new Item(itemranges[number], String.Empty, String.Empty, Color.white, itemrefer[number], tier, Item.RandomItemQuality(itemranges[number]));
        ret.rarity = (int)PrimaryData.RARITY.LEGENDARY;
        ret.numSockets = numSockets;
        return ret;
    }
    /// <summary>
    /// Generates a weapon of rarity rar. Legendary is delegated entirely. Otherwise the method
    /// rolls tier (18%), socket (1%) and, only for rare items, affixes; then it picks a base name
    /// from a MaxLevel-gated pool, always with the ONEHANDED equip type.
    /// </summary>
    public static Item RandomWeapon(double MaxLevel, int rar)
    {
        int tier = 0;
        // The early return means none of the rolls below run for legendaries, so the
        // PrimaryData.Rand sequence differs between the two paths.
        if (rar == (int)PrimaryData.RARITY.LEGENDARY)
        {
            return RandomLegendary(MaxLevel);
        }
        if (PrimaryData.Rand.NextDouble() < 0.18)
        {
            // Tier range is 1 to floor(MaxLevel^0.66), e.g. MaxLevel 100 gives 100^0.66 ≈ 20.9, so
            // 1–20.
            tier = PrimaryData.Rand.Next((int)Math.Pow(MaxLevel, 0.66)) + 1;
        }
        int numSockets = 0;
        if (PrimaryData.Rand.NextDouble() < 0.01)
        {
            numSockets = 1;
        }
        string prefix = String.Empty;
        string suffix = String.Empty;
        // A rare weapon always gets at least one affix. It starts with a prefix or a suffix at
        // 50/50, and the other affix is added 33% of the time, so about 33% of rares end up with
        // both. Non-rare rarities keep both strings empty.
        if (rar == (int)PrimaryData.RARITY.RARE)
        {
            if (PrimaryData.Rand.NextDouble() < 0.5)
            {
                prefix = Item.RandomWeaponPrefix(MaxLevel);
                if (PrimaryData.Rand.NextDouble() < 0.33)
                {
                    suffix = Item.RandomWeaponSuffix(MaxLevel);
                }
            }
            else
            {
                suffix = Item.RandomWeaponSuffix(MaxLevel);
                if (PrimaryData.Rand.NextDouble() < 0.33)
                {
                    prefix = Item.RandomWeaponPrefix(MaxLevel);
                }
            }
        }
        // Base names accumulate by threshold; Beast's Claw and Wyrmling Paw additionally need
        // ForestUnlocked, read at generation time.
        List<string> itemranges = new List<string>();
        itemranges.Add("Shortsword");
        itemranges.Add("Oak Staff");
        itemranges.Add("Handaxe");
        itemranges.Add("Mace");
        itemranges.Add("Spear");
        itemranges.Add("Iron Sword");
        itemranges.Add("Wooden Wand");
        itemranges.Add("Shortbow");
        if (MaxLevel >= 3)
        {
            itemranges.Add("Broadsword");
            itemranges.Add("War Axe");
            itemranges.Add("Broad Dagger");
        }
        if (MaxLevel >= 5)
        {
            itemranges.Add("Dirk");
            itemranges.Add("Necromancer's Rod");
            if (RecruitmentBuildingScript.ForestUnlocked)
            {
                itemranges.Add("Beast's Claw");
            }
        }
        if (MaxLevel >= 7)
        {
            itemranges.Add("Scimitar");
            itemranges.Add("Minor Mage Staff");
            itemranges.Add("Javelin");
            itemranges.Add("Morning Star");
            itemranges.Add("Hammer");
            itemranges.Add("Double Axe");
            itemranges.Add("Yew Bow");
        }
        if (MaxLevel >= 24)
        {
            itemranges.Add("Katana");
            itemranges.Add("Dwarven Axe");
            itemranges.Add("Trident");
            itemranges.Add("Poignard");
            itemranges.Add("Acolyte's Wand");
            if (RecruitmentBuildingScript.ForestUnlocked)
            {
                itemranges.Add("Wyrmling Paw");
            }
            itemranges.Add("Elven Bow");
        }
        if (MaxLevel >= 32)
        {
            itemranges.Add("Greater Mage Staff");
        }
        if (MaxLevel >= 100)
        {
            itemranges.Add("Bardiche");
            itemranges.Add("Twin Fang");
            itemranges.Add("Lava Staff");
        }
        // Each base name in the final pool is equally likely; the name also feeds
        // RandomItemQuality.
        string name = itemranges[PrimaryData.Rand.Next(itemranges.Count)];
        Item ret = new Item(name, prefix, suffix, Color.white, (int)PrimaryData.EQUIP_TYPE.ONEHANDED, tier, Item.RandomItemQuality(name));
        ret.rarity = rar;
        ret.numSockets = numSockets;
        return ret;
    }
    /// <summary>
    /// Chooses one of four defensive generators uniformly. Legendary rarity short-circuits to
    /// RandomLegendary before the slot is picked, so no slot roll is consumed.
    /// </summary>
    public static Item RandomDefense(double MaxLevel, int rar)
    {
        if (rar == (int)PrimaryData.RARITY.LEGENDARY)
        {
            return RandomLegendary(MaxLevel);
        }
        // Next(4) returns 0–3, giving each generator a 25% share.
        switch (PrimaryData.Rand.Next(4))
        {
            case 0:
            default:
                return Item.RandomArmor(MaxLevel, rar);
            case 1:
                return Item.RandomHelmet(MaxLevel, rar);
            case 2:
                return Item.RandomShield(MaxLevel, rar);
            case 3:
                return Item.RandomBoots(MaxLevel, rar);
        }
    }
    /// <summary>
    /// Generates body armor using the same flow as RandomWeapon but with armor affix pickers, a 20%
    /// tier chance and the ARMOR equip type.
    /// </summary>
    public static Item RandomArmor(double MaxLevel, int rar)
    {
        if (rar == (int)PrimaryData.RARITY.LEGENDARY)
        {
            return RandomLegendary(MaxLevel);
        }
        int numSockets = 0;
        if (PrimaryData.Rand.NextDouble() < 0.01)
        {
            numSockets = 1;
        }
        string prefix = String.Empty;
        string suffix = String.Empty;
        // The rarity test below is already satisfied because legendaries returned above, so the
        // 20% roll alone decides whether a tier is drawn.
        int tier = 0;
        if (rar != (int)PrimaryData.RARITY.LEGENDARY && PrimaryData.Rand.NextDouble() < 0.2)
        {
            // Unlike weapons there is no + 1, so a rolled tier lies in 0 to floor(MaxLevel^0.66) -
            // 1; MaxLevel 100 gives 0–19, and a tier of 0 is still possible after the roll
            // succeeds.
            tier = PrimaryData.Rand.Next((int)Math.Pow(MaxLevel, 0.66));
        }
        // Same 50/50 lead-affix and 33% second-affix scheme as weapons, drawing from the armor
        // prefix and suffix pickers.
        if (rar == (int)PrimaryData.RARITY.RARE)
        {
            if (PrimaryData.Rand.NextDouble() < 0.5)
            {
                prefix = Item.RandomArmorPrefix(MaxLevel);
                if (PrimaryData.Rand.NextDouble() < 0.33)
                {
                    suffix = Item.RandomArmorSuffix(MaxLevel);
                }
            }
            else
            {
                suffix = Item.RandomArmorSuffix(MaxLevel);
                if (PrimaryData.Rand.NextDouble() < 0.33)
                {
                    prefix = Item.RandomArmorPrefix(MaxLevel);
                }
            }
        }
        // Two base names are always present, so the draw below never runs against an empty list.
        List<string> itemranges = new List<string>();
        itemranges.Add("Fur Coat");
        itemranges.Add("Apprentice's Robe");
        if (MaxLevel >= 2)
        {
            itemranges.Add("Leather Pauldrons");
        }
        if (MaxLevel >= 3)
        {
            itemranges.Add("Half Platemail");
        }
        if (MaxLevel >= 5)
        {
            itemranges.Add("Chainmail Tunic");
        }
        if (MaxLevel >= 7)
        {
            itemranges.Add("Enchanted Tunic");
        }
        if (MaxLevel >= 10)
        {
            itemranges.Add("Full Platemail");
        }
        if (MaxLevel >= 25)
        {
            itemranges.Add("Golden Breastplate");
        }
        if (MaxLevel >= 50)
        {
            itemranges.Add("Dwarven Cuirass");
        }
        string name = itemranges[PrimaryData.Rand.Next(itemranges.Count)];
        Item ret = new Item(name, prefix, suffix, Color.white, (int)PrimaryData.EQUIP_TYPE.ARMOR, tier, Item.RandomItemQuality(name));
        ret.rarity = rar;
        ret.numSockets = numSockets;
        return ret;
    }

    /// <summary>
    /// Generates a helmet with the same tier, socket and affix rules as RandomArmor, a
    /// helmet-specific name pool and the HELMET equip type.
    /// </summary>
    static public Item RandomHelmet(double MaxLevel, int rar)
    {
        if (rar == (int)PrimaryData.RARITY.LEGENDARY)
        {
            return RandomLegendary(MaxLevel);
        }
        int tier = 0;
        // Tier is 0 unless the 20% roll passes, and even then the draw starts at 0, as in
        // RandomArmor.
        if (rar != (int)PrimaryData.RARITY.LEGENDARY && PrimaryData.Rand.NextDouble() < 0.2)
        {
            tier = PrimaryData.Rand.Next((int)Math.Pow(MaxLevel, 0.66));
        }
        int numSockets = 0;
        if (PrimaryData.Rand.NextDouble() < 0.01)
        {
            numSockets = 1;
        }
        string prefix = String.Empty;
        string suffix = String.Empty;
        if (rar == (int)PrimaryData.RARITY.RARE)
        {
            if (PrimaryData.Rand.NextDouble() < 0.5)
            {
                prefix = Item.RandomArmorPrefix(MaxLevel);
                if (PrimaryData.Rand.NextDouble() < 0.33)
                {
                    suffix = Item.RandomArmorSuffix(MaxLevel);
                }
            }
            else
            {
                suffix = Item.RandomArmorSuffix(MaxLevel);
                if (PrimaryData.Rand.NextDouble() < 0.33)
                {
                    prefix = Item.RandomArmorPrefix(MaxLevel);
                }
            }
        }
        // Three names are unconditional, so the pool is never empty; collar variants need
        // ForestUnlocked.
        List<string> itemranges = new List<string>();
        itemranges.Add("Chain Coif");
        itemranges.Add("Leather Hood");
        itemranges.Add("Rogue's Hood");
        // Leather Collar needs only ForestUnlocked with no MaxLevel gate, while the later collars
        // need both the flag and a level threshold.
        if (RecruitmentBuildingScript.ForestUnlocked)
        {
            itemranges.Add("Leather Collar");
        }
        if (MaxLevel >= 4)
        {
            itemranges.Add("Horned Helm");
        }
        if (MaxLevel >= 5)
        {
            itemranges.Add("Knight's Helm");
        }
        if (MaxLevel >= 15 && RecruitmentBuildingScript.ForestUnlocked)
        {
            itemranges.Add("Wyrmhide Collar");
        }
        if (MaxLevel >= 30 && RecruitmentBuildingScript.ForestUnlocked)
        {
            itemranges.Add("Gold Plated Collar");
        }
        // Uniform pick from the assembled pool; at MaxLevel 30 with the forest unlocked there are
        // eight candidates, each at 12.5%.
        string name = itemranges[PrimaryData.Rand.Next(itemranges.Count)];
        Item ret = new Item(name, prefix, suffix, Color.white, (int)PrimaryData.EQUIP_TYPE.HELMET, tier, Item.RandomItemQuality(name));
        ret.rarity = rar;
        ret.numSockets = numSockets;
        return ret;
    }
}
