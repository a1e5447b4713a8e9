using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class HeroData
{
    /// <summary>
    /// Dodge is settled in stages: a Colossal hero never dodges, then a run of flat-chance effects
    /// can grant an early dodge, and only after those does the stat-based roll run, so any early
    /// return skips the stat roll entirely.
    /// </summary>
    public bool Dodged(IdleNumber attackingAgility, float attackingModifier)
    {
        if (HasModifier("Colossal"))
            return false;

        if (SkillB.skillname.Contains("Wind Dancer") && PrimaryData.Rand.NextDouble() < 0.7)
            return true;

        if (accessory != null)
        {
            if (accessory.Name().Contains("Butterfly Wings") && PrimaryData.Rand.NextDouble() < 0.75)
                return true;
        }
        if (GemSkillName().Contains("Wind Dancer") && PrimaryData.Rand.NextDouble() < 0.55)
            return true;

        foreach (WizardPower wp in WizardPower.EquippedPowers())
        {
            if (wp.powerType == 5 && wp.secondsActiveRemaining > 0 && PrimaryData.Rand.NextDouble() < wp.PowerPercent()) // if dodge power percent
                return true;
        }
        if (HasPassive("Doppelganger")) {
            // Each Doppelganger dodge pushes the active skill's cooldown back one turn, and this
            // branch only fires while that cooldown is under 3, so at most three such dodges can
            // stack before it stops.
            if (Skill.turnsToCooldown < 3 && PrimaryData.Rand.NextDouble() < 0.9) {
                Skill.turnsToCooldown++;
                return true;
            }
        }
        // Each stat is divided by 10 and by the attacker's agility over 7, then clamped to 0..1.9.
        // Example: Agility 20 against attacker agility 14 gives 20/10/(14/7) = 2/2 = 1.0.
        double agiMult = System.Math.Max(0, System.Math.Min(1.9, Agility().toDouble() / 10 / (attackingAgility.toDouble() / 7)));
        double chaMult = System.Math.Max(0, System.Math.Min(1.9, Charm().toDouble() / 10 / (attackingAgility.toDouble() / 7)));
        double lukMult = System.Math.Max(0, System.Math.Min(1.9, Luck().toDouble() / 10 / (attackingAgility.toDouble() / 7)));
        if (PrimaryData.ANALYSIS_MODE)
            Debug.Log("Agi mult: " + agiMult + ", Cha mult" + chaMult + ", Luk mult: " + lukMult);

        double windShield = 0;
        foreach (HeroScript hs in Battle.livingHeroes())
        {
            if (hs.heroData.HasPassive("Wind Shield"))
            {
                // Each living hero with Wind Shield adds a term built from this hero's Spirit, not
                // the shield holder's, so two holders double it. Example: Spirit 110 against
                // agility 5 gives 110/11/5 - 0.66 = 1.34.
                windShield += System.Math.Max(0, System.Math.Min(1.9, Spirit().toDouble() / 11 / attackingAgility.toDouble() - 0.66));
            }
        }
        foreach (Item i in AllEquipment())
        {
            windShield += i.BonusDodge();
        }
        // Shroud of Darkness adds a flat 0.1 per living hero that has it.
        foreach (HeroScript hs in Battle.livingHeroes())
        {
            if (hs.heroData.HasPassive("Shroud of Darkness"))
            {
                windShield += 0.1;
            }
        }
        // With agility 1.0, charm 0.5, luck 0.5, no bonuses and modifier 1, the total is 2.0,
        // which the roll below turns into a 20% chance; a larger attacking modifier lowers it.
        var totalDodgeRate = (agiMult + chaMult + lukMult + windShield) / attackingModifier;
        if (PrimaryData.terrainAdvantage)
        {
            totalDodgeRate *= 1.5;
        }

        // Terrain advantage and status effect 17 each multiply by 1.5 independently, so together
        // they give 2.25 times the base rate.
        if (statusEffects.Where(x => x.effectNumber == 17).Count() > 0)
        {
            totalDodgeRate *= 1.5;
        }

        // Capping at 9 keeps the chance below, at most, 90%, since the roll compares against the
        // rate divided by 10.
        if (totalDodgeRate >= 10)
        {
            totalDodgeRate = 9;
        }
        if (PrimaryData.Rand.NextDouble() < totalDodgeRate / 10)
        {
            if (HasPassive("Artful Dodger") || HasPassive("Skeletal Dodging"))
            {
                return PrimaryData.Rand.NextDouble() < totalDodgeRate / 10 ? false : true;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Equipment immunities are checked first for every effect number; after that, only effects 2,
    /// 12 and 1 can be blocked, each by a party-wide passive on any living hero.
    /// </summary>
    public bool ImmuneTo(int statusEffectNumber)
    {
        foreach (Item i in AllEquipment())
        {
            if (i.GrantsImmunity(statusEffectNumber))
                return true;
        }
        if (statusEffectNumber == 2) // check if was poisoned class
        {
            // Machine-type classes resist effect 2 on their own, without needing an ally's
            // passive.
            if (ClassType(classNum) == MACHINE)
                return true;
            foreach (HeroScript hs in Battle.livingHeroes())
            {
                if (hs.heroData.HasPassive("Poison Immunity"))
                    return true;
            }
        }
        if (statusEffectNumber == 12)
        {
            foreach (HeroScript hs in Battle.livingHeroes())
            {
                if (hs.heroData.HasPassive("Illumination"))
                    return true;
            }
        }
        if (statusEffectNumber == 1)
        {
            foreach (HeroScript hs in Battle.livingHeroes())
            {
                if (hs.heroData.HasPassive("Courage"))
                    return true;
            }
        }
        return false;
    }

    public bool IsAlive()
    {
        // A hero with a fractional health value below 1 counts as dead, not only one at exactly
        // zero.
        return currentHealth.toDouble() >= 1;
    }

    public void SetActiveSkill(string skillname)
    {
        Skill = new SkillScript(this, skillname);
    }

    public void SetPassiveSkill(string skillname)
    {
        SkillB = new SkillScript(this, skillname);
    }

	public void setSpriteSheet (string ss)
	{
        spriteSheetName = ss;
        Sprite[] Characters = Resources.LoadAll<Sprite>("Characters/PrimarySheets/" + spriteSheetName);
        // The first 12 sprites of the loaded sheet are copied, so the sheet must hold at least 12
        // sprites and the sprites array must have room for 12, or indexing throws.
        for (int i = 0; i < 12; i++)
        {
            sprites[i] = Characters[i];
        }
    }

	public void SetRandomInitiative ()
	{
		var initiativebuffer = 1f;
		
		// Every living hero in the hero list with Tactics adds 0.25, including this hero itself.
		foreach (HeroData h in PrimaryData.HeroList())
		{
			if (h.IsAlive() && h.HasPassive("Tactics"))
			{
				initiativebuffer += 0.25f;
			}
		}

        if (HasPassive("Leaper"))
        {
            initiativebuffer += 0.5f;
        }
       
        if (HasPassive("Advanced Scouting")) {
            initiativebuffer += 1.5f;
        }

        if (weapon != null && weapon.isRanged)
        {
            initiativebuffer += 0.5f;
        }

        // Initiative is a fixed quarter of agility plus a random share of up to all of it, scaled
        // by the buffer. Example: agility 20, roll 0.5 and buffer 1.5 give (5 + 10) * 1.5 = 22.5.
        initiative = (Agility().toDouble() / 4 + PrimaryData.Rand.NextDouble() * Agility().toDouble()) * initiativebuffer;
	}

    public void Refresh()
    {
        // Stats are recalculated before health and mana are refilled, so the refill uses the
        // current maxima; status effects are wiped as well.
        CalculateStats();
        currentHealth = new IdleNumber(MaxHealth());
        currentMana = new IdleNumber(MaxMana());
        statusEffects = new List<StatusEffect>();
    }

	public void init ()
	{
		// A fresh hero gets level 1, every base stat at 5, the default sheet, full health and
		// mana, and no XP.
		element = new ElementalTrait(1);
		Level = 1;
		baseStrength = new IdleNumber(5);
		baseAgility = new IdleNumber(5);
		baseCharm = new IdleNumber(5);
		baseLuck = new IdleNumber(5);
		baseIntelligence = new IdleNumber(5);
		baseVitality = new IdleNumber(5);
        baseSpirit = new IdleNumber(5);
        setSpriteSheet("Sheet1");
        currentHealth = new IdleNumber(MaxHealth());
        currentMana = new IdleNumber(MaxMana());
        currentXP = new IdleNumber(0);
        currentRunXP = new IdleNumber(0);
        statusEffects = new List<StatusEffect>();
    }

    /// <summary>
    /// Copies stats, identity, equipment and the active skill from the source; the passive skill is
    /// not assigned here, and status effects start empty.
    /// </summary>
    public void init(HeroData source)
    {
        baseStrength = source.baseStrength;
        baseAgility = source.baseAgility;
        baseCharm = source.baseCharm;
        baseLuck = source.baseLuck;
        baseIntelligence = source.baseIntelligence;
        baseVitality = source.baseVitality;
        baseSpirit = source.baseSpirit;
        currentXP = source.currentXP;
        Level = source.Level;
        heroRarity = source.heroRarity;
        characterName = source.characterName;
        characterClass = source.characterClass;
        // The element is rebuilt from the source's trait value, and health and mana are wrapped in
        // new IdleNumber objects.
        element = new ElementalTrait(source.element.trait);
        weapon = source.weapon;
        armor = source.armor;
        helmet = source.helmet;
        shield = source.shield;
        accessory = source.accessory;
        boots = source.boots;
        Skill = source.Skill;
        currentHealth = new IdleNumber(source.currentHealth);
        currentMana = new IdleNumber(source.currentMana);
        setSpriteSheet(source.spriteSheetName);
        statusEffects = new List<StatusEffect>();
    }

    /// <summary>
    /// The unlocked class and level lists are parallel: entry i of one belongs to entry i of the
    /// other, so both must always be appended together.
    /// </summary>
    public static void HighLevelCheck(HeroData h)
    {
        AchievementsScript.googleAchievementCheck(h.classNum);
        for (int i = 0; i < PrimaryData.unlockedHeroClasses.Count; i++)
        {
            if (PrimaryData.unlockedHeroClasses[i] == h.classNum)
            {
                // The stored record only rises; reaching levels 10, 25 or 50 shows a rank notice,
                // and reaching 100 shows an achievement notice.
                if (PrimaryData.unlockedHeroLevels[i] < h.Level)
                {
                    PrimaryData.unlockedHeroLevels[i] = (int)h.Level;
                    if ((int)h.Level == 10 || (int)h.Level == 25 || (int)h.Level == 50)
                    {
                        TextScript.ShowTempLabel("New Hero Rank Unlocked!!", 3f);
                        TownScript.showAchievementExclam = true;
                    }
                    else if ((int)h.Level == 100)
                    {
                        TextScript.ShowTempLabel("New Achievement Unlocked!!", 3f);
                        TownScript.showAchievementExclam = true;
                    }
                    AccoladesScript.AchievementCheck(40);
                }
                AchievementsScript.SetMultipliers();
                // A known class stops here, so the new-recruit path below runs only the first time
                // a class is seen.
                return;
            }
        }
        // The recruit popup and notice are shown only outside battle, but the unlock itself is
        // recorded either way.
        if (!PrimaryData.inBattle)
        {
            TownScript.ShowAchievementExclam();
            TextScript.ShowTempLabel("New Recruit Unlocked!!", 3f);
            TownScript.GlobalSetNotice(true);
        }
        if (TownScript.NewCollectionItems == null)
        {
            TownScript.NewCollectionItems = new List<string>();
        }
        TownScript.NewCollectionItems.Add(h.ClassName());
        PrimaryData.unlockedHeroClasses.Add(h.classNum);
        PrimaryData.unlockedHeroLevels.Add((int)h.Level);
        AchievementsScript.SetMultipliers();
        AchievementsScript.googleAchievementCheck(h.classNum);
        AccoladesScript.AchievementCheck(10);
        AccoladesScript.AchievementCheck(40);
    }

    public int HighLevel()
    {
        // This loop is bounded by the levels list but reads the classes list at the same index, so
        // it depends on the two lists staying the same length; it returns 0 for a class never
        // unlocked.
        for (int i = 0; i < PrimaryData.unlockedHeroLevels.Count; i++)
        {
            if (PrimaryData.unlockedHeroClasses[i] == classNum)
                return PrimaryData.unlockedHeroLevels[i];
        }
        return 0;
    }

    public void UpdateRecovery(float seconds)
    {
        // Counting down only happens while time remains, so the value can end slightly below zero
        // after the last step and then stays there.
        if (secondsToRecover > 0)
        {
            secondsToRecover -= seconds;
        }

    }

    public bool isBeast()
    {
        // Any dragon-type class also counts as a beast, so isBeast and isDragon are both true for
        // those classes.
        return classNum == CLASS_NATURE_WOLF || classNum == CLASS_NATURE_BOAR || classNum == CLASS_NATURE_ARCTIC_WOLF || classNum == CLASS_GIANT_SPIDER || classNum == CLASS_COCKATRICE || classNum == CLASS_UNICORN || classNum == CLASS_COBRA || classNum == CLASS_MUSHROOM || classNum == CLASS_BEAR || classNum == CLASS_LION || classNum == CLASS_TOAD || ClassType(classNum) == DRAGON;
    }

    public bool isDragon()
    {
        return classNum == CLASS_DRAGOON || classNum == CLASS_GHOST_DRAGON || classNum == CLASS_GREEN_DRAGON || classNum == CLASS_LIGHT_DRAGON || classNum == CLASS_RED_DRAGON || classNum == CLASS_HYDRA || classNum == CLASS_DARK_DRAGON || classNum == CLASS_METAL_DRAGON || ClassType(classNum) == DRAGON;
    }
}
