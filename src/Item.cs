/*
 * Item models one inventory entry built from a base name, optional prefix and suffix, a tint, a
 * type code, a bonus level and a quality. The constructor zeroes every stat number, derives rarity
 * from the affixes and the type, maps the name to a sprite key through ImageName, and loads the
 * sprite from the folder the type selects. For consumables it then sets targeting flags and
 * itemLevel by exact name. Static helpers map names to sprite keys and base tints. SpriteColor
 * lays affix tints over the base tint, and Quantity, NoMultiSell and IsBasicConsumable answer
 * inventory questions from the name and type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class Item {

    public bool isNew;

	public HeroData _hero = null;
	/// <summary>
	/// Holds one of the type codes declared below; the constructor copies it from the _type
	/// argument, and a code matching no constructor branch leaves image null.
	/// </summary>
	public int type = 0;

	public int tier = 1;
	public bool MarkedToKeep = false;

	/// <summary>
	/// Either INVENTORY or STORAGE; the constructor resets it to INVENTORY whatever the initializer
	/// says.
	/// </summary>
	public int location = INVENTORY;
	/// <summary>
	/// Loaded once in the constructor; battleImage is not loaded there, only battleImageName is
	/// computed.
	/// </summary>
	private Sprite image = null;
	private Sprite battleImage = null;
	public string _name;
	/// <summary>
	/// Resource key from ImageName(nm); names it does not recognise get the key "Potion1", so an
	/// unknown item still loads a sprite when its type picks the Consumables or Equipment folder.
	/// </summary>
	private string imageName;
	private string battleImageName;
	public Color textColor = Color.white;
	/// <summary>
	/// The constructor's colour argument, used by SpriteColor as the last fallback; tonic
	/// consumables overwrite it with cyan.
	/// </summary>
	private Color color;
	public string AttachedSkillGem = string.Empty;
	/// <summary>
	/// Assigned before the gemstone clamp in the constructor, so it keeps the value passed in; only
	/// the Gemstone object receives the clamped quality.
	/// </summary>
	public double quality = 1;

	/// <summary>
	/// Starts COMMON; the constructor raises it to RARE when an affix is present and to EPIC for
	/// skill gems, gemstones, eggs, a few crafting stones and the "Mana Flow" suffix.
	/// </summary>
	public int rarity = COMMON;

	public int equipmentFamily = 0;
	
	public const int COMPARE_TREASURE_FIND = 1;
	public const int COMPARE_GOLD_FIND = 2;
	public const int COMPARE_XP = 3;
	public const int COMPARE_TOTAL = 4;

    //Equipment Types
    public const int WEAPON = 1;
    public const int ARMOUR = 2;
    public const int HELMET = 3;
    public const int SHIELD = 4;
    /// <summary>
    /// Type codes are not contiguous: the slot types sit in 1 to 9, while ACCESSORY, CONSUMABLE and
    /// TABLET use 500, 600 and 601, so range tests on type would group them wrongly.
    /// </summary>
    public const int ACCESSORY = 500;
    public const int CONSUMABLE = 600;
    public const int TABLET = 601;
    public const int MISC = 8;
    public const int BOOTS = 9;

    /// <summary>
    /// These codes each have their own constructor branch, and none of them is in isEquipment.
    /// </summary>
    public const int SKILL_GEM = 1000;
    public const int GEMSTONE = 1001;
    public const int EGG = 1002;

    //Attack Animation Types
	public const int ANIMATION_SLASH = 0;
	public const int ANIMATION_BLUDGEON = 1;
	public const int ANIMATION_CLAW = 2;
	public const int ANIMATION_EXPLOSION = 3;
	
	//Item Tiers
	public const int COMMON = 0;
	public const int RARE = 1;
    public const int LEGENDARY = 2;
    /// <summary>
    /// By value EPIC (3) ranks above LEGENDARY (2), so any comparison of rarity numbers puts EPIC
    /// highest.
    /// </summary>
    public const int EPIC = 3;
	
	//Weapon Categories
	public const int SHORTSWORDS = 0;
	/// <summary>
	/// The tens digit groups each category by slot: weapons use 0 to 8, armour 10s, boots 20s,
	/// helmets 30s and shields 40s.
	/// </summary>
	public const int LONGSWORDS = 1;
	public const int AXES = 2;
	public const int SPEARS = 3;
	public const int STAVES = 4;
    public const int WANDS = 5;
    public const int MACES = 6;
    public const int CLAWS = 7;
    public const int BOWS = 8;
	
	//Armor Categories
	public const int LIGHT_ARMOUR = 10;
	public const int MEDIUM_ARMOUR = 11;
	public const int HEAVY_ARMOUR = 12;
	
	//Boot Categories
	public const int LIGHT_BOOTS = 20;
	public const int HEAVY_BOOTS = 21;
	
	//Helm Categories
	public const int LIGHT_HELMET = 30;
	public const int HEAVY_HELMET = 31;
	
	//Shield Categories
	public const int LIGHT_SHIELD = 40;
	public const int HEAVY_SHIELD = 41;

	/// <summary>
	/// Defaults to 1. Consumables and tablets set it by name in the constructor, and a consumable
	/// whose name is not listed keeps 1.
	/// </summary>
	public double itemLevel = 1;
	
	/// <summary>
	/// These three flags are set together per consumable name; health potions may target enemies
	/// too, while mana potions, tonics and most others target allies only.
	/// </summary>
	public bool itemRequiresTarget = false;
	public bool itemCanTargetEnemy = false;
	public bool itemCanTargetAlly = false;

	/// <summary>
	/// Marks crafting materials (ores, ingots, whetstone, omnistones, jeweler's items); NoMultiSell
	/// also returns true for any item with this flag.
	/// </summary>
	public bool consumableNotUseable = false;
	
	public HeroScript itemOwner;

	public bool isRanged = false;
	public int animationType = 0;
	
	public string _suffix;
	public string _prefix;
	private IdleNumber _Offense;
	private IdleNumber _Defense;
	
	public IdleNumber _Spirit;
	public IdleNumber _Intelligence;
	public IdleNumber _Vitality;
	public IdleNumber _Strength;
	public IdleNumber _Charm;
	public IdleNumber _Luck;
	public IdleNumber _Agility;

	public IdleNumber _AgilityPenalty; 

	/// <summary>
	/// Only the "Mana Stone" branch sets this to true.
	/// </summary>
	private bool permConsumable = false;

	/// <summary>
	/// For gemstones it becomes the first argument of the Gemstone constructor.
	/// </summary>
	public int bonusLevel = 0;
	
	public const int INVENTORY = 1;
	public const int STORAGE = 2;

    public bool Imbued = false;

    /// <summary>
    /// For eggs, Quantity reads this as the stack count.
    /// </summary>
    public int numSockets = 0;
	/// <summary>
	/// Created only in the GEMSTONE branch; it stays null for every other type.
	/// </summary>
	public Gemstone gemstone;

	/// <summary>
	/// The steps run in a fixed order: stats are zeroed, affix rarity is set, image keys are
	/// derived, and then the type branch loads the sprite and may override rarity or itemLevel.
	/// </summary>
	public Item (string nm, string prefix, string suffix, Color c, int _type, int _bonus, double _quality) {
		location = INVENTORY;
		bonusLevel = _bonus;
		quality = _quality;
		// Every stat starts at zero before the equipment branch calls SetEquipmentValues, so that
		// method works on fresh IdleNumbers.
		_Offense = new IdleNumber (0);
		_Defense = new IdleNumber (0);
		_Spirit = new IdleNumber (0);
		_Intelligence = new IdleNumber (0);
		_Agility = new IdleNumber (0);
		_Charm = new IdleNumber (0);
		_Strength = new IdleNumber (0);
		_Vitality = new IdleNumber (0);
		_Luck = new IdleNumber (0);
		_AgilityPenalty = new IdleNumber(0);

		_prefix = prefix;
		_suffix = suffix;
	

		if (!Imbued) {
			// Any non-empty prefix or suffix makes the item RARE, e.g. prefix "Flaming" with an
			// empty suffix gives RARE; later branches may raise it to EPIC.
			if (_prefix != string.Empty || _suffix != string.Empty) {
				rarity = RARE;
			}

		}
		// The "Mana Flow" suffix forces EPIC whatever the prefix, and SpriteColor gives it its own
		// magenta tint.
		if (_suffix == "Mana Flow") {
			rarity = EPIC;
		}

		_name = nm;
		// The key is computed before the type branches because each Resources.Load call builds its
		// path from imageName; the battle key is the same key plus "_Icon".
		imageName = Item.ImageName(nm);
		battleImageName = Item.BattleImageName(nm);
		color = c;
		type = _type;
		// Six slot-like types, ACCESSORY included, load from the Equipment folder and get their
		// stats from SetEquipmentValues; isEquipment, by contrast, leaves ACCESSORY out.
		if (type == HELMET || type == WEAPON || type == SHIELD || type == ARMOUR || type == ACCESSORY || type == BOOTS) {
			image = Resources.Load<Sprite>("Equipment/"+imageName);
			SetEquipmentValues();
		} else if (type == SKILL_GEM || Imbued) {
			image = Resources.Load<Sprite>("Equipment/"+imageName);
			rarity = Item.EPIC;
		} else if (type == TABLET) {
			image = Resources.Load<Sprite>("Consumables/"+imageName);

			if (_name == "Ancient Tablet" || _name == "Tablet of the Magi") {
				itemLevel = 100;
			}
			itemLevel = 100;
		} else if (type == CONSUMABLE) {
			image = Resources.Load<Sprite>("Consumables/"+imageName);
			// The two small potions keep the default itemLevel of 1.
			if (nm == "Small Mana Potion") {
				itemRequiresTarget = true;
				itemCanTargetEnemy = false;
				itemCanTargetAlly = true;
			} else if (nm == "Small Health Potion") {
				itemRequiresTarget = true;
				itemCanTargetEnemy = true;
				itemCanTargetAlly = true;
			} else if (nm == "Health Potion") {
				itemRequiresTarget = true;
				itemCanTargetEnemy = true;
				itemCanTargetAlly = true;
				itemLevel = 11;
			} else if (nm == "Mana Potion") {
				itemRequiresTarget = true;
				itemCanTargetEnemy = false;
				itemCanTargetAlly = true;
				itemLevel = 11;
			} else if (nm == "Large Health Potion") {
				itemRequiresTarget = true;
				itemCanTargetEnemy = true;
				itemCanTargetAlly = true;
				itemLevel = 21;
			} else if (nm == "Large Mana Potion") {
				itemRequiresTarget = true;
				itemCanTargetEnemy = false;
				itemCanTargetAlly = true;
				itemLevel = 21;
			}
			// Tonics also overwrite the constructor colour with cyan; they share sprites with the
			// potions, and this tint is what SpriteColor falls back to when no affix tint applies.
			if (nm == "Small Mana Tonic") {
				itemRequiresTarget = true;
				itemCanTargetEnemy = false;
				itemCanTargetAlly = true;
				itemLevel = 19;
				color = Color.cyan;
			} else if (nm == "Small Health Tonic") {
				itemRequiresTarget = true;
				itemCanTargetEnemy = false;
				itemCanTargetAlly = true;
				itemLevel = 19;
				color = Color.cyan;
			} else if (nm == "Health Tonic") {
				itemRequiresTarget = true;
				itemCanTargetEnemy = false;
				itemCanTargetAlly = true;
				color = Color.cyan;
				itemLevel = 35;
			} else if (nm == "Mana Tonic") {
				itemRequiresTarget = true;
				itemCanTargetEnemy = false;
				itemCanTargetAlly = true;
				color = Color.cyan;
				itemLevel = 35;
			} else if (nm == "Large Health Tonic") {
				itemRequiresTarget = true;
				itemCanTargetEnemy = false;
				itemCanTargetAlly = true;
				color = Color.cyan;
				itemLevel = 45;
			} else if (nm == "Large Mana Tonic") {
				itemRequiresTarget = true;
				itemCanTargetEnemy = false;
				itemCanTargetAlly = true;
				color = Color.cyan;
				itemLevel = 45;
			} else if (nm == "Greater Health Potion") {
				itemRequiresTarget = true;
				itemCanTargetEnemy = true;
				itemCanTargetAlly = true;
				itemLevel = 31;
			} else if (nm == "Turkey Leg") {
				itemRequiresTarget = true;
				itemCanTargetEnemy = false;
				itemCanTargetAlly = true;
				itemLevel = 50;
			} else if (nm == "Greater Mana Potion") {
				itemRequiresTarget = true;
				itemCanTargetEnemy = false;
				itemCanTargetAlly = true;
				itemLevel = 31;
			} else if (nm == "Antidotal Mushroom") {
				itemRequiresTarget = true;
				itemCanTargetEnemy = false;
				itemCanTargetAlly = true;
				itemLevel = 7;
			} else if (nm == "Numb-Away") {
				itemRequiresTarget = true;
				itemCanTargetEnemy = false;
				itemCanTargetAlly = true;
				itemLevel = 14;
			} else if (nm == "Basic Flash Bomb") {
				// Items with all three flags false are used without choosing a target.
				itemRequiresTarget = false;
				itemCanTargetEnemy = false;
				itemCanTargetAlly = false;
				itemLevel = 5;
			} else if (nm == "Poison Vial") {
				itemRequiresTarget = false;
				itemCanTargetEnemy = false;
				itemCanTargetAlly = false;
				itemLevel = 15;
			} else if (nm == "Mana Stone") {
				itemRequiresTarget = false;
				itemCanTargetEnemy = false;
				itemCanTargetAlly = false;
				permConsumable = true;
				itemLevel = 25;
			}  else if (nm == "Experience Potion") {
				itemRequiresTarget = true;
				itemCanTargetEnemy = false;
				itemCanTargetAlly = true;
				itemLevel = 50;
			} else if (nm == "Gold Potion") {
				itemRequiresTarget = false;
				itemCanTargetEnemy = false;
				itemCanTargetAlly = false;
				itemLevel = 50;
			} else if (nm == "Eggnog") {
				itemRequiresTarget = true;
				itemCanTargetEnemy = false;
				itemCanTargetAlly = true;
				itemLevel = 75;
			} else if (nm == "Mega-Boost Jewel") {
				itemRequiresTarget = false;
				itemCanTargetEnemy = false;
				itemCanTargetAlly = false;
				itemLevel = 100;
			} else if (nm == "Sustained Boost Jewel") {
				itemRequiresTarget = false;
				itemCanTargetEnemy = false;
				itemCanTargetAlly = false;
				itemLevel = 150;
			} else if (nm == "Iron Ore" || nm.Contains ("Ingot") || nm == "Ascension Ore") {
				itemRequiresTarget = false;
				itemCanTargetEnemy = false;
				itemCanTargetAlly = false;
				consumableNotUseable = true;
				itemLevel = 100;
			} else if (nm == "Whetstone") {
				itemRequiresTarget = false;
				itemCanTargetEnemy = false;
				itemCanTargetAlly = false;
				consumableNotUseable = true;
				itemLevel = 100;
			} else if (nm == "Omnistone Alpha" || nm == "Omnistone Omega") {
				itemRequiresTarget = false;
				itemCanTargetEnemy = false;
				itemCanTargetAlly = false;
				consumableNotUseable = true;
				rarity = Item.EPIC;
				itemLevel = 500;
			} else if (nm == "Jeweler's Dust" || nm == "Jeweler's Orb") {
				itemRequiresTarget = false;
				itemCanTargetEnemy = false;
				itemCanTargetAlly = false;
				consumableNotUseable = true;
				rarity = Item.EPIC;
				itemLevel = 500;
			}

		} else if (type == GEMSTONE) {
			// The clamp changes only the local parameter. Example: quality 15 gives
			// Gemstone(bonusLevel, 12), and the int cast truncates, so 7.9 becomes 7.
			if (_quality > 12) {
				_quality = 12;
			}
			gemstone = new Gemstone(bonusLevel, (int)_quality);
			// The gemstone sprite comes from Gemstone.Image using the family and quality, not from
			// Resources and imageName.
			image = Gemstone.Image(gemstone.Family, gemstone.Quality);
			rarity = EPIC;
		} else if (type == EGG) {
			// The prefix must contain '|' because the pet key is its second field, e.g. "a|b"
			// gives "b"; without '|' the index throws. A non-empty prefix has already made the egg
			// RARE, and this branch raises it to EPIC.
			image = Pet.eggImage(prefix.Split('|')[1]);
			rarity = EPIC;
		}

		
		if (Imbued) {
			rarity = Item.EPIC;
		}
            
	}

	/// <summary>
	/// Counts only the five slot types; ACCESSORY, consumables and gems return false.
	/// </summary>
	public bool isEquipment() {
		return type == Item.WEAPON || type == Item.ARMOUR || type == Item.SHIELD || type == Item.HELMET || type == Item.BOOTS;
	}

	/// <summary>
	/// The literal returns equal the WEAPON, ARMOUR, SHIELD, BOOTS and HELMET constants. Matching
	/// is exact, so "Armour", "weapon" or an unknown string falls through to 1, which is WEAPON.
	/// </summary>
	public static int stringToType(string type) {
		if (type == "Weapon") {
			return 1;
		} else if (type == "Armor") {
			return 2;
		} else if (type == "Shield") {
			return 4;
		} else if (type == "Boots") {
			return 9;
		} else if (type == "Accessory") {
            return ACCESSORY;
		} else if (type == "Helmet") {
			return 3;
		}
		return 1;
	}

	/// <summary>
	/// Builds a fresh pool on each call from six HeroData lists and seven fixed values, then picks
	/// one entry with Rand.Next(Count), which lies in [0, Count). A value listed twice is twice as
	/// likely to be picked; for example, if the lists give 40 values the pool holds 47 entries.
	/// </summary>
	public static int RandomClassModifier() {
		List<int> ret = new List<int> ();
		ret.AddRange (HeroData.classesAtOrBelowTier (5));
		ret.AddRange (HeroData.beastsAtOrBelowTier (5));
		ret.AddRange (HeroData.machinesAtOrBelowTier (5));
		ret.AddRange (HeroData.undeadAtOrBelowTier (5));
		ret.AddRange (HeroData.dragonsAtOrBelow (10));
		ret.AddRange (HeroData.magicAtOrBelow (5));
		// These seven fixed values are added on every call, so they are always in the pool even if
		// the HeroData lists come back empty.
		ret.Add (2003);
		ret.Add (2002);
		ret.Add (2001);
		ret.Add (2000);
		ret.Add (2004);
		ret.Add (208);
		ret.Add (610);
		return ret[PrimaryData.Rand.Next (ret.Count)];
	}

	/// <summary>
	/// Example: "Shortsword" gives "Sword1_Icon", and an unknown name gives "Potion1_Icon".
	/// </summary>
	public static string BattleImageName(string itemName) {
        return ImageName(itemName) + "_Icon";
	}
	

	/// <summary>
	/// Exact, case-sensitive string tests run top to bottom and the first match wins. Many names
	/// share a sprite, and anything unmatched falls through to "Potion1" at the end.
	/// </summary>
	public static string ImageName(string itemName) {
		if (itemName == "Iron Ore") {
			return "Metal1";
		}
		if (itemName == "Ascension Ore") {
			return "Metal1";
		}
		if (itemName == "Ascension Ingot") {
			return "Metal2";
		}
		if (itemName == "Iron Ingot") {
			return "Metal2";
		}
		if (itemName == "Steel Ingot") {
			return "Metal2";
		}
		if (itemName == "Orichalcum Ingot") {
			return "Metal2";
		}
		if (itemName == "Mithril Ingot") {
			return "Metal2";
		}
		if (itemName == "Whetstone") {
			return "Whetstone";
		}
		if (itemName == "Omnistone Alpha") {
			return "Omnistone1";
		}
		if (itemName == "Omnistone Omega") {
			return "Omnistone2";
		}
		if (itemName == "Jeweler's Orb") {
			return "JewelerOrb";
		}
		if (itemName == "Jeweler's Dust") {
			return "JewelerDust";
		}
		if (itemName == "Ancient Tablet") {
			return "tablet";
		}
		if (itemName == "Tablet of the Magi") {
			return "tablet";
		}
		if (itemName == "Tablet of Luster") {
			return "tablet";
		}
		if (itemName == "Tablet of Brawn") {
			return "tablet";
		}
		if (itemName == "Tablet of Ascension") {
			return "tablet";
		}
		if (itemName == "Class Tablet") {
			return "tablet";
		}
		if (itemName == "Mega-Boost Jewel") {
			return "gemBlue";
		}
		if (itemName == "Sustained Boost Jewel") {
			return "gemBlue";
		}
		if (itemName == "Small Mana Potion") {
			return "Potion1";
		}
		if (itemName == "Small Health Potion") {
			return "Potion2";
		}
		if (itemName == "Mana Potion") {
			return "Potion4";
		}
		if (itemName == "Health Potion") {
			return "Potion3";
		}
		if (itemName == "Large Health Potion") {
			return "Potion5";
		}
		if (itemName == "Large Mana Potion") {
			return "Potion6";
		}
		if (itemName == "Greater Health Potion") {
			return "Potion7";
		}
		if (itemName == "Greater Mana Potion") {
			return "Potion8";
		}
		if (itemName == "Antidotal Mushroom") {
            return "Mushroom";
		}
		if (itemName == "Numb-Away") {
			return "Numb-Away";
		}
		if (itemName == "Poison Vial") {
			return "PoisonVial";
		}
		if (itemName == "Mana Stone") {
			return "gemBlue";
		}
		// Tonics reuse the potion keys, e.g. "Mana Tonic" gives "Potion4" like "Mana Potion"; only
		// the cyan tint set in the constructor tells them apart.
		if (itemName == "Small Mana Tonic") {
			return "Potion1";
		}
		if (itemName == "Small Health Tonic") {
			return "Potion2";
		}
		if (itemName == "Mana Tonic") {
			return "Potion4";
		}
		if (itemName == "Health Tonic") {
			return "Potion3";
		}
		if (itemName == "Large Health Tonic") {
			return "Potion5";
		}
		if (itemName == "Large Mana Tonic") {
			return "Potion6";
		}
		if (itemName == "Experience Potion") {
			return "Potion9";
		}
		if (itemName == "Gold Potion") {
			return "Potion9";
		}
		if (itemName == "Eggnog") {
			return "Potion9";
		}
		if (itemName == "Turkey Leg") {
			return "Food";
		}
        if (itemName == "Beast's Claw") {
            return "Claw1";
        }
        if (itemName == "Wyrmling Paw") {
            return "Claw2";
        }
        if (itemName == "Dragon Claw") {
			return "Claw2";
		}
        if (itemName == "Basic Flash Bomb") {
			return "Bomb1";
		}
        if (itemName == "Shortsword") {
			return "Sword1";
		}
		if (itemName == "Broad Dagger") {
			return "Dagger1";
		}
		if (itemName == "Dirk") {
			return "Dagger2";
		}
		if (itemName == "Broadsword") {
			return "Sword2";
		}
		if (itemName == "Scimitar") {
			return "Sword3";
		}
		if (itemName == "Iron Sword") {
			return "Sword4";
		}
		if (itemName == "Oak Staff") {
			return "Staff1";
		}
		if (itemName == "Greater Mage Staff") {
			return "Staff6";
		}
        if (itemName == "Lava Staff")
        {
            return "Staff7";
        }
        if (itemName == "Minor Mage Staff") {
			return "Staff2";
		}
		if (itemName == "Staff of Growth") {
			return "Staff3";
		}
		if (itemName == "Wooden Wand") {
			return "Wand2";
		}
		if (itemName == "Necromancer's Rod") {
			return "Wand1";
		}
		if (itemName == "Acolyte's Wand") {
			return "Wand3";
		}
		if (itemName == "Merlin's Wand") {
			return "Wand2";
		}
		if (itemName == "Handaxe") {
			return "Handaxe";
		}
		if (itemName == "War Axe") {
			return "Axe2";
		}
        if (itemName == "Double Axe")
        {
            return "Axe3";
        }
        if (itemName == "Dwarven Axe")
        {
            return "Axe5";
        }
        if (itemName == "Spear") {
			return "Spear1";
		}
		if (itemName == "Javelin") {
			return "Spear2";
		}
		if (itemName == "Trident") {
			return "Spear4";
		}
		if (itemName == "Midas' Spear") {
			return "Spear3";
		}
		if (itemName == "Morning Star") {
			return "Mace2";
		}
		if (itemName == "Mace") {
			return "Mace1";
		}
		if (itemName == "Hammer") {
			return "Mace3";
		}
		if (itemName == "Dragon Tooth") {
			return "Dagger3";
		}
		if (itemName == "Soul Slicer") {
			return "Sword8";
		}
		if (itemName == "Bone Crusher") {
			return "Mace4";
		}
		if (itemName == "Staff of Divinity") {
            return "Staff5";
        }
        if (itemName == "Shaman's Conduit") {
            return "Staff4";
        }
        if (itemName == "Halberd of the Mountain") {
			return "Halberd1";
		}
		if (itemName == "The Spark") {
			return "Sword7";
		}
        if (itemName == "The Pendulum")
        {
            return "Axe4";
        }
        if (itemName == "Blood Blade") {
			return "Sword5";
		}
		if (itemName == "Excalibur") {
			return "Sword6";
		}
		if (itemName == "Excalibur II") {
			return "Sword6";
		}
		if (itemName == "Katana") {
			return "Sword9";
		}
        if (itemName == "Poignard") {
            return "Dagger4";
        }
        if (itemName == "Bardiche")
        {
            return "Halberd2";
        }
        if (itemName == "Twin Fang")
        {
            return "Dagger5";
        }
        if (itemName == "Gem Blade")
        {
            return "GemBlade";
        }
    if (itemName == "Shortbow")
        {
            return "Ranged1";
        }
    if (itemName == "Yew Bow")
        {
            return "Ranged2";
        }
    if (itemName == "Elven Bow")
        {
            return "Ranged3";
        }
        if (itemName == "Titan Bow")
        {
            return "Ranged4";
        }
        if (itemName == "Fur Coat") {
			return "FurCoat";
		}
		if (itemName == "Enchanted Tunic") {
			return "Armor3";
		}
		if (itemName == "Apprentice's Robe") {
			return "Armor2";
		}		
		if (itemName == "Chainmail Tunic") {
			return "Armor4";
		}
		if (itemName == "Leather Pauldrons") {
			return "Armor5";
		}
		if (itemName == "Half Platemail") {
			return "Armor6";
		}
		if (itemName == "Full Platemail") {
			return "Armor7";
		}
		if (itemName == "Dwarven Cuirass") {
			return "Armor13";
		}
		if (itemName == "Sentinel's Suit") {
            return "Armor18";
        }
        if (itemName == "Thor's Breastplate") {
			return "Armor13";
		}
		if (itemName == "Golden Breastplate") {
			return "Armor12";
		}
		if (itemName == "King's Mantle") {
			return "Armor8";
		}
		if (itemName == "Knight's Wall") {
			return "Armor9";
		}
		if (itemName == "Vivirax's Cloak") {
			return "Armor10";
		}
		if (itemName == "Ghostly Curtain") {
			return "Armor11";
		}
		if (itemName == "Horned Helm") {
			return "Helmet4";
		}
		if (itemName == "Chain Coif") {
			return "Helmet2";
		}
		if (itemName == "Leather Hood") {
			return "Helmet3";
		}
		if (itemName == "Leather Collar") {
			return "Collar";
		}
		if (itemName == "Wyrmhide Collar") {
			return "Collar";
		}
		if (itemName == "Cerberus' Collar") {
			return "Collar3";
		}
		if (itemName == "Gold Plated Collar") {
			return "Collar2";
		}
		if (itemName == "Knight's Helm") {
			return "Helmet1";
		}
		if (itemName == "Rogue's Hood") {
			return "Helmet5";
		}
		if (itemName == "Lancelot's Visage") {
			return "Helmet6";
		}
		if (itemName == "Helm of the Gladiator") {
			return "Helmet7";
		}
		if (itemName == "Sandals") {
			return "Boots2";
		}		
		if (itemName == "Leather Jackboots") {
			return "Boots1";
		}
		if (itemName == "Wyrmhide Boots") {
		    return "Boots3";
		}
		if (itemName == "Plated Jackboots") {
			return "Boots4";
		}
		if (itemName == "Ice Talons") {
			return "Boots5";
		}
        if (itemName == "Goblin Boots")
        {
            return "Boots5";
        }
        if (itemName == "Boots of Avarice") {
			return "Boots6";
		}
		if (itemName == "Round Shield") {
			return "Shield3";
		}
		if (itemName == "Buckler") {
			return "Shield5";
		}
		if (itemName == "Targe") {
			return "Shield8";
		}
		if (itemName == "Iron Shield") {
			return "Shield1";
		}
		if (itemName == "Kite Shield") {
			return "Shield2";
		}
		if (itemName == "Knight's Shield") {
			return "Shield4";
		}
		if (itemName == "Minor Aegis") {
			return "Shield6";
		}
		if (itemName == "Victor's Target") {
			return "Shield7";
		}
		if (itemName == "Sir Duck's Shield") {
			return "Shield9";
		}
		if (itemName == "Komi's Armor") {
            return "Armor14";
        }
        if (itemName == "Zoltan's Vengeance") {
            return "Sword10";
        }
		if (itemName == "Guard's Axe") {
			return "Axe6";
		}
		if (itemName == "Mephisto's Shroud") {
			return "Armor15";
		}
		if (itemName == "Light Gauntlets") {
			return "Gloves1";
		}
		if (itemName == "Heavy Gauntlets") {
			return "Gloves2";
		}
		if (itemName == "Ring of Wit") {
			return "Ring1";
		}
		if (itemName == "Flashy Ring") {
			return "Ring1";
		}
		if (itemName == "Ring of Twilight") {
			return "Ring1";
		}
        if (itemName == "Ring of Vigor") {
            return "Ring1";
        }
        if (itemName == "Ring of Retribution")
        {
            return "Ring1";
        }
        if (itemName == "Diamond Ring")
        {
            return "Ring1";
        }
        if (itemName == "Ring of Health")
        {
            return "Ring1";
        }
        if (itemName == "Ring of Faith")
        {
            return "Ring1";
        }
        if (itemName == "Ring of Shielding") {
			return "Ring1";
		}
		if (itemName == "Ring of the Green Shaman") {
			return "Ring2";
		}
		if (itemName == "Ring of the Sloth King") {
			return "Ring2";
		}
		if (itemName == "Mana Master's Ring") {
			return "Ring4";
		}
		if (itemName == "Gizzard Girdle") {
			return "Ring3";
		}
		if (itemName == "Butterfly Wings") {
			return "Necklace1";
		}
		if (itemName == "Bee Jacket") {
            return "BeeJacket";
        }
        if (itemName == "Charon's Coin") {
			return "coin";
		}
		if (itemName == "Charon's Green Coin") {
			return "coin";
		}
		if (itemName == "Slime Coin") {
			return "coin";
		}
		// A substring test, so any name containing "Amulet" maps to "Necklace1"; exact names that
		// must map elsewhere have to be tested above it.
		if (itemName.Contains ("Amulet")) {
			return "Necklace1";
		}
		if (itemName == "Ring of Moments") {
			return "Ring3";
		}
		if (itemName == "Ring of Destiny") {
			return "Ring4";
		}
		if (itemName == "Swordsman's Honor") {
			return "Necklace1";
		}
		if (itemName == "Crucifix") {
			return "Necklace1";
		}
		if (itemName == "Active Skill Gem") {
			return "ActiveSkillGem";
		}
		if (itemName == "Passive Skill Gem") {
			return "PassiveSkillGem";
		}
		if (itemName == "Pumpkin Helm") {
			return "PumpkinHelmet";
		}
		if (itemName == "Pumpkin Shield") {
			return "PumpkinShield";
		}
		if (itemName == "Pumpkin Boots") {
			return "PumpkinBoots";
		}
		if (itemName == "Pumpkin Armor") {
			return "PumpkinArmor";
		}
		if (itemName == "Elven Greaves") {
			return "ElvenGreaves";
		}
		if (itemName == "Elven Helm") {
			return "ElvenHelm";
		}
		if (itemName == "Elven Chestplate") {
			return "ElvenArmor";
		}
		if (itemName == "Candy Cane") {
			return "CandyCane";
		}
		if (itemName == "Shell Sandals") {
			return "ShellSandals";
		}
		if (itemName == "Egg Head") {
			return "EggHead";
		}
		if (itemName == "Egg Armor") {
			return "Armor6";
		}
        if (itemName == "Yolken Shield")
        {
            return "YolkenShield";
        }
		// Fallback key for every name not listed above.
		return "Potion1";
	}

	/// <summary>
	/// A fixed list of 19 exact names covering potions, tonics, cures, the bomb, the poison vial
	/// and the mana stone; "Turkey Leg", "Experience Potion" and the other special consumables
	/// return false.
	/// </summary>
	public bool IsBasicConsumable() {
		if (_name == "Small Mana Potion" || _name == "Small Health Potion" || _name == "Mana Potion" || _name == "Health Potion" || _name == "Large Health Potion" || _name == "Large Mana Potion" || _name == "Greater Health Potion" || _name == "Greater Mana Potion" || _name == "Antidotal Mushroom" || _name == "Numb-Away" || _name == "Poison Vial" || _name == "Mana Stone" || _name == "Small Mana Tonic" || _name == "Small Health Tonic" || _name == "Mana Tonic" || _name == "Health Tonic" || _name == "Large Health Tonic" || _name == "Large Mana Tonic" || _name == "Basic Flash Bomb") {
			return true;
		}
		return false;
	}

	public bool NoMultiSell() {
		// True for the boost and reward consumables by name, for skill gems and gemstones by type,
		// and for every item marked consumableNotUseable; eggs and tablets are not included.
		return _name == "Gold Potion" || _name == "Experience Potion" || _name == "Eggnog" || _name == "Mega-Boost Jewel" || _name == "Sustained Boost Jewel" || type == Item.SKILL_GEM || type == Item.GEMSTONE || consumableNotUseable;
	}

	/// <summary>
	/// White means no tint for this name, and SpriteColor relies on that to fall through to the
	/// affix tints. Some tests are exact and others use Contains, so a name holding "Sloth King" or
	/// "Midas" anywhere matches.
	/// </summary>
	public static Color BaseSpriteColor(string _name) {
		if (_name == "Goblin Boots" || _name == "Charon's Green Coin" || _name == "Slime Coin") {
			return Color.green;
		}
		if (_name == "Eggnog") {
			return new Color(0.9f, 0.85f, 0.6f);
		}
		if (_name == "Crucifix") {
			return Color.blue;
		}
		if (_name.Contains ("Ascension Ore")) {
			// The alpha of 0.5 draws Ascension materials half transparent.
			return new Color(0.5f, 0.5f, 0.5f, 0.5f);
		}
		if (_name.Contains ("Ascension Ingot")) {
			return new Color(0.5f, 0.5f, 0.5f, 0.5f);
		}
		if (_name.Contains ("Orichalcum Ingot")) {
			return new Color(1.0f, 0.66f, 0.66f);
		}
		if (_name.Contains ("Steel Ingot")) {
			return new Color(0.5f, 0.5f, 0.5f);
		}
		if (_name.Contains ("Mithril Ingot")) {
			return new Color(0.33f, 0.33f, 1.0f);
		}
		if (_name == "Mega-Boost Jewel") {
			return new Color(0.2f, 1, 0);
		}
		if (_name == "Sustained Boost Jewel") {
			return new Color(1, 0.2f, 0);
		}
		if (_name == "Ancient Tablet") {
			return new Color(1, 0.8f, 0);
		}
		if (_name == "Tablet of the Magi") {
			return new Color(0.5f, 0.2f, 0.9f);
		}
		if (_name == "Tablet of Brawn") {
			return new Color(1, 0.2f, 0.2f);
		}
		if (_name == "Tablet of Luster") {
			return new Color(1, 1, 0.4f);
		}
		if (_name == "Tablet of Ascension") {
			return new Color(0.8f, 0.2f, 0.7f);
		}
		if (_name == "Class Tablet") {
			return Color.green;
		}
		if (_name == "Dragon Claw") {
			return Color.green;
		}
		
		if (_name.Contains ("Gizzard Girdle")) {
			return Color.yellow;
		}
		if (_name.Contains ("Sloth King")) {
			return Color.gray;
		}
		if (_name.Contains ("Butterfly Wings")) {
			return new Color(1, 0.5f, 0.5f, 0.4f);
		}
		if (_name.Contains ("Mana Master's Ring")) {
			return Color.cyan;
		}
		if (_name.Contains ("Gold Potion")) {
			return new Color(1, 1, 0, 1);
		}
		if (_name.Contains ("Experience Potion")) {
			return new Color(0, 1, 0, 1);
		}
		if (_name.Contains ("Midas")) {
			return new Color(0.81f, 0.6f, 0.21f);
		}
		
		return Color.white;
	}

	/// <summary>
	/// Precedence runs from the base tint by name, through the affix tints in the order listed, to
	/// the constructor colour. Example: prefix "Flaming" with suffix "Venom" gives green, because
	/// the Venom test comes before the Flaming test.
	/// </summary>
	public Color SpriteColor() {
		if (Item.BaseSpriteColor (_name) != Color.white) {
			return Item.BaseSpriteColor (_name);
		}
		// "Mana Flow" is checked before every other affix, so it wins over any prefix.
		if (_suffix == "Mana Flow") {
			return new Color(1, 0.2f, 1);
		}
		if (_prefix == "Momentous" || _suffix == "Eons" || _prefix == "Diamond") {
			return Color.cyan;
		}
		if (_prefix == "Tiger's") {
			return new Color(1, 0.55f, 0);
		}
		if (_prefix == "Dimensional") {
			return new Color(1, 0.5f, 0.5f);
		}
		if (_prefix == "Phasal") {
			return new Color(0.5f, 0.5f, 1, 0.5f);
		}
		if (_prefix == "Galactic") {
			return new Color(0.2f, 0.2f, 1, 1);
		}
		if (_prefix == "Eternal") {
			return new Color(0.5f, 1, 1);
		}
		if (_suffix == "Time") {
			return new Color(0.5f, 1, 1);
		}
		if (_suffix == "Venom" || _suffix == "the Serpent") {
			return Color.green;
		}
		if (_prefix == "Flaming") {
			return new Color(1, 0.8f, 0, 1);
		}
		if (_suffix == "Greed") {
			return new Color(0.83137256f, 0.6862745f, 0.21568628f);
		}
		if (_prefix == "Looter's") {
			return new Color(0.83137256f, 0.6862745f, 0.21568628f);
		}
		if (_suffix == "the Colossus") {
			return Color.gray;
		}
		if (_suffix == "Darkness") {
			return Color.blue;
		}
		if (_suffix == "Light") {
			return Color.yellow;
		}
		if (_suffix == "Holy War") {
			return Color.yellow;
		}
		if (_prefix == "Natural") {
			return Color.green;
		}
		if (_prefix == "Modified") {
			return Color.gray;
		}
		if (_prefix == "Massive") {
			return Color.red;
		}
		if (_prefix == "Lucrative") {
			return Color.yellow;
		}
		if (_suffix == "Merchants") {
			return Color.yellow;
		}
		if (_prefix == "Vicious") {
			return Color.red;
		}
		if (_prefix == "Spiked") {
			return Color.red;
		}
		if (_suffix == "Deception") {
			return new Color(1, 0.75f, 0.75f);
		}
		if (_suffix == "the Nether") {
			return new Color(1, 1, 1, 0.5f);
		}
		if (_suffix == "Replenishing") {
			return new Color(0.5f, 1, 0.6f);
		}
		if (_suffix == "Might") {
			return new Color(0.9f, 0.3f, 0.2f);
		}
		if (_suffix == "Plumage") {
			return new Color(1, 0.7f, 0.7f);
		}
		// Reached only when neither the name nor any listed affix gives a tint; for tonics this
		// value is cyan.
		return color;
	}

	/// <summary>
	/// Eggs stack by numSockets with a floor of 1, so 0 gives 1 and 3 gives 3; every other type
	/// counts as a single item.
	/// </summary>
	public int Quantity() {
		if (type == EGG) {
			return Math.Max(1, numSockets);
		} else {
			return 1;
		}
	}
}
