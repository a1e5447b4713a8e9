/*
 * Works out what an item is called, who may equip it and what stat totals it gives. Name() builds
 * the shown name from the item's prefix, suffix, bonus level and tier, and the list and stack code
 * use it. HeroCanEquip runs ordered early-return checks before Equip stores the item in one hero
 * slot and recalculates that hero. Equip also records the owner in _hero, and the net stat methods
 * and petBonusMultiplier add set bonuses only while that owner still wears the item. The static
 * counters scan every hero's equipment, the inventory and storage.
 */
using System;
using UnityEngine;

public partial class Item
{
/// <summary>
/// True only for the exact prefix "Colossal"; any other prefix, including an empty one, returns
/// false.
/// </summary>
public bool NoDodge(){
    
    if(_prefix =="Colossal") return true;
    return false;
}
    /// <summary>
    /// Compares the raw _name, not the localized or decorated Name(), so a "+3 Sharp Dagger" still
    /// counts toward "Dagger". Each copy found in any hero's equipment, the inventory or storage
    /// adds one.
    /// </summary>
    public static int ItemCount(string ItemName)
    {
        int ctr = 0;
        foreach (HeroData h in PrimaryData.AllHeroesList())
        {
            foreach(Item i in h.AllEquipment())
            {
                if (i._name == ItemName)
                {
                    ctr++;
                }
            }
        }
        foreach (Item i in InventoryScript.inventory)
        {
            if(i._name==ItemName)
            {
                ctr++;
            }
        }
        foreach (Item i in StorageScript.inventory)
        {
            if (i._name == ItemName)
            {
                ctr++;
            }
        }
        return ctr;
    }
    /// <summary>
    /// Counts items of exactly this tier across the same three places as ItemCount.
    /// </summary>
    public static int TierCount(int tier)
    {
        int ctr = 0;
        foreach (HeroData h in PrimaryData.AllHeroesList())
        {
            foreach (Item i in h.AllEquipment())
            {
                if (i.tier == tier)
                {
                    ctr++;
                }
            }
        }
        foreach (Item i in InventoryScript.inventory)
        {
            if (i.tier == tier)
            {
                ctr++;
            }
        }
        foreach (Item i in StorageScript.inventory)
        {
            if (i.tier == tier)
            {
                ctr++;
            }
        }
        return ctr;
    }
	/// <summary>
	/// Multiplies prefix and suffix bonuses in the net stat methods. Tier 2 gives 2^3.5 ≈ 11.31 and
	/// tier 3 gives about 46.8, while tier 1 or below gives 1, so low tiers never shrink a bonus.
	/// </summary>
	private double TierModifier(){
        if(tier > 1) return Math.Pow(tier, 3.5);
        return 1d;
    }
	/// <summary>
	/// Raises a stat by the bonus level and keeps whichever result is larger, the multiplied one or
	/// the added one. Stat 10, bonus 3, not an accessory: 10×2 = 20 beats 10+3 = 13, so 20. Stat 1,
	/// bonus 3: 1×2 = 2 loses to 4, so 4. Accessories take an extra ×1.5, so the first case gives
	/// 30. A stat below 1 is left unchanged.
	/// </summary>
	private void applyBonusLevel(int bonus,ref IdleNumber stat){
		double multi = 1;
		if(type==ACCESSORY)multi *= 1.5;
		if(stat.IsGreaterThanOrEqualTo(1d))
			if(stat.toDouble()*multi*(1+(bonus/3d))<=stat.toDouble()+(bonus))
				stat = new IdleNumber(stat.toDouble()+bonus);
			else
				stat = new IdleNumber(stat.toDouble()*multi*(1.0+(bonus/3d)));
	}
	/// <summary>
	/// Quality multiplies the stat directly until it reaches 1.991, then jumps to a flat ×2.2.
	/// Quality 1.5 gives ×1.5, while 1.995 and 2.0 both give ×2.2.
	/// </summary>
	private void applyQualityLevel(double quality,ref IdleNumber stat){
		if( quality < 1.991 )
			stat = new IdleNumber(stat.toDouble()*quality);
		else
			stat = new IdleNumber(stat.toDouble()*2.2);
	}
	private void applyAdaptableMod(ref IdleNumber stat){
		stat = new IdleNumber(stat.toDouble()*0.5);
	}
	/// <summary>
	/// Counts as socketed only when numSockets is positive, so zero or a negative count returns
	/// false.
	/// </summary>
	public bool IsSocketed(){
		return numSockets>0;
	}
	/// <summary>
	/// Fixed 10% chance, the same for every item and level.
	/// </summary>
	public float SkillGemProcChance()
    {
        return 0.1f;
    }
    public Sprite Image()
    {
        return image;
    }
    public Sprite BattleImage()
    {
        return battleImage;
    }
    public string ImageName()
    {
        return imageName;
    }
    public string BattleImageName()
    {
        return battleImageName;
    }
    /// <summary>
    /// _name serves as the localization key, so the raw name must match a key known to
    /// LocalizationManager.
    /// </summary>
    public string LocalizedName()
    {
        return LocalizationManager.instance.GetText(_name);
    }
    public string LocalizedModifier(string modifier)
    {
        return LocalizationManager.instance.GetText(modifier);
    }
    public string ListFormattedName()
    {
        return ListFormattedName(Name());
    }
    /// <summary>
    /// Cuts the name only when the TruncateItems setting is on and the name has 20 or more
    /// characters. A 25-character name becomes its first 18 characters plus "...", 21 in all, while
    /// 19 characters pass through unchanged.
    /// </summary>
    private string ListFormattedName(string s)
    {
        if (!Settings.TruncateItems) return s;
        if (s.Length < 20) return s;
        return s.Substring(0, 18) + "...";
    }
    /// <summary>
    /// Builds the display name that the list, stacking and set-bonus code all read. The order of
    /// the checks matters, because gemstones, eggs, class tablets and skill gems each return their
    /// own form before the general prefix/name/suffix path runs.
    /// </summary>
    public string Name()
    {
        if (type == GEMSTONE)
        {
            // A gemstone's name comes from its bonus level and its quality cut to an int, not from
            // _name.
            return Gemstone.Name(bonusLevel, (int)quality);
        }
        if (type == EGG)
        {
            // An egg's prefix holds fields split by '|', and the second field selects the egg's
            // display name. A prefix without '|' makes Split return one element, and indexing [1]
            // then throws.
            string mon = _prefix.Split('|')[1];
            switch (mon)
            {
                case "Alien":
                    return "A Putrid Egg";
                case "Bear":
                    return "A Rotten Egg";
                case "Cave Bat":
                    return "A Fancy Egg";
                case "Cave Viper":
                    return "A Putrid Egg";
                case "Corrupted Astronaut":
                    return "A Humming Egg";
                case "Cyclops":
                    return "A Shimmering Egg";
                case "Death Beast":
                    return "A Putrid Egg";
                case "Dimensional Wizard":
                    return "A Humming Egg";
                case "Dragon":
                    return "A Fancy Egg";
                case "Drillbot":
                    return "A Fancy Egg";
                case "Elf":
                    return "A Humming Egg";
                case "Enchanted Armor":
                    return "A Cool Egg";
                case "Ent":
                    return "A Shimmering Egg";
                case "Firax Ram":
                    return "A Hot Egg";
                case "Fire Crab":
                    return "A Putrid Egg";
                case "Firehawk":
                    return "A Hot Egg";
                case "Flaming Skull":
                    return "A Hot Egg";
                case "Floating Skull":
                    return "A Putrid Egg";
                case "Frost Hawk":
                    return "A Putrid Egg";
                case "Goblin King":
                    return "A Putrid Egg";
                case "Goblin":
                    return "A Putrid Egg";
                case "Graveyard Troll":
                    return "A Pink Egg"; 
                case "Killer Bee":
                    return "A Solid Egg";
                case "Lich":
                    return "A Shimmering Egg";
                case "Living Armor":
                    return "A Solid Egg";
                case "Magma Elemental":
                    return "A Putrid Egg";
                case "Malus":
                    return "A Hot Egg";
                case "MK-III":
                    return "A Cool Egg";
                case "MK-IV":
                    return "A Putrid Egg";
                case "Mrs. Clause":
                    return "A Pink Egg"; 
                case "Mushroom Troll":
                    return "A Putrid Egg";
                case "Ogre":
                    return "A Fancy Egg";
                case "Plant Elemental":
                    return "A Putrid Egg";
                case "Pumpkin":
                    return "A Putrid Egg";
                case "Santa":
                    return "A Striped Egg"; 
                case "Sea Drake":
                    return "A Striped Egg";
                case "Sea Viper":
                    return "A Striped Egg";
                case "Serpent":
                    return "A Rotten Egg";
                case "Skeleton":
                    return "A Putrid Egg";
                case "Slime":
                    return "A Rotten Egg";
                case "Squash":
                    return "A Putrid Egg";
                case "Star Serpent":
                    return "A Cool Egg";
                case "Troll":
                    return "A Putrid Egg";
                case "Undead Astronaut":
                    return "A Putrid Egg";
                case "Water Crab":
                    return "A Putrid Egg";
                case "Water Elemental":
                    return "A Solid Egg";
                case "Wolf":
                    return "A Rotten Egg";
                case "Shellvira":
                    return "A Metal Egg";
                // Any monster not listed gets the generic egg name.
                default:
                    return "A Monster Egg";
            }

        }
        // A class tablet names the class taken from bonusLevel. At tier 3 it reads "Tablet of the
        // <class> *3", and tier 1 adds no stars.
        if (_name == "Class Tablet")
        {
            string stars = "";
            if (tier > 1)
                stars += " *" + tier;
            return "Tablet of the " + HeroData.ClassName(bonusLevel) + stars;
        }
        // A skill gem shows only its localized suffix, with no base name, prefix or bonus level.
        if (_name.Contains("Skill Gem"))
            return LocalizedModifier(_suffix);
        string s = LocalizedName();
        // An empty prefix leaves just the localized base name.
        if (_prefix != string.Empty) s = LocalizedModifier(_prefix) + " " + LocalizedName();
        // A base name that already holds " of " joins the suffix with the localized "and", so
        // "Ring of Moments" reads "Ring of Moments and X" rather than a second "of".
        if (_suffix != string.Empty)
            if (_name.Contains(" of "))
                s += " " + LocalizationManager.instance.GetText("and") + " " + LocalizedModifier(_suffix);
            else
                s += " " + LocalizationManager.instance.GetText("of") + " " + LocalizedModifier(_suffix);
        // The "+N " goes on after the prefix and suffix are joined, so it leads the whole name, as
        // in "+2 Sharp Sword of Y".
        if (bonusLevel > 0) s = "+" + bonusLevel + " " + s;
        if (type == Item.TABLET && tier > 1)
        {
            s += " *" + tier;
        }
        return s;
    }
    public int Type()
    {
        return type;
    }
	/// <summary>
	/// Ordered early-return checks in which the first rule that matches decides. A skill gem is
	/// allowed for any non-chicken class before the butterfly rule runs, and the "Adaptable" prefix
	/// skips all the family checks below. A "Collar" decides the answer outright, and a "Plumage"
	/// suffix on a chicken is allowed before its family is checked. Type 1 is the value Equip
	/// stores in hero.weapon, so no weapon passes under the kung fu timeline.
	/// </summary>
	public bool HeroCanEquip(HeroData hero){
        if(_name == "Dragonlord's Amulet" && !hero.isDragon()) return false;
        if (hero.HasPassive("Consuming") && type != ACCESSORY && type != SKILL_GEM) return false;
        if (_name == "Slime Coin" && hero.classNum != HeroData.CLASS_SLIME) return false;
        if (hero.OneTimeHire) return false;
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_KUNG_FU) && type == 1) return false;
        if (type == Item.SKILL_GEM && hero.classNum != HeroData.CLASS_CHICKEN) return true;
		if(hero.classNum==HeroData.CLASS_BUTTERFLY&&_name!="Butterfly Wings")return false;
		if (_prefix == "Adaptable") return true;
		// Both Gauntlet and Collar match on Name(), so a localized or decorated name that contains
		// the word also triggers them.
		if(Name().Contains("Gauntlet"))if(hero.isBeast()||hero.classNum==HeroData.CLASS_BEHOLDER)return false;
        if (Name().Contains("Collar")) { if (hero.isBeast() || hero.classNum == HeroData.CLASS_BEHOLDER || hero.classNum == HeroData.CLASS_WEREWOLF) { return true; } return false; }
        if(_suffix=="Plumage" && hero.classNum==HeroData.CLASS_CHICKEN)return true;
		// Each equipment family is tied to one canEquip flag on the hero. A family with no case
		// here, such as one for accessories, allows the item.
		switch(equipmentFamily){
				case 7:
					if (hero.canEquipClaws == false) return false;
					break;
				case 1:
					if (hero.canEquipLongSwords == false) return false;
					break;
				case 0:
					if (hero.canEquipShortSwords == false) return false;
					break;
				case 6:
					if (hero.canEquipMaces == false) return false;
					break;
				case 8:
					if (hero.canEquipBows == false) return false;
					break;
				case 3:
					if (hero.canEquipSpears == false) return false;
					break;
				case 2:
					if (hero.canEquipAxes == false) return false;
					break;
				case 4:
					if (hero.canEquipStaves == false) return false;
					break;
				case 5:
					if (hero.canEquipWands == false) return false;
					break;
				case 10:
					if (hero.canEquipLightArmour == false) return false;
					break;
				case 11:
					if (hero.canEquipMediumArmour == false) return false;
					break;
				case 12:
					if (hero.canEquipHeavyArmour == false) return false;
					break;
				case 30:
					if (hero.canEquipLightHelmets == false) return false;
					break;
				case 31:
					if (hero.canEquipHeavyHelmets == false) return false;
					break;
				case 40:
					if (hero.canEquipLightShields == false) return false;
					break;
				case 41:
					if (hero.canEquipHeavyShields == false) return false;
					break;
				case 20:
					// Talons let beasts other than cobras equip them even without the light-boots
					// flag. Any other hero falls through to that flag.
					if (_name.Contains("Talons")) if (hero.isBeast()&&hero.classNum!=HeroData.CLASS_COBRA) return true;
					if (hero.canEquipLightBoots == false) return false;
					break;
				case 21:
					if (hero.canEquipHeavyBoots == false) return false;
					break;
				default:
					break;
			}
			// Reached only when no earlier rule refused the item, so unknown families default to
			// allowed.
			return true;
	}

	//utility
	//is legendary or epic without prefix/suffix
	public bool baseIsLegendaryOrEpic(){
		if(_name=="Midas' Spear")return true;
		if(_name=="Staff of Growth")return true;
		if(_name=="Soul Slicer")return true;
		if(_name=="Lancelot's Visage")return true;
		if(_name=="King's Mantle")return true;
		if(_name=="Knight's Wall")return true;
		if (_name == "Minor Aegis") return true;
		if(_name=="Victor's Target")return true;
		if(_name=="Ice Talons")return true;
		if(_name=="Ring of the Green Shaman")return true;
		if(_name=="Charon's Coin")return true;
		if(_name=="Bone Crusher")return true;
		if(_name=="Staff of Divinity")return true;
		if(_name=="Vivirax's Cloak")return true;
		if(_name=="Helm of the Gladiator")return true;
		if(_name=="Shaman's Conduit")return true;
		if(_name=="Halberd of the Mountain")return true;
		if(_name=="Ghostly Curtain")return true;
		if(_name=="Ring of Moments")return true;
		if(_name=="Cerberus' Collar")return true;
		if(_name=="The Spark")return true;
		if(_name=="The Pendulum")return true;
		if(_name=="Blood Blade")return true;
		if(_name=="Titan Bow")return true;
		if(_name=="Excalibur")return true;
		if(_name=="Ring of the Sloth King")return true;
		if(_name=="Boots of Avarice")return true;
		if(_name=="Zoltan's Vengeance")return true;
		if(_name=="Swordsman's Honor")return true;
		if(_name=="Sir Duck's Shield")return true;
		if(_name=="Komi's Armor")return true;
		if(_name=="Dragon Tooth")return true;
		if(_name=="Candy Cane")return true;
		if(_name=="Guard's Axe")return true;
		if(_name=="Excalibur II")return true;
		if(_name=="Merlin's Wand")return true;
		if(_name=="Thor's Breastplate")return true;
		if(_name=="Goblin Boots")return true;		
        if (_name == "Crucifix")return true;
        if (_name == "Butterfly Wings") return true;
        if (_name == "Gizzard Girdle") return true;
        if (_name == "Ring of Destiny") return true;
        if (_name == "Mana Master's Ring") return true;
        if (_name == "Ring of the Sloth King") return true;
        if (_name == "Ring of Moments") return true;
        if (_name == "Charon's Green Coin") return true;

        //more artifacts
        if (_name == "Pumpkin Armor") return true;    
        if (_name == "Elven Chestplate") return true;
        if (_name == "Pumpkin Shield") return true;  
        if (_name == "Elven Helm") return true;
        if (_name == "Pumpkin Helm") return true;
        if (_name == "Pumpkin Boots") return true;
        if (_name == "Elven Greaves") return true;
        if (_name == "Mephisto's Shroud") return true;
        if (_name == "Egg Head" 
            || _name == "Egg Armor" 
            || _name == "Shell Sandals" || 
            _name == "Yolken Shield") return true;
        if (_name == "Sentinel's Suit") return true; 
        if (_name == "Gem Blade") return true;

		return false;
	}
    /// <summary>
    /// Picks the animation trigger name from the weapon family. Family 3, the one tied to
    /// canEquipSpears, and the named item "Dirk" use the spear motion, and anything unlisted uses
    /// the generic "Attack".
    /// </summary>
    public string AttackTrigger()
    {
        if (equipmentFamily == 3 || _name == "Dirk") return "SpearAttack";
        if (equipmentFamily == 5) return "WandAttack";
        if (equipmentFamily == 8) return "BowAttack";
        return "Attack";
    }
	/// <summary>
	/// Stores the item in the slot that matches its type and records the hero in _hero, which the
	/// set-bonus code reads later. It never checks HeroCanEquip, so callers must do that first. It
	/// always returns true, and a type with no matching branch only sets _hero before the
	/// recalculation.
	/// </summary>
	public bool Equip (HeroData hero){
        _hero = hero;
		//set appropriate equipment
		if(type==3){
			hero.helmet=this;
		}else if(type==1){
			hero.weapon=this;
			// The battle sprite is updated only when the hero has a live battle object, so
			// equipping from menus outside battle just sets the field.
			if(hero.heroScript != null && hero.heroScript.gameObject != null)
			{
				hero.heroScript.SetWeapon(BattleImageName(),ImageName(),SpriteColor());	
			}
		}else if(type==2){
			hero.armor=this;
		}else if(type==4){
			hero.shield=this;
		}else if(type==9){
			hero.boots=this;
		}else if(type==ACCESSORY){
			hero.accessory=this;
		}else if(type==SKILL_GEM){
			hero.skillgem=this;
            // The gem's skill is built from its suffix, which is the same value Name() shows for
            // skill gems.
            hero.GemSkill = new SkillScript(hero, hero.skillgem._suffix);
            //REMOVES ALL EQUIPMENT IF CONSUMING IS UNLOCKED
            if (hero.HasPassive("Consuming")){
                foreach (Item item in hero.AllEquipment())
                {
                    if (item.type != SKILL_GEM && item.type != Item.ACCESSORY)
                    {
                        EquipPopupScript.RemoveEquipment(hero, item.type, false);
                    }
                }
                TextScript.ShowTempLabel("Equipment removed.", 1f);
            }
        }

        //hero stat bonus gained
        if(Battle.fightIsOver) hero.Refresh();
        else hero.CalculateStats();
        
        // The training screen is rebuilt so it shows the new stats for a hero in training.
        if(hero.training==true)TrainingScript.Init();
		return true;
	}
    /// <summary>
    /// Only eternal items give mana when sold, and everything else returns 0. The gain is the
    /// square root of itemLevel/2 + bonusLevel/3, cut to an int and never below 1. For itemLevel 50
    /// and bonusLevel 0, 50/2 = 25 and √25 = 5, so 5 mana.
    /// </summary>
    public IdleNumber TimeManaOnSell()
    {
        if (!isEternal()) return new IdleNumber(0);
        IdleNumber manaGain = new IdleNumber(0);
        manaGain.AddNumber((int)System.Math.Max(1, System.Math.Sqrt(itemLevel / 2 + (bonusLevel / 3))));
        return manaGain;
    }
    
	public void Remove () {
	}
	//returns different value based on amount of items in slot
	private int pumpkinItemCount(HeroData h){
		int ctr = 0;
		foreach(Item i in h.AllEquipment()){
			if(i.Name().Contains("Pumpkin")) ctr++;
		}
		if(ctr==4)ctr=7;
		return ctr;	
	}
	/// <summary>
	/// Counts worn "Elven" pieces, where 3 becomes 7 and more than 3 become 10. With bonusLevel 0,
	/// two pieces add 5 and three add 30 through (count − 1) × (5 + bonusLevel/2).
	/// </summary>
	private int winterItemCount(HeroData h){
		int ctr = 0;
		foreach(Item i in h.AllEquipment()){
			if(i.Name().Contains("Elven")) ctr++;
		}
		if(ctr==3)ctr=7;
		if(ctr>3)ctr = 10;
		return ctr;	
	}
    /// <summary>
    /// Matches the four egg pieces by exact raw name, and all four together count as 5.
    /// </summary>
    private int easterItemCount(HeroData h)
    {
        int ctr = 0;
        foreach (Item i in h.AllEquipment())
        {
            if (i._name == "Egg Head" || i._name == "Shell Sandals" || i._name == "Egg Armor" || i._name == "Yolken Shield") ctr++;
        }
        if (ctr == 4) ctr = 5;
        return ctr;
    }

	//stat special stuff
    public double petBonusMultiplier()
    {
        double multi = 1;
        if (_name == "Yolken Shield" || _name == "Egg Armor" || _name == "Shell Sandals" || _name == "Egg Head")
        {
            if (_hero != null && _hero.AllEquipment().Contains(this))
            {
                multi += (easterItemCount(_hero) - 1) * 0.05;
            }
        }
        return multi;
    }

    /// <summary>
    /// Each net stat adds the base value, the prefix and suffix bonus scaled by TierModifier, and a
    /// flat bonus. Imbuing adds 5 + bonusLevel. A set bonus applies only while _hero is wearing
    /// this item, so an item in the inventory gets none.
    /// </summary>
    public double netStrength()
    {
        double imbueBonus = 0;
        if (Imbued )
        {
            imbueBonus = 5 + bonusLevel;
        }
        if (Name().Contains("Pumpkin") && _hero != null && _hero.AllEquipment().Contains(this))
        {
            imbueBonus += (pumpkinItemCount(_hero) - 1) *(5 + bonusLevel / 2);
        }

        return _Strength.toDouble() + (PrefixStrengthBonus().toDouble() + SuffixStrengthBonus().toDouble()) * TierModifier()
            + imbueBonus;
    }
	public double netVitality()
    {
        double imbueBonus = 0;
        if (Imbued)
        {
            imbueBonus = 5 + bonusLevel;
        }
        // The set bonuses are exclusive, and an item whose name contains "Pumpkin" never also gets
        // the Elven bonus.
        if (Name().Contains("Pumpkin") && _hero != null && _hero.AllEquipment().Contains(this))
        {
            imbueBonus += (pumpkinItemCount(_hero) - 1) * (5 + bonusLevel / 2);
        }
        else if (Name().Contains("Elven") && _hero != null && _hero.AllEquipment().Contains(this))
        {
            imbueBonus += (winterItemCount(_hero) - 1) * (5 + bonusLevel / 2);
        }
        return _Vitality.toDouble() + (PrefixVitalityBonus().toDouble() + SuffixVitalityBonus().toDouble()) * TierModifier()
            + imbueBonus;
	}
	public double netAgility()
    {
        double imbueBonus = 0;
        if (Imbued)
        {
            imbueBonus = 5 + bonusLevel;
        }
        if (Name().Contains("Pumpkin") && _hero != null && _hero.AllEquipment().Contains(this))
        {
            imbueBonus += (pumpkinItemCount(_hero) - 1) * (5 + bonusLevel / 2);
        }
        else if (Name().Contains("Elven") && _hero != null && _hero.AllEquipment().Contains(this))
        {
            imbueBonus += (winterItemCount(_hero) - 1) * (5 + bonusLevel / 2);
        }
        return _Agility.toDouble() + (PrefixAgilityBonus().toDouble() + SuffixAgilityBonus().toDouble()) * TierModifier()
            + imbueBonus;
    }
	public double netSpirit(){
        double imbueBonus = 0;
        if (Imbued)
        {
            imbueBonus = 5 + bonusLevel;
        }
        if (Name().Contains("Pumpkin") && _hero != null && _hero.AllEquipment().Contains(this))
        {
            imbueBonus += (pumpkinItemCount(_hero) - 1) * (5 + bonusLevel / 2);
        }
        else if (Name().Contains("Elven") && _hero != null && _hero.AllEquipment().Contains(this))
        {
            imbueBonus += (winterItemCount(_hero) - 1) * (5 + bonusLevel / 2);
        }
        return _Spirit.toDouble() + (PrefixSpiritBonus().toDouble() + SuffixSpiritBonus().toDouble()) * TierModifier()
            + imbueBonus;
    }
	public double netIntelligence(){
        double imbueBonus = 0;
        if (Imbued)
        {
            imbueBonus = 5 + bonusLevel;
        }
        if (Name().Contains("Elven") && _hero != null && _hero.AllEquipment().Contains(this))
        {
            imbueBonus += (winterItemCount(_hero) - 1) * (5 + bonusLevel / 2);
        }
        // Intelligence adds prefix and suffix bonuses without TierModifier, and it takes only the
        // Elven set bonus, not the Pumpkin one.
        return _Intelligence.toDouble() + PrefixIntelligenceBonus().toDouble() + SuffixIntelligenceBonus().toDouble()
            + imbueBonus;
    }
	public double netCharm(){
        double imbueBonus = 0;
        if (Imbued)
        {
            imbueBonus = 5 + bonusLevel;
        }
        if (Name().Contains("Pumpkin") && _hero != null && _hero.AllEquipment().Contains(this))
        {
            imbueBonus += (pumpkinItemCount(_hero) - 1) * (5 + bonusLevel / 2);
        }
        else if (Name().Contains("Elven") && _hero != null && _hero.AllEquipment().Contains(this))
        {
            imbueBonus += (winterItemCount(_hero) - 1) * (5 + bonusLevel / 2);
        }
        return _Charm.toDouble() + (PrefixCharmBonus().toDouble() + SuffixCharmBonus().toDouble()) * TierModifier()
            + imbueBonus;
    }
	/// <summary>
	/// Luck gets the imbue bonus but no set bonus.
	/// </summary>
	public double netLuck(){
        double imbueBonus = 0;
        if (Imbued)
        {
            imbueBonus = 5 + bonusLevel;
        }
        return _Luck.toDouble() + (PrefixLuckBonus().toDouble() + SuffixLuckBonus().toDouble()) * TierModifier()
            + imbueBonus;
    }
}
