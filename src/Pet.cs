/*
 * Models a collectible pet that starts as an egg, levels up over time and is saved as a
 * pipe-separated string. RandomPet looks up per-type traits, ranks and hatch time from static
 * tables, rolls aptitude, shininess and gender, then builds a string with DataStringFromValues and
 * parses it back through the constructor, so both paths share one field layout. UpdateHatcheryTime
 * counts secondsToNextLevel down, raising Level and swapping the egg sprite for the creature
 * sprite on hatching. TraitBenefit turns a pet's trait ranks, aptitude, level and the heroes' pet
 * multipliers into a bonus value, which the static helpers sum across hatchery pets or read from
 * PrimaryData.currentPet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Pet{


    public string PetType = "";
    /// <summary>
    /// Set to true by UpdateHatcheryTime whenever Level rises; nothing in this class sets it back
    /// to false.
    /// </summary>
    public bool needsUpdate=false;
    private static Dictionary<string, int> traits1, traits2, traits3, traits4, traits5, traits6, traits7;
    /// <summary>
    /// Three trait slots. TraitBenefit compares each name with the requested trait and adds the
    /// matching slot's rank, so the names must equal its switch labels exactly.
    /// </summary>
    public string traitA,traitB,traitC;
    public int traitRankA, traitRankB, traitRankC;

    public bool isShiny;
    public const string MALE = "\u2642";
    public const string FEMALE= "\u2640";
    Sprite _image;
    /// <summary>
    /// While Level is 0 this counts down to hatching, and afterwards to the next level. It can be
    /// zero or negative between calls when more time passed than was left.
    /// </summary>
    public double secondsToNextLevel;
    /// <summary>
    /// A Level below 1 means the pet is still an egg: it shows an egg sprite, is skipped by
    /// TraitBenefitFromAllInactivePets, and gets a zero power term in TraitBenefit.
    /// </summary>
    public int Level;
    /// <summary>
    /// Scales every trait benefit linearly; RandomPet rolls it between 0.5 and 1.
    /// </summary>
    public double Aptitude;

    public string ID = "";
    public int generation;

    public string Gender = "male";

    public string Name;

    /// <summary>
    /// RandomPet stores -1 here for newly made eggs.
    /// </summary>
    public int hatcheryIndex=0;

    /// <summary>
    /// Parses the 17-field string written by DataStringFromValues, so the field order here must
    /// match it exactly. Too few fields throw IndexOutOfRangeException, and a non-numeric value in
    /// a numeric field makes Parse throw FormatException.
    /// </summary>
    public Pet(string dataString, bool newID)
    {
        string[] data = dataString.Split('|');
        // With newID set, field 0 is read past and a new GUID is assigned, so a pet built from
        // another pet's data gets its own identity.
        if (!newID)
        {
            ID = data[0];
        }
        else
        {
            ID = System.Guid.NewGuid().ToString();
        }

        PetType = data[1];
        Name = data[2];
        Level = int.Parse(data[3]);
        traitA = data[4];
        traitRankA = int.Parse(data[5]);
        traitB = data[6];
        traitRankB = int.Parse(data[7]);
        traitC = data[8];
        traitRankC = int.Parse(data[9]);
        isShiny = bool.Parse(data[10]);
        secondsToNextLevel = double.Parse(data[11]);
        Aptitude = double.Parse(data[12]);
        Gender = data[13];
        hatcheryIndex = int.Parse(data[14]);
        generation = int.Parse(data[15]);
        // Field 16 flags the active pet. Parsing it makes this instance PrimaryData.currentPet as
        // a side effect, so loading saved pets restores which one is active.
        if (bool.Parse(data[16]))
        {
            PrimaryData.currentPet = this;
        }

        // The sprite is chosen once here; after this, only UpdateHatcheryTime replaces it, at
        // hatching. Shiny pets load the sprite path with "_Shiny" appended.
        if (Level < 1)
        {
            _image = eggImage(PetType);
        }
        else if (!isShiny)
        {
            _image = Resources.Load<Sprite>("EnemySprites/PetImages/" + PetType);
        }
        else
        {
            _image = Resources.Load<Sprite>("EnemySprites/PetImages/" + PetType + "_Shiny");
        }
    }

    /// <summary>
    /// Builds a level-0 egg of the given type whose name equals the type, with hatchery index -1
    /// and generation 1. It passes through the data string and the constructor with newID set, so
    /// it gets a fresh GUID.
    /// </summary>
    public static Pet RandomPet(string enemy, double level)
    {
        string petType = enemy;
        string traitNameA = BaseTraitA(enemy);
        string traitNameB = BaseTraitB(enemy);
        string traitNameC = BaseTraitC(enemy);
        int TraitRankA = BaseTraitARank(enemy);
        int TraitRankB = BaseTraitBRank(enemy);
        int TraitRankC = BaseTraitCRank(enemy);
        // Example: a NextDouble of 0.37 gives 0.5 + 0.185 = 0.685. After rounding to four places,
        // the result lies between 0.5 and 1.
        double aptitude = ((.5 + (PrimaryData.Rand.NextDouble() * .5)));
        aptitude = System.Math.Round(aptitude, 4);
        bool shiny = false;
        // A 1 in 500 chance per egg.
        if (PrimaryData.Rand.NextDouble() < 1.0 / 500)
        {
            shiny = true;
        }

        // The egg's countdown starts at its type's hatch time; for example, "Bear" starts at 7200
        // seconds.
        double secondstolevel = SecondsToHatchEgg(enemy);
        string gender = Pet.MALE;
        // A coin flip between the two gender symbols.
        if (PrimaryData.Rand.NextDouble() < .5)
        {
            gender = Pet.FEMALE;
        }
        string dataString = Pet.DataStringFromValues(string.Empty, petType, petType, 0, traitNameA, TraitRankA, traitNameB, TraitRankB,traitNameC, TraitRankC, shiny, secondstolevel, aptitude, gender,-1, 1);
        return new Pet(dataString, true);
    }

    /// <summary>
    /// Writes
    /// id|type|name|level|traitA|rankA|traitB|rankB|traitC|rankC|shiny|seconds|aptitude|gender|hatchIndex|generation|activeFlag,
    /// the order the constructor reads back. Values are joined without escaping, so a '|' inside
    /// any value would shift every later field.
    /// </summary>
    public static string DataStringFromValues(string id, string petType, string petName, int level, string traitNameA, int traitRankA, string traitNameB, int traitRankB, string traitNameC, int traitRankC, bool shiny,double secondstolevel, double aptitude, string gender, int hatchIndex, int generation)
    {
        string dataString = id + "|";
        // Only the countdown is rounded, to four decimals; aptitude is written exactly as given.
        secondstolevel = System.Math.Round(secondstolevel, 4);

        dataString += petType + "|" + petName + "|" + level + "|" + traitNameA + "|" + traitRankA + "|" + traitNameB + "|" + traitRankB + "|" + traitNameC + "|" + traitRankC + "|" + shiny + "|" + secondstolevel + "|" + aptitude + "|" + gender + "|" + hatchIndex + "|" + generation;
        // The active flag is "True" only when a current pet exists and its ID equals the id being
        // written.
        if (PrimaryData.currentPet != null && PrimaryData.currentPet.ID == id) {
			dataString += "|True";
		}
		else {
			dataString += "|False";
		}

		return dataString;
}

    public void SetName(string s)
    {
        // Swapping '|' for ':' keeps a name from adding fields to the data string, so the
        // constructor's split still lines up.
        Name = s.Replace('|', ':').Replace('#', '?');
    }

    /// <summary>
    /// Serializes the pet's current state. The active flag is worked out again from
    /// PrimaryData.currentPet rather than stored on the pet.
    /// </summary>
    public string GetDataString()
    {
        return DataStringFromValues(ID, PetType, Name, Level, traitA, traitRankA, traitB, traitRankB, traitC, traitRankC, isShiny, secondsToNextLevel, Aptitude, Gender, hatcheryIndex, generation);
    }

	/// <summary>
	/// Sums one trait's benefit over HatcheryScript.pets, leaving out the active pet (compared by
	/// reference) and unhatched eggs. Example: two hatched pets giving 0.1 and 0.05 return 0.15.
	/// </summary>
	public static float TraitBenefitFromAllInactivePets(String traitName) {
		float totalTraitBenefit = 0;
		foreach (Pet item in HatcheryScript.pets){
			if (item!=PrimaryData.currentPet && item.Level >= 1)
            {
				totalTraitBenefit += item.TraitBenefit(traitName);
			}
		}
		return totalTraitBenefit;
	}

	/// <summary>
	/// Returns 0 when no pet is active; otherwise it returns only that pet's benefit.
	/// </summary>
	public static float TraitBenefitFromActivePet(string traitName) {
        if (PrimaryData.currentPet == null) return 0;

		return PrimaryData.currentPet.TraitBenefit(traitName);
	}

    public static float TraitBenefit(Pet p, string traitName)
    {
        return p.TraitBenefit(traitName);
    }
    
    //Hero is set to default to 1x
    double HeroBenefitMultiplier()
    {
        double mult = 1;

        foreach (HeroData h in PrimaryData.HeroList())
        {
           mult += (h.PetMultiplier - 1);
        }

        return mult;
    }

	/// <summary>
	/// Ranks from every slot holding the trait are added, so the same trait in two slots at ranks 1
	/// and 2 counts as rank 3. A total below 1 returns 0 before any formula or hero lookup runs.
	/// </summary>
	public float TraitBenefit(string traitName) {
		int traitRank = 0;
		if (traitA == traitName) {
			traitRank+=traitRankA;
		}
		if (traitB == traitName) {
			traitRank+=traitRankB;
		}
		if (traitC == traitName) {
			traitRank+=traitRankC;
		}
		if (traitRank<1) { return 0; }

		// Each case computes rank / divisor × Aptitude × Level^0.33 × hero multiplier, and only
		// the divisor differs between traits. Example for "Strength Up" at rank 2, aptitude 0.8,
		// level 8 and multiplier 1: 0.2 × 0.8 × 1.986 ≈ 0.318. A level of 0 makes the power term
		// 0.
		switch(traitName) {
			case("Strength Up"):
				return (float)(traitRank / 10f*Aptitude*System.Math.Pow(Level,.33)*HeroBenefitMultiplier());
			case("Agility Up"):
				return (float)(traitRank / 10f*Aptitude*System.Math.Pow(Level,.33)*HeroBenefitMultiplier());
			case("Intelligence Up"):
				return (float)(traitRank / 10f*Aptitude*System.Math.Pow(Level,.33)*HeroBenefitMultiplier());
			case("Vitality Up"):
				return (float)(traitRank / 10f*Aptitude*System.Math.Pow(Level,.33)*HeroBenefitMultiplier());
			case("Charm Up"):
				return (float)(traitRank / 10f*Aptitude*System.Math.Pow(Level,.33)*HeroBenefitMultiplier());
			case("Spirit Up"):
				return (float)(traitRank / 10f*Aptitude*System.Math.Pow(Level,.33)*HeroBenefitMultiplier());
			case("Luck Up"):
				return (float)(traitRank / 10f*Aptitude*System.Math.Pow(Level,.33)*HeroBenefitMultiplier());
			case("Omni-Stat"):
				return (float)(traitRank / 10f*Aptitude*System.Math.Pow(Level,.33)*HeroBenefitMultiplier());

			case("Nest Egg"):
				return (float)(traitRank / 80f*Aptitude*System.Math.Pow(Level,.33)*HeroBenefitMultiplier());
			case("Gold Find"):
				return (float)(traitRank / 20f*Aptitude*System.Math.Pow(Level,.33)*HeroBenefitMultiplier());
			case("Time Mana Find"):
				return (float)(traitRank / 40f*Aptitude*System.Math.Pow(Level,.33)*HeroBenefitMultiplier());
			case("Treasure Find"):
				return (float)(traitRank / 40f*Aptitude*System.Math.Pow(Level,.33)*HeroBenefitMultiplier());
			case("Eggcellence"):
				return (float)(traitRank / 100f*Aptitude*System.Math.Pow(Level,.33)*HeroBenefitMultiplier());

			case("Speed Boost"):
				return (float)(traitRank / 40f*Aptitude*System.Math.Pow(Level,.33)*HeroBenefitMultiplier());

			case("Wizard Power Cooldown"):
				return (float)(traitRank / 20f*Aptitude*System.Math.Pow(Level,.33)*HeroBenefitMultiplier());

			case("Defense Up"):
				return (float)(traitRank / 20f*Aptitude*System.Math.Pow(Level,.33)*HeroBenefitMultiplier());
			case("Offense Up"):
				return (float)(traitRank / 20f*Aptitude*System.Math.Pow(Level,.33)*HeroBenefitMultiplier());
			case("Regeneration"):
				return (float)(traitRank / 40f*Aptitude*System.Math.Pow(Level,.33)*HeroBenefitMultiplier());

			case("Incubation"):
				return (float)(traitRank / 200f*Aptitude*System.Math.Pow(Level,.33)*HeroBenefitMultiplier());
			case("Training"):
				return (float)(traitRank / 200f*Aptitude*System.Math.Pow(Level,.33)*HeroBenefitMultiplier());
			// Breed Selector gives a flat 1 once it has any rank, ignoring aptitude, level and
			// heroes.
			case("Breed Selector"):
				return 1f;
		}
		// Trait names not listed above give 0 even when the pet holds them at some rank.
		return 0;
	}

	/// <summary>
	/// Chooses the egg sprite shown while Level is below 1. Many types share the same art, and
	/// types not listed fall back to Egg1.
	/// </summary>
	public static Sprite eggImage(string PetType)
    {
        switch (PetType)
        {
            case "Alien":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg1");
            case "Bear":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg7");
            case "Cave Bat":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg6");
            case "Cave Viper":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg1");
            case "Corrupted Astronaut":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg4");
            case "Cyclops":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg9");
            case "Death Beast":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg1");
            case "Dimensional Wizard":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg4");
            case "Dragon":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg6");
            case "Drillbot":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg6");
            case "Elf":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg4");
            case "Enchanted Armor":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg5");
            case "Ent":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg9");
            case "Firax Ram":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg3");
            case "Fire Crab":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg1");
            case "Firehawk":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg3");
            case "Flaming Skull":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg3");
            case "Floating Skull":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg1");
            case "Frost Hawk":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg1");
            case "Goblin King":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg1");
            case "Goblin":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg1");
            case "Graveyard Troll":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg2");
            case "Killer Bee":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg10");
            case "Lich":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg9");
            case "Living Armor":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg10");
            case "Magma Elemental":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg1");
            case "Malus":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg3");
            case "MK-III":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg5");
            case "MK-IV":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg1");
            case "Mrs. Clause":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg2");
            case "Mushroom Troll":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg1");
            case "Ogre":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg6");
            case "Plant Elemental":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg1");
            case "Pumpkin":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg1");
            case "Santa":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg8");
            case "Sea Drake":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg8");
            case "Sea Viper":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg8");
            case "Serpent":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg7");
            case "Skeleton":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg1");
            case "Slime":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg7");
            case "Squash":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg1");
            case "Star Serpent":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg5");
            case "Troll":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg1");
            case "Undead Astronaut":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg1");
            case "Water Crab":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg1");
            case "Water Elemental":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg10");
            case "Wolf":
                return Resources.Load<Sprite>("Consumables/Eggs/Egg7");
            case "Egg Man":
                return Resources.Load<Sprite>("Consumables/Eggs/MetalEgg");
            case "Shellvira":
                return Resources.Load<Sprite>("Consumables/Eggs/MetalEgg");
        }
        return Resources.Load<Sprite>("Consumables/Eggs/Egg1");
    }

    /// <summary>
    /// Returns the sprite cached by the constructor or by UpdateHatcheryTime; nothing is loaded
    /// here.
    /// </summary>
    public Sprite image()
    {
        return _image;
    }

    /// <summary>
    /// Gives the duration of the next level. It is called after Level has been raised, so it uses
    /// the new level. Example: at Level 1, 3600 × 2^0.25 ≈ 4281 s, or about 2854 s for a shiny pet;
    /// by Level 15 it reaches 3600 × 16^0.25 = 7200 s.
    /// </summary>
    double GetSecondsToLevel()
    {
        if (isShiny)
        {
            return 2400 * Math.Pow((Level + 1),.25);
        }
        return 3600 * Math.Pow((Level + 1),.25);
    }

	/// <summary>
	/// Builds display text from the live TraitBenefit value, shown as a percentage rounded to two
	/// places. Example: a benefit of 0.318 reads "+31.8%". Names not listed return "???".
	/// </summary>
	public String TraitDescription(string traitName, int rank) {
		switch (traitName) {
			case ("Strength Up"):
				return "Grants +" + System.Math.Round(TraitBenefit(traitName)*100,2)+"% Strength to all Heroes";
			case ("Agility Up"):
				return "Grants +"+ System.Math.Round(TraitBenefit(traitName)*100,2)+"% Agility to all Heroes";
			case ("Intelligence Up"):
				return "Grants +"+ System.Math.Round(TraitBenefit(traitName)*100,2)+"% Intelligence to all Heroes";
			case ("Vitality Up"):
				return "Grants +"+ System.Math.Round(TraitBenefit(traitName)*100,2)+"% Vitality to all Heroes";
			case ("Charm Up"):
				return "Grants +"+ System.Math.Round(TraitBenefit(traitName)*100,2)+"% Charm to all Heroes";
			case ("Spirit Up"):
				return "Grants +"+ System.Math.Round(TraitBenefit(traitName)*100,2)+"% Spirit to all Heroes";
			case ("Luck Up"):
				return "Grants +"+ System.Math.Round(TraitBenefit(traitName)*100,2)+"% Luck to all Heroes";
			case ("Omni-Stat"):
				return "Grants +"+ System.Math.Round(TraitBenefit(traitName)*100,2)+"% to all Heroes' Stats";
			case ("Gold Find"):
				return "Grants +"+ System.Math.Round(TraitBenefit(traitName)*100,2) + "% to Gold Found";
			case ("Time Mana Find"):
				return "Grants +" + System.Math.Round(TraitBenefit(traitName) * 100, 2) + "% to Time Mana Gained";
			case ("Treasure Find"):
				return "Grants +"+ System.Math.Round(TraitBenefit(traitName)*100,2) + "% to Treasure Find";
			case ("Speed Boost"):
				return "Grants +" + System.Math.Round(TraitBenefit(traitName) * 100, 2) + "% to Battle Speed Boost";
			case ("Wizard Power Cooldown"):
				return "Grants +" + System.Math.Round(TraitBenefit(traitName) * 100, 2) + "% to Wizard Power Cooldown Duration";
			case ("Defense Up"):
				return "Grants +" + System.Math.Round(TraitBenefit(traitName) * 100, 2) + "% to all Heroes' Defense";
			case ("Offense Up"):
				return "Grants +" + System.Math.Round(TraitBenefit(traitName) * 100, 2) + "% to all Heroes' Attack";
			case ("Regeneration"):
				return "Grants +" + System.Math.Round(TraitBenefit(traitName) * 100, 2) + "% Regeneration "+"to All Heroes";

			case ("Incubation"):
				return "Active only while in Hatchery.  Grants +" + System.Math.Round(TraitBenefit(traitName) * 100, 2) + "% bonus to Egg Incubation times";
			case ("Training"):
				return "Active only while in Hatchery.  Grants +"+ System.Math.Round(TraitBenefit(traitName)*100,2)+"% bonus to Monster Lvl Up times";
			case ("Breed Selector"):
				// This text carries no number, matching the flat value TraitBenefit returns for
				// this trait.
				return "Active only while in Hatchery.  Guarantees that an egg from breeding will always gain the Type of the monster in the first Breeding Slot";
			case ("Eggcellence"):
				return "Grants +" + System.Math.Round(TraitBenefit(traitName) * 100, 2) + "% to all Hero XP Gained";
            case ("Nest Egg"):
                return "Active only while in Hatchery.  Grants +" + System.Math.Round(TraitBenefit(traitName) * 100, 2) + "% to all Heroes' Stats";
        }
		return "???";
	}

	/// <summary>
	/// Subtracts elapsed seconds and gains at most one level per call. Any overshoot carries into
	/// the next countdown. Example: an egg with 10 s left given 30 s drops to -20, becomes Level 1,
	/// then gets -20 + 4281 = 4261 s. If the overshoot is larger than a whole level, the countdown
	/// stays at or below zero and the next call raises the level again.
	/// </summary>
	public void UpdateHatcheryTime(double seconds) {
		secondsToNextLevel -= seconds;
		if (secondsToNextLevel<=0) {
			Level++;
			secondsToNextLevel+=GetSecondsToLevel();
			needsUpdate = true;
			// Reaching Level 1 means the egg has just hatched, so the egg sprite is replaced by
			// the creature sprite, with the same shiny suffix rule as the constructor.
			if (Level == 1) {
                if (isShiny)
                {
                    _image = Resources.Load<Sprite>("EnemySprites/PetImages/" + PetType + "_Shiny");
                }
				else
                {
                    _image = Resources.Load<Sprite>("EnemySprites/PetImages/" + PetType);
                }
			}
		}
	}
	/// <summary>
	/// Hatch times in seconds by type; for example, 172800 is 48 hours. Types not listed take 3600.
	/// </summary>
	public static double SecondsToHatchEgg(string petType) {
		switch (petType) {
            case "Alien":
                return 3600;
            case "Bear":
                return 7200;
            case "Cave Bat":
                return 3600;
            case "Cave Viper":
                return 7200;
            case "Corrupted Astronaut":
                return 3600;
            case "Cyclops":
                return 43200;
            case "Death Beast":
                return 7200;
            case "Dimensional Wizard":
                return 172800;
            case "Dragon":
                return 172800;
            case "Drillbot":
                return 3600;
            case "Elf":
                return 1800;
            case "Enchanted Armor":
                return 1800;
            case "Ent":
                return 7200;
            case "Firax Ram":
                return 4000;
            case "Fire Crab":
                return 4000;
            case "Firehawk":
                return 4000;
			case "Flaming Skull":
                return 1;
            case "Floating Skull":
                return 7200;
            case "Frost Hawk":
                return 3600;
            case "Goblin King":
                return 172800;
            case "Goblin":
                return 1800;
            case "Graveyard Troll":
                return 3600;
            case "Killer Bee":
                return 43200;
            case "Lich":
                return 43200;
            case "Living Armor":
                return 4000;
            case "Magma Elemental":
                return 3600;
            case "Malus":
                return 172800;
            case "MK-III":
                return 36000;
            case "MK-IV":
                return 43200;
            case "Mrs. Clause":
                return 43200;
            case "Mushroom Troll":
                return 3600;
            case "Ogre":
                return 43200;
            case "Plant Elemental":
                return 3600;
            case "Pumpkin":
                return 43200;
            case "Santa":
                return 43200;
            case "Sea Drake":
                return 3600;
            case "Sea Viper":
                return 3600;
            case "Serpent":
                return 3600;
            case "Skeleton":
                return 3600;
            case "Slime":
                return 120;
            case "Squash":
                return 3600;
            case "Star Serpent":
                return 172800;
            case "Troll":
                return 1800;
            case "Undead Astronaut":
                return 3600;
            case "Water Crab":
                return 3600;
            case "Water Elemental":
                return 3600;
            case "Wolf":
                return 3600;
            case "Shellvira":
                return 92800;
            case "Egg Man":
                return 172800;
		}
		return 3600;
	}

	/// <summary>
	/// Gives the trait for slot A of a new egg. Types not listed get no trait name.
	/// </summary>
	public static string BaseTraitA(string petType) {
		switch (petType) {
			case "Alien":
				return "Charm Up";
			case "Bear":
				return "Incubation";
			case "Cave Bat":
				return "Agility Up";
			case "Cave Viper":
				return "Strength Up";
			case "Corrupted Astronaut":
				return "Time Mana Find";
			case "Cyclops":
				return "Strength Up";
			case "Death Beast":
				return "Spirit Up";
			case "Dimensional Wizard":
				return "Omni-Stat";
			case "Dragon":
				return "Time Mana Find";
			case "Drillbot":
				return "Training";
			case "Elf":
				return "Agility Up";
			case "Enchanted Armor":
				return "Defense Up";
			case "Ent":
				return "Vitality Up";
			case "Firax Ram":
				return "Gold Find";
			case "Fire Crab":
				return "Offense Up";
			case "Firehawk":
				return "Wizard Power Cooldown";
			case "Flaming Skull":
				return "Charm Up";
			case "Floating Skull":
				return "Speed Boost";
			case "Frost Hawk":
				return "Strength Up";
			case "Goblin King":
				return "Strength Up";
			case "Goblin":
				return "Luck Up";
			case "Graveyard Troll":
				return "Strength Up";
			case "Killer Bee":
				return "Agility Up";
			case "Lich":
				return "Intelligence Up";
			case "Living Armor":
				return "Defense Up";
			case "Magma Elemental":
				return "Strength Up";
			case "Malus":
				return "Gold Find";
			case "MK-III":
				return "Gold Find";
			case "MK-IV":
				return "Breed Selector";
			case "Mrs. Clause":
				return "Charm Up";
			case "Mushroom Troll":
				return "Strength Up";
			case "Ogre":
				return "Strength Up";
			case "Plant Elemental":
				return "Regeneration";
			case "Pumpkin":
				return "Incubation";
			case "Santa":
				return "Strength Up";
			case "Sea Drake":
				return "Strength Up";
			case "Sea Viper":
				return "Treasure Find"; 
			case "Serpent":
				return "Strength Up"; 
			case "Skeleton":
				return "Spirit Up";
			case "Slime":
				return "Vitality Up";
			case "Squash":
				return "Strength Up";
			case "Star Serpent":
				return "Omni-Stat"; 
			case "Troll":
				return "Strength Up";
			case "Undead Astronaut":
				return "Intelligence Up";
			case "Water Crab":
				return "Strength Up";
			case "Water Elemental":
				return "Treasure Find";
			case "Wolf":
				return "Strength Up";
			case "Shellvira":
				return "Nest Egg";
			case "Egg Man":
				return "Eggcellence";
			}
		return "";
	}

	/// <summary>
	/// Only the types listed have a slot B trait; all others leave it empty.
	/// </summary>
	public static string BaseTraitB(string petType) {
		switch (petType) {
			case "Alien":
				return "Intelligence Up";
			case "Bear":
				return "Strength Up";
			case "Cyclops":
				return "Vitality Up";
			case "Death Beast":
				return "Time Mana Find";
			case "Dimensional Wizard":
				return "Time Mana Find";
			case "Dragon":
				return "Treasure Find";
			case "Goblin King":
				return "Gold Find";
			case "Killer Bee":
				return "Luck Up";
			case "Lich":
				return "Spirit Up";
			case "Malus":
				return "Training";
			case "MK-IV":
				return "Defense Up";
			case "Ogre":
				return "Vitality Up";
			case "Santa":
				return "Gold Find";
			case "Sea Drake":
				return "Time Mana Find";
			case "Star Serpent":
				return "Incubation";
		}
		return "";
	}

	/// <summary>
	/// Slot C is left empty for every new egg.
	/// </summary>
	public static string BaseTraitC(String petType) {
		return "";
	}

	/// <summary>
	/// Gives the rank for slot A. Types not listed get 0, so TraitBenefit returns 0 for that slot.
	/// </summary>
	public static int BaseTraitARank(string petType) {
		switch (petType) {
			case "Alien":
				return 1; 
			case "Bear":
				return 1;
			case "Cave Bat":
				return 1;
			case "Cave Viper":
				return 1; 
			case "Corrupted Astronaut":
				return 1;
			case "Cyclops":
				return 2;
			case "Death Beast":
				return 2;
			case "Dimensional Wizard":
				return 3;
			case "Dragon":
				return 3;
			case "Drillbot":
				return 1;
			case "Elf":
				return 1;
			case "Enchanted Armor":
				return 1;
			case "Ent":
				return 1; 
			case "Firax Ram":
				return 1;
			case "Fire Crab":
				return 1;
			case "Firehawk":
				return 1;
			case "Flaming Skull":
				return 1;
			case "Floating Skull":
				return 1; 
			case "Frost Hawk":
				return 1;
			case "Goblin King":
				return 1;
			case "Goblin":
				return 1;
			case "Graveyard Troll":
				return 1; 
			case "Killer Bee":
				return 1;
			case "Lich":
				return 1;
			case "Living Armor":
				return 1;
			case "Magma Elemental":
				return 1;
			case "Malus":
				return 3; 
			case "MK-III":
				return 1;
			case "MK-IV":
				return 2;
			case "Mrs. Clause":
				return 1;
			case "Mushroom Troll":
				return 1;
			case "Ogre":
				return 3;
			case "Plant Elemental":
				return 1;
			case "Pumpkin":
				return 1; 
			case "Santa":
				return 1;
			case "Sea Drake":
				return 1;
			case "Sea Viper":
				return 1;
			case "Serpent":
				return 1;
			case "Skeleton":
				return 1;
			case "Slime":
				return 1;
			case "Squash":
				return 1;
			case "Star Serpent":
				return 3;
			case "Troll":
				return 1; 
			case "Undead Astronaut":
				return 1;
			case "Water Crab":
				return 1;
			case "Water Elemental":
				return 1;
			case "Wolf":
				return 1;
			case "Shellvira":
				return 1;
			case "Egg Man":
				return 1;
		}
		return 0;
	}

	/// <summary>
	/// Returns rank 1 for every type. It only counts for the types BaseTraitB gives a trait name.
	/// </summary>
	public static int BaseTraitBRank(string petType) {
		return 1;
	}

	/// <summary>
	/// Returns rank 1 for every type, even though slot C never gets a trait name from BaseTraitC.
	/// </summary>
	public static int BaseTraitCRank(string petType) {
		return 1;
	}


}
