/*
 * Holds one hero's state: level, seven base stats and their rates, health, mana and XP, equipped
 * items, skill slots, and flags for which gear types it can use. It also defines integer class
 * IDs, with static lookups that map an ID to a sprite sheet loaded from Resources, to three bonus
 * stat names, and to one of six category constants. HasPassive decides whether a named passive is
 * active. It checks an alternate timeline first, then the weapon's attached gem, then dragon
 * amulets, then the second skill slot and the skill gem. CanEquipText turns the equip flags into a
 * grouped, comma-separated summary. The constructor delegates all setup to init().
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class HeroData
{
    /// <summary>
    /// Typed double so it compares directly with Level, which is also a double.
    /// </summary>
    public const double MAX_LEVEL = 100000;

    public bool pulsing;

    public double PetMultiplier = 1;
    public int SlimeCount = 0;
    /// <summary>
    /// Value 1; it is the default that aiType is given below.
    /// </summary>
    public const int AI_TYPE_BASIC = 1;


    public int SkillPowerA = 1;
    public int SkillPowerB = 1;
    public double targetSPPercentA = 0.2;
    public double targetSPPercentB = 0.2;

    public int PrestigeTier = 1;

    public float SlimeMult = 1;

    /// <summary>
    /// Private per-stat doubles, one for each of the seven stat names (Strength, Agility, Spirit,
    /// Intelligence, Vitality, Charm, Luck) that the BonusStat lookups return.
    /// </summary>
    private double _calculatedStrength;
    private double _calculatedAgility;
    private double _calculatedSpirit;
    private double _calculatedIntelligence;
    private double _calculatedVitality;
    private double _calculatedCharm;
    private double _calculatedLuck;

    /// <summary>
    /// Starts as AI_TYPE_BASIC, so a hero whose init() leaves it alone gets type 1.
    /// </summary>
    public int aiType = AI_TYPE_BASIC;

    public double Level;


    public string characterName;
    public string characterRace;
    public string characterClass;
    public int classNum = 0;
    /// <summary>
    /// Rarity is a free-form string, so any comparison against it must match its exact text and
    /// case.
    /// </summary>
    public string heroRarity = "Common";
    public ElementalTrait element;

    public IdleNumber currentHealth;
    public IdleNumber currentMana;

    /// <summary>
    /// Base stats are private IdleNumber values, while the per-stat growth rates below are plain
    /// floats.
    /// </summary>
    private IdleNumber baseStrength;
    private IdleNumber baseAgility;
    private IdleNumber baseIntelligence;
    private IdleNumber baseVitality;
    private IdleNumber baseCharm;
    private IdleNumber baseSpirit;
    private IdleNumber baseLuck;

    /// <summary>
    /// One growth rate per stat, in the same seven-stat set as the base values above; all are 0
    /// until assigned.
    /// </summary>
    public float strRate;
    public float agiRate;
    public float intRate;
    public float vitRate;
    public float chaRate;
    public float spiRate;
    public float lucRate;
    /// <summary>
    /// CanEquipText reads these flags. By default every weapon, armour, helmet, boot and shield
    /// type is allowed except claws.
    /// </summary>
    public bool canEquipClaws = false;
    public bool canEquipShortSwords = true;
    public bool canEquipLongSwords = true;
    public bool canEquipAxes = true;
    public bool canEquipSpears = true;
    public bool canEquipStaves = true;
    public bool canEquipWands = true;
    public bool canEquipMaces = true;
    public bool canEquipBows = true;
    public bool canEquipLightArmour = true;
    public bool canEquipMediumArmour = true;
    public bool canEquipHeavyArmour = true;
    public bool canEquipLightHelmets = true;
    public bool canEquipHeavyHelmets = true;
    public bool canEquipLightBoots = true;
    public bool canEquipHeavyBoots = true;
    public bool canEquipLightShields = true;
    public bool canEquipHeavyShields = true;

    public IdleNumber currentRunXP;
    public IdleNumber currentXP;
    public double initiative;

    public int heroTier = 1;
    public bool OneTimeHire = false;

    public float secondsToRecover;

    /// <summary>
    /// The rank stat names start empty and their matching float bonuses start at 0.
    /// </summary>
    public string Rank1Stat = string.Empty;
    public string Rank2Stat = string.Empty;
    public string Rank3Stat = string.Empty;

    public float Rank1Bonus;
    public float Rank2Bonus;
    public float Rank3Bonus;

    public bool IsDefending = false;
    /// <summary>
    /// Static, so one sprite is shared by every HeroData instance rather than held per hero.
    /// </summary>
    static Sprite defendSprite;

    /// <summary>
    /// Pre-sized to 12 slots. GetSprites, by contrast, returns an array whose length depends on how
    /// many sprites Resources finds for the sheet.
    /// </summary>
    public Sprite[] sprites = new Sprite[12];

    public string spriteSheetName;

    public HeroScript heroScript;

    public List<StatusEffect> statusEffects;

    /// <summary>
    /// Empty string used as the "no weapon" marker. HasPassive likewise treats an empty
    /// AttachedSkillGem as having no gem.
    /// </summary>
    public const string WEAPON_NONE = "";
    public HeroAI ai;


    public float TP;
    public float percentToTP;

    public bool training = false;

    public Item weapon;
    public Item armor;
    public Item shield;
    public Item helmet;
    public Item accessory;
    public Item boots;
    public Item skillgem;


    /// <summary>
    /// Every new instance runs init() before any field is used. The field initialisers above run
    /// first, so init() sees those defaults.
    /// </summary>
    public HeroData()
    {
        init();
    }

    /// <summary>
    /// Class IDs are grouped in numeric bands: 0–19, 100–112, 200–208, 300–308, 500–507, 601–610,
    /// 1000 and 2000–2004. The bands do not decide the category. ClassType maps each ID explicitly,
    /// so for example Dark Mage (3) is MAGIC and Druidess (12) is NATURE.
    /// </summary>
    public const int CLASS_LIEUTENANT = 0;
    public const int CLASS_SOLDIER = 1;
    public const int CLASS_MEDIC = 2;
    public const int CLASS_DARK_MAGE = 3;
    public const int CLASS_THIEF = 4;
    public const int CLASS_CHARMER = 5;
    public const int CLASS_MYSTIC = 6;
    public const int CLASS_FIRE_DANCER = 7;
    public const int CLASS_HEAVY_KNIGHT = 8;
    public const int CLASS_SAMURAI = 9;
    public const int CLASS_LEGIONNAIRE = 10;
    public const int CLASS_JESTER = 11;
    public const int CLASS_DRUIDESS = 12;
    public const int CLASS_BLOOD_KNIGHT = 13;
    public const int CLASS_MONK = 14;
    public const int CLASS_BERSERKER = 15;
    public const int CLASS_TREASURE_HUNTER = 16;
    public const int CLASS_WIND_MAGE = 17;
    public const int CLASS_DIMENSION_WIZARD = 18;
    public const int CLASS_BODYBUILDER = 19;

    /// <summary>
    /// Not every ID in this band is NATURE in ClassType: Butterfly (106) and Cockatrice (111) map
    /// to MAGIC instead.
    /// </summary>
    public const int CLASS_NATURE_WOLF = 100;
    public const int CLASS_NATURE_ARCTIC_WOLF = 101;
    public const int CLASS_NATURE_BOAR = 102;
    public const int CLASS_GIANT_SPIDER = 103;
    public const int CLASS_LION = 104;
    public const int CLASS_TOAD = 105;
    public const int CLASS_BUTTERFLY = 106;
    public const int CLASS_BEAR = 107;
    public const int CLASS_WEREWOLF = 108;
    public const int CLASS_COBRA = 109;
    public const int CLASS_UNICORN = 110;
    public const int CLASS_COCKATRICE = 111;
    public const int CLASS_MUSHROOM = 112;

    public const int CLASS_SKELETON_FOOT_SOLDIER = 200;
    /// <summary>
    /// No constant here takes the value 201, so the 200 band jumps from 200 to 202.
    /// </summary>
    public const int CLASS_ZOMBIE = 202;
    public const int CLASS_GHOST = 203;
    public const int CLASS_MUMMY = 204;
    public const int CLASS_LICH = 205;
    public const int CLASS_BEHOLDER = 206;
    public const int CLASS_VAMPIRE = 207;
    public const int CLASS_BONE_KNIGHT = 208;

    public const int CLASS_BATTLE_WALKER = 300;
    public const int CLASS_SUPPLY_BOT = 301;
    public const int CLASS_LASER_DRONE = 302;
    public const int CLASS_OVERMIND = 303;
    public const int CLASS_GADGETEER = 304;
    public const int CLASS_CYBORG = 305;
    public const int CLASS_TANK = 306;
    public const int CLASS_SEEKER = 307;
    public const int CLASS_GOLEM = 308;

    public const int CLASS_RED_DRAGON = 500;
    public const int CLASS_GREEN_DRAGON = 501;
    public const int CLASS_HYDRA = 502;
    public const int CLASS_GHOST_DRAGON = 503;
    public const int CLASS_METAL_DRAGON = 504;
    public const int CLASS_DARK_DRAGON = 505;
    public const int CLASS_LIGHT_DRAGON = 506;
    public const int CLASS_BARBED_DRAKE = 507;

    /// <summary>
    /// This band mixes categories in ClassType. Teddy and Bunny map to NATURE, Jack-o-lantern and
    /// Pumpkinhead map to UNDEAD, and Santa maps to HUMAN.
    /// </summary>
    public const int CLASS_JACKOLANTERN = 2000;
    public const int CLASS_PUMPKINHEAD = 2001;
    public const int CLASS_TEDDY = 2002;
    public const int CLASS_SANTA = 2003;
    public const int CLASS_BUNNY = 2004;

    /// <summary>
    /// This band is also mixed. Ranger maps to NATURE, Dragoon to DRAGON, and Illusionist, Rune
    /// Mage, Shadow and Slime to MAGIC. Assassin, Bard, Hunter and Scout map to HUMAN.
    /// </summary>
    public const int CLASS_ASSASSIN = 601;
    public const int CLASS_BARD = 602;
    public const int CLASS_DRAGOON = 603;
    public const int CLASS_HUNTER = 604;
    public const int CLASS_ILLUSIONIST = 605;
    public const int CLASS_RANGER = 606;
    public const int CLASS_RUNE_MAGE = 607;
    public const int CLASS_SCOUT = 608;
    public const int CLASS_SHADOW = 609;
    public const int CLASS_SLIME = 610;

    /// <summary>
    /// Chicken stands alone at 1000. ClassType puts it in NATURE, and it has its own "Chicken"
    /// sprite sheet.
    /// </summary>
    public const int CLASS_CHICKEN = 1000;

    /// <summary>
    /// The six category codes, 1 to 6, that ClassType returns. ClassType uses HUMAN as its fallback
    /// for any unlisted ID.
    /// </summary>
    public const int HUMAN = 1, NATURE = 2, UNDEAD = 3, MACHINE = 4, DRAGON = 5, MAGIC = 6;

    /// <summary>
    /// Four skill slots. Of these, HasPassive looks only at SkillB by name; the skill gem is
    /// checked through the skillgem item rather than through GemSkill.
    /// </summary>
    public SkillScript Skill;
    public SkillScript SkillB;
    public SkillScript GemSkill;
    public SkillScript WeaponSkill;

    public double xpRemaningAfterNewLevel;
    public bool usingSharpshot;

    /// <summary>
    /// Returns true if the named passive comes from any equipped source. It tests the sources in a
    /// fixed order and returns on the first match, so later sources are never examined once one
    /// matches.
    /// </summary>
    public bool HasPassive(string skill)
    {
        // Faster, Stronger timeline check runs first so that no source (weapon gem, amulet, second
        // skill or skill gem) can grant a passive while that timeline is active.
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_FASTER_STRONGER))
        {
            return false;
        }

        // A null weapon is skipped. A weapon with an empty AttachedSkillGem never matches here,
        // whatever skill is asked for.
        if (weapon != null && weapon.AttachedSkillGem != string.Empty && weapon.AttachedSkillGem == skill) { return true; }

        if (accessory != null)
        {
            // Only accessories whose name contains "Amulet" reach the exact-name checks below.
            // Every name those checks compare against contains that word. Both Contains and ==
            // compare strings by exact characters and case.
            if (accessory._name.Contains("Amulet"))
            {
                // Each passive below is granted by one specific amulet or by Dragonlord's Amulet,
                // which appears in all eight checks. For example, a Hydra's Amulet returns true
                // for "Multi-Headed" but falls through to the last line for "Poison Immunity".
                if (skill == "Poison Immunity")
                { if (accessory._name == "Green Dragon's Amulet" || accessory._name == "Dragonlord's Amulet") { return true; } }

                if (skill == "Unnatural Haste")
                { if (accessory._name == "Red Dragon's Amulet" || accessory._name == "Dragonlord's Amulet") { return true; } }

                if (skill == "Reflective Scales")
                { if (accessory._name == "Metal Dragon's Amulet" || accessory._name == "Dragonlord's Amulet") { return true; } }

                if (skill == "Multi-Headed")
                { if (accessory._name == "Hydra's Amulet" || accessory._name == "Dragonlord's Amulet") { return true; } }
                if (skill == "Ghostly Energy")
                { if (accessory._name == "Ethereal Dragon's Amulet" || accessory._name == "Dragonlord's Amulet") { return true; } }

                if (skill == "Illumination")
                { if (accessory._name == "Light Dragon's Amulet" || accessory._name == "Dragonlord's Amulet") { return true; } }

                if (skill == "Shroud of Darkness")
                { if (accessory._name == "Dark Dragon's Amulet" || accessory._name == "Dragonlord's Amulet") { return true; } }
                if (skill == "Adamant Spikes")
                { if (accessory._name == "Barbed Drake's Amulet" || accessory._name == "Dragonlord's Amulet") { return true; } }
            }
        }

        // This is the last check, reached only if nothing above matched. It assumes SkillB is set,
        // since it is dereferenced with no null check, unlike weapon, accessory and skillgem. The
        // first slot, Skill, is not consulted, so a passive held only there does not count.
        return SkillB.skillname == skill || GemSkillName() == skill;
    }

    /// <summary>
    /// A passive gem is identified by its exact item name. With no skill gem equipped, the result
    /// is false.
    /// </summary>
    public bool HasPassiveSkillGem()
    {
        return skillgem != null && skillgem._name == "Passive Skill Gem";
    }

    /// <summary>
    /// The gem's skill name is read from the item's _suffix field. With no gem equipped it returns
    /// string.Empty, which HasPassive then compares against the requested skill.
    /// </summary>
    public string GemSkillName()
    {
        return skillgem != null ? skillgem._suffix : string.Empty;
    }

    /// <summary>
    /// Maps a class ID to a sheet name, then loads every Sprite at
    /// "Characters/PrimarySheets/&lt;name&gt;". Nothing is cached, so each call goes back to
    /// Resources.
    /// </summary>
    public static Sprite[] GetSprites(int classnum)
    {

        // Every class constant defined above has its own case. This initial value is therefore
        // used only for IDs that are not defined, and it loads the same sheet as CLASS_LIEUTENANT.
        string prefab = "Sheet1";
        switch (classnum)
        {
            case CLASS_BONE_KNIGHT:
                prefab = "BoneKnight";
                break;
            case CLASS_SLIME:
                prefab = "Slime";
                break;
            case CLASS_DIMENSION_WIZARD:
                prefab = "Sheet0";
                break;
            case CLASS_LIEUTENANT:
                prefab = "Sheet1";
                break;
            case CLASS_SOLDIER:
                prefab = "Sheet2";
                break;
            case CLASS_MEDIC:
                prefab = "Sheet3";
                break;
            case CLASS_DARK_MAGE:
                prefab = "Sheet11";
                break;
            case CLASS_THIEF:
                prefab = "Sheet12";
                break;
            case CLASS_CHARMER:
                prefab = "Sheet13";
                break;
            case CLASS_MYSTIC:
                prefab = "Sheet5";
                break;
            case CLASS_WIND_MAGE:
                prefab = "Sheet27";
                break;
            case CLASS_FIRE_DANCER:
                prefab = "Sheet6";
                break;
            case CLASS_HEAVY_KNIGHT:
                prefab = "Sheet14";
                break;
            case CLASS_SAMURAI:
                prefab = "Sheet15";
                break;
            case CLASS_LEGIONNAIRE:
                prefab = "Sheet16";
                break;
            case CLASS_BLOOD_KNIGHT:
                prefab = "Sheet19";
                break;
            case CLASS_DRUIDESS:
                prefab = "Sheet18";
                break;
            case CLASS_JESTER:
                prefab = "Sheet17";
                break;
            case CLASS_BERSERKER:
                prefab = "Sheet20";
                break;
            case CLASS_MONK:
                prefab = "Sheet22";
                break;
            case CLASS_TREASURE_HUNTER:
                prefab = "Sheet21";
                break;
            case CLASS_BODYBUILDER:
                prefab = "Sheet28";
                break;
            case CLASS_NATURE_WOLF:
                prefab = "Wolf1";
                break;
            case CLASS_NATURE_BOAR:
                prefab = "Boar";
                break;
            case CLASS_NATURE_ARCTIC_WOLF:
                prefab = "Wolf2";
                break;
            case CLASS_GIANT_SPIDER:
                prefab = "Spider";
                break;
            case CLASS_LION:
                prefab = "Lion";
                break;
            case CLASS_TOAD:
                prefab = "Frog";
                break;
            case CLASS_BUTTERFLY:
                prefab = "Butterfly";
                break;
            case CLASS_BEAR:
                prefab = "Bear1";
                break;
            case CLASS_WEREWOLF:
                prefab = "Sheet26";
                break;
            case CLASS_UNICORN:
                prefab = "Unicorn";
                break;
            case CLASS_MUSHROOM:
                prefab = "Mushroom";
                break;
            case CLASS_COBRA:
                prefab = "Cobra";
                break;
            case CLASS_COCKATRICE:
                prefab = "Cockatrice";
                break;
            case CLASS_SKELETON_FOOT_SOLDIER:
                prefab = "Skeleton1";
                break;
            case CLASS_ZOMBIE:
                prefab = "Zombie1";
                break;
            case CLASS_GHOST:
                prefab = "Ghost";
                break;
            case CLASS_MUMMY:
                prefab = "Mummy";
                break;
            case CLASS_LICH:
                prefab = "Lich";
                break;
            case CLASS_VAMPIRE:
                prefab = "Sheet23";
                break;
            case CLASS_BEHOLDER:
                prefab = "beholder";
                break;

            case CLASS_OVERMIND:
                prefab = "Mech4";
                break;
            case CLASS_LASER_DRONE:
                prefab = "Mech3";
                break;
            case CLASS_BATTLE_WALKER:
                prefab = "Mech1";
                break;
            case CLASS_SUPPLY_BOT:
                prefab = "Mech2";
                break;
            case CLASS_GADGETEER:
                prefab = "Sheet24";
                break;
            case CLASS_CYBORG:
                prefab = "Sheet25";
                break;
            case CLASS_TANK:
                prefab = "Tank";
                break;
            case CLASS_SEEKER:
                prefab = "Mech6";
                break;
            case CLASS_GOLEM:
                prefab = "Golem1";
                break;

            case CLASS_RED_DRAGON:
                prefab = "Dragon1";
                break;
            case CLASS_GREEN_DRAGON:
                prefab = "Dragon2";
                break;
            case CLASS_HYDRA:
                prefab = "Dragon6";
                break;
            case CLASS_GHOST_DRAGON:
                prefab = "Dragon8";
                break;
            case CLASS_METAL_DRAGON:
                prefab = "Dragon7";
                break;
            case CLASS_LIGHT_DRAGON:
                prefab = "Dragon3";
                break;
            case CLASS_DARK_DRAGON:
                prefab = "Dragon4";
                break;
            case CLASS_BARBED_DRAKE:
                prefab = "Dragon9";
                break;

            case CLASS_CHICKEN:
                prefab = "Chicken";
                break;

            case CLASS_JACKOLANTERN:
                prefab = "JackOLantern";
                break;
            case CLASS_PUMPKINHEAD:
                prefab = "PumpkinHead";
                break;
            case CLASS_TEDDY:
                prefab = "Teddy";
                break;
            case CLASS_SANTA:
                prefab = "Santa";
                break;
            case CLASS_BUNNY:
                prefab = "Bunny";
                break;

            case CLASS_ASSASSIN:
                prefab = "Assassin";
                break;
            case CLASS_BARD:
                prefab = "Bard";
                break;
            case CLASS_DRAGOON:
                prefab = "Dragoon";
                break;
            case CLASS_HUNTER:
                prefab = "Hunter";
                break;
            case CLASS_ILLUSIONIST:
                prefab = "Illusionist";
                break;
            case CLASS_RANGER:
                prefab = "Ranger";
                break;
            case CLASS_RUNE_MAGE:
                prefab = "RuneMage";
                break;
            case CLASS_SCOUT:
                prefab = "Scout";
                break;
            case CLASS_SHADOW:
                prefab = "Shadow";
                break;
        }

        // LoadAll returns each sprite sliced from the sheet asset. If no asset exists at the path,
        // it returns an empty array rather than null.
        return Resources.LoadAll<Sprite>("Characters/PrimarySheets/" + prefab);
    }

    /// <summary>
    /// First of three parallel lookups. Each gives a class one of the seven stat names, and the
    /// three may repeat. For example, Thief gets Luck, Luck, Agility; Red Dragon gets Agility in
    /// all three; Dark Mage gets Intelligence, Spirit, Intelligence.
    /// </summary>
    public static string BonusStat1(int classnum)
    {
        switch (classnum)
        {
            case CLASS_DIMENSION_WIZARD:
                return "Spirit";
            case CLASS_LIEUTENANT:
                return "Charm";
            case CLASS_SOLDIER:
                return "Strength";
            case CLASS_MEDIC:
                return "Agility";
            case CLASS_DARK_MAGE:
                return "Intelligence";
            case CLASS_THIEF:
                return "Luck";
            case CLASS_CHARMER:
                return "Charm";
            case CLASS_MYSTIC:
                return "Spirit";
            case CLASS_WIND_MAGE:
                return "Charm";
            case CLASS_FIRE_DANCER:
                return "Spirit";
            case CLASS_HEAVY_KNIGHT:
                return "Vitality";
            case CLASS_SAMURAI:
                return "Agility";
            case CLASS_LEGIONNAIRE:
                return "Vitality";
            case CLASS_BLOOD_KNIGHT:
                return "Vitality";
            case CLASS_DRUIDESS:
                return "Spirit";
            case CLASS_JESTER:
                return "Luck";
            case CLASS_BERSERKER:
                return "Strength";
            case CLASS_MONK:
                return "Spirit";
            case CLASS_TREASURE_HUNTER:
                return "Luck";
            case CLASS_NATURE_WOLF:
                return "Strength";
            case CLASS_NATURE_BOAR:
                return "Strength";
            case CLASS_NATURE_ARCTIC_WOLF:
                return "Spirit";
            case CLASS_GIANT_SPIDER:
                return "Agility";
            case CLASS_BUTTERFLY:
                return "Agility";
            case CLASS_TOAD:
                return "Luck";
            case CLASS_BEAR:
                return "Strength";
            case CLASS_LION:
                return "Agility";
            case CLASS_WEREWOLF:
                return "Agility";
            case CLASS_UNICORN:
                return "Spirit";
            case CLASS_MUSHROOM:
                return "Luck";
            case CLASS_COBRA:
                return "Agility";
            case CLASS_COCKATRICE:
                return "Intelligence";
            case CLASS_SKELETON_FOOT_SOLDIER:
                return "Strength";
            case CLASS_ZOMBIE:
                return "Vitality";
            case CLASS_MUMMY:
                return "Intelligence";
            case CLASS_GHOST:
                return "Spirit";
            case CLASS_LICH:
                return "Intelligence";
            case CLASS_VAMPIRE:
                return "Vitality";
            case CLASS_BEHOLDER:
                return "Intelligence";
            case CLASS_OVERMIND:
                return "Intelligence";
            case CLASS_LASER_DRONE:
                return "Agility";
            case CLASS_BATTLE_WALKER:
                return "Strength";
            case CLASS_SUPPLY_BOT:
                return "Charm";
            case CLASS_GADGETEER:
                return "Intelligence";
            case CLASS_CYBORG:
                return "Vitality";
            case CLASS_TANK:
                return "Vitality";
            case CLASS_RED_DRAGON:
                return "Agility";
            case CLASS_GREEN_DRAGON:
                return "Vitality";
            case CLASS_HYDRA:
                return "Strength";
            case CLASS_LIGHT_DRAGON:
                return "Intelligence";
            case CLASS_DARK_DRAGON:
                return "Charm";
            case CLASS_GHOST_DRAGON:
                return "Spirit";
            case CLASS_METAL_DRAGON:
                return "Luck";
            case CLASS_CHICKEN:
                return "Luck";
            case CLASS_BODYBUILDER:
                return "Strength";
            case CLASS_SEEKER:
                return "Intelligence";
            case CLASS_BARBED_DRAKE:
                return "Strength";
            case CLASS_GOLEM:
                return "Vitality";
            case CLASS_JACKOLANTERN:
                return "Spirit";
            case CLASS_PUMPKINHEAD:
                return "Strength";
            case CLASS_BUNNY:
                return "Agility";
            case CLASS_SANTA:
                return "Charm";
            case CLASS_TEDDY:
                return "Luck";
            case CLASS_ASSASSIN:
                return "Agility";
            case CLASS_BARD:
                return "Charm";
            case CLASS_DRAGOON:
                return "Vitality";
            case CLASS_HUNTER:
                return "Agility";
            case CLASS_ILLUSIONIST:
                return "Spirit";
            case CLASS_RANGER:
                return "Intelligence";
            case CLASS_RUNE_MAGE:
                return "Intelligence";
            case CLASS_SCOUT:
                return "Intelligence";
            case CLASS_SHADOW:
                return "Agility";
            case CLASS_BONE_KNIGHT:
                return "Strength";
            case CLASS_SLIME:
                return "Vitality";
            // Unknown IDs get "Strength". BonusStat2 and BonusStat3 use the same fallback, so an
            // undefined class reports Strength three times.
            default:
                return "Strength";
        }
    }
    /// <summary>
    /// Second bonus-stat lookup. The cases are listed in a different order from BonusStat1, but it
    /// returns the same set of stat names and uses the same "Strength" fallback. For example, Wind
    /// Mage gets Charm from BonusStat1 and Intelligence here.
    /// </summary>
    public static string BonusStat2(int classnum)
    {
		switch (classnum)
		{
			case CLASS_WIND_MAGE: return "Intelligence";
			case CLASS_LIEUTENANT: return "Vitality";
			case CLASS_SOLDIER: return "Vitality";
			case CLASS_MEDIC: return "Intelligence";
			case CLASS_DARK_MAGE: return "Spirit";
			case CLASS_THIEF: return "Luck";
			case CLASS_CHARMER: return "Luck";
			case CLASS_MYSTIC: return "Intelligence";
			case CLASS_DIMENSION_WIZARD: return "Intelligence";
			case CLASS_FIRE_DANCER: return "Intelligence";
			case CLASS_HEAVY_KNIGHT: return "Strength";
			case CLASS_SAMURAI: return "Spirit";
			case CLASS_LEGIONNAIRE: return "Agility";
			case CLASS_BLOOD_KNIGHT: return "Strength";
			case CLASS_DRUIDESS: return "Vitality";
			case CLASS_JESTER: return "Luck";
			case CLASS_BERSERKER: return "Agility";
			case CLASS_MONK: return "Strength";
			case CLASS_TREASURE_HUNTER: return "Charm";
			case CLASS_NATURE_WOLF: return "Vitality";
			case CLASS_NATURE_BOAR: return "Vitality";
			case CLASS_NATURE_ARCTIC_WOLF: return "Strength";
			case CLASS_GIANT_SPIDER: return "Vitality";
			case CLASS_BUTTERFLY: return "Spirit";
			case CLASS_TOAD: return "Agility";
			case CLASS_BEAR: return "Vitality";
			case CLASS_LION: return "Strength";
			case CLASS_WEREWOLF: return "Strength";
			case CLASS_UNICORN: return "Luck";
			case CLASS_MUSHROOM: return "Spirit";
			case CLASS_COBRA: return "Vitality";
			case CLASS_COCKATRICE: return "Strength";
			case CLASS_SKELETON_FOOT_SOLDIER: return "Agility";
			case CLASS_ZOMBIE: return "Strength";
			case CLASS_MUMMY: return "Luck";
			case CLASS_GHOST: return "Spirit";
			case CLASS_LICH: return "Spirit";
			case CLASS_VAMPIRE: return "Agility";
			case CLASS_BEHOLDER: return "Luck";
			case CLASS_OVERMIND: return "Strength";
			case CLASS_LASER_DRONE: return "Luck";
			case CLASS_BATTLE_WALKER: return "Strength";
			case CLASS_SUPPLY_BOT: return "Intelligence";
			case CLASS_GADGETEER: return "Charm";
			case CLASS_CYBORG: return "Strength";
			case CLASS_TANK: return "Strength";
			case CLASS_RED_DRAGON: return "Agility";
			case CLASS_GREEN_DRAGON: return "Vitality";
			case CLASS_HYDRA: return "Strength";
			case CLASS_LIGHT_DRAGON: return "Intelligence";
			case CLASS_DARK_DRAGON: return "Charm";
			case CLASS_GHOST_DRAGON: return "Spirit";
			case CLASS_METAL_DRAGON: return "Luck";
			case CLASS_CHICKEN: return "Luck";
			case CLASS_BODYBUILDER: return "Strength";
			case CLASS_SEEKER: return "Agility";
			case CLASS_BARBED_DRAKE: return "Vitality";
			case CLASS_GOLEM: return "Strength";
			case CLASS_JACKOLANTERN: return "Intelligence";
			case CLASS_PUMPKINHEAD: return "Agility";
			case CLASS_BUNNY: return "Strength";
			case CLASS_SANTA: return "Vitality";
			case CLASS_TEDDY: return "Agility";
			case CLASS_ASSASSIN: return "Luck";
			case CLASS_BARD: return "Agility";
			case CLASS_DRAGOON: return "Strength";
			case CLASS_HUNTER: return "Vitality";
			case CLASS_ILLUSIONIST: return "Intelligence";
			case CLASS_RANGER: return "Strength";
			case CLASS_RUNE_MAGE: return "Spirit";
			case CLASS_SCOUT: return "Agility";
			case CLASS_SHADOW: return "Luck";
			case CLASS_BONE_KNIGHT: return "Strength";
			case CLASS_SLIME: return "Vitality";
			default: return "Strength";
		}
	}
    /// <summary>
    /// Third bonus-stat lookup. Continuing the Wind Mage example, it returns Spirit, which gives
    /// Charm, Intelligence, Spirit across the three calls.
    /// </summary>
    public static string BonusStat3(int classnum)
    {
		switch (classnum)
		{
			case CLASS_WIND_MAGE: return "Spirit";
			case CLASS_LIEUTENANT: return "Strength";
			case CLASS_SOLDIER: return "Strength";
			case CLASS_MEDIC: return "Spirit";
			case CLASS_DARK_MAGE: return "Intelligence";
			case CLASS_THIEF: return "Agility";
			case CLASS_CHARMER: return "Charm";
			case CLASS_MYSTIC: return "Spirit";
			case CLASS_DIMENSION_WIZARD: return "Luck";
			case CLASS_FIRE_DANCER: return "Agility";
			case CLASS_HEAVY_KNIGHT: return "Vitality";
			case CLASS_SAMURAI: return "Strength";
			case CLASS_LEGIONNAIRE: return "Strength";
			case CLASS_BLOOD_KNIGHT: return "Spirit";
			case CLASS_DRUIDESS: return "Spirit";
			case CLASS_JESTER: return "Luck";
			case CLASS_BERSERKER: return "Vitality";
			case CLASS_MONK: return "Spirit";
			case CLASS_TREASURE_HUNTER: return "Luck";
			case CLASS_NATURE_WOLF: return "Strength";
			case CLASS_NATURE_BOAR: return "Strength";
			case CLASS_NATURE_ARCTIC_WOLF: return "Vitality";
			case CLASS_GIANT_SPIDER: return "Agility";
			case CLASS_BUTTERFLY: return "Agility";
			case CLASS_TOAD: return "Luck";
			case CLASS_BEAR: return "Strength";
			case CLASS_LION: return "Vitality";
			case CLASS_WEREWOLF: return "Vitality";
			case CLASS_UNICORN: return "Vitality";
			case CLASS_MUSHROOM: return "Luck";
			case CLASS_COBRA: return "Agility";
			case CLASS_COCKATRICE: return "Agility";
			case CLASS_SKELETON_FOOT_SOLDIER: return "Vitality";
			case CLASS_ZOMBIE: return "Vitality";
			case CLASS_MUMMY: return "Spirit";
			case CLASS_GHOST: return "Spirit";
			case CLASS_LICH: return "Intelligence";
			case CLASS_VAMPIRE: return "Charm";
			case CLASS_BEHOLDER: return "Agility";
			case CLASS_OVERMIND: return "Intelligence";
			case CLASS_LASER_DRONE: return "Agility";
			case CLASS_BATTLE_WALKER: return "Vitality";
			case CLASS_SUPPLY_BOT: return "Luck";
			case CLASS_GADGETEER: return "Intelligence";
			case CLASS_CYBORG: return "Agility";
			case CLASS_TANK: return "Vitality";
			case CLASS_RED_DRAGON: return "Agility";
			case CLASS_GREEN_DRAGON: return "Vitality";
			case CLASS_HYDRA: return "Strength";
			case CLASS_LIGHT_DRAGON: return "Intelligence";
			case CLASS_DARK_DRAGON: return "Charm";
			case CLASS_GHOST_DRAGON: return "Spirit";
			case CLASS_METAL_DRAGON: return "Luck";
			case CLASS_CHICKEN: return "Charm";
			case CLASS_BODYBUILDER: return "Strength";
			case CLASS_SEEKER: return "Spirit";
			case CLASS_BARBED_DRAKE: return "Strength";
			case CLASS_GOLEM: return "Vitality";
			case CLASS_JACKOLANTERN: return "Spirit";
			case CLASS_PUMPKINHEAD: return "Vitality";
			case CLASS_BUNNY: return "Luck";
			case CLASS_SANTA: return "Strength";
			case CLASS_TEDDY: return "Spirit";
			case CLASS_ASSASSIN: return "Strength";
			case CLASS_BARD: return "Charm";
			case CLASS_DRAGOON: return "Agility";
			case CLASS_HUNTER: return "Agility";
			case CLASS_ILLUSIONIST: return "Luck";
			case CLASS_RANGER: return "Agility";
			case CLASS_RUNE_MAGE: return "Intelligence";
			case CLASS_SCOUT: return "Vitality";
			case CLASS_SHADOW: return "Agility";
			case CLASS_BONE_KNIGHT: return "Spirit";
			case CLASS_SLIME: return "Luck";
			default: return "Strength";
		}
	}

    /// <summary>
    /// Returns one of the six category codes for a class ID. Class IDs are grouped explicitly here,
    /// not by numeric band.
    /// </summary>
    public static int ClassType(int classnum)
    {
        switch (classnum)
        {
            case CLASS_NATURE_ARCTIC_WOLF:
            case CLASS_NATURE_BOAR:
            case CLASS_NATURE_WOLF:
            case CLASS_GIANT_SPIDER:
            case CLASS_TOAD:
            case CLASS_BEAR:
            case CLASS_LION:
            case CLASS_UNICORN:
            case CLASS_WEREWOLF:
            case CLASS_COBRA:
            case CLASS_MUSHROOM:
            case CLASS_CHICKEN:
            case CLASS_TEDDY:
            case CLASS_BUNNY:
            // Ranger (606) and Druidess (12) sit outside the 100–112 band but are grouped with the
            // nature classes.
            case CLASS_RANGER:
            case CLASS_DRUIDESS:
                return HeroData.NATURE;

            case CLASS_SKELETON_FOOT_SOLDIER:
            case CLASS_ZOMBIE:
            case CLASS_MUMMY:
            case CLASS_GHOST:
            case CLASS_LICH:
            case CLASS_VAMPIRE:
            case CLASS_BEHOLDER:
            case CLASS_PUMPKINHEAD:
            case CLASS_JACKOLANTERN:
            case CLASS_BONE_KNIGHT:
                return HeroData.UNDEAD;

            case CLASS_OVERMIND:
            case CLASS_SUPPLY_BOT:
            case CLASS_LASER_DRONE:
            case CLASS_BATTLE_WALKER:
            case CLASS_GADGETEER:
            case CLASS_CYBORG:
            case CLASS_TANK:
            case CLASS_SEEKER:
            case CLASS_GOLEM:
                return HeroData.MACHINE;

            case CLASS_RED_DRAGON:
            case CLASS_GREEN_DRAGON:
            case CLASS_HYDRA:
            case CLASS_LIGHT_DRAGON:
            case CLASS_DARK_DRAGON:
            case CLASS_GHOST_DRAGON:
            case CLASS_METAL_DRAGON:
            case CLASS_BARBED_DRAKE:
            // Dragoon (603) is the one non-5xx ID that maps to DRAGON.
            case CLASS_DRAGOON:
                return HeroData.DRAGON;

            case CLASS_ILLUSIONIST:
            case CLASS_RUNE_MAGE:
            case CLASS_SHADOW:
            case CLASS_DARK_MAGE:
            case CLASS_BUTTERFLY:
            case CLASS_COCKATRICE:
            case CLASS_SLIME:
                return HeroData.MAGIC;

            // These cases return the same value as the default below, so they only make the HUMAN
            // list explicit. Removing them would not change any result.
            case CLASS_BODYBUILDER:
            case CLASS_SANTA:
            case CLASS_ASSASSIN:
            case CLASS_BARD:
            case CLASS_HUNTER:
            case CLASS_SCOUT:
                return HeroData.HUMAN;

            // Any ID not listed, including Lieutenant, Soldier and the other 0–19 classes besides
            // Dark Mage and Druidess, is treated as HUMAN.
            default:
                return HeroData.HUMAN;
        }
    }

    /// <summary>
    /// Builds the equip summary in six groups, always in this order: weapons, shields, armour,
    /// helmets and collars, boots, accessories. Items within a group are separated by ", ". When
    /// useLines is true, newlines go between groups, with a blank line before the armour group.
    /// </summary>
    public string CanEquipText(bool useLines)
    {
        string equipableString = "";
        // Counts entries added to the current group. A ", " is written only when this is above 0,
        // so the first item of a group has no leading comma.
        int numTypesEquipable = 0;
        if (canEquipClaws)
        {
            equipableString += "Claws";
            ++numTypesEquipable;
        }
        if (canEquipLongSwords)
        {
            equipableString += "Longswords";
            ++numTypesEquipable;
        }

        if (canEquipShortSwords)
        {
            if (numTypesEquipable > 0)
            {
                equipableString += ", ";
            }
            equipableString += "Shortswords";
            ++numTypesEquipable;
        }

        if (canEquipAxes)
        {
            if (numTypesEquipable > 0)
            {
                equipableString += ", ";
            }
            equipableString += "Axes";
            ++numTypesEquipable;
        }

        if (canEquipSpears)
        {
            if (numTypesEquipable > 0)
            {
                equipableString += ", ";
            }
            equipableString += "Spears";
            ++numTypesEquipable;
        }
        if (canEquipMaces)
        {
            if (numTypesEquipable > 0)
            {
                equipableString += ", ";
            }
            equipableString += "Maces";
            ++numTypesEquipable;
        }

        if (canEquipStaves)
        {
            if (numTypesEquipable > 0)
            {
                equipableString += ", ";
            }
            equipableString += "Staves";
            ++numTypesEquipable;
        }

        if (canEquipWands)
        {
            if (numTypesEquipable > 0)
            {
                equipableString += ", ";
            }
            equipableString += "Wands";
            ++numTypesEquipable;
        }
        if (canEquipBows)
        {
            if (numTypesEquipable > 0)
            {
                equipableString += ", ";
            }
            equipableString += "Bows";
            ++numTypesEquipable;
        }

        // Separators between groups depend on useLines. When it is false, the next group's text is
        // appended directly after the previous group's.
        if (useLines)
            equipableString += "\n";


        // Reset so the shield group starts without a leading comma, even when weapons were listed.
        numTypesEquipable = 0;

        if (canEquipHeavyShields)
        {
            equipableString += "Heavy Shields";
            ++numTypesEquipable;

        }
        if (canEquipLightShields)
        {
            if (numTypesEquipable > 0)
            {
                equipableString += ", ";
            }
            equipableString += "Light Shields";
            ++numTypesEquipable;
        }

        // Two newlines, so a blank line separates shields from armour when useLines is true.
        if (useLines)
            equipableString += "\n\n";

        numTypesEquipable = 0;

        if (canEquipHeavyArmour)
        {
            equipableString += "Heavy Armour";
            ++numTypesEquipable;
        }

        if (canEquipMediumArmour)
        {
            if (numTypesEquipable > 0)
            {
                equipableString += ", ";
            }

            equipableString += "Medium Armour";
            ++numTypesEquipable;
        }

        if (canEquipLightArmour)
        {
            if (numTypesEquipable > 0)
            {
                equipableString += ", ";
            }

            equipableString += "Light Armour";
            ++numTypesEquipable;

        }

        if (useLines)
            equipableString += "\n";

        numTypesEquipable = 0;
        if (canEquipHeavyHelmets)
        {

            if (numTypesEquipable > 0)
            {
                equipableString += ", ";
            }

            equipableString += "Heavy Helmets";
            ++numTypesEquipable;

        }

        if (canEquipLightHelmets)
        {
            if (numTypesEquipable > 0)
            {
                equipableString += ", ";
            }

            equipableString += "Light Helmets";
            ++numTypesEquipable;
        }

        // Collars are added to the helmet group for any class where isBeast() is true, and always
        // for the Beholder, regardless of the helmet flags. For a beast with both helmet flags
        // false, the group is just "Collars".
        if (isBeast() || classNum == HeroData.CLASS_BEHOLDER)
        {
            if (numTypesEquipable > 0)
            {
                equipableString += ", ";
            }
            equipableString += "Collars";
            ++numTypesEquipable;
        }

        if (useLines)
            equipableString += "\n";

        numTypesEquipable = 0;

        // Heavy Boots is the first boot entry. Because the counter was just reset, its comma check
        // never fires.
        if (canEquipHeavyBoots)
        {

            if (numTypesEquipable > 0)
            {
                equipableString += ", ";
            }
            equipableString += "Heavy Boots";
            ++numTypesEquipable;
        }

        if (canEquipLightBoots)
        {
            if (numTypesEquipable > 0)
            {
                equipableString += ", ";
            }
            equipableString += "Light Boots";
            ++numTypesEquipable;
        }

        if (useLines)
            equipableString += "\n";

        numTypesEquipable = 0;

        // Accessories depend on the class rather than a flag. A non-beast that is not Butterfly or
        // Beholder gets "All Accessories". The else branch gives "Rings" to beasts and to the
        // Beholder, while Butterfly gets no accessory entry at all.
        if (!isBeast() && classNum != CLASS_BUTTERFLY && classNum != CLASS_BEHOLDER)
        {
            // The counter is 0 at this point, so no separator is written. This group holds at most
            // one entry.
            if (numTypesEquipable > 0)
            {
                equipableString += ", ";
            }
            equipableString += "All Accessories";
            ++numTypesEquipable;
        }
        else if (classNum != CLASS_BUTTERFLY)
        {
            if (numTypesEquipable > 0)
            {
                equipableString += ", ";
            }
            equipableString += "Rings";
            ++numTypesEquipable;
        }

        // Example with useLines true, default flags, and a non-beast class other than Butterfly or
        // Beholder: "Longswords, Shortswords, Axes, Spears, Maces, Staves, Wands, Bows\nHeavy
        // Shields, Light Shields\n\nHeavy Armour, Medium Armour, Light Armour\nHeavy Helmets,
        // Light Helmets\nHeavy Boots, Light Boots\nAll Accessories".
        return equipableString;
    }
}
