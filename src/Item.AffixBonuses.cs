/*
 * Works out an item's shown and effective numbers from its base fields, its name, and its prefix
 * and suffix strings. Most bonus getters first check for particular item names and then switch on
 * _prefix or _suffix, usually scaling with bonusLevel and tier. Defense, NetOffense and
 * PreSuffixDescription add these getters together, and the description turns the totals into
 * newline-prefixed tooltip lines. RandomItem picks an equipment slot at random and retries with a
 * higher level cap until the generated item fits. TextColor and isEternal classify the item by
 * rarity, name, type and affixes, and no method here assigns to the item's fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public partial class Item {

    /// <summary>
    /// Each check stands alone and returns true on the first match, so the order of the checks does
    /// not change the result. Substring checks such as "Amulet", "Ingot" or "Pumpkin" match every
    /// name that contains them, including prefixed or suffixed variants.
    /// </summary>
    public bool isEternal() {
        if (_name.Contains("Amulet")) {
            return true;
        }
        if(tier >= 6) {
            return true;
        }
        if (_name == "Excalibur II" || _name == "Dragon Claw" || _name == "Merlin's Wand" || _name == "Thor's Breastplate" || _name == "Butterfly Wings" || _name == "Goblin Boots" || _name == "Mephisto's Shroud" || _name == "Bee Jacket" || _name == "Turkey Leg") {
            return true;
        }
        if(type == Item.TABLET || type == Item.GEMSTONE || type == Item.SKILL_GEM || type == Item.EGG) {
            return true;
        }
        if(Name().Contains("Ingot") || _name == "Eggnog" || _name == "Whetstone" || _name == "Omnistone Alpha" || _name == "Omnistone Omega" || _name == "Jeweler's Orb" || _name == "Jeweler's Dust") {
            return true;
        }
        if(_name == "Iron Ore" || _name == "Ascension Ore") {
            return true;
        }
        if (Name().Contains("Mega-Boost") || Name().Contains("Sustained Boost")) {
            return true;
        }
        if (Name().Contains("Pumpkin")) {
            return true;
        }
        // && binds tighter than ||, so this reads as (name contains "Elven" and is not exactly
        // "Elven Bow") or name is "Candy Cane".
        if (Name().Contains("Elven") && _name != "Elven Bow" || _name == "Candy Cane") {
            return true;
        }
        if(_name == "Yolken Shield" || _name == "Shell Sandals" || _name == "Egg Head" || _name == "Egg Armor") {
            return true;
        }
        if(_prefix == "Eternal" || _suffix == "Time") {
            return true;
        }
        if(_suffix == "Mana Flow") {
            return true;
        }
        if(Imbued || rarity == EPIC) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The checks run in priority order and the first match wins. Imbued or epic items are orange
    /// even when they are also Eternal. A custom textColor that is not white beats the rarity
    /// colours, so a rare item with a custom colour keeps that colour and does not turn cyan. A
    /// plain item falls through to textColor, which is white at that point.
    /// </summary>
    public Color TextColor() {
        if (Imbued || rarity == EPIC) {
            return new Color(1, 0.66f, 0.25f);
        }
        if(_prefix == "Eternal" || _suffix == "Time") {
            return Color.magenta;
        }
        if (_name.Contains("Skill Gem")) {
            return Color.green;
        }
        // Any textColor other than white returns here, so the rarity checks below only run for
        // white items.
        if(textColor != Color.white) {
            return textColor;
        }
        if(rarity == RARE) {
            return Color.cyan;
        }
        if(rarity == LEGENDARY) {
            return Color.yellow;
        }
        return textColor;
    }

    /// <summary>
    /// rarity is passed unchanged to each slot generator. Only the level cap changes between
    /// retries.
    /// </summary>
    public static Item RandomItem(double MaxLevel, int rarity) {
        // Placeholder only. Next(n) always falls in 0..n-1 and every such value has a case, so one
        // of the branches below always replaces it.
        Item item = new Item("Broadsword", string.Empty, string.Empty, Color.white, WEAPON, 0, 1);
        int n = 7;
        // Widening n to 8 is what makes case 7 (Iron Ore) reachable. With no treasure find, the
        // ore chance per roll is 0.035 × 1/8, about 0.44%. Treasure find scales the 0.035 part, so
        // +100% makes it 0.07/8, about 0.88%.
        if(MaxLevel >= 75 && PrimaryData.Rand.NextDouble() < 0.035 * (1f + TempleTimeScript.TreasureFind())) {
            n = 8;
        }

        switch (PrimaryData.Rand.Next(n)) {
            case 0:
                item = RandomWeapon(MaxLevel, rarity);
                break;
            case 1:
                item = RandomArmor(MaxLevel, rarity);
                break;
            case 2:
                item = RandomHelmet(MaxLevel, rarity);
                break;
            case 3:
                item = RandomShield(MaxLevel, rarity);
                break;
            case 4:
                item = RandomBoots(MaxLevel, rarity);
                break;
            case 5:
                item = RandomAccessory(MaxLevel, rarity);
                break;
            case 6:
                item = RandomConsumable(MaxLevel, rarity);
                break;
            case 7:
                item = new Item("Iron Ore", string.Empty, string.Empty, Color.white, Item.CONSUMABLE, 0, 1);
                break;
        }
        // When the generator gives an item above the cap, the whole roll repeats with the cap one
        // higher. Each retry rerolls the slot and can cross the level-75 threshold for the ore
        // chance. The returned item can therefore sit above the level originally asked for.
        if(item.itemLevel <= MaxLevel) {
            return item;
        } else {
            return RandomItem(MaxLevel + 1, rarity);
        }
    }

    /// <summary>
    /// Total defense is the base plus the flat prefix and suffix bonuses, all scaled by the
    /// collection-rank multiplier. For example, base 90 with "Sturdy" gives +30, for 120; at rank 4
    /// this becomes 180.
    /// </summary>
    public IdleNumber Defense() {
        IdleNumber idleNumber = new IdleNumber(_Defense);
        idleNumber.AddNumber(PrefixBonusDefense());
        idleNumber.AddNumber(SuffixBonusDefense());

        // The same rank ladder is used in Offense: above 4 doubles, exactly 4 gives ×1.5, exactly
        // 3 gives ×1.2, and lower ranks leave the value unchanged.
        int maxRank = CollectionData.Rank(5, _name);

        if (maxRank > 4) {
            idleNumber.MultiplyBy(2);
        } else if (maxRank > 3) {
            idleNumber.MultiplyBy(1.5);
        } else if (maxRank > 2) {
            idleNumber.MultiplyBy(1.2);
        }
        return idleNumber;
    }

    /// <summary>
    /// Each percentage is applied to the unmodified base offense and added, not compounded. Base
    /// 200 with a 30% prefix and a 25% suffix gives 200 + 60 + 50 = 310. The Massive and rank
    /// multipliers from Offense are not part of this sum.
    /// </summary>
    public IdleNumber NetOffense() {
        IdleNumber idleNumber = new IdleNumber(_Offense);
        idleNumber.AddNumber(PrefixBonusDamage().toDouble() / 100 * _Offense.toDouble());
        idleNumber.AddNumber(SuffixBonusDamage().toDouble() / 100 * _Offense.toDouble());
        // Only this gemstone read is null-checked. PrefixBonusDamage and the other gemstone-type
        // branches read gemstone without a check, so they rely on gemstone being set whenever type
        // is GEMSTONE.
        if (gemstone != null) {
            idleNumber.AddNumber((gemstone.DamagePercent() / 100) * _Offense.toDouble());
        }
        return idleNumber;
    }

    /// <summary>
    /// Massive takes 0.6 of the base before the rank step, so Massive at rank 5 ends at 0.6 × 2 =
    /// 1.2 times base.
    /// </summary>
    public IdleNumber Offense() {
        double multiplier = 1;
        if (_prefix == "Massive") {
            multiplier = 0.6;
        }
        int maxRank = CollectionData.Rank(5, _name);

        if (maxRank > 4) {
            multiplier *= 2;
        } else if (maxRank > 3) {
            multiplier *= 1.5;
        } else if (maxRank > 2) {
            multiplier *= 1.2;
        }
        return new IdleNumber(_Offense.toDouble() * multiplier);
    }

    /// <summary>
    /// Builds the affix part of a tooltip. Every line starts with "\n", so the result is either
    /// empty or begins with a line break, and callers can append it directly after other text.
    /// </summary>
    public string PreSuffixDescription() {
        string str = string.Empty;
        if(_prefix == "Phasal") {
            str += "\n+" + PrefixBonusDamage().StringVersionC() + "% <RANDOM> Damage";
        }
        // Only area 19 is queried, and Galactic is the only prefix that raises it above 1. A
        // multiplier of 1.765 is shown as +76.5%.
        if(AreaDamageMultiplier(19) > 1) {
            str += "\n+" +  new IdleNumber((AreaDamageMultiplier(19) - 1) * 100).StringVersionC() + "% Bonus Damage in the Outer Worlds";
        }
        // Elements 1 through 8 are checked one by one. Prefix and suffix damage of the same
        // element are merged into one line: a 40% prefix and a 25% suffix of element 2 show as a
        // single "+65%" line. Phasal is left out here because it already got its own <RANDOM> line
        // above.
        for (int i = 1; i < 9; i++) {
            IdleNumber bonusPercent = new IdleNumber(0);
            if(PrefixBonusDamage().IsGreaterThanOrEqualTo(1) && PrefixBonusDamageElement().trait == i && _prefix != "Phasal") {
                bonusPercent.AddNumber(PrefixBonusDamage());
            }
            if( SuffixBonusDamage().IsGreaterThanOrEqualTo(1) && SuffixBonusDamageElement().trait == i) {
                bonusPercent.AddNumber(SuffixBonusDamage());
            }
            if (bonusPercent.IsGreaterThanOrEqualTo(1)) {
                str += "\n+" + bonusPercent.StringVersionC() + "% <" + ElementalTrait.elementName(i) + "> Damage";
            }
        }
        if (_prefix == "Adaptable") {
            str += "\nThis item may be equipped by most classes, but is 50% less effective.";
        }
        if(_prefix == "Troubadour's") {
            str += "\nGrants 10% of this character's base Charm as a bonus to each other stat.";
        }



        // Stats

        double Agi = netAgility();
        // The net stat getters are read once here and reused for the all-stats line and for each
        // stat's own line.
        double Vit = netVitality();
        double Int = netIntelligence();
        double Spi = netSpirit();
        double Cha = netCharm();
        double Luc = netLuck();
        double Str = netStrength();

        double statBonus = 0;
        // The all-stats line appears only when all seven stats are positive after the agility
        // penalty. Its value is the smallest of the seven, and each stat line below shows only the
        // amount above that minimum. For example, Str 10, Vit 8, and 5 for every other stat give
        // "All Stats 5", "Strength 5" and "Vitality 3".
        if(Str > 0 && Vit > 0 && Agi - _AgilityPenalty.toDouble() > 0 && Int > 0 && Luc > 0 && Cha > 0 && Spi > 0) {
            statBonus = (new List<double>() { Str, Vit, Agi - _AgilityPenalty.toDouble(), Cha, Spi, Int, Luc }).OrderBy(x => x).First();
            str += "\nBonus to All Stats: " + new IdleNumber(statBonus).StringVersionC();
        }

        if(Str - statBonus > 0) {
            str += "\nStrength Bonus: " + new IdleNumber(Str - statBonus).StringVersionC();
        }
        if (Vit - statBonus > 0) {
            str += "\nVitality Bonus: " + new IdleNumber(Vit - statBonus).StringVersionC();
        }
        // When agility covers the penalty, the penalty is taken off before the agility line is
        // compared. Otherwise the shortfall is shown as a negative bonus, truncated to a whole
        // number by the int cast.
        if(Agi >= _AgilityPenalty.toDouble()) {
            Agi -= _AgilityPenalty.toDouble();
        } else {
            str += "\nAgility Bonus: -" + (int)(_AgilityPenalty.toDouble() - Agi);
        }
        if (Agi - statBonus > 0) {
            str += "\nAgility Bonus: " + new IdleNumber(Agi - statBonus).StringVersionC();
        }
        if (Spi - statBonus > 0) {
            str += "\nSpirit Bonus: " + new IdleNumber(Spi - statBonus).StringVersionC();
        }
        if (Int - statBonus > 0) {
            str += "\nIntelligence Bonus: " + new IdleNumber(Int - statBonus).StringVersionC();
        }
        if (Cha - statBonus > 0) {
            str += "\nCharm Bonus: " + new IdleNumber(Cha - statBonus).StringVersionC();
        }
        if (Luc - statBonus > 0) {
            str += "\nLuck Bonus: " + new IdleNumber(Luc - statBonus).StringVersionC();
        }
        // Appended right after the stat lines, so the percent sign ends whichever stat line was
        // written last.
        if (type == Item.GEMSTONE) {
            str += "%";
        }
        if (Name().Contains("Gizzard Girdle")) {
            str += "\nGrants immunity to all Status Effects.";
        }
        if (Name().Contains("Butterfly Wings")) {
            str += "\nGrants a strong chance to dodge attacks.";
        } 
        // This is an else-if, so a Bee Jacket shows its travel line in place of the poison
        // immunity line, whatever GrantsImmunity returns.
        if(Name().Contains("Bee Jacket")) {
            str += "\nEnables stable travel to the Volcano and Depths areas.";
        } else if (GrantsImmunity(2)) {
            str += "\nGrants immunity to <POISON>";
        }
        if (_name == "Green Dragon's Amulet") {
            str += "\nGrants the Poison Immunity passive skill.";
        }
        if (_name == "Red Dragon's Amulet") {
            str += "\nGrants the Unnatural Haste passive skill.";
        }
        if (_name == "Metal Dragon's Amulet") {
            str += "\nGrants the Reflective Scales passive skill.";
        }
        if (_name == "Hydra's Amulet") {
            str += "\nGrants the Multi-Headed passive skill.";
        }
        if (_name == "Ethereal Dragon's Amulet") {
            str += "\nGrants the Ghostly Energy passive skill.";
        }
        if (_name == "Light Dragon's Amulet") {
            str += "\nGrants the Illumination passive skill.";
        }
        if (_name == "Dark Dragon's Amulet") {
            str += "\nGrants the Shroud of Darkness passive skill.";
        }
        if (_name == "Barbed Drake's Amulet") {
            str += "\nGrants the Adamant Spikes passive skill.";
        }
        if (_name == "Dragonlord's Amulet") {
            str += "\nGrants the passive skills of all known <Dragon> types.  Can only be equipped by Dragons.";
        }
        // Every name containing "Amulet" gets this line as well, including the dragon amulets that
        // already received a passive-skill line above.
        if (_name.Contains("Amulet")) {
            str += "\nIncreased power when worn by Dragons.";
        }
        // A multiplier of 1.25 is shown as +25%.
        if (petBonusMultiplier() > 1) {
            str += "\nGrants +" + ((petBonusMultiplier() - 1) * 100) + "% bonus to active pet bonuses.";
        }
        

        if (BonusDodge() > 0) {
            str += "\n+" + BonusDodge() * 100 + "% Chance to Dodge";
        }

        IdleNumber temp = new IdleNumber(0);
        temp.AddNumber(SuffixFlatGoldBonus());
        temp.AddNumber(PrefixFlatGoldBonus());
        if (temp.IsGreaterThanOrEqualTo(1)) {
            str += "\n+" + temp.StringVersionC() + " to Gold Found";
        }
        // HP regeneration combines the prefix and suffix amounts into one line. For example, a
        // Staff of Growth with bonusLevel 16 gives 2 + 16^0.25 = 4.
        double value = 0;
        value += PrefixHealthRegen();
        value += SuffixHealthRegenPercentage();
        if (value > 0) {
            str += "\n+" + new IdleNumber(value).StringVersionC() + "% HP Regeneration";
        }
        // MP regeneration is shown as a chance to skip a cooldown turn, using the combined prefix
        // and suffix amounts.
        value = 0;
        value += PrefixMPRegen();
        value += SuffixMPRegenPercentage();
        if (value > 0) {
            str += "\n+" + (new IdleNumber(value).StringVersionC()) + "% Chance to Skip 1 Cooldown Turn";
        }
        value = 0;
        value += TMBossChanceBonus();
        if(value > 0) {
            // The bonus is a fraction, so 0.05 shows as "5.00%".
            str += "\n+" + (value * 100).ToString("0.00") + "% Chance for Time Mana Mini-Bosses";
        }

        // Multipliers start at 1 and only show once they exceed 1, whereas additive bonuses start
        // at 0.
        float fValue = 1;
        fValue *= SuffixHealingSkillMultiplier();
        if (fValue > 1) {
            str += "\n" + fValue + "x Multiplier for Healing Skills";
        }
        fValue = 0;
        fValue += PrefixXPPercentBonus() + (float)SuffixXPPercentBonus();
        if (fValue > 0) {
            str += "\n+" + (fValue * 100) + "% XP Earned";
        }
        fValue = 0;
        fValue += (float)SuffixTPPercentBonus();
        if (fValue > 0) {
            str += "\n+" + (fValue*100).ToString("0.00") + "% Bonus from Training Points";
        }
        
        fValue = PrefixBoostAddition();
        if(fValue > 0) {
            str += "\n" + fValue * 100 + "% Additional Boost when any Boost is active";
        }
        fValue = 0;
        fValue += PrefixLifeLeachPercent();
        if (fValue > 0) {
            // Scaling by 1000, truncating, then dividing by 10.0 keeps one decimal place. 0.05
            // becomes 50 / 10.0 = 5.
            str += "\n" + (int)(fValue * 1000) / 10.0 + "% Life Leech";
        }
        fValue = 0;
        // The prefix and suffix skill power are summed, so Vivirax's Cloak with "the Lich" shows
        // 0.33 + 0.27 = +60%.
        fValue += this.prefixSkillPowerBonus() + this.suffixSkillPowerBonus();
        if (fValue > 0) {
            str += "\n+" + (int)(fValue * 1000) / 10.0  + "% Skill Power";
        }
        fValue = 0;
        fValue += GoldPercentBonus();
        if (fValue > 0) {
            str += "\n+" + (int)(fValue * 1000) / 10.0 + "% Gold Found";
        }
        fValue = 0;
        fValue += PrefixAggroBonus();
        if (fValue > 0) {
            str += "\nIncreased chance to be Targeted";
        }


        // Stuff That goes last
        fValue = 0;
        fValue += PrefixTreasureFindBonus();
        if(fValue > 0) {
            str += "\n+" + (PrefixTreasureFindBonus()*100).ToString() + "% Treasure Find";
        }
        fValue = 1;
        fValue *= SuffixNatureDefenseMultiplier();
        if(fValue > 1) {
            str += "\n" + fValue + "x to Character Defense against <Nature>";
        }
        
        // TMMultiplier starts at 1, so (value − 1) × 100 is the added percentage. A value of 1.15
        // shows as "+15.00%".
        fValue = (float)TMMultiplier();
        if(fValue > 1) {
            str += "\n+" + ((fValue - 1) * 100).ToString("0.00") + "% to Time Mana earned";
            // This note matches CannotUseInAlchemy. It is only reached when the multiplier is
            // above 1, which a Mana Flow suffix always ensures, because it adds at least 0.1.
            if(_suffix == "Mana Flow") {
                str += "\nThis item cannot be used in Alchemy";
            }
        }
        

        if (PrefixSpikeBonus().IsGreaterThanOrEqualTo(1)) {
            str += "\nReturns " + PrefixSpikeBonus().StringVersionC() + "% of enemy's attack damage";
        }
        switch (_prefix) {
            case "Precise":
                str += "\n+5% Critical Hit Chance";
                break;
            case "Massive":
                str += "\nNormal attacks target all enemies";
                break;
        }
        switch (_suffix) {
            case "Venom":
                str += "\nModerate chance to inflict <Poison>";
                break;
            case "the Serpent":
                str += "\nVery High chance to inflict <Poison>";
                break;
            case "Deception":
                str += "\nSlight chance to inflict <Charm>";
                break;
            case "Quick Strikes":
                str += "\nNormal attacks hit twice";
                break;
        }
        // The same condition appears in isEternal and TextColor.
        if (_prefix == "Eternal" || _suffix == "Time") {
            str += "\nRemains after performing a Time Warp";
        }
        return str;
    }

    public bool CannotUseInAlchemy() {
        if(_suffix == "Mana Flow") {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Ring of Moments returns early, so it does not stack with a Dimensional prefix. The prefix is
    /// matched by substring rather than by equality.
    /// </summary>
    public float PrefixBoostAddition() {
        if (Name().Contains("Ring of Moments")) {
            return 0.1f;
        }
        if (_prefix.Contains("Dimensional")) {
            return 0.05f;
        }
        return 0;
    }

    /// <summary>
    /// Dragon Tooth returns 0.20 before the prefix switch, so on that item a Precise prefix adds
    /// nothing more.
    /// </summary>
    public float PrefixCriticalHitChanceBonus() {
        if (Name().Contains("Dragon Tooth")) {
            return 0.20f; ;
        }
        switch (_prefix) {
            case "Precise":
                return 0.05f;
            default:
                return 0;
        }
    }

    /// <summary>
    /// 2 + bonusLevel^0.25 grows slowly: bonusLevel 0 gives 2, and bonusLevel 81 gives 5.
    /// </summary>
    public double PrefixHealthRegen() {
        if(_name == "Ring of the Green Shaman") {
            return 2 + Math.Pow(bonusLevel, 0.25);
        }
        if (_name == "Staff of Growth") {
            return 2 + Math.Pow(bonusLevel, 0.25);
        }
        return 0;
    }

    /// <summary>
    /// 2 + bonusLevel^0.37, the same shape as the HP regeneration formula but with a steeper
    /// exponent.
    /// </summary>
    public double PrefixMPRegen() {
        if (_name == "Shaman's Conduit") {
            return 2 + Math.Pow(bonusLevel, 0.37);
        }
        return 0;
    }

    /// <summary>
    /// The result is a multiplier on 100%. Galactic at tier 1 with bonusLevel 10 gives (160 + 16.5)
    /// / 100 = 1.765. At tier 1 the tier term is always zero.
    /// </summary>
    public double AreaDamageMultiplier(int area) {
        if(area == 19 && _prefix == "Galactic") {
            return (160 + (bonusLevel * 1.65) + (((tier-1)*bonusLevel)/2))/100;
        }
        return 1;
    }

    /// <summary>
    /// A named item's base value is added to whatever its prefix grants, and an item with neither a
    /// listed name nor a damage prefix returns 0. For example, Zoltan's Vengeance with bonusLevel 5
    /// at tier 1 has a base of 50; with "Flaming" it returns 50 + 20 + 5 = 75.
    /// </summary>
    public IdleNumber PrefixBonusDamage() {
        double baseValue = 0;
        if (type == GEMSTONE) {
            // Gemstones return their own percentage and skip the name and prefix logic entirely.
            return new IdleNumber(gemstone.DamagePercent());
        }
        if (_name == "Boots of Avarice") {
            // This value depends on the gold currently held, not only on the item. 1e10 gold gives
            // (1e10)^0.1 × 5 = 50 added to the base.
            baseValue = bonusLevel + (((tier - 1) * bonusLevel) / 3.0) + (Math.Pow(PrimaryData._gold.toDouble(), 0.1) * 5);
        }
        if (_name == "Zoltan's Vengeance") {
            baseValue = 40 + bonusLevel*2 + (((tier - 1) * bonusLevel) / 2);
        }
        if (_name == "Ring of Twilight") {
            baseValue = 15 + bonusLevel + (((tier - 1) * bonusLevel) / 3);
        }
        if (_name == "Ice Talons") {
            baseValue = 10 + bonusLevel + (((tier - 1) * bonusLevel) / 3);
        }
        if (_name == "Sentinel's Suit") {
            baseValue = 25 + (bonusLevel * 1.5) + (((tier - 1) * bonusLevel) * 0.4);
        }
        if (_name == "Soul Slicer") {
            baseValue = 15 + bonusLevel * 2 + (((tier - 1) * bonusLevel) / 2);
        }
        if (_name == "Staff of Divinity") {
            baseValue = 25 + bonusLevel * 2 + (((tier - 1) * bonusLevel) / 2);
        }
        if (_name == "The Spark") {
            baseValue = 40 + bonusLevel * 2 + (((tier - 1) * bonusLevel) / 2);
        }
        if (_name == "Ghostly Curtain") {
            baseValue = 15 + bonusLevel * 2 + (((tier - 1) * bonusLevel) / 2);
        }
        switch (_prefix) {
            case "Flaming":
                return new IdleNumber(baseValue + 20 + bonusLevel + (((tier - 1) * bonusLevel) / 3));
            case "Sharp":
                return new IdleNumber(baseValue + 20 + bonusLevel + (((tier - 1) * bonusLevel) / 3));
            case "Modified":
                return new IdleNumber(baseValue + 20 + bonusLevel + (((tier - 1) * bonusLevel) / 3));
            case "Natural":
                return new IdleNumber(baseValue + 20 + bonusLevel + (((tier - 1) * bonusLevel) / 3));
            case "Phasal":
                return new IdleNumber(baseValue + 30 + bonusLevel * 2 + (((tier - 1) * bonusLevel) / 2));
            default:
                return new IdleNumber(baseValue);
        }
    }

    /// <summary>
    /// Every listed prefix grants at least 1 defense, even on an item whose base defense is 0.
    /// </summary>
    public IdleNumber PrefixBonusDefense() {
        switch (_prefix) {
            case "Sturdy":
                // For example, base 2 gives 2/3, which is below 1, so the bonus is raised to 1.
                // Base 90 gives 30.
                if (!_Defense.GetDividedBy(3).IsGreaterThanOrEqualTo(1)) {
                    return new IdleNumber(1);
                }
                return _Defense.GetDividedBy(3);
            case "Reinforced":
                if(!_Defense.GetDividedBy(2).IsGreaterThanOrEqualTo(1)) {
                    return new IdleNumber(1);
                }
                return _Defense.GetDividedBy(2);
            case "Stalwart":
                if (_Defense.toDouble() * 0.66 < 1) {
                    return new IdleNumber(1);
                }
                return new IdleNumber(_Defense.toDouble() * 0.66);
            case "Dimensional":
                if (_Defense.toDouble() * 0.66 < 1) {
                    return new IdleNumber(1);
                }
                return new IdleNumber(_Defense.toDouble() * 0.66);
            // The floor test uses half of the base, but the returned bonus is the full base. Base
            // 1 gives half = 0.5, so the result is 1; base 40 returns 40.
            case "Diamond":
                if (_Defense.toDouble() * 0.5 < 1) {
                    return new IdleNumber(1);
                }
                return new IdleNumber(_Defense.toDouble());
            case "Colossal":
                if (_Defense.toDouble() * 0.5 < 1) {
                    return new IdleNumber(1);
                }
                return new IdleNumber(_Defense.toDouble()*1.5);
            default:
                return new IdleNumber(0);
        }
    }

    /// <summary>
    /// Named items are checked before the prefix. An item without a listed name or a damage prefix
    /// gets element 1. Ghostly Curtain has a base damage value in PrefixBonusDamage but no entry
    /// here, so its element comes from the prefix switch. PreSuffixDescription pairs this element
    /// with PrefixBonusDamage.
    /// </summary>
    public ElementalTrait PrefixBonusDamageElement() {
        if (type == GEMSTONE) {
            return gemstone.DamageType();
        }
        if (_name == "Boots of Avarice") {
            return new ElementalTrait(5);
        }
        if (_name == "Ring of Twilight") {
            return new ElementalTrait(5);
        }
        if (_name == "Sentinel's Suit") {
            return new ElementalTrait(6);
        }
        if (_name == "Ice Talons") {
            return new ElementalTrait(2);
        }
        if (_name == "Zoltan's Vengeance") {
            return new ElementalTrait(2);
        }
        if (_name == "Soul Slicer") {
            return new ElementalTrait(3);
        }
        if (_name == "Staff of Divinity") {
            return new ElementalTrait(5);
        }
        if (_name == "The Spark") {
            return new ElementalTrait(2);
        }
        switch (_prefix) {
            case "Flaming":
                return new ElementalTrait(2);
            case "Sharp":
                return new ElementalTrait(1);
            case "Modified":
                return new ElementalTrait(4);
            case "Natural":
                return new ElementalTrait(7);
            case "Phasal":
                return ElementalTrait.RandomElement(); // Random
            default:
                return new ElementalTrait(1);
        }
    }

    public float PrefixStatusInflictChance() {
        return 0;
    }

    public StatusEffect PrefixStatusAilment() {
        return new StatusEffect(0);
    }

    public bool IsGemEquipment() {
        return _name == "Gem Blade";
    }

    /// <summary>
    /// These stat prefixes scale with itemLevel + bonusLevel, not with tier. "Giant's" at itemLevel
    /// 20 and bonusLevel 4 gives 24 × 4.25 = 102 Strength. The same prefix gives 60 Vitality in
    /// PrefixVitalityBonus.
    /// </summary>
    public IdleNumber PrefixStrengthBonus() {
        if (type == GEMSTONE) {
            return new IdleNumber(gemstone.StrengthBonus());
        }
        switch (_prefix) {
            case "Vicious":
                return new IdleNumber((itemLevel + bonusLevel) * 2);
            case "Giant's":
                return new IdleNumber((itemLevel + bonusLevel) * 4.25);
            case "Tiger's":
                return new IdleNumber((itemLevel + bonusLevel) * 4);
            default:
                return new IdleNumber(0);
        }
    }

    /// <summary>
    /// "Sturdy" also appears in PrefixBonusDefense, so it raises both vitality and defense.
    /// </summary>
    public IdleNumber PrefixVitalityBonus() {
        if (type == GEMSTONE) {
            return new IdleNumber(gemstone.VitalityBonus());
        }
        switch (_prefix) {
            case "Sturdy":
                return new IdleNumber((itemLevel + bonusLevel) * 1);
            case "Vigorous":
                return new IdleNumber((itemLevel + bonusLevel) * 1);
            case "Healthy":
                return new IdleNumber((itemLevel + bonusLevel) * 1.5);
            case "Giant's":
                return new IdleNumber((itemLevel + bonusLevel) * 2.5);
            default:
                return new IdleNumber(0);
        }
    }

    public float PrefixLifeLeachPercent() {
        if(_name == "Blood Blade") {
            return 0.05f;
        }
        return 0;
    }

    public float prefixSkillPowerBonus() {
        if (_name == "Vivirax's Cloak") {
            return 0.33f;
        }
        return 0;
    }

    public float suffixSkillPowerBonus() {
        if (_suffix == "the Lich") {
            return 0.27f;
        }
        return 0;
    }

    public float PrefixAggroBonus() {
        if (_name == "Victor's Target") {
            return 1f;
        }
        return 0;
    }

    /// <summary>
    /// "Tiger's" also grants Strength, at twice this rate.
    /// </summary>
    public IdleNumber PrefixAgilityBonus() {
        if (type == GEMSTONE) {
            return new IdleNumber(gemstone.AgilityBonus());
        }
        switch (_prefix) {
            case "Quicksilver":
                return new IdleNumber((itemLevel + bonusLevel) * 1);
            case "Light":
                return new IdleNumber((itemLevel + bonusLevel) * 1);
            case "Tiger's":
                return new IdleNumber((itemLevel + bonusLevel) * 2);
            case "Swarming":
                return new IdleNumber((itemLevel + bonusLevel) * 3);
            default:
                return new IdleNumber(0);
        }
    }

    public IdleNumber PrefixIntelligenceBonus() {
        if (type == GEMSTONE) {
            return new IdleNumber(gemstone.IntelligenceBonus());
        }
        return new IdleNumber(0);
    }

    /// <summary>
    /// Spirit is filled from the gemstone's WisdomBonus.
    /// </summary>
    public IdleNumber PrefixSpiritBonus() {
        if (type == GEMSTONE) {
            return new IdleNumber(gemstone.WisdomBonus());
        }
        return new IdleNumber(0);
    }

    public IdleNumber PrefixCharmBonus() {
        if (type == GEMSTONE) {
            return new IdleNumber(gemstone.CharmBonus());
        }
        return new IdleNumber(0);
    }

    /// <summary>
    /// Fortuitous applies ×2 to each level term separately, which equals ×2 on their sum.
    /// </summary>
    public IdleNumber PrefixLuckBonus() {
        if (type == GEMSTONE) {
            return new IdleNumber(gemstone.LuckBonus());
        }
        switch (_prefix) {
            case "Fortuitous":
                return new IdleNumber(itemLevel * 2 + bonusLevel * 2);
            case "Jester's":
                return new IdleNumber(itemLevel * 1.5 + bonusLevel * 1.5);
            case "Charmed":
                return new IdleNumber((itemLevel + bonusLevel) * 2.25);
            default:
                return new IdleNumber(0);
        }
    }

    /// <summary>
    /// The Ring of Retribution base and the Spiked amount add together. Spiked never gives less
    /// than 5: itemLevel 16 with bonusLevel 0 at tier 1 gives √16 = 4, which is raised to 5.
    /// </summary>
    public IdleNumber PrefixSpikeBonus() {
        double baseValue = 0;
        if (_name == "Ring of Retribution") {
            baseValue = 10 + bonusLevel * 2 + (((tier - 1) * bonusLevel) / 3);
        }
        switch (_prefix) {
            case "Spiked":
                baseValue += Math.Max(5, Math.Sqrt(itemLevel) + bonusLevel * 2 + (((tier - 1) * bonusLevel) / 3));
                break;
        }
        return new IdleNumber(baseValue);
    }

    public float SuffixWizardPowerBonus() {
        return 0f;
    }

    /// <summary>
    /// Candy Cane and Looter's use the same level expression divided by 1000 and add together, with
    /// Candy Cane weighted 2.5 times.
    /// </summary>
    public float PrefixTreasureFindBonus() {
        float newValue = 0;
        if (_name == "Candy Cane") {
            newValue = (float)(((itemLevel + bonusLevel + (((tier - 1) * bonusLevel) / 3)) / 1000)) * 2.5f;
        }
        switch (_prefix) {
            case "Looter's":
                newValue += (float)(((itemLevel + bonusLevel + (((tier - 1) * bonusLevel) / 3)) / 1000));
                break;
        }
        return newValue;
    }

    /// <summary>
    /// The suffix gold bonus is added to any Lucrative amount. Lucrative takes the smaller of
    /// x^0.33 and x/130, where x is the level expression. For x = 130 the linear term gives 1
    /// (+100%), while the power term is about 4.98.
    /// </summary>
    public float GoldPercentBonus() {
        float newValue = SuffixGoldPercentBonus();
        switch (_prefix) {
            case "Lucrative":
                return newValue + (float)Math.Min(Math.Pow(itemLevel + bonusLevel + (((tier - 1) * bonusLevel) / 3), 0.33), (itemLevel + bonusLevel + (((tier - 1) * bonusLevel) / 3)) / 130);
            default:
                return newValue;
        }
    }

    /// <summary>
    /// Midas' Spear counts only a third of bonusLevel. Merchants uses min(x^0.4, x/110), so x = 110
    /// also gives 1.
    /// </summary>
    public float SuffixGoldPercentBonus() {
        float newValue = 0;
        if(_name == "Midas' Spear") {
            newValue += (float)Math.Min(Math.Pow(itemLevel + bonusLevel / 3 + (((tier - 1) * bonusLevel) / 3), 0.2), (itemLevel + bonusLevel/3 + (((tier - 1) * bonusLevel) / 7)) / 200);
        }
        switch (_suffix) {
            case "Merchants":
                return newValue + (float)Math.Min(Math.Pow(itemLevel + bonusLevel + (((tier - 1) * bonusLevel) / 3), 0.4), (itemLevel + bonusLevel + (((tier - 1) * bonusLevel) / 3)) / 110);
            default:
                return newValue;
        }
    }

    /// <summary>
    /// Midas' Spear returns before the prefix switch, so a Shiny prefix on it adds nothing. Shiny
    /// never gives less than 1.
    /// </summary>
    public IdleNumber PrefixFlatGoldBonus() {
        if (_name == "Midas' Spear") {
            return new IdleNumber(10 + bonusLevel + (((tier - 1) * bonusLevel) / 2));
        }
        switch (_prefix) {
            case "Shiny":
                return new IdleNumber(Math.Max(itemLevel / 2 + bonusLevel + (((tier - 1) * bonusLevel) / 3), 1));
            default:
                return new IdleNumber(0);
        }
    }

    /// <summary>
    /// Mana Master's Ring returns early with the same formula as Scholar's, ignoring its prefix.
    /// Scholar's with bonusLevel 10 at tier 1 gives 0.2 + 0.2 = 0.4, shown as +40% XP.
    /// </summary>
    public float PrefixXPPercentBonus() {
        if(_name == "Mana Master's Ring") {
            return 0.2f + (bonusLevel / 50f) + ((tier - 1) * bonusLevel / (float)150);
        }
        switch (_prefix) {
            case "Scholar's":
                return 0.2f + (bonusLevel / 50f) + ((tier - 1) * bonusLevel / (float)150);
            case "Learner's":
                return 0.1f + (bonusLevel / 75f) + ((tier - 1) * bonusLevel / (float)225);
            case "Professor's":
                return 0.25f + (bonusLevel / 40f) + ((tier - 1) * bonusLevel / (float)120);
            default:
                return 0;
        }
    }

    /// <summary>
    /// Replenishing never gives less than 1, and bonusLevel 0 gives exactly 1. The Sloth King bonus
    /// applies only when the suffix is not Replenishing.
    /// </summary>
    public double SuffixHealthRegenPercentage() {
        switch (_suffix) {
            case "Replenishing":
                return Math.Max(1, 1 + Math.Pow(bonusLevel + ((bonusLevel) * (tier - 1) / 3), 0.28));
            default:
                if (Name().Contains("Sloth King")) {
                    return Math.Max(2, 2 + Math.Pow(bonusLevel + ((bonusLevel) * (tier - 1) / 3), 0.40));
                }
                return 0;
        }
    }

    /// <summary>
    /// The two ring names assign the value and the affixes add to it. A name containing both ring
    /// names keeps the Mana Master's Ring value. Eons with bonusLevel 0 gives 1 + 0.15 = 1.15.
    /// </summary>
    public double TMMultiplier() {
        double value = 1;
        if(_name.Contains("Ring of Destiny")) {
            value = 1.15 + Math.Sqrt(bonusLevel + ((bonusLevel) * (tier - 1) / 3)) / 100;
        }
        if (_name.Contains("Mana Master's Ring")) {
            value = 1.10 + Math.Sqrt(bonusLevel + ((bonusLevel) * (tier - 1) / 3)) / 120;
        }
        if (_suffix == "Eons") {
            value += 0.15f + (float)(Math.Sqrt(bonusLevel + ((bonusLevel) * (tier - 1) / 3)) / 55);
        } else if(_suffix == "Mana Flow") {
            value += 0.1f + (float)(Math.Sqrt(bonusLevel + ((bonusLevel) * (tier - 1) / 3)) / 90);
        }
        if (_prefix == "Momentous") {
            value += 0.1f + (float)(Math.Sqrt(bonusLevel + ((bonusLevel) * (tier - 1) / 3)) / 75);
        }
        return value;
    }

    /// <summary>
    /// Both suffixes never give less than 1. Efficiency uses itemLevel / 5 plus half of bonusLevel.
    /// </summary>
    public double SuffixMPRegenPercentage() {
        switch (_suffix) {
            case "Replenishing":
                return Math.Max(1, 1 + Math.Pow(bonusLevel + ((bonusLevel) * (tier - 1) / 3), 0.2));
            case "Efficiency":
                return Math.Max(1, itemLevel / 5 + bonusLevel / 2 + ((bonusLevel) * (tier - 1) / 3));
            default:
                return 0;
        }
    }
    public double TMBossChanceBonus() {
        if (_name == "Mana Master's Ring") {
            return 0.05f;
        }
        return 0;
    }
    /// <summary>
    /// Mana Master's Ring returns early, so a Mastery suffix on it adds nothing here, though
    /// Mastery still counts in SuffixXPPercentBonus.
    /// </summary>
    public double SuffixTPPercentBonus() {
        if (_name == "Mana Master's Ring") {
            return 0.08f + ((bonusLevel + (bonusLevel) * (tier - 1) / 3) / 70f);
        }
        switch (_suffix) {
            case "Mastery":
                return 0.1f + ((bonusLevel + (bonusLevel) * (tier - 1) / 3) / 60f);
            default:
                return 0;
        }

    }
    public double SuffixXPPercentBonus() {
        switch (_suffix) {
            case "Mastery":
                return 0.3f + ((bonusLevel + (bonusLevel) * (tier - 1) / 3) / 40f);
            default:
                return 0;
        }
    }

    /// <summary>
    /// Venom and the Serpent use the same effect id in SuffixStatusAilment and differ only in this
    /// chance.
    /// </summary>
    public float SuffixStatusInflictChance() {
        switch (_suffix) {
            case "Venom":
                return 0.5f;
            case "Deception":
                return 0.33f;
            case "the Serpent":
                return 1;
            default:
                return 0;
        }
    }

    public float SuffixNatureDefenseMultiplier() {
        switch (_suffix) {
            case "Taming":
                return 1.5f;
            default:
                return 1;
        }
    }

    public StatusEffect SuffixStatusAilment() {
        switch (_suffix) {
            case "Venom":
                return new StatusEffect(2);
            case "Deception":
                return new StatusEffect(6);
            case "the Serpent":
                return new StatusEffect(2);
            default:
                return new StatusEffect(0);
        }
    }

    public float SuffixHealingSkillMultiplier() {
        switch (_suffix) {
            case "Aid":
                return 1.5f;
            default:
                return 1;
        }
    }

    /// <summary>
    /// Ring of Twilight also has the same base in PrefixBonusDamage, so it counts on both sides.
    /// "Pain" with bonusLevel 6 at tier 1 gives 25 + 6 = 31.
    /// </summary>
    public IdleNumber SuffixBonusDamage() {
        double baseValue = 0;
        if (_name == "Ring of Twilight") {
            baseValue = 15 + bonusLevel + (((tier - 1) * bonusLevel) / 3);
        }
        switch (_suffix) {
            case "Pain":
                return new IdleNumber(baseValue + 25 + bonusLevel + (((tier - 1) * bonusLevel) / 3));
            case "Light":
                return new IdleNumber(baseValue + 33 + bonusLevel + (((tier - 1) * bonusLevel) / 3));
            case "Darkness":
                return new IdleNumber(baseValue + 33 + bonusLevel + (((tier - 1) * bonusLevel) / 3));
            case "the Nether":
                return new IdleNumber(baseValue + 33 + bonusLevel + (((tier - 1) * bonusLevel) / 3));
            case "Holy War":
                return new IdleNumber(baseValue + 50 + (bonusLevel * 1.5) + (((tier - 1) * bonusLevel) / 2));
            default:
                return new IdleNumber(baseValue);
        }
    }

    /// <summary>
    /// Defiance never gives less than 1 and uses half of itemLevel plus the bonus and tier terms.
    /// </summary>
    public IdleNumber SuffixBonusDefense() {
        switch (_suffix) {
            case "Defiance":
                return new IdleNumber(Math.Max ( 1, itemLevel / 2 + bonusLevel + (bonusLevel) * (tier-1) / 3 ));
            default:
                return new IdleNumber(0);
        }
    }
}
