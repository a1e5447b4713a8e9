/*
 * Computes a hero's five derived stats (agility, charm, vitality, luck and spirit) from its base
 * stat, equipment, gemstones, status effects, party passives, area, inventory tablets, timelines,
 * ads, pets, achievements and temple statues. All five methods use the same pipeline. An equipment
 * loop builds a flat equipment total and an additive gemstone factor. A float multiplier starts at
 * 1 plus a hundredth of that total plus SlimeMult, and each modifier then multiplies into it. The
 * result is (prestige-scaled base plus equipment) times the multiplier, gemstone, achievement and
 * statue factors, wrapped in an IdleNumber. The methods only read shared static state from
 * PrimaryData, InventoryScript and the other scripts and change nothing, so they can be called in
 * any order.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;
using UnityEngine.Purchasing;
using UnityEngine.Advertisements;
using System;

public partial class HeroData
{
    ////////////CALCULATED AGILITY////////////////
    ////AKA, the one that rules everything/////////

    public IdleNumber calculatedAgility()
    {
        // The equipment total is used twice: it is added flat to the base stat, and a hundredth of
        // it goes into the starting multiplier. For example, a total of 50 gives +50 flat and +0.5
        // on the multiplier.
        double equipmentStats = 0;
        // Gem bonuses add to one another rather than multiply, and they touch only the final
        // product. For example, two gems at 10 each give 1 + 0.1 + 0.1 = 1.2.
        double gemstoneBonus = 1;

        foreach (Item item in AllEquipment())
        {
            equipmentStats += item.netAgility();

            // For a dragon, an amulet adds its agility twice more on top of the line above, so
            // that item's agility counts three times in all.
            if (item._name.Contains("Amulet") && isDragon()) {
                equipmentStats += item.netAgility() * 2;
            }

            if (item.gemstone != null)
            {
                gemstoneBonus += item.gemstone.AgilityBonus() / 100;

                // Gemstone equipment adds the same gem bonus a second time, so that gem's share is
                // doubled.
                if (item.IsGemEquipment()) {
                    gemstoneBonus += item.gemstone.AgilityBonus() / 100;
                }

            }

            // A Troubadour's item adds a tenth of base charm, prestige-scaled as base stats are,
            // as flat agility. For example, base charm 200 adds 20 flat and 0.2 on the multiplier.
            // It reads baseCharm rather than calling calculatedCharm, so one stat method never
            // calls another.
            if (item._prefix == "Troubadour's" ) {

                double charm = baseCharm.toDouble();

                if (PrestigeTier > 1) {
                    charm = charm * PrestigeStatMultiplier();
                }

                equipmentStats += charm / 10;
            }
        }

        // Each status effect numbered 4 adds a third to the sum, so three of them add 1. Every
        // later modifier multiplies this sum, so their order does not change the value apart from
        // float rounding.
        float multiplierBonus = 1 + statusEffects.Where(x => x.effectNumber == 4).Count() / 3f + (float)(equipmentStats / 100) + SlimeMult;

        // Frenzy scales by its count plus one: one frenzy doubles the multiplier and two triple
        // it.
        if (statusEffects.Where(x => x.effectNumber == (int)STATUS_EFFECTS.FRENZY).Count() > 0) {
            multiplierBonus *= statusEffects.Where(x => x.effectNumber == (int)STATUS_EFFECTS.FRENZY).Count() + 1;
        }

        // Effect 16 multiplies by 1.5.
        if (statusEffects.Where(x => x.effectNumber == (int)STATUS_EFFECTS.TREASURE_FRENZY).Count() > 0) {
            multiplierBonus *= 1.5f;
        }

        // Barrier gives a single 1.5 however many barrier effects are present.
        if (statusEffects.Where(x => x.effectNumber == (int)STATUS_EFFECTS.BARRIER).Count() > 0) {
            multiplierBonus *= 1.5f;
        }

        // The TP bonus is applied on every call, with no condition of its own.
        multiplierBonus *= TPBonusMultiplier();

        // Global Passives
        foreach (var hero in PrimaryData.HeroList()) {
            // Nimble Training counts only the other heroes in the party, and each one that has it
            // multiplies by 1.2, so two such heroes give 1.44. Unnatural Haste also counts this
            // hero itself.
            if (hero != this && hero.HasPassive("Nimble Training")) {
                multiplierBonus = multiplierBonus * 1.2f;
            }

            if (hero.HasPassive("Unnatural Haste")) {
                multiplierBonus = multiplierBonus * 1.15f;
            }
        }

        // For an undead hero, each party hero with the passive, itself included, multiplies by
        // 1.2.
        if (ClassType(classNum) == UNDEAD) {
            foreach (var hero in PrimaryData.HeroList()) {
                if(hero.HasPassive("Undead, Halloween Spirit")) {
                    multiplierBonus = multiplierBonus * 1.2f;
                }
            }
        }

        // This applies to classes whose name contains Wolf, or to the werewolf class. Each other
        // party hero with Pack Animal multiplies by 1.15.
        if (characterClass.Contains("Wolf") || classNum == CLASS_WEREWOLF) {
            foreach (var hero in PrimaryData.HeroList()) {
                if (hero != this && hero.HasPassive("Pack Animal")) {
                    multiplierBonus = multiplierBonus * 1.15f;
                }
            }
        }

        // The three branches exclude one another, and the first match wins. A machine gets 1.1 for
        // each gadgeteer in the party, itself included if it is one. Otherwise a vampire shown
        // with the bat sprite gets 2.5. Otherwise a Robotic Armor skill gives 1.1, so a machine
        // never gets the Robotic Armor boost here.
        if (ClassType(classNum) == MACHINE || GemSkillName().Contains("Machine")) {
            foreach (var hero in PrimaryData.HeroList()) {
                if (hero.classNum == CLASS_GADGETEER) {
                    multiplierBonus = multiplierBonus * 1.1f;
                }
            }
        }
        else if (characterClass.Contains("Vampire") && spriteSheetName == "bat") {
            multiplierBonus = multiplierBonus * 2.5f;
        }
        else if (SkillB != null) {
            if (SkillB.skillname.Contains("Robotic Armor") || GemSkillName().Contains("Robotic Armor")) {
                multiplierBonus = multiplierBonus * 1.1f;
            }
        }

        // Molecular Runes is checked only when SkillB exists, even when the name comes from the
        // gem skill. The werewolf-sprite 1.3 applies only when that first condition fails and a
        // Skill is set.
        if (SkillB != null && (SkillB.skillname.Contains("Molecular Runes") || GemSkillName().Contains("Molecular Runes"))) {
            multiplierBonus = multiplierBonus * 1.1f;
        } else if(Skill != null && spriteSheetName == "Werewolf") {
            multiplierBonus = multiplierBonus * 1.3f;
        }

        // Night Vision needs a non-null SkillB as well as the passive. It doubles the multiplier
        // in area levels 7 to 9 and stacks with Night Mastery's 1.5 to give 3 in all.
        if (SkillB != null && HasPassive("Night Vision")) {
            if (PrimaryData.AreaLevel() == 7 || PrimaryData.AreaLevel() == 8 || PrimaryData.AreaLevel() == 9) {
                multiplierBonus = multiplierBonus * 2;
            }
        }

        if (HasPassive("Night Mastery")) {
            if (PrimaryData.AreaLevel () == 7 || PrimaryData.AreaLevel () == 8 || PrimaryData.AreaLevel () == 9) {
                multiplierBonus = multiplierBonus * 1.5f;
            }
        }

        // Friend of the Forest acts only in area levels 1 to 3, the mirror of the Night Mastery
        // range above.
        if (HasPassive ("Friend of the Forest")) {
            if (PrimaryData.AreaLevel() == 1 || PrimaryData.AreaLevel () == 2 || PrimaryData.AreaLevel () == 3) {
                multiplierBonus = multiplierBonus * 1.5f;
            }
        }

        // Rank bonuses unlock at HighLevel 10, 25 and 50. They multiply together when more than
        // one rank names this stat, and the stat name must equal "Agility" exactly.
        if(HighLevel() >= 10 && Rank1Stat == "Agility") {
            multiplierBonus = multiplierBonus * (1 + Rank1Bonus);
        }
        if (HighLevel() >= 25 && Rank2Stat == "Agility") {
            multiplierBonus = multiplierBonus * (1 + Rank2Bonus);
        }
        if (HighLevel() >= 50 && Rank3Stat == "Agility") {
            multiplierBonus = multiplierBonus * (1 + Rank3Bonus);
        }

        // All tablets are summed into one factor that starts at 1, and that factor is applied
        // once. A null inventory skips the step and leaves the multiplier as it is.
        if (InventoryScript.inventory != null)
        {
            float tabletBonusStats = 1f;

            for (int i = 0; i < InventoryScript.inventory.Count; i++)
            {
                if (InventoryScript.inventory[i]._name == "Tablet of Ascension")
                {
                    // A Tablet of Ascension adds highestDimension times its tier value over 10.
                    // For example, dimension 5 and tier value 2 add 1, which doubles the
                    // multiplier.
                    tabletBonusStats += (float)(PrimaryData.highestDimension * InventoryScript.inventory[i].tabletTierValue() / 10);
                }
                else if (InventoryScript.inventory[i]._name == "Class Tablet" && InventoryScript.inventory[i].bonusLevel == classNum)
                {
                    // A Class Tablet counts only when its bonusLevel equals this hero's classNum,
                    // and then it adds its tier value as it is.
                    tabletBonusStats += (float)InventoryScript.inventory[i].tabletTierValue();
                }
            }

            multiplierBonus = multiplierBonus * tabletBonusStats;
        }

        if (WizardPower.PowerIsActive(8)) {
            // Power 8 adds its percent as a fraction on top of 1, so a PowerPercent of 0.25 gives
            // a factor of 1.25.
            multiplierBonus = multiplierBonus * (float)(WizardPower.PowerPercent(8) + 1);
        }

        // The sloths timeline cuts the whole agility multiplier to a tenth.
        if(AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_SLOTHS) == true) {
            multiplierBonus = multiplierBonus * .1f;
        }

        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_FULL_MOON) == true) {
            // Under the full moon timeline, undead heroes and the three listed wolf classes have
            // this stat doubled.
            if (ClassType(classNum) == UNDEAD || classNum == CLASS_NATURE_WOLF || classNum == CLASS_NATURE_ARCTIC_WOLF || classNum == CLASS_WEREWOLF) {
                multiplierBonus = multiplierBonus * 2;
            }
        }

        multiplierBonus *= AdScript.AgilityMultiplier();
        // Pet traits enter as one plus their benefit, so a benefit of 0 leaves the multiplier as
        // it is. The active pet gives its stat trait and Omni-Stat, and Nest Egg is summed over
        // all inactive pets.
        multiplierBonus *= 1 + Pet.TraitBenefitFromActivePet("Agility Up");
		multiplierBonus *= 1 + Pet.TraitBenefitFromActivePet("Omni-Stat");
        multiplierBonus *= 1 + Pet.TraitBenefitFromAllInactivePets("Nest Egg");


        double baseAgilityCopy = baseAgility.toDouble();

        // PrestigeStatMultiplier already returns 1 below tier 2, so this guard only skips the
        // call.
        if (PrestigeTier > 1) {
            baseAgilityCopy = baseAgilityCopy * PrestigeStatMultiplier();
        }

        IdleNumber agilityReturn = new IdleNumber(baseAgilityCopy);

        // The floor test leaves out the gemstone and statue factors. When that partial product is
        // below 1, the stat is exactly 1. For example, base 0 with no equipment gives 1. Otherwise
        // the full product is returned. Only agility has this floor.
        if ((agilityReturn.toDouble() + equipmentStats) * multiplierBonus * AchievementsScript.AgilityMultiplier < 1)
        {
            agilityReturn = new IdleNumber(1);
        }
        else {
            agilityReturn = new IdleNumber((agilityReturn.toDouble() + equipmentStats) * multiplierBonus * gemstoneBonus * AchievementsScript.AgilityMultiplier * TempleTimeScript.StatueAgilityMultiplier(PrimaryData.StatueLevelAgility));
        }

        return agilityReturn;
    }

    /// <summary>
    /// The multiplier is 10 to the power levels, times 3.5 to the power (tier − 1), and from Level
    /// 2 upward also times 1.5/Level. For example, tier 2 at Level 1 gives 10^10 × 3.5 = 3.5e10,
    /// and at Level 3 it gives half that, 1.75e10. Levels below 2 skip the divisor, so Level 0
    /// never divides.
    /// </summary>
    double PrestigeStatMultiplier() {
        if (PrestigeTier < 2) {
            return 1;
        }

        // The exponent is 10 at tier 2 and grows by 5 per tier. Tier 3 gives 15, so 10^15 × 3.5² =
        // 1.225e16.
        double levels = 10 + (PrestigeTier - 2) * 5;
        
        if (Level < 2) {
            return Math.Pow(10, levels) * Math.Pow(3.5, PrestigeTier - 1);
        }

        return Math.Pow(10, levels) * Math.Pow(3.5, PrestigeTier - 1) * (1.5 / Level);
    }

    /// <summary>
    /// Charm follows the agility pipeline but has no Troubadour's share, no effect-4 term and no
    /// agility-only passives or skill boosts. Its only timeline is the full moon, and it has no
    /// floor at 1.
    /// </summary>
    public IdleNumber calculatedCharm()
    {
        double equipmentStats = 0;
        double gemstoneBonus = 1;

        foreach (var item in AllEquipment())
        {
            equipmentStats += item.netCharm();

            if (item._name.Contains("Amulet") && isDragon()) {
                equipmentStats += item.netCharm() * 2;
            }

            if (item.gemstone != null)
            {
                gemstoneBonus += item.gemstone.CharmBonus() / 100;

                if (item.IsGemEquipment()) {
                    gemstoneBonus += item.gemstone.CharmBonus() / 100;
                }
            }
        }

        // Unlike agility, the starting sum has no status-effect term, only equipment and
        // SlimeMult.
        float multiplierBonus = 1 + (float)(equipmentStats / 100) + SlimeMult;

        if (statusEffects.Where(x => x.effectNumber == (int)STATUS_EFFECTS.FRENZY).Count() > 0) {
            multiplierBonus *= statusEffects.Where(x => x.effectNumber == (int)STATUS_EFFECTS.FRENZY).Count() + 1;
        }

        if (statusEffects.Where(x => x.effectNumber == (int)STATUS_EFFECTS.TREASURE_FRENZY).Count() > 0) {
            multiplierBonus *= 1.5f;
        }

        if (statusEffects.Where(x => x.effectNumber == (int)STATUS_EFFECTS.BARRIER).Count() > 0) {
            multiplierBonus *= 1.5f;
        }

        multiplierBonus *= TPBonusMultiplier();

        if (HighLevel() >= 10 && Rank1Stat == "Charm") {
            multiplierBonus = multiplierBonus * (1 + Rank1Bonus);
        }
        if (HighLevel() >= 25 && Rank2Stat == "Charm") {
            multiplierBonus = multiplierBonus * (1 + Rank2Bonus);
        }
        if (HighLevel() >= 50 && Rank3Stat == "Charm") {
            multiplierBonus = multiplierBonus * (1 + Rank3Bonus);
        }

        if (HasPassive("Night Mastery")) {
            if (PrimaryData.AreaLevel() == 7 || PrimaryData.AreaLevel() == 8 || PrimaryData.AreaLevel() == 9) {
                multiplierBonus = multiplierBonus * 1.5f;
            }
        }

        if (HasPassive("Friend of the Forest")) {
            if (PrimaryData.AreaLevel() == 1 || PrimaryData.AreaLevel() == 2 || PrimaryData.AreaLevel() == 3) {
                multiplierBonus = multiplierBonus * 1.5f;
            }
        }

        if (ClassType(classNum) == MACHINE || GemSkillName().Contains("Machine")) {
            foreach (var hero in PrimaryData.HeroList()) {
                if (hero.classNum == CLASS_GADGETEER) {
                    multiplierBonus = multiplierBonus * 1.1f;
                }
            }
        }

        // For undead heroes, each party hero with Halloween Spirit gives 1.2 and each with Spirit
        // of the Season gives 1.15. In charm, Spirit of the Season applies only to undead heroes,
        // while vitality and spirit apply it to every class.
        if (ClassType(classNum) == UNDEAD) {
            foreach (var hero in PrimaryData.HeroList()) {
                if (hero.HasPassive("Undead, Halloween Spirit")) {
                    multiplierBonus = multiplierBonus * 1.2f;
                }

                if (hero.HasPassive("Spirit of the Season")) {
                    multiplierBonus = multiplierBonus * 1.15f;
                }
            }
        }

        if (InventoryScript.inventory != null)
        {
            float tabletBonusStats = 1f;

            for (int i = 0; i < InventoryScript.inventory.Count; i++)
            {
                if (InventoryScript.inventory[i]._name == "Tablet of Ascension")
                {
                    tabletBonusStats += (float)(PrimaryData.highestDimension * InventoryScript.inventory[i].tabletTierValue() / 10);
                }
                else if (InventoryScript.inventory[i]._name == "Class Tablet" && InventoryScript.inventory[i].bonusLevel == classNum)
                {
                    tabletBonusStats += (float)InventoryScript.inventory[i].tabletTierValue();
                }
            }

            multiplierBonus = multiplierBonus * tabletBonusStats;
        }

        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_FULL_MOON) == true) {
            if (ClassType(classNum) == UNDEAD || classNum == CLASS_NATURE_WOLF || classNum == CLASS_NATURE_ARCTIC_WOLF || classNum == CLASS_WEREWOLF) {
                multiplierBonus = multiplierBonus * 2;
            }
        }

        if (WizardPower.PowerIsActive(8)) {
            multiplierBonus = multiplierBonus * (float)(WizardPower.PowerPercent(8) + 1);
        }

        multiplierBonus = multiplierBonus * AdScript.CharmMultiplier();
        multiplierBonus *= 1 + Pet.TraitBenefitFromActivePet("Charm Up");
		multiplierBonus *= 1 + Pet.TraitBenefitFromActivePet("Omni-Stat");
        multiplierBonus *= 1 + Pet.TraitBenefitFromAllInactivePets("Nest Egg");

        double baseCharmCopy = baseCharm.toDouble();
        if (PrestigeTier > 1) {
            baseCharmCopy = baseCharmCopy * PrestigeStatMultiplier();
        }

        // There is no floor here, so with zero base and no equipment the charm is 0.
        IdleNumber charmReturn = new IdleNumber((baseCharmCopy + equipmentStats) * multiplierBonus * gemstoneBonus * AchievementsScript.CharmMultiplier * TempleTimeScript.StatueCharmMultiplier(PrimaryData.StatueLevelCharm));

        return charmReturn;
    }

    /// <summary>
    /// Vitality follows the shared pipeline. It adds the Butterfly Wings, Lycanthropy and Pump Up
    /// boosts, and it applies Spirit of the Season to every class.
    /// </summary>
    public IdleNumber calculatedVitality()
    {
        double equipmentStats = 0;
        double gemstoneBonus = 1;

        foreach (Item item in AllEquipment())
        {
            equipmentStats += item.netVitality();

            if (item._name.Contains("Amulet") && isDragon()) {
                equipmentStats += item.netVitality() * 2;
            }

            if (item.gemstone != null)
            {
                gemstoneBonus += item.gemstone.VitalityBonus() / 100;

                if (item.IsGemEquipment()) {
                    gemstoneBonus += item.gemstone.VitalityBonus() / 100;
                }
            }

            if (item._prefix == "Troubadour's" ) {

                double charm = baseCharm.toDouble();

                if (PrestigeTier > 1) {
                    charm = charm * PrestigeStatMultiplier();
                }

                equipmentStats += charm / 10;
            }
        }

        float multiplierBonus = 1 + (float)(equipmentStats / 100) + SlimeMult;

        if (statusEffects.Where(x => x.effectNumber == (int)STATUS_EFFECTS.FRENZY).Count() > 0) {
            multiplierBonus *= statusEffects.Where(x => x.effectNumber == (int)STATUS_EFFECTS.FRENZY).Count() + 1;
        }

        if (statusEffects.Where(x => x.effectNumber == (int)STATUS_EFFECTS.TREASURE_FRENZY).Count() > 0) {
            multiplierBonus *= 1.5f;
        }

        multiplierBonus *= TPBonusMultiplier();

        if (statusEffects.Where(x => x.effectNumber == (int)STATUS_EFFECTS.BARRIER).Count() > 0) {
            multiplierBonus *= 1.5f;
        }

        // A butterfly-class hero wearing the Butterfly Wings accessory gets five times the
        // multiplier. The accessory is checked for null before its name is read.
        if (classNum == CLASS_BUTTERFLY && accessory != null && accessory._name == "Butterfly Wings") {
            multiplierBonus = multiplierBonus * 5;
        }

        if (HighLevel() >= 10 && Rank1Stat == "Vitality") {
            multiplierBonus = multiplierBonus * (1 + Rank1Bonus);
        }
        if (HighLevel() >= 25 && Rank2Stat == "Vitality") {
            multiplierBonus = multiplierBonus * (1 + Rank2Bonus);
        }
        if (HighLevel() >= 50 && Rank3Stat == "Vitality") {
            multiplierBonus = multiplierBonus * (1 + Rank3Bonus);
        }

        if (HasPassive("Night Mastery")) {
            if (PrimaryData.AreaLevel() == 7 || PrimaryData.AreaLevel() == 8 || PrimaryData.AreaLevel() == 9) {
                multiplierBonus = multiplierBonus * 1.5f;
            }
        }

        if (HasPassive("Friend of the Forest")) {
            if (PrimaryData.AreaLevel() == 1 || PrimaryData.AreaLevel() == 2 || PrimaryData.AreaLevel() == 3) {
                multiplierBonus = multiplierBonus * 1.5f;
            }
        }

        // The Lycanthropy skill counts only while the hero shows the Werewolf sprite.
        if (Skill != null && Skill.skillname.Contains("Lycanthropy") && spriteSheetName == "Werewolf") {
            multiplierBonus = multiplierBonus * 1.3f;
        }

        // The Pump Up passives count for every party hero, this one included, and they stack. One
        // hero with both gives 1.15 × 1.3 = 1.495.
        foreach (var hero in PrimaryData.HeroList()) {
            if (hero.HasPassive("Pump Up")) {
                multiplierBonus = multiplierBonus * 1.15f;
            }

            if (hero.HasPassive("Pump Up II")) {
                multiplierBonus = multiplierBonus * 1.30f;
            }

            if (hero.HasPassive("Spirit of the Season")) {
                multiplierBonus = multiplierBonus * 1.15f;
            }
        }

        if (ClassType(classNum) == UNDEAD) {
            foreach (var hero in PrimaryData.HeroList()) {
                if (hero.HasPassive("Undead, Halloween Spirit")) {
                    multiplierBonus = multiplierBonus * 1.2f;
                }
            }
        }

        if (ClassType(classNum) == MACHINE || GemSkillName().Contains("Machine")) {
            foreach (var hero in PrimaryData.HeroList()) {
                if (hero.classNum == CLASS_GADGETEER) {
                    multiplierBonus = multiplierBonus * 1.1f;
                }
            }
        }

        // Vitality takes the same tablet sum as agility: Ascension tablets scaled by
        // highestDimension, plus class tablets that match this hero's class.
        if (InventoryScript.inventory != null)
        {
            float tabletBonusStats = 1f;

            for (int i = 0; i < InventoryScript.inventory.Count; i++)
            {
                if (InventoryScript.inventory[i]._name == "Tablet of Ascension")
                {
                    tabletBonusStats += (float)(PrimaryData.highestDimension * InventoryScript.inventory[i].tabletTierValue() / 10);
                }
                else if (InventoryScript.inventory[i]._name == "Class Tablet" && InventoryScript.inventory[i].bonusLevel == classNum)
                {
                    tabletBonusStats += (float)InventoryScript.inventory[i].tabletTierValue();
                }
            }

            multiplierBonus = multiplierBonus * tabletBonusStats;
        }

        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_FULL_MOON) == true) {
            if (ClassType(classNum) == UNDEAD || classNum == CLASS_NATURE_WOLF || classNum == CLASS_NATURE_ARCTIC_WOLF || classNum == CLASS_WEREWOLF) {
                multiplierBonus = multiplierBonus * 2;
            }
        }

        if (WizardPower.PowerIsActive(8)) {
            multiplierBonus = multiplierBonus * (float)(WizardPower.PowerPercent(8) + 1);
        }

        multiplierBonus = multiplierBonus * AdScript.VitalityMultiplier();
        multiplierBonus *= 1 + Pet.TraitBenefitFromActivePet("Vitality Up");
		multiplierBonus *= 1 + Pet.TraitBenefitFromActivePet("Omni-Stat");
        multiplierBonus *= 1 + Pet.TraitBenefitFromAllInactivePets("Nest Egg");


        double baseVitalityCopy = baseVitality.toDouble();
        if (PrestigeTier > 1) {
            baseVitalityCopy = baseVitalityCopy * PrestigeStatMultiplier();
        }

        IdleNumber vitalityReturn = new IdleNumber((baseVitalityCopy + equipmentStats) * multiplierBonus * gemstoneBonus * AchievementsScript.VitalityMultiplier * TempleTimeScript.StatueVitalityMultiplier(PrimaryData.StatueLevelVitality));

        return vitalityReturn;
    }

    /// <summary>
    /// Luck follows the shared pipeline with no stat-specific boosts beyond the Troubadour's share,
    /// its pet trait and its rank bonuses.
    /// </summary>
    public IdleNumber calculatedLuck()
    {
        double equipmentStats = 0;
        double gemstoneBonus = 1;

        foreach (Item item in AllEquipment())
        {
            equipmentStats += item.netLuck();

            if (item._name.Contains("Amulet") && isDragon()) {
                equipmentStats += item.netLuck() * 2;
            }

            if (item.gemstone != null)
            {
                gemstoneBonus += item.gemstone.LuckBonus() / 100;

                if (item.IsGemEquipment()) {
                    gemstoneBonus += item.gemstone.LuckBonus() / 100;
                }
            }

            if (item._prefix == "Troubadour's" ) {

                double charm = baseCharm.toDouble();

                if (PrestigeTier > 1) {
                    charm = charm * PrestigeStatMultiplier();
                }

                equipmentStats += charm / 10;
            }
        }

        float multiplierBonus = 1 + (float)(equipmentStats / 100) + SlimeMult;

        if (statusEffects.Where(x => x.effectNumber == (int)STATUS_EFFECTS.FRENZY).Count() > 0) {
            multiplierBonus *= statusEffects.Where(x => x.effectNumber == (int)STATUS_EFFECTS.FRENZY).Count() + 1;
        }

        if (statusEffects.Where(x => x.effectNumber == (int)STATUS_EFFECTS.TREASURE_FRENZY).Count() > 0) {
            multiplierBonus *= 1.5f;
        }

        multiplierBonus *= TPBonusMultiplier();

        if (statusEffects.Where(x => x.effectNumber == (int)STATUS_EFFECTS.BARRIER).Count() > 0) {
            multiplierBonus *= 1.5f;
        }

        if (HasPassive("Night Mastery")) {
            if (PrimaryData.AreaLevel() == 7 || PrimaryData.AreaLevel() == 8 || PrimaryData.AreaLevel() == 9) {
                multiplierBonus = multiplierBonus * 1.5f;
            }
        }

        if (HasPassive("Friend of the Forest")) {
            if (PrimaryData.AreaLevel() == 1 || PrimaryData.AreaLevel() == 2 || PrimaryData.AreaLevel() == 3) {
                multiplierBonus = multiplierBonus * 1.5f;
            }
        }

        if (ClassType(classNum) == MACHINE || GemSkillName().Contains("Machine")) {
            foreach (var hero in PrimaryData.HeroList()) {
                if (hero.classNum == CLASS_GADGETEER) {
                    multiplierBonus = multiplierBonus * 1.1f;
                }
            }
        }

        if (ClassType(classNum) == UNDEAD) {
            foreach (var hero in PrimaryData.HeroList()) {
                if (hero.HasPassive("Undead, Halloween Spirit")) {
                    multiplierBonus = multiplierBonus * 1.2f;
                }
            }
        }

        // Rank bonuses must name "Luck" exactly. Here they come after the class boosts, which does
        // not change the product.
        if (HighLevel() >= 10 && Rank1Stat == "Luck") {
            multiplierBonus = multiplierBonus * (1 + Rank1Bonus);
        }
        if (HighLevel() >= 25 && Rank2Stat == "Luck") {
            multiplierBonus = multiplierBonus * (1 + Rank2Bonus);
        }
        if (HighLevel() >= 50 && Rank3Stat == "Luck") {
            multiplierBonus = multiplierBonus * (1 + Rank3Bonus);
        }

        if (InventoryScript.inventory != null)
        {
            float tabletBonusStats = 1f;

            for (int i = 0; i < InventoryScript.inventory.Count; i++)
            {
                if (InventoryScript.inventory[i]._name == "Tablet of Ascension")
                {
                    tabletBonusStats += (float)(PrimaryData.highestDimension * InventoryScript.inventory[i].tabletTierValue() / 10);
                }
                else if (InventoryScript.inventory[i]._name == "Class Tablet" && InventoryScript.inventory[i].bonusLevel == classNum)
                {
                    tabletBonusStats += (float)InventoryScript.inventory[i].tabletTierValue();
                }
            }

            multiplierBonus = multiplierBonus * tabletBonusStats;
        }

        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_FULL_MOON) == true) {
            if (ClassType(classNum) == UNDEAD || classNum == CLASS_NATURE_WOLF || classNum == CLASS_NATURE_ARCTIC_WOLF || classNum == CLASS_WEREWOLF) {
                multiplierBonus = multiplierBonus * 2;
            }
        }

        if (WizardPower.PowerIsActive(8)) {
            multiplierBonus = multiplierBonus * (float)(WizardPower.PowerPercent(8) + 1);
        }

        multiplierBonus = multiplierBonus * AdScript.LuckMultiplier();
        multiplierBonus *= 1 + Pet.TraitBenefitFromActivePet("Luck Up");
		multiplierBonus *= 1 + Pet.TraitBenefitFromActivePet("Omni-Stat");
        multiplierBonus *= 1 + Pet.TraitBenefitFromAllInactivePets("Nest Egg");

        double baseLuckCopy = baseLuck.toDouble();
        if (PrestigeTier > 1) {
            baseLuckCopy = baseLuckCopy * PrestigeStatMultiplier();
        }

        // Luck has no floor at 1, unlike agility.
        IdleNumber luckReturn = new IdleNumber((baseLuckCopy + equipmentStats) * multiplierBonus * gemstoneBonus * AchievementsScript.LuckMultiplier * TempleTimeScript.StatueLuckMultiplier(PrimaryData.StatueLevelLuck));

        return luckReturn;
    }

    /// <summary>
    /// Spirit follows the shared pipeline. It adds the Spiritual Resonance passives, the Tablet of
    /// the Magi and the Magi timeline's tenfold boost.
    /// </summary>
    public IdleNumber calculatedSpirit()
    {
        double equipmentStats = 0;
        double gemstoneBonus = 1;

        foreach (Item item in AllEquipment())
        {
            equipmentStats += item.netSpirit();

            if (item._name.Contains("Amulet") && isDragon()) {
                equipmentStats += item.netSpirit() * 2;
            }

            if (item.gemstone != null)
            {
                // The spirit stat draws on the gemstone's WisdomBonus, doubled on gemstone
                // equipment as elsewhere.
                gemstoneBonus += item.gemstone.WisdomBonus() / 100;

                if (item.IsGemEquipment()) {
                    gemstoneBonus += item.gemstone.WisdomBonus() / 100;
                }
            }

            if (item._prefix == "Troubadour's" ) {

                double charm = baseCharm.toDouble();

                if (PrestigeTier > 1) {
                    charm = charm * PrestigeStatMultiplier();
                }

                equipmentStats += charm / 10;
            }
        }

        float multiplierBonus = 1 + (float)(equipmentStats / 100) + SlimeMult;

        if (statusEffects.Where(x => x.effectNumber == (int)STATUS_EFFECTS.FRENZY).Count() > 0) {
            multiplierBonus *= statusEffects.Where(x => x.effectNumber == (int)STATUS_EFFECTS.FRENZY).Count() + 1;
        }

        if (statusEffects.Where(x => x.effectNumber == (int)STATUS_EFFECTS.TREASURE_FRENZY).Count() > 0) {
            multiplierBonus *= 1.5f;
        }

        multiplierBonus *= TPBonusMultiplier();

        if (statusEffects.Where(x => x.effectNumber == (int)STATUS_EFFECTS.BARRIER).Count() > 0) {
            multiplierBonus *= 1.5f;
        }

        if (HasPassive("Night Mastery")) {
            if (PrimaryData.AreaLevel() == 7 || PrimaryData.AreaLevel() == 8 || PrimaryData.AreaLevel() == 9) {
                multiplierBonus = multiplierBonus * 1.5f;
            }
        }

        if (HasPassive("Friend of the Forest")) {
            if (PrimaryData.AreaLevel() == 1 || PrimaryData.AreaLevel() == 2 || PrimaryData.AreaLevel() == 3) {
                multiplierBonus = multiplierBonus * 1.5f;
            }
        }

        // Spiritual Resonance counts only other heroes' passives, at 1.2 and 1.4. One hero holding
        // both gives 1.68. Unnatural Haste and Spirit of the Season count this hero too.
        foreach (var hero in PrimaryData.HeroList()) {
            if (hero != this && hero.HasPassive("Spiritual Resonance")) {
                multiplierBonus = multiplierBonus * 1.2f;
            }

            if (hero != this && hero.HasPassive("Spiritual Resonance II")) {
                multiplierBonus = multiplierBonus * 1.4f;
            }

            if (hero.HasPassive("Unnatural Haste")) {
                multiplierBonus = multiplierBonus * 1.15f;
            }

            if (hero.HasPassive("Spirit of the Season")) {
                multiplierBonus = multiplierBonus * 1.15f;
            }
        }

        if (ClassType(classNum) == UNDEAD) {
            foreach (var hero in PrimaryData.HeroList()) {
                if (hero.HasPassive("Undead, Halloween Spirit")) {
                    multiplierBonus = multiplierBonus * 1.2f;
                }
            }
        }

        if (ClassType(classNum) == MACHINE || GemSkillName().Contains("Machine")) {
            foreach (var hero in PrimaryData.HeroList()) {
                if (hero.classNum == CLASS_GADGETEER) {
                    multiplierBonus = multiplierBonus * 1.1f;
                }
            }
        }

        if (HighLevel() >= 10 && Rank1Stat == "Spirit") {
            multiplierBonus = multiplierBonus * (1 + Rank1Bonus);
        }
        if (HighLevel() >= 25 && Rank2Stat == "Spirit") {
            multiplierBonus = multiplierBonus * (1 + Rank2Bonus);
        }
        if (HighLevel() >= 50 && Rank3Stat == "Spirit") {
            multiplierBonus = multiplierBonus * (1 + Rank3Bonus);
        }
        else if (SkillB != null) {
            if (SkillB.skillname.Contains("Molecular Runes") || GemSkillName().Contains("Molecular Runes")) {
                multiplierBonus = multiplierBonus * 1.1f;
            }
        }

        if (InventoryScript.inventory != null)
        {
            float tabletBonusStats = 1f;

            for (int i = 0; i < InventoryScript.inventory.Count; i++)
            {
                // The Tablet of the Magi adds its tier value whatever the hero's class, and only
                // this stat reads it.
                if (InventoryScript.inventory[i]._name == "Tablet of the Magi")
                {
                    tabletBonusStats += (float)(InventoryScript.inventory[i].tabletTierValue());
                }
                else if (InventoryScript.inventory[i]._name == "Tablet of Ascension")
                {
                    tabletBonusStats += (float)(PrimaryData.highestDimension * InventoryScript.inventory[i].tabletTierValue() / 10);
                }
                else if (InventoryScript.inventory[i]._name == "Class Tablet" && InventoryScript.inventory[i].bonusLevel == classNum)
                {
                    tabletBonusStats += (float)InventoryScript.inventory[i].tabletTierValue();
                }
            }

            multiplierBonus = multiplierBonus * tabletBonusStats;
        }

        // The Magi timeline multiplies spirit by 10, after the tablets and before the full moon.
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_MAGI) == true) {
            multiplierBonus = multiplierBonus * 10;
        }

        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_FULL_MOON) == true) {
            if (ClassType(classNum) == UNDEAD || classNum == CLASS_NATURE_WOLF || classNum == CLASS_NATURE_ARCTIC_WOLF || classNum == CLASS_WEREWOLF) {
                multiplierBonus = multiplierBonus * 2;
            }
        }

        if (WizardPower.PowerIsActive(8)) {
            multiplierBonus = multiplierBonus * (float)(WizardPower.PowerPercent(8) + 1);
        }

        multiplierBonus = multiplierBonus * AdScript.SpiritMultiplier();
        multiplierBonus *= 1 + Pet.TraitBenefitFromActivePet("Spirit Up");
		multiplierBonus *= 1 + Pet.TraitBenefitFromActivePet("Omni-Stat");
        multiplierBonus *= 1 + Pet.TraitBenefitFromAllInactivePets("Nest Egg");

        double baseSpiritCopy = baseSpirit.toDouble();
        if (PrestigeTier > 1) {
            baseSpiritCopy = baseSpiritCopy * PrestigeStatMultiplier();
        }

        // The final spirit uses its own achievement and statue multipliers, with no floor at 1.
        IdleNumber spiritReturn = new IdleNumber((baseSpiritCopy + equipmentStats) * multiplierBonus * gemstoneBonus * AchievementsScript.SpiritMultiplier * TempleTimeScript.StatueSpiritMultiplier(PrimaryData.StatueLevelSpirit));

        return spiritReturn;
    }
}
