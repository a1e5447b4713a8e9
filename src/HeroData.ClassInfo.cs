/*
 * Turns a class number into a ready hero and works out the hero's derived combat and reward
 * numbers. SetClass resets the hero with init(), adds the class's bonus stats, derives growth
 * rates from the resulting base stats, applies the beast adjustments, and then sets equipment
 * rights, tier, sprites, name, skills and a fresh AI, in that order. Static switch tables map
 * class numbers to untranslated names and blurbs, and the name helpers draw from PrimaryData.Rand.
 * CurrentBaseAttack feeds TotalCurrentAttack, and FlatDefense combines equipment, skills, party
 * passives, status effects, statues and the active pet. CurrentBaseAttack also clears the shared
 * pulsing flag, so a pulse boosts only one attack calculation.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public partial class HeroData {

    /// <summary>
    /// Each growth rate is half the base stat at the moment of the call, so it must run after the
    /// bonus stats are added. For example, a base Strength of 7 gives strRate 3.5.
    /// </summary>
    void SetDefaultStatRates() {
		strRate = (float)baseStrength.toDouble() / 2.0f;
		vitRate = (float)baseVitality.toDouble() / 2.0f;
		intRate = (float)baseIntelligence.toDouble() / 2.0f;
		agiRate = (float)baseAgility.toDouble() / 2.0f;
		chaRate = (float)baseCharm.toDouble() / 2.0f;
		spiRate = (float)baseSpirit.toDouble() / 2.0f;
		lucRate = (float)baseLuck.toDouble() / 2.0f;
	}

	/// <summary>
	/// Adds 1 to every base stat and multiplies every rate by 1.25. SetClass calls it after
	/// SetDefaultStatRates, so the extra point is not counted in the rates: a base of 4 gives rate
	/// 2, which becomes 2.5, and the base becomes 5.
	/// </summary>
	void ApplyBeastStatModifiers() {
		baseStrength.AddNumber(1);
		baseVitality.AddNumber(1);
		baseCharm.AddNumber(1);
		baseIntelligence.AddNumber(1);
		baseLuck.AddNumber(1);
		baseSpirit.AddNumber(1);
		baseAgility.AddNumber(1);

		strRate *= 1.25f;
		agiRate *= 1.25f;
		vitRate *= 1.25f;
		spiRate *= 1.25f;
		chaRate *= 1.25f;
		intRate *= 1.25f;
		lucRate *= 1.25f;
	}

	/// <summary>
	/// Makes this a level 1 hero of class classNumber: base stats with the class's three bonus
	/// stats, growth rates, tier, sprites, skills and a new AI. keepName keeps the hero's name (a
	/// hero rebuilt in its own class); otherwise a name fitting the class is drawn.
	/// </summary>
	public void SetClass(int classNumber, bool keepName) {
		classNum = classNumber;
		characterClass = BaseClassName(classNumber);
		// The class bonuses below are added to whatever base stats init() leaves, so a hero whose
		// class is set again gets the bonuses only once, provided init() resets those stats.
		init();
		// Each bonus stat adds 2, so a stat named in two tables gets 4.
		foreach (string stat in new string[] { BonusStat1(classNumber), BonusStat2(classNumber), BonusStat3(classNumber) }) {
			// A name that matches no case adds nothing, because the switch has no default.
			switch (stat) {
			case "Strength": baseStrength.AddNumber(2); break;
			case "Agility": baseAgility.AddNumber(2); break;
			case "Intelligence": baseIntelligence.AddNumber(2); break;
			case "Vitality": baseVitality.AddNumber(2); break;
			case "Charm": baseCharm.AddNumber(2); break;
			case "Spirit": baseSpirit.AddNumber(2); break;
			case "Luck": baseLuck.AddNumber(2); break;
			}
		}
		// The rates come from the stats after the bonuses. With a base Strength of 5 after init()
		// and one Strength bonus, Strength becomes 7 and strRate becomes 3.5.
		SetDefaultStatRates();
		if (isBeast()) {
			ApplyBeastStatModifiers();
		}
		// Beasts fight with claws and wear only collars and talons; the others use all but claws
		// (set both ways, as a hero may change class).
		canEquipClaws = isBeast();
		// Every other weapon and armour flag is the opposite of canEquipClaws, so a hero can use
		// either claws or the normal gear, never both.
		canEquipShortSwords = canEquipLongSwords = canEquipAxes = canEquipSpears = canEquipStaves = canEquipWands = canEquipMaces = canEquipBows = !canEquipClaws;
		canEquipLightArmour = canEquipMediumArmour = canEquipHeavyArmour = canEquipLightHelmets = canEquipHeavyHelmets = !canEquipClaws;
		canEquipLightBoots = canEquipHeavyBoots = canEquipLightShields = canEquipHeavyShields = !canEquipClaws;
		// The tier is the first building level whose visitors include the class.
		for (heroTier = 1; heroTier < 8 && !ClassesAtTier(ClassType(classNumber), heroTier).Contains(classNumber); heroTier++) { }
		// Sprites are looked up again by class on every call, so changing class also changes how
		// the hero looks.
		sprites = GetSprites(classNumber);
		// When keepName is false, RandomName runs with the new class number. Its dragon branch
		// reads classNum, which was already set above.
		if (!keepName) {
			characterName = RandomName(classNumber);
		}
		// The same class lookup fills both skill slots: true selects the active skill and false
		// selects the passive one.
		SetActiveSkill(SkillScript.ClassSkill(classNumber, true));
		SetPassiveSkill(SkillScript.ClassSkill(classNumber, false));
		// The old AI is replaced, so any state it held is dropped when the class changes.
		ai = new HeroAI();
	}

	/// <summary>
	/// Picks the "at or below tier" list of class numbers for the class's family; every family
	/// besides the five named here uses the general list. Because each list is cumulative, the
	/// first tier whose list contains a class is that class's tier.
	/// </summary>
	static System.Collections.Generic.List<int> ClassesAtTier(int family, int tier) {
		switch (family) {
		case NATURE: return beastsAtOrBelowTier(tier);
		case UNDEAD: return undeadAtOrBelowTier(tier);
		case MACHINE: return machinesAtOrBelowTier(tier);
		case DRAGON: return dragonsAtOrBelow(tier);
		case MAGIC: return magicAtOrBelow(tier);
		default: return classesAtOrBelowTier(tier);
		}
	}
	
	/// <summary>
	/// Returns a fixed English line for each class. It does not go through LocalizationManager,
	/// unlike ClassName, and any unlisted class gets string.Empty. The dragon classes are matched
	/// by the literal numbers 500 to 507.
	/// </summary>
	public static string GetBlurb(int classNumber) {
		switch (classNumber) {
		case CLASS_DIMENSION_WIZARD:
			return "Your power has exceeded my own!";
		case 0: return "Never forget who's in charge, here!";
		case 1: return "Sir, yes sir!";
		case 2: return "Who's been injured?";
		case 4: return "Let's find some loot!";
		case 3: return "Let the dark engulf our foes.";
		case 5: return "Hello, hot stuff!";
		case 7: return "Burn, baby, burn!";
		case 8: return "Where's my squire to carry my armor?!";
		case HeroData.CLASS_LEGIONNAIRE: return "My spear is yours!";
		case 6: return "Let me tend to your wounds.";
		case 9: return "I live to serve.";
		case HeroData.CLASS_BLOOD_KNIGHT: return "May it rain forever red.";
		case HeroData.CLASS_JESTER: return "What's the nosy pepper do?  Gets jalapeno business!";
		case HeroData.CLASS_DRUIDESS: return "I'm an animal in bed.";
		case HeroData.CLASS_WIND_MAGE: return "How many roads must a wise man walk, before you call him a man?";
		case HeroData.CLASS_MONK: return "I have trained my whole life for this moment.";
		case HeroData.CLASS_BERSERKER: return "RRARRGHGH!";
		case HeroData.CLASS_TREASURE_HUNTER: return "Where's the action?";
		case HeroData.CLASS_BODYBUILDER: return "Who wants to arm wrestle?";
		case HeroData.CLASS_NATURE_WOLF: return "*Grrrrrr*";
		case HeroData.CLASS_NATURE_ARCTIC_WOLF: return "*Hooowwwlll!*";
		case HeroData.CLASS_NATURE_BOAR: return "*Snort!*";
		case HeroData.CLASS_GIANT_SPIDER: return "*Clackety snickety clack!*";
		case HeroData.CLASS_BEAR: return "*ROAR!*";
		case HeroData.CLASS_BUTTERFLY: return "*Flutter, flutter...*";
		case HeroData.CLASS_LION: return "*RAWWRR!*";
		case HeroData.CLASS_TOAD: return "*Ribbit.  Ribbit.*";
		case HeroData.CLASS_UNICORN: return "We shall share an enchanted journey.";
		case HeroData.CLASS_MUSHROOM: return "*...*";
		case HeroData.CLASS_COBRA: return "*Slither...*";
		case HeroData.CLASS_COCKATRICE: return "*SQUAWK!*";
		case HeroData.CLASS_WEREWOLF: return "We gonna' have a howlin' good time!";
		case HeroData.CLASS_SKELETON_FOOT_SOLDIER: return "You rattle my bones.";
		case HeroData.CLASS_ZOMBIE: return "BBrraainnnnsss...";
		case HeroData.CLASS_GHOST: return "Boo!";
		case HeroData.CLASS_MUMMY: return "Let's wrap it up!";
		case HeroData.CLASS_LICH: return "I shall command the undaed.  The rest I leave to you.";
		case HeroData.CLASS_BEHOLDER: return "Eye see you!";
		case HeroData.CLASS_VAMPIRE: return "Is blood on the menu?";
		case HeroData.CLASS_LASER_DRONE: return "*ZAP!*";
		case HeroData.CLASS_OVERMIND: return "Obey your master.";
		case HeroData.CLASS_SUPPLY_BOT: return "Care for a drink?";
		case HeroData.CLASS_BATTLE_WALKER: return "Target acquired!";
		case HeroData.CLASS_GADGETEER: return "Who needs tinkering?";
		case HeroData.CLASS_CYBORG: return "Half man, half machine, all business.";
		case HeroData.CLASS_TANK: return "D-E-F-E-N-C-E";
		case HeroData.CLASS_SEEKER: return "Shall you hide?";
		case HeroData.CLASS_GOLEM: return "Who am I?";
		case 500: return "Smoked man flesh is the best!";
		case 501: return "What would you have me do?";
		case 502: return "3 heads are better than one!";
		case 506: return "Victory belongs to the righteous!";
		case 505: return "Victory belongs to the night!";
		case 503: return "Who calls me to this plane?";
		case 504: return "Heavy metal!";
		case 507: return "Mess with a dragon, you'll get the thorns.";
		case HeroData.CLASS_CHICKEN: return "*Bock!  Bock!*";
		case HeroData.CLASS_JACKOLANTERN: return "Have I made a mess of your holiday?";
		case HeroData.CLASS_PUMPKINHEAD: return "I'm a seed spitting champion!";
		case HeroData.CLASS_TEDDY: return "*giggle!*";
		case HeroData.CLASS_SANTA: return "Be good, for goodness sake!";
		case HeroData.CLASS_BUNNY: return "That rabbit's got a vicious streak a mile wide!";
		case HeroData.CLASS_ASSASSIN: return "You're next!";
		case HeroData.CLASS_DRAGOON: return "I shall follow to the end of the road.";
		case HeroData.CLASS_SHADOW: return "...";
		case HeroData.CLASS_RUNE_MAGE: return "Let it be enscribed.";
		case HeroData.CLASS_ILLUSIONIST: return "Now you see me...";
		case HeroData.CLASS_HUNTER: return "Who's the game?";
		case HeroData.CLASS_RANGER: return "Let us take to the wilderness.";
		case HeroData.CLASS_BARD: return "... and, as we wind on down the road...";
		case HeroData.CLASS_SCOUT: return "I'll look ahead!";
		case HeroData.CLASS_SLIME: return "Feed meee....";
        case HeroData.CLASS_BONE_KNIGHT: return "May the darkness consume you!";
		default: return string.Empty;
		}
	}
	
	/// <summary>
	/// Uses the hero's current classNum, so the result changes as soon as SetClass runs.
	/// </summary>
	public string ClassName() {
		return ClassName(classNum);
	}
	
	/// <summary>
	/// The untranslated English name from BaseClassName is the key passed to GetText, so an unknown
	/// class looks up the key "Unknown Class".
	/// </summary>
	public static string ClassName(int classNumber) {
		return LocalizationManager.instance.GetText(BaseClassName(classNumber));
	}
	
	/// <summary>
	/// These strings are also stored in characterClass by SetClass and serve as localization keys,
	/// so editing one changes the lookup in ClassName. Any unlisted number falls to "Unknown
	/// Class".
	/// </summary>
	public static string BaseClassName(int classNumber) {
		switch (classNumber) {
		case HeroData.CLASS_DIMENSION_WIZARD: return "Wizard of Dimension";
		case 0: return "Lieutenant";
		case 1: return "Soldier";
		case 2: return "Medic";
		case 4: return "Thief";
		case 3: return "Dark Mage";
		case 5: return "Charmer";
		case 7: return "Fire Dancer";
		case 8: return "Heavy Knight";
		case HeroData.CLASS_LEGIONNAIRE: return "Legionnaire";
		case 6: return "Mystic";
		case 9: return "Samurai";
		case HeroData.CLASS_BLOOD_KNIGHT: return "Blood Knight";
		case HeroData.CLASS_JESTER: return "Jester";
		case HeroData.CLASS_DRUIDESS: return "Druidess";
		case HeroData.CLASS_WIND_MAGE: return "Wind Mage";
		case HeroData.CLASS_MONK: return "Monk";
		case HeroData.CLASS_BERSERKER: return "Berserker";
		case HeroData.CLASS_TREASURE_HUNTER: return "Treasure Hunter";
		case HeroData.CLASS_BODYBUILDER: return "Bodybuilder";
		case HeroData.CLASS_NATURE_WOLF: return "Wolf";
		case HeroData.CLASS_NATURE_ARCTIC_WOLF: return "Arctic Wolf";
		case HeroData.CLASS_NATURE_BOAR: return "Boar";
		case HeroData.CLASS_GIANT_SPIDER: return "Giant Spider";
		case HeroData.CLASS_BEAR: return "Bear";
		case HeroData.CLASS_BUTTERFLY: return "Mana Butterfly";
		case HeroData.CLASS_LION: return "Lion";
		case HeroData.CLASS_TOAD: return "Toad";
		case HeroData.CLASS_UNICORN: return "Unicorn";
		case HeroData.CLASS_MUSHROOM: return "Shroomer";
		case HeroData.CLASS_COBRA: return "Cobra";
		case HeroData.CLASS_COCKATRICE: return "Cockatrice";
		case HeroData.CLASS_WEREWOLF: return "Werewolf";
		case HeroData.CLASS_SKELETON_FOOT_SOLDIER: return "Skeletal Foot Soldier";
		case HeroData.CLASS_ZOMBIE: return "Zombie";
		case HeroData.CLASS_GHOST: return "Ghost";
		case HeroData.CLASS_MUMMY: return "Mummy";
		case HeroData.CLASS_LICH: return "Lich";
		case HeroData.CLASS_BEHOLDER: return "Beholder";
		case HeroData.CLASS_VAMPIRE: return "Vampire";
		case HeroData.CLASS_LASER_DRONE: return "Laser Drone X";
		case HeroData.CLASS_OVERMIND: return "Overmind";
		case HeroData.CLASS_SUPPLY_BOT: return "Supply Bot";
		case HeroData.CLASS_BATTLE_WALKER: return "Battle Walker v1";
		case HeroData.CLASS_GADGETEER: return "Gadgeteer";
		case HeroData.CLASS_CYBORG: return "Cyborg";
		case HeroData.CLASS_TANK: return "Tank";
		case HeroData.CLASS_SEEKER: return "Seeker";
		case HeroData.CLASS_GOLEM: return "Golem";
		case 500: return "Red Dragon";
		case 501: return "Green Dragon";
		case 502: return "Hydra";
		case 506: return "Dragon of Light";
		case 505: return "Dragon of Darkness";
		case 503: return "Ethereal Dragon";
		case 504: return "Metal Dragon";
		case 507: return "Barbed Drake";
		case HeroData.CLASS_CHICKEN: return "Large Chicken";
		case HeroData.CLASS_JACKOLANTERN: return "Jack O' Lantern";
		case HeroData.CLASS_PUMPKINHEAD: return "Pumpkin Head";
		case HeroData.CLASS_TEDDY: return "Holiday Teddy";
		case HeroData.CLASS_SANTA: return "Sinterklaas";
		case HeroData.CLASS_BUNNY: return "Vorpal Bunny";
		case HeroData.CLASS_ASSASSIN: return "Assassin";
		case HeroData.CLASS_DRAGOON: return "Dragoon";
		case HeroData.CLASS_SHADOW: return "Shadow";
		case HeroData.CLASS_RUNE_MAGE: return "Rune Mage";
		case HeroData.CLASS_ILLUSIONIST: return "Illusionist";
		case HeroData.CLASS_HUNTER: return "Hunter";
		case HeroData.CLASS_RANGER: return "Ranger";
		case HeroData.CLASS_BARD: return "Bard";
		case HeroData.CLASS_SCOUT: return "Scout";
		case HeroData.CLASS_SLIME: return "Slime";
        case HeroData.CLASS_BONE_KNIGHT: return "Bone Knight";
		default: return "Unknown Class";
		}
	}
	
	/// <summary>
	/// Eight cases cover 0 to 7 from Next(8); the default repeats the first name.
	/// </summary>
	public string JapaneseMaleFirstName() {
		switch (PrimaryData.Rand.Next(8)) {
		case 0: return "Hatori";
		case 1: return "Wakao";
		case 2: return "Matsumura";
		case 3: return "Waki";
		case 4: return "Yadama";
		case 5: return "Ishihara";
		case 6: return "Kubo";
		case 7: return "Hirata";
		default: return "Hatori";
		}
	}
	
	/// <summary>
	/// Uses the same eight-way pick as the first-name table; the default repeats the first surname.
	/// </summary>
	public string JapaneseSurname() {
		switch (PrimaryData.Rand.Next(8)) {
		case 0: return "Kokushi";
		case 1: return "Teiji";
		case 2: return "Yoshinori";
		case 3: return "Ichizo";
		case 4: return "Tokuma";
		case 5: return "Yoshii";
		case 6: return "Kano";
		case 7: return "Shiko";
		default: return "Kokushi";
		}
	}
	
	/// <summary>
	/// Twenty-one cases cover 0 to 20; the default returns a name that appears in no case.
	/// </summary>
	public string GenericMaleFirstName() {
		switch (PrimaryData.Rand.Next(21)) {
		case 0: return "Ben";
		case 1: return "Alfred";
		case 2: return "Marcelo";
		case 3: return "Samuel";
		case 4: return "Sylas";
		case 5: return "Anthony";
		case 6: return "Rogelio";
		case 7: return "Raul";
		case 8: return "Raphael";
		case 9: return "Grayson";
		case 10: return "Logan";
		case 11: return "Buddy";
		case 12: return "Jarl";
		case 13: return "Johnny";
		case 14: return "Waylon";
		case 15: return "Dominik";
		case 16: return "Woodrow";
		case 17: return "Norris";
		case 18: return "Xander";
		case 19: return "Dallas";
		case 20: return "Thomas";
		default: return "Ryan";
		}
	}
	
	/// <summary>
	/// Sixteen cases cover 0 to 15 from Next(16); the default returns a name outside the list.
	/// </summary>
	public string RandomPetName() {
		switch (PrimaryData.Rand.Next(16)) {
		case 0: return "Sparky";
		case 1: return "Fang";
		case 2: return "Shadow";
		case 3: return "Maxx";
		case 4: return "Presto";
		case 5: return "Nugget";
		case 6: return "Paco";
		case 7: return "Pepper";
		case 8: return "Salt";
		case 9: return "Jordi";
		case 10: return "Mr. Pickles";
		case 11: return "Hairy";
		case 12: return "Spot";
		case 13: return "Curly";
		case 14: return "Rudolph";
		case 15: return "Jojo";
		default: return "Ryan";
		}
	}
	
	/// <summary>
	/// Each of the length characters is drawn on its own from the 36 uppercase letters and digits,
	/// so repeats are possible. A length of 0 gives an empty string.
	/// </summary>
	public static string RandomString(int length) {
		return new string(Enumerable.Repeat("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789", length).Select(s => s[PrimaryData.Rand.Next(s.Length)]).ToArray());
	}
	
	/// <summary>
	/// The result is always 11 characters: 6 random ones, a hyphen, then 4 more, for example
	/// "K3Z9QA-7B2M".
	/// </summary>
	public string RandomMachineName() {
		return RandomString(6) + "-" + RandomString (4);
	}
	
	/// <summary>
	/// Eleven cases cover 0 to 10 from Next(11); the default repeats the last surname.
	/// </summary>
	public string GenericSurname() {
		switch (PrimaryData.Rand.Next(11)) {
		case 0: return "Hayes";
		case 1: return "Knight";
		case 2: return "Vaughan";
		case 3: return "Jenkins";
		case 4: return "Jones";
		case 5: return "Byrne";
		case 6: return "Porter";
		case 7: return "Smith";
		case 8: return "Griffin";
		case 9: return "Morrison";
		case 10: return "Donnelly";
		default: return "Donnelly";
		}
	}
	
	/// <summary>
	/// Twenty cases cover 0 to 19 from Next(20); the default returns a name outside the list.
	/// </summary>
	public string GenericFemaleFirstName() {
		switch (PrimaryData.Rand.Next(20)) {
		case 0: return "Eva";
		case 1: return "Keira";
		case 2: return "Vaughan";
		case 3: return "Luciana";
		case 4: return "Charlotte";
		case 5: return "Katherine";
		case 6: return "Angel";
		case 7: return "Chloe";
		case 8: return "Matilda";
		case 9: return "Alyson";
		case 10: return "Judith";
		case 11: return "Kendra";
		case 12: return "Erika";
		case 13: return "Annette";
		case 14: return "Johanna";
		case 15: return "Aylin";
		case 16: return "Mariela";
		case 17: return "Skylar";
		case 18: return "Elise";
		case 19: return "Leigh";
		default: return "Shawna";
		}
	}
	/// <summary>
	/// Tests the class number in order and returns at the first match, so the order only matters
	/// where two tests could both match. Some classes get fixed names, machines get
	/// RandomMachineName strings, and animals get pet names. Anything unmatched reaches the final
	/// "An Unknown Hero".
	/// </summary>
	public string RandomName(int classNumber) {
		if (classNumber == CLASS_DIMENSION_WIZARD) {
			return GenericMaleFirstName();
		} else if (classNumber == 0) {
			return GenericMaleFirstName () + " " + GenericSurname ();
		} else if (classNumber == 1) {
			return GenericMaleFirstName () + " " + GenericSurname ();
		} else if (classNumber == 2) {
			return GenericFemaleFirstName () + " " + GenericSurname ();
		} else if (classNumber == 4) {
			return GenericMaleFirstName () + " " + GenericSurname ();
		} else if (classNumber == 3) {
			return GenericMaleFirstName () + " " + GenericSurname ();
		} else if (classNumber == 5) {
			return GenericFemaleFirstName ();
		} else if (classNumber == 7) {
			return GenericFemaleFirstName ();
		} else if (classNumber == 9) {
			return JapaneseMaleFirstName() + " " + JapaneseSurname();
		} else if (classNumber == HeroData.CLASS_LEGIONNAIRE) {
			return GenericMaleFirstName() + " " + GenericSurname();
		} else if (classNumber == 8) {
			return GenericMaleFirstName () + " " + GenericSurname ();
		} else if (classNumber == 6) {
			return GenericFemaleFirstName () + " " + GenericSurname ();
		} else if (classNumber == HeroData.CLASS_JESTER) {
			return RandomPetName();
		} else if (classNumber == HeroData.CLASS_BLOOD_KNIGHT) {
			return GenericMaleFirstName () + " " + JapaneseSurname ();
		} else if (classNumber == HeroData.CLASS_DRUIDESS) {
			return GenericFemaleFirstName() + " " + GenericSurname();
		} else if (classNumber == HeroData.CLASS_WIND_MAGE) {
			return GenericFemaleFirstName () + " " + GenericSurname ();
		} else if (classNumber == HeroData.CLASS_MONK) {
			return GenericMaleFirstName () + " " + GenericSurname ();
		} else if (classNumber == HeroData.CLASS_TREASURE_HUNTER) {
			return GenericMaleFirstName () + " " + GenericSurname ();
		} else if (classNumber == HeroData.CLASS_BERSERKER) {
			return GenericMaleFirstName () + " " + GenericSurname ();
			/* NATURE */
		} else if (classNumber == HeroData.CLASS_UNICORN) {
			return RandomPetName();
		} else if (classNumber == HeroData.CLASS_COCKATRICE) {
			return RandomPetName();
		} else if (classNumber == HeroData.CLASS_COBRA) {
			return RandomPetName();
		} else if (classNumber == HeroData.CLASS_WEREWOLF) {
			return GenericMaleFirstName () + " " + GenericSurname ();
		} else if (classNumber == HeroData.CLASS_MUSHROOM) {
			return "Shroomer";
		} else if (classNumber == HeroData.CLASS_GADGETEER) {
			return GenericMaleFirstName () + " " + GenericSurname ();
		} else if (classNumber == HeroData.CLASS_CYBORG) {
			return GenericMaleFirstName () + " " + GenericSurname ();
		} else if (classNumber == HeroData.CLASS_TANK) {
			return RandomMachineName();
		} else if (classNumber == HeroData.CLASS_NATURE_WOLF) {
			return RandomPetName();
		} else if (classNumber == HeroData.CLASS_NATURE_ARCTIC_WOLF) {
			return RandomPetName();
		} else if (classNumber == HeroData.CLASS_NATURE_BOAR) {
			return RandomPetName();
		} else if (classNumber == HeroData.CLASS_GIANT_SPIDER) {
			return RandomPetName();
		} else if (classNumber == HeroData.CLASS_TOAD) {
			return GenericMaleFirstName() + " " + GenericSurname();
		} else if (classNumber == HeroData.CLASS_BUTTERFLY) {
			return GenericFemaleFirstName ();
		} else if (classNumber == HeroData.CLASS_BEAR) {
			return RandomPetName();
		} else if (classNumber == HeroData.CLASS_LION) {
			return RandomPetName();
			/* UNDEAD */
		} else if (classNumber == HeroData.CLASS_LICH) {
			return GenericMaleFirstName () + " " + GenericSurname (); 
		} else if (classNumber == HeroData.CLASS_BEHOLDER) {
			return RandomPetName();
		} else if (classNumber == HeroData.CLASS_JACKOLANTERN) {
			return GenericMaleFirstName();
		} else if (classNumber == HeroData.CLASS_PUMPKINHEAD) {
			return GenericMaleFirstName () + " " + GenericSurname (); 
		} else if (classNumber == HeroData.CLASS_VAMPIRE) {
			// Two separate coin flips pick the numeral, and the second can overwrite the first.
			// With even odds, "IV" comes out half the time, "III" a quarter (first heads, second
			// tails), and "II" a quarter.
			string numeral = "II";
			if (PrimaryData.Rand.NextDouble() < 0.5) {
				numeral = "III";
			}
			if (PrimaryData.Rand.NextDouble() < 0.5) {
				numeral = "IV";
			}
			return GenericMaleFirstName () + " " + GenericSurname () + " " + numeral;
		} else if (classNumber == HeroData.CLASS_SKELETON_FOOT_SOLDIER) {
			return GenericMaleFirstName () + " " + GenericSurname ();
		} else if (classNumber == HeroData.CLASS_ZOMBIE) {
			// One flip picks a male or female first name; the surname comes from the same list
			// either way.
			if (PrimaryData.Rand.NextDouble() < 0.5) {
				return GenericMaleFirstName() + " " + GenericSurname();
			} else {
				return GenericFemaleFirstName() + " " + GenericSurname();
			}
		} else if (classNumber == HeroData.CLASS_GHOST) {
			if (PrimaryData.Rand.NextDouble() < 0.5) {
				return GenericMaleFirstName () + " " + GenericSurname ();
			} else {
				return GenericFemaleFirstName () + " " + GenericSurname ();
			}
		} else if (classNumber == HeroData.CLASS_MUMMY) {
			// Always a title plus a surname, with no first name; each title has even odds.
			if (PrimaryData.Rand.NextDouble() < 0.5) {
				return "King "+ GenericSurname();
			} else {
				return "Emperor "+GenericSurname();
			}
		} else if (classNumber == HeroData.CLASS_OVERMIND || classNumber == HeroData.CLASS_SUPPLY_BOT || classNumber == HeroData.CLASS_BATTLE_WALKER || classNumber == HeroData.CLASS_LASER_DRONE) {
			return RandomMachineName();
		} else if (classNumber == HeroData.CLASS_GOLEM || classNumber == HeroData.CLASS_SEEKER) {
			return RandomMachineName(); 
		} else if (classNumber == HeroData.CLASS_BODYBUILDER) {
			return GenericMaleFirstName();
		} else if (ClassType (classNum) == DRAGON) {
			return RandomPetName();
		} else if (classNumber == CLASS_CHICKEN) {
			return RandomPetName();
		} else if (classNumber == CLASS_TEDDY) {
			return RandomPetName();
		} else if (classNumber == CLASS_SANTA) {
			return "Sinterklaas";
		} else if (classNumber == CLASS_BUNNY) {
			return "Rabbit of Caerbannog";
		} else if (classNumber == HeroData.CLASS_ASSASSIN) {
			return RandomMachineName();
		} else if (classNumber == HeroData.CLASS_HUNTER) {
			return GenericMaleFirstName() + " " + GenericSurname();
		} else if (classNumber == HeroData.CLASS_SCOUT) {
			return GenericMaleFirstName() + " " + GenericSurname();
		} else if (classNumber == HeroData.CLASS_RUNE_MAGE) {
			return GenericMaleFirstName() + " " + GenericSurname();
		} else if (classNumber == HeroData.CLASS_ILLUSIONIST) {
			return GenericFemaleFirstName() + " " + GenericSurname();
		} else if (classNumber == HeroData.CLASS_SHADOW) {
			return RandomPetName();
		} else if (classNumber == HeroData.CLASS_DRAGOON) {
			return GenericMaleFirstName() + " " + GenericSurname();
		} else if (classNumber == HeroData.CLASS_RANGER) {
			return GenericMaleFirstName() + " " + GenericSurname();
		} else if (classNumber == HeroData.CLASS_BARD) {
			return GenericMaleFirstName() + " " + GenericSurname();
        } else if (classNumber == HeroData.CLASS_BONE_KNIGHT) {
            // The four cases cover 0 to 3; any other value breaks out of the switch and falls
            // through to the final "An Unknown Hero".
            switch (PrimaryData.Rand.Next(4))
            {
                case 0: return "The Scourge";
                case 1: return "Hellmaw";
                case 2: return "The Blight";
                case 3: return "Maggot Feast";
                default: break;
            }
        } else if (classNumber == HeroData.CLASS_SLIME)
		{
			return "A Slime";
		}
		return "An Unknown Hero";
	}
	
	
	/// <summary>
	/// Starts at Spirit / 4 and adds the weapon's full offense for family 5 or half of it for
	/// family 4; any other weapon adds nothing. For example, Spirit 40 with a family-4 weapon of
	/// offense 20 gives 10 + 10 = 20.
	/// </summary>
	public IdleNumber CurrentBaseMagicAttack() {
		double addBase = 0.0;
        if (weapon != null && weapon.equipmentFamily == 5) {
			addBase += weapon.Offense().toDouble();
		} else if (weapon != null && weapon.equipmentFamily == 4) {
			addBase += weapon.Offense().toDouble() / 2.0;
		}
		return new IdleNumber((double)Spirit().toDouble() / 4.0 + addBase);
	}
	
	/// <summary>
	/// Builds physical attack in stages: weapon offense with its multipliers, then flat offense
	/// from the other equipment, then a combined multiplier, then a stat-scaled bonus on the
	/// offense, and finally a stat base picked by weapon family. Calling it clears pulsing, so it
	/// is not a pure read.
	/// </summary>
	public IdleNumber CurrentBaseAttack() {
		double addBase = 0.0;
		if (weapon != null) {
			addBase += weapon.Offense().toDouble();
			// Because of the else-if chain, at most one Expert passive applies, and only the one
			// that matches the weapon family (1, 3 or 2).
			if (weapon.equipmentFamily == 1 && HasPassive ("Sword Expert")) {
				addBase *= 1.33;
			} else if (weapon.equipmentFamily == 3 && HasPassive ("Spear Expert")) {
				addBase *= 1.33;
			} else if (weapon.equipmentFamily == 2 && HasPassive ("Axe Expert")) {
				addBase *= 1.33;
			}
            if (accessory != null && accessory.Name().Contains("Swordsman's Honor"))
            {
                if (weapon.equipmentFamily == 1 || weapon.equipmentFamily == 0)
                {
                    // For families 1 and 0 the factor is 1.3 plus 3% for each bonus level plus 1%
                    // for each tier above 1. With bonusLevel 2 and tier 3 that is 1.3 + 0.06 +
                    // 0.02 = 1.38.
                    addBase *= 1.0 + 0.3 + ((double)accessory.bonusLevel * 3) / 100 + (accessory.tier - 1) / 100.0;
                }
            }
			// The weapon's area multiplier is applied only during battle and only when it is above
			// 1, so a value below 1 never lowers attack.
			if (weapon.AreaDamageMultiplier(PrimaryData.CurrentLevel ()) > 1.0 && PrimaryData.inBattle) {
				addBase *= weapon.AreaDamageMultiplier (PrimaryData.CurrentLevel ());
			}
		}
		// Offense from armor, shield, boots, helmet and accessory is added after the weapon
		// multipliers, so those multipliers do not scale it.
		if (armor != null) {
			addBase += armor.Offense().toDouble();
		}
		if (shield != null) {
			addBase += shield.Offense().toDouble();
		}
		if (boots != null) {
			addBase += boots.Offense().toDouble();
		}
		if (helmet != null) {
			addBase += helmet.Offense().toDouble();
		}
		if (accessory != null) {
			addBase += accessory.Offense().toDouble();
		}
		double weaponFrenzyMultiplier = 1.0;
		
		// A pulse sets the multiplier to 4 and clears the flag, so only the first attack
		// calculation afterwards gets it. A display call made in between would use it up.
		if (pulsing) {
			weaponFrenzyMultiplier = 4.0;
			pulsing = false;
		}
		// Chi needs both hands empty, with neither a weapon nor a shield equipped. Combined with a
		// pulse it gives 4 × 1.5 = 6.
		if (weapon == null && shield == null && HasPassive ("Chi")) {
			weaponFrenzyMultiplier *= 1.5;
		}
		
		// Status effect 8 adds 0.5 after the multiplications rather than multiplying, so 6 becomes
		// 6.5 and 1 becomes 1.5. FlatDefense halves defense for the same effect.
		if (this.statusEffects.Where(x => x.effectNumber == 8).Count() > 0) {
			weaponFrenzyMultiplier += 0.5;
		}
		
        // The active pet's "Offense Up" benefit scales the whole multiplier; a benefit of 0.1
        // turns 1.5 into 1.65.
        weaponFrenzyMultiplier *= 1.0f + Pet.TraitBenefitFromActivePet("Offense Up");

		// The offense total gets a percentage bonus from the stat that suits the weapon family.
		// Families 4, 7 and 0 split it across two stats at half weight each, and anything else,
		// including no weapon, uses Strength. For example, addBase 50 with a family-8 weapon and
		// Agility 30 gives 50 + 15 = 65.
		double supplemental = addBase;
        if (weapon != null && weapon.equipmentFamily == 5) {
			supplemental += addBase * Spirit().toDouble() / 100.0;
		} else if (weapon != null && weapon.equipmentFamily == 4) {
			supplemental += addBase * Intelligence().toDouble() / 200.0 + addBase * Spirit().toDouble() / 200.0;
		} else if (weapon != null && weapon.equipmentFamily == 8) {
			supplemental += addBase * Agility().toDouble() / 100.0;
		} else if (weapon != null && weapon.equipmentFamily == 7) {
			supplemental += addBase * Strength().toDouble() / 200.0 + addBase * Agility().toDouble() / 200.0;
		} else if (weapon != null && weapon.equipmentFamily == 0) {
			supplemental += addBase * Strength().toDouble() / 200.0 + addBase * Agility().toDouble() / 200.0;
		} else {
			supplemental += addBase * Strength().toDouble() / 100.0;
		}
		
        // Adds a stat base chosen by the same family grouping and multiplies by the combined
        // multiplier. Continuing the example, with Agility 30 and multiplier 1 the result is 15 +
        // 65 = 80.
        if (weapon != null && weapon.equipmentFamily == 5) {
            return new IdleNumber((Spirit().toDouble() / 2.0 + supplemental) * weaponFrenzyMultiplier);
        } else if (weapon != null && weapon.equipmentFamily == 4) {
			return new IdleNumber((Intelligence().toDouble() / 4.0 + Spirit().toDouble() / 4.0 + supplemental) * weaponFrenzyMultiplier);
		} else if (weapon != null && weapon.equipmentFamily == 8) {
			return new IdleNumber((Agility().toDouble() / 2.0 + supplemental) * weaponFrenzyMultiplier);
		} else if (weapon != null && weapon.equipmentFamily == 0) {
			return new IdleNumber((Strength().toDouble() / 4.0+Agility().toDouble() / 4.0+ supplemental) * weaponFrenzyMultiplier);
		} else if (weapon != null && weapon.equipmentFamily == 7) {
			return new IdleNumber((Strength().toDouble() / 4.0+Agility().toDouble() / 4.0+ supplemental) * weaponFrenzyMultiplier);
		} else {
			return new IdleNumber((Strength().toDouble() / 2.0 + supplemental) * weaponFrenzyMultiplier);
		}
		
	}
	
	/// <summary>
	/// Starts from CurrentBaseAttack, which uses up any pending pulse, then applies the item
	/// percentages. Each percentage point adds 1% of preCalc, so with preCalc 200 a 10% prefix adds
	/// 20.
	/// </summary>
	public IdleNumber TotalCurrentAttack() {
	    // First, add current base damage (including weapon damage) + damage from gemstones in a 1-gem slot in a weapon.
	    double addFlat = 0.0;
        double preCalc = (CurrentBaseAttack()).toDouble();
        // "Big, Pointy Teeth" doubles the base only when the hero is unarmed or holds a family-7
        // weapon.
        if (HasPassive("Big, Pointy Teeth"))
        {
            if (weapon == null ||
                 weapon.equipmentFamily == 7)
            {
                preCalc *= 2.0;
            }
        }
	    // Then, add X% damage for each prefix / suffix that adds % damage.
	    foreach (Item item in AllEquipment()) {
			// The Slime Coin raises preCalc inside the loop, so items visited after it take their
			// percentages from the raised value and items before it from the old one. The order of
			// AllEquipment therefore affects the result.
			if (item._name == "Slime Coin") {
				preCalc *= (1.0 + SlimeMult * (item.quality - 1.0));
			}
			
            addFlat += (preCalc / 100.0) * item.PrefixBonusDamage().toDouble();
            addFlat += (preCalc / 100.0) * item.SuffixBonusDamage().toDouble();
	        // Only type-1 items count their gemstone's damage percent, and it counts twice when
	        // IsGemEquipment is true.
	        if (item.gemstone != null && item.type == 1) {
	            addFlat += (preCalc / 100.0) * item.gemstone.DamagePercent();
	            if (item.IsGemEquipment()) {
	                addFlat += (preCalc / 100.0) * item.gemstone.DamagePercent();
	            }
	        }
	    }
	    return new IdleNumber(preCalc + addFlat);
	}
	
	/// <summary>
	/// Multiplies the items' factors together, so 1.1 and 1.2 give 1.32; with no equipment the
	/// result is 1.0.
	/// </summary>
	public double TMMultiplier() {
	    double preCalc = 1.0;
	    foreach (Item item in AllEquipment()) {
	        preCalc = preCalc * item.TMMultiplier();
	    }
	    return preCalc;
	}
	
	/// <summary>
	/// Bonuses stack by addition from 1.0: both "Eyes on the Prize" passives give 1.75, status 11
	/// adds 0.2, and each item's gold percent bonus is added as it is returned.
	/// </summary>
	public double GoldMultiplier() {
	    double preCalc = 1.0;
		if (HasPassive ("Eyes on the Prize")) {
			preCalc += 0.25;
		}
		if (HasPassive ("Eyes on the Prize II")) {
			preCalc += 0.5;
		}
		if (heroScript != null && heroScript.hasStatusEffect(11)) {
			preCalc += 0.2;
		}
	    foreach (Item item in AllEquipment()) {
	        preCalc += item.GoldPercentBonus();
	    }
	    return preCalc;
	}
	
	/// <summary>
	/// A plain sum of the items' boss chance bonuses, starting from 0.
	/// </summary>
	public double TMBossBonus() {
		double preCalc = 0.0;
		foreach (Item item in AllEquipment()) {
			preCalc += item.TMBossChanceBonus();
		}
		return preCalc;
	}
	
	/// <summary>
	/// Adds each item's suffix and prefix flat gold; with no equipment the result is 0.
	/// </summary>
	public IdleNumber FlatGoldBonus() {
		double preCalc = 0.0;
		foreach (Item item in AllEquipment()) {
			preCalc += item.SuffixFlatGoldBonus().toDouble();
			preCalc += item.PrefixFlatGoldBonus().toDouble();
		}
		return new IdleNumber(preCalc);
	}
	
	/// <summary>
	/// Maps flat defense to 10 / flatDefense, so 20 gives 0.5 and 5 gives 2.0. Zero returns 1.0
	/// instead of dividing by zero.
	/// </summary>
	public double DefensePercentage(double flatDefense) {
	    if (flatDefense == 0.0) {
	        return 1.0;
	    }
	    return (1.0 / ((double)flatDefense / 10.0));
	}
	
	/// <summary>
	/// Adds up equipment defense, adds a per-level skill bonus, and then applies multipliers in a
	/// fixed order. The statue's flat bonus comes after the party multipliers and so is not scaled
	/// by them, while the Guard's Axe factor is applied last, to everything.
	/// </summary>
	public IdleNumber FlatDefense() {
		double addFlat = 0.0;
        double defMultiply = 1.0;
		foreach (Item item in AllEquipment()) {
			addFlat += item.Defense().toDouble();
            // This sets the factor to 1.5 rather than multiplying, so two Guard's Axes still give
            // only 1.5.
            if (item._name == "Guard's Axe")
            {
                defMultiply = 1.5;
            }
		}
        // Only one level bonus applies, in this order of priority. At level 10, "Thick Coat" adds
        // 13.3 and a Machine skill adds 15.
        if (HasPassive ("Thick Coat")) {
            addFlat += Level * 1.33;
        }
        else if ((SkillB != null && (SkillB.skillname.Contains ("Machine"))) || GemSkillName().Contains("Machine")) {
			addFlat += Level * 1.5;
		} else if ((SkillB != null && (SkillB.skillname.Contains ("Robotic Armor"))) || GemSkillName().Contains("Robotic Armor")){
			addFlat += Level * 1.23;
		}
		// Each multiplier applies once per hero that has it, so two other heroes with
		// "Fortification" give 1.2 × 1.2 = 1.44. The Fortification checks skip this hero, but the
		// Heavy Plating check does not, so this hero's own Heavy Plating also counts.
		foreach (HeroData hero in PrimaryData.HeroList()) {
			if (hero != this && hero.HasPassive("Fortification")) {
				addFlat *= 1.2f;
			}
			if ((hero.SkillB != null && hero.SkillB.skillname.Contains("Heavy Plating")) || hero.GemSkillName().Contains("Heavy Plating")) {
				addFlat *= 1.15f;
			}
			if (hero != this && hero.HasPassive("Fortification II")) {
				addFlat *= 1.4f;
			}
		}
		if (this.statusEffects.Where(x => x.effectNumber == 8).Count() > 0) {
			addFlat *= 0.5;
		}
		// Scales defense by the health fraction: at full health it doubles, and at half health it
		// rises by 1.5 times.
		if (HasPassive ("Molting Skin")) {
			addFlat *= (1.0 + currentHealth.toDouble() / (double)MaxHealth().toDouble());
		}

		addFlat += TempleTimeScript.StatueDefense (PrimaryData.StatueLevelDefense);
		addFlat *= (1.0 + TempleTimeScript.StatueDefenseMultiplier (PrimaryData.StatueLevelDefense));
		
		if (heroScript != null) {
			// Either status 13 or status 14 doubles defense; having both still gives only double.
			if (heroScript.hasStatusEffect(13) || heroScript.hasStatusEffect(14)) {
				addFlat *= 2.0;
			}
		}

        addFlat *= 1.0f + Pet.TraitBenefitFromActivePet("Defense Up");

		// Each Slime Coin multiplies defense by 1 + SlimeMult × (quality − 1), so a quality-1 coin
		// has no effect.
		foreach (Item item in AllEquipment()) {
			if (item._name == "Slime Coin") {
				addFlat *= (1.0 + SlimeMult * (item.quality - 1.0));
			}
		}
		return new IdleNumber(addFlat * defMultiply);
	}
	
	/// <summary>
	/// Timeline 18 overrides everything and returns false even when "Mephisto's Shroud" is
	/// equipped.
	/// </summary>
	public bool ImmuneToThorns() {
		if (AlternateTimeline.HasTimeline (18)) {
			return false;
		}
		foreach (Item item in AllEquipment()) {
			if (item._name == "Mephisto's Shroud") {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Spirit and Charm each add one sixth of their value; Spirit 30 and Charm 12 give 5 + 2 = 7.
	/// </summary>
	public IdleNumber FlatSpellDefense() {
        return new IdleNumber(Spirit().GetDividedBy(6.0).toDouble() + Charm().GetDividedBy(6.0).toDouble());
	}
	
	/// <summary>
	/// Returns true if any equipped item's prefix or suffix exactly equals the given name; matching
	/// is case-sensitive and does not accept partial names.
	/// </summary>
	public bool HasModifier(string modifier) {
		foreach (Item item in AllEquipment()) {
			if (item._prefix == modifier || item._suffix == modifier) {
				return true;
			}
		}
		return false;
	}
}
