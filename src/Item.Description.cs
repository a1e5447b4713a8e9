/*
 * Computes an item's sale value and builds its multi-line tooltip text. Value multiplies a squared
 * level-and-quality base by a per-kind factor, then scales the result by an additive multiplier
 * drawn from the prefix, suffix and rarity. Description appends sections in a fixed order: rarity,
 * kind name (through EquipmentFamilyItemName), tier, eternal state, quality, stats, affix text,
 * named-item lines, consumable and ingredient text, then socket contents. tabletTierValue turns
 * the tier into the bonus fraction that the tablet lines print.
 */
using System;

public partial class Item {

	public IdleNumber Value(){
        // Skill gems are worth nothing, and no other factor is applied to them.
        if(type == SKILL_GEM){
            return new IdleNumber(0);
        }
        double value = 1;
        // Diamond Ring ignores the formula below. With bonusLevel 2 it is worth 2500 + 1500 =
        // 4000.
        if(_name == "Diamond Ring"){
            return new IdleNumber(2500 + 750 * bonusLevel);
        }
		// value is a per-kind factor. An accessory sets it to 4. A heavy family then assigns 1.5
		// and replaces it. The later checks multiply it, so a socketed item with Gold in its name
		// gets 1 * 1.5 * 25 = 37.5.
		if(type == ACCESSORY){
			value = 4;
		}
		if(equipmentFamily == HEAVY_ARMOUR || equipmentFamily == HEAVY_BOOTS || equipmentFamily == HEAVY_HELMET || equipmentFamily == HEAVY_SHIELD){
			value = 1.5;
		}
		if(_name.Contains("Gold")){
			value *= 1.5;
		}
		if(_suffix.Contains("Merchants")){
			value *= 10;
		}
		if(_name.Contains("Experience Potion")){
			value *= 1.5;
		}
		if(numSockets > 0){
            value *= 25;
		}
        // The base grows with the square of the total level and the square of quality. With
        // itemLevel 10, bonusLevel 2, quality 1.5 and factor 1: 144 * 2.25 * 7 = 2268.
        IdleNumber baseValue = new IdleNumber(Math.Pow(itemLevel + bonusLevel, 2) * Math.Pow(quality, 2) * 7 * value);
		// The multiplier starts at 1 and each matching rule adds to it, so the bonuses stack by
		// sum, not by product. An item with both a prefix and a suffix reaches 1 + 1 + 1 + 1 = 4
		// before the named-affix bonuses.
		IdleNumber multiplier = new IdleNumber(1);
		if(_prefix != string.Empty){
			multiplier.AddNumber(1);
		}
		if(_suffix != string.Empty){
			multiplier.AddNumber(1);
		}
		if(_prefix != string.Empty && _suffix != string.Empty){
			multiplier.AddNumber(1);
		}
		// A Legendary item adds 8 on its own, on top of any affix bonuses.
		if(rarity == LEGENDARY){ //Legendary
			multiplier.AddNumber(8);
		}
		// Some named affixes are matched with StartsWith, Contains or EndsWith, so any longer
		// affix that contains these words also gets the bonus.
		if(_prefix.StartsWith("Massive")){
			multiplier.AddNumber(5);
		}
		if(_suffix.Contains("Quick Strike")){
			multiplier.AddNumber(5);
		}
		if(_suffix.Contains("Replenishing")){
			multiplier.AddNumber(8);
		}
		if(_suffix.Contains("Holy War")){
			multiplier.AddNumber(5);
		}
		if(_prefix.Contains("Galactic")){
			multiplier.AddNumber(5);
		}
		if(_prefix.StartsWith("Eternal")){
			multiplier.AddNumber(10);
		}
		if(_suffix.EndsWith("Time")){
			multiplier.AddNumber(10);
		}

        // A flat term that depends on the level and bonus is added to the base before the
        // multiplier applies. With itemLevel 10, bonusLevel 2 and the base above: (50 + 100 +
        // 2268) * 4 = 9672.
        IdleNumber returnValue = new IdleNumber(50 + 10 * itemLevel * bonusLevel / 2);
        returnValue.AddNumber(baseValue);
        returnValue.MultiplyBy(multiplier);

        // Items of level 100 or more are worth ten times as much after every other step.
        if(itemLevel >= 100){
            returnValue.MultiplyBy(10f);
        }

        return returnValue;
	}

	//Converts the enumerated value that we store for an item's equipment Family (what it is, physically), to a string that we can print.
	public static string EquipmentFamilyItemName(int EquipmentFamily){
        // The codes are grouped by tens: weapons in 0–8, body armour in the 10s, boots in the 20s,
        // helmets in the 30s, shields in the 40s. Any unlisted code, such as 7 or 9, falls back to
        // "Item".
        switch (EquipmentFamily) {
            case 0:
                return "Shortsword";
            case 1:
                return "Longsword";
            case 6:
                return "Mace";
            case 2:
                return "Axe";
            case 3:
                return "Spear";
            case 5:
                return "Wand";
            case 4:
                return "Staff";
            case 8:
                return "Bow";
            case 10:
                return "Light Armor";
            case 11:
                return "Medium Armor";
            case 12:
                return "Heavy Armor";
            case 30:
                return "Light Helmet";
            case 31:
                return "Heavy Helmet";
            case 20:
                return "Light Boots";
            case 21:
                return "Heavy Boots";
            case 40:
                return "Light Shield";
            case 41:
                return "Heavy Shield";
            default:
                return "Item";
        }
    }
		
	public string Description(){
		// The text is built by appending, and each section starts with its own newline. The order
		// of the blocks below sets the order of the lines in the tooltip.
		string returnDesc = string.Empty;
		// Consumables, tablets and type 8 get no rarity word. A rarity value not listed here adds
		// nothing either.
		if(type != CONSUMABLE && type != 8 && type != TABLET){
			if(rarity == COMMON){
				returnDesc += "Common ";
			}else if(rarity == RARE){
				returnDesc += "Rare ";
			}else if(rarity == LEGENDARY){
				returnDesc += "Legendary ";
			}else if(rarity == EPIC){
				returnDesc += "Epic ";
			}
		}
		// Types 1–4 and 9 are named by their equipment family. Any type not listed adds no kind
		// name.
		switch(type){
			case 1:
                returnDesc += EquipmentFamilyItemName(equipmentFamily);
                break;
			case 2:
                returnDesc += EquipmentFamilyItemName(equipmentFamily);
                break;
			case 4:
                returnDesc += EquipmentFamilyItemName(equipmentFamily);
                break;
            case 3:
                returnDesc += EquipmentFamilyItemName(equipmentFamily);
                break;
            case 9:
                returnDesc += EquipmentFamilyItemName(equipmentFamily);
                break;
            case 500:
			    returnDesc += "Accessory";
			    break;
			case 600:
			    returnDesc += "Consumable";
			    break;
            case 1000:
                returnDesc += "Skill Gem";
                break;
            case 601:
                returnDesc += "Tablet";
                break;
            case 1001:
                // These two cases assign rather than append, so they drop any rarity word already
                // written.
                returnDesc = "Gem Stone";
                break;
            case 1002:
                returnDesc = "A Monster Egg";
                break;
		}
        // Only tiers 2–5 print a number and tier 6 prints the maximum banner. Tier 1, or any other
        // value, adds nothing.
        if (tier > 1 && tier < 6) {
            returnDesc += "\nTier " + tier;
        }
        else if(tier == 6){
            returnDesc += "\n*** Maximum Tier ***";
        }
		// Gemstones and eggs always show Eternal, along with how to use them. Imbued is checked
		// before isEternal, so an imbued item shows the combined line once and not a second
		// Eternal line.
		if(type == GEMSTONE){
            returnDesc += "\nEternal";
            returnDesc += "\n\nMay be socketed into equipment.";
        }
        else if(type == EGG){
            returnDesc += "\nEternal";
            returnDesc += "\n\nMay be placed in an empty nest in the Hatchery.";
        }
        else if (Imbued) {
			returnDesc += "\nImbued, Eternal";
		}
		else if (isEternal()){
			returnDesc += "\nEternal";
		}
        if(type != SKILL_GEM && type != GEMSTONE && type != CONSUMABLE && type != EGG){
            //Describe my quality - Perfect, or X percent.
            if(quality > 1.991){ //rounding errors.
                returnDesc += "\nQuality: Perfect";
            }else if(quality > 1){
                returnDesc += "\nQuality: " + Math.Truncate((quality - 1) * 100);
            }
        }
        if (type == SKILL_GEM) {
            returnDesc += "\n\nEquip on a character to grant that character " + _suffix + ".";
            // A SkillScript is built from the suffix only to read its description text for the
            // quote.
            SkillScript fakescript = new SkillScript(null, _suffix);
            returnDesc += "\n\n\"" + fakescript.Description() + "\"";
		}
		if(_name == "Crucifix"){
			returnDesc += "\nGrants resistance to the undead.";
		}else if(_name == "Slime Coin"){
            returnDesc += "\nEquippable by <Slime> class Heroes, only.";
            // The percentage is quality above 1, times 100. Quality 1.35 shows 35%.
            returnDesc += "\n\nApplies " + new IdleNumber(quality * 100 - 100).StringVersionC() + "% of a character's Slime Multiplier to that character's Attack and Defense.";
        }
        // From here on, the checks mostly run Contains on Name(), while exact matches use _name.
        if(Name().Contains("Collar")){
			returnDesc += "\nEquippable by Beasts Only";
		}
		if(_prefix == "Colossal"){
			returnDesc += "\nThe wearer cannot dodge attacks.";
		}
		if(isRanged){
			returnDesc += "\nRanged - Grants bonus combat initiative.";
		}
		if(_name == "Guard's Axe"){
			returnDesc += "\nGuarding - Grants +50% to the wielder's Defense.";
		}
		// Attack and Defense lines only appear when the value is at least 1. Offense() and
		// Defense() are each called twice: once for the test and once for the text.
		if(Offense().IsGreaterThanOrEqualTo(1)){
            returnDesc += "\nAttack: " + Offense().StringVersionC();
		}
		if(Defense().IsGreaterThanOrEqualTo(1)){
            returnDesc += "\nDefense: " + Defense().StringVersionC();
		}
		// The affix text comes after the stats and before the named-item lines.
		returnDesc += PreSuffixDescription();
		if(Name().Contains("Ring of the Green Shaman")){
			returnDesc += "\n\"And so, the earth rewarded her children with wisdom and vigor.\"";
		}
		if(Name().Contains("Swordsman's Honor")){
            // 30 is the flat base of this percentage. With bonus 2 and tier 3 it gives 30 + 6 + 4.
            string swordsmanString = "\nGrants +" + (30 + bonusLevel * 3 + (tier - 1) * bonusLevel) + "% bonus to damage when wielding swords.";
            returnDesc += swordsmanString;
		}
		if(Name().Contains("Pumpkin Helm")){
			returnDesc += "\nHalloween Set Item 1/4";
		}
		// This line matches the socket branch below, which passes true to the gemstone description
		// for gem equipment.
		if(IsGemEquipment()){
			returnDesc += "\nAttached Gemstones are 2x as powerful.";
		}
		// Only the first matching name in this else-if chain adds its line, so the order of the
		// checks matters if a name contains more than one of these strings.
		if(_name == "Mephisto's Shroud"){
			returnDesc += "\nRenders the wearer immune to Thorn damage.";
		}else if(Name().Contains("Pumpkin Shield")){
			returnDesc += "\nHalloween Set Item 2/4";
		}else if(Name().Contains("Pumpkin Boots")){
			returnDesc += "\nHalloween Set Item 3/4";
		}else if(Name().Contains("Pumpkin Armor")){
			returnDesc += "\nHalloween Set Item 4/4";
		}else if(Name().Contains("Elven Greaves")){
			returnDesc += "\nWinter Set Item 1/3";
		}else if(Name().Contains("Elven Helm")){
			returnDesc += "\nWinter Set Item 2/3";
		}else if(Name().Contains("Elven Chestplate")){
			returnDesc += "\nWinter Set Item 3/3";
		}else if(Name().Contains("Shell Sandals")){
			returnDesc += "\nEaster Set Item 1/4";
		}else if(Name().Contains("Egg Head")){
			returnDesc += "\nEaster Set Item 2/4";
		}else if(Name().Contains("Yolken Shield")){
			returnDesc += "\nEaster Set Item 3/4";
		}else if(Name().Contains("Egg Armor")){
			returnDesc += "\nEaster Set Item 4/4";
		}else if(Name().Contains("Goblin Boots")){
            returnDesc += "\nUnique:  Only 1 exists.";
            returnDesc += "\nGrants a 5% chance to skip to the level 10 Mini-Boss after each combat.";
        }else if(Name().Contains("Boots of Avarice")){
            returnDesc += "\nGrows in power as the wearer's wealth grows.";
        }else if(Name().Contains("Staff of Growth")){
            returnDesc += "\n\"Through the embrace of nature grow the spirit and the body.\"";
        }else if(Name().Contains("Midas' Spear")){
            returnDesc += "\n\"The ruler had an unaturally uncanny mind for wealth.\"";
        }else if(Name().Contains("Dragon Tooth")){
            returnDesc += "\n\"The beast's bones are unbreakable - it's fangs, break-all-able.\"";
        }else if(Name().Contains("Soul Slicer")){
            returnDesc += "\n\"We strike from within, and no foe's armor may stop us.\"";
        }else if(Name().Contains("Bone Crusher")){
            returnDesc += "\n\"Fee fi fo fum...\"";
        }else if(Name().Contains("Staff of Divinity")){
            returnDesc += "\n\"When the angel descended, she carried a shining staff...\"";
        }else if(Name().Contains("Shaman's Conduit")){
            returnDesc += "\n\"Let us borrow from Gaia, for she reclaims all that she lends.\"";
        }else if(Name().Contains("Halberd of the Mountain")){
            returnDesc += "\n\"They say the gods cleaved the mountains not with their fists, but with their weapons.\"";
        }else if(Name().Contains("The Spark")){
            returnDesc += "\n\"In darkness, it guides me.  In battle, it becomes me.\"";
        }else if(Name().Contains("The Pendulum")){
            returnDesc += "\n\"Momentum and steel - these are our tools.\"";
        }else if(Name().Contains("Blood Blade")){
            returnDesc += "\n\"The seas ran red, until a blade with infinite thirst surfaced...\"";
        }else if(Name().Contains("Excalibur")){
            returnDesc += "\n\"Of all of the knights' blades, there was one of extraordinary powers...\"";
        }else if(Name().Contains("Vivirax's Cloak")){
            returnDesc += "\n\"Stripped from the Necromancer was his cloak, and thus began his downfall.\"";
        }else if(Name().Contains("Knight's Wall")){
            returnDesc += "\n\"Legends tell that the men of the Round faired well not due to skill, alone...\"";
        }else if(Name().Contains("King's Mantle")){
            returnDesc += "\n\"Many say his cloak's jewels were not meant for mere luster...\"";
        }else if(Name().Contains("Ghostly Curtain")){
            returnDesc += "\nReduces damage from <NORMAL> and <TECH> by 50%.\n\"The garb of the dead brings an eerie sense of calm to its wearer.\"";
        }else if(Name().Contains("Charon's Coin")){
            returnDesc += "\nThe wearer escapes death once per run.";
            // The green variant keeps the shared line above and adds one more line.
            if(_name.Contains("Charon's Green Coin")){
                returnDesc += "\n???";
            }
        }else if(Name().Contains("Ring of Moments")){
            returnDesc += "\n\"Time conquers all.\"";
        }else if(Name().Contains("Ring of the Sloth King")){
            returnDesc += "\n\"The king made his lethargy his weapon.\"";
        }else if(Name().Contains("Mana Master's Ring")){
            returnDesc += "\n\"It is said the essence of time, itself, flows through its band.\"";
        }else if(Name().Contains("Cerberus' Collar")){
            returnDesc += "\nNormal attacks strike 3 times.\n\"The hound of Hades was feared by man, worshipped by beast.\"";
        }
		// Potion names are matched exactly and only one line is added here. The tonic chain below
		// is separate, but its names differ, so an item matches at most one of the two chains.
		if(_name == "Small Mana Potion"){
			returnDesc += "\nReduces the cooldown for one hero's skills by 1.";
		}else if(_name == "Small Health Potion"){
			returnDesc += "\nRestores 20 HP for one hero.";
		}else if(_name == "Health Potion"){
			returnDesc += "\nRestores 60 HP for one hero.";
		}else if(_name == "Mana Potion"){
			returnDesc += "\nReduces the cooldown for one hero's skills by 2.";
		}else if(_name == "Large Health Potion"){
			returnDesc += "\nRestores 150 HP for one hero.";
		}else if(_name == "Large Mana Potion"){
			returnDesc += "\nReduces the cooldown for one hero's skills by 3.";
		}else if(_name == "Greater Health Potion"){
			returnDesc += "\nRestores 500 HP for one hero.";
		}else if(_name == "Greater Mana Potion"){
			returnDesc += "\nReduces the cooldown for one hero's skills by 4.";
		}else if(_name == "Turkey Leg"){
			returnDesc += "\nGrants one Hero +50% to all stats for the duration of one run.";
		}
		if(_name == "Small Mana Tonic"){
			returnDesc += "\n25% chance to ready one hero's skill, regardless of cooldown.";
		}else if(_name == "Small Health Tonic"){
			returnDesc += "\nRestores 20% HP for one hero.";
		}else if(_name == "Health Tonic"){
			returnDesc += "\nRestores 30% HP for one hero.";
		}else if(_name == "Mana Tonic"){
			returnDesc += "\n50% chance to ready one hero's skill, regardless of cooldown.";
		}else if(_name == "Large Health Tonic"){
			returnDesc += "\nRestores 40% HP for one hero.";
		}else if(_name == "Large Mana Tonic"){
			returnDesc += "\n75% chance to ready one hero's skill, regardless of cooldown.";
		}else if(_name == "Antidotal Mushroom"){
			returnDesc += "\nCures <POISON> in one ally.";
		}else if(_name == "Numb-Away"){
			returnDesc += "\nCures <STUN> in one ally.";
		}else if(_name == "Basic Flash Bomb"){
			returnDesc += "\nDeals 20 <Tech> damage to all enemies, with a chance to inflict <Stun>.";
		}else if(_name == "Poison Vial"){
			returnDesc += "\nHas a chance to inflict <POISON> on all enemies.";
		}else if(_name == "Mana Stone"){
			returnDesc += "\nDoes not expire upon use.\nReduces the cooldown of a Hero's skill by 1 turn.";
		}else if(_name == "Experience Potion"){
			returnDesc += "\nGrants +40% to experience gained for one run.";
		}else if(_name == "Gold Potion"){
			returnDesc += "\nGrants +40% to gold gained for one run.";
		}else if(_name == "Eggnog"){
			returnDesc += "\nGrants a little bit of Holiday Cheer to one ally.";
		}else if(_name == "Ancient Tablet"){
			// The tablet bonus is the tier fraction times 100. A tier 3 tablet prints +150%.
			returnDesc += "\nWhile carried in inventory, grants +" + (tabletTierValue() * 100) + "% to all XP gained.";
		}else if(_name == "Tablet of the Magi"){
			returnDesc += "\nWhile carried in inventory, grants +" + (tabletTierValue() * 100) + "% to all heroes' Spirit.";
		}else if(_name == "Tablet of Luster"){
			returnDesc += "\nWhile carried in inventory, grants +" + (tabletTierValue() * 100) + "% to all GP gained.";
		}else if(_name == "Tablet of Brawn"){
			returnDesc += "\nWhile carried in inventory, grants +" + (tabletTierValue() * 100) + "% to all heroes' Strength.";
		}else if(_name == "Tablet of Ascension"){
			// This tablet prints a tenth as much per dimension, then multiplies that by the
			// highest dimension reached. At tier 2 with highestDimension 5 it shows 4% and then
			// 20%.
			returnDesc += "\nWhile carried in inventory, grants +" + (tabletTierValue() * 10) + "% to all heroes' stats based upon the highest Dimension reached.\n(Currently granting +" + (tabletTierValue() * 10 * PrimaryData.highestDimension) + "%.)";
		}else if(_name == "Class Tablet"){
			// bonusLevel is passed to HeroData.ClassName, which gives the class this tablet
			// applies to.
			returnDesc += "\nWhile carried in inventory, grants +" + (tabletTierValue() * 100) + "% to all " + HeroData.ClassName(bonusLevel) + "'s stats and XP gained.\n";
		}else if(_name == "Mega-Boost Jewel"){
			returnDesc += "\nGrants an additional 5x Speed Boost for 10 Minutes.\n\nCurrency for the Jewel Shop.";
		}else if(_name == "Sustained Boost Jewel"){
            returnDesc += "\nGrants an additional 5x Speed Boost for 45 Minutes.";
        }else if(_name == "Ascension Ore"){
            returnDesc += "\nAlchemy Ingredient\nSmelt at the Alchemist to form an ingot.";
        }else if(_name == "Ascension Ingot"){
            returnDesc += "\nAlchemy Ingredient\nUse at the Alchemist to enchant Legendary equipment.";
        }else if(_name == "Iron Ore"){
            returnDesc += "\nAlchemy Ingredient\nCombine with one other ore or ingot and one equipment.\nAdds +1 to equipment's bonus level.\n(Maximum Level: 100)";
        }else if(_name == "Iron Ingot"){
            returnDesc += "\nAlchemy Ingredient\nCombine with one other ore or ingot and one equipment.\nAdds +4 to equipment's bonus level.\n(Maximum Level: 200)";
		}else if(_name == "Steel Ingot"){
			returnDesc += "\nAlchemy Ingredient\nCombine with one other ore or ingot and one equipment.\nAdds +10 to equipment's bonus level.\n(Maximum Level: 350)";
		}else if(_name == "Orichalcum Ingot"){
			returnDesc += "\nAlchemy Ingredient\nCombine with one other ore or ingot and one equipment.\nAdds +30 to equipment's bonus level.\n(Maximum Level: 1k)";
		}else if(_name == "Mithril Ingot"){
			returnDesc += "\nAlchemy Ingredient\nCombine with one other ore or ingot and one equipment.\nAdds +90 to equipment's bonus level.\n(Maximum Level: 10k)";
		}else if(_name == "Whetstone"){
			returnDesc += "\nAlchemy Ingredient\nCombine 2 with an item to improve its quality by 10, to a maximum of 100.";
		}else if(_name == "Omnistone Alpha"){
			returnDesc += "\nAlchemy Ingredient\nCombine with its counterpart, and sufficiently powerful equipment, to upgrade an item to its maximum potential.";
		}else if(_name == "Omnistone Omega"){
			returnDesc += "\nAlchemy Ingredient\nCombine with its counterpart, and sufficiently powerful equipment, to upgrade an item to its maximum potential.";
		}else if(_name == "Jeweler's Orb"){
			returnDesc += "\nAlchemy Ingredient\nCombine with its counterpart and an unsocketed piece of equipment.";
		}else if(_name == "Jeweler's Dust"){
			returnDesc += "\nAlchemy Ingredient\nCombine with its counterpart and an unsocketed piece of equipment.";
        }
        // A socket is empty only when it has neither a skill gem nor a gemstone. A skill gem is
        // checked before a gemstone, so the last two branches run only when gemstone is set.
        if(IsSocketed()){
			if(AttachedSkillGem == string.Empty && gemstone == null){
                returnDesc += "\nContains a gem socket.";
            }else if(AttachedSkillGem != string.Empty){
                if(SkillScript.isActiveSkill(AttachedSkillGem)){
                    // Active skills show their proc chance as a percentage. Passive skills show no
                    // chance.
                    returnDesc += "\n~ Socketed: " + AttachedSkillGem + ", Proc. Chance: " + (SkillGemProcChance() * 100) + "%";
                }else{
                    returnDesc += "\n~ Socketed: " + AttachedSkillGem + ", Passive Skill";
                }
            }else if(IsGemEquipment()){
                // The second argument is true for type 1 items. The third, true here, matches the
                // doubled gemstone power of gem equipment.
                returnDesc += "\n~ Socketed: " + Gemstone.Name(gemstone.Family, gemstone.Quality) + "\n" + gemstone.Description(false, type == 1, true);
            }else{
                returnDesc += "\n~ Socketed: " + Gemstone.Name(gemstone.Family, gemstone.Quality) + "\n" + gemstone.Description(false, type == 1, false);
            }
        }
        // The gemstone footer is appended last, after any socket text.
        if(type == GEMSTONE){
            returnDesc += "\n\n(Bonus damage applied when socketed into weapons, only.)";
        }
        return returnDesc;
	}

	/// <summary>
	/// Maps tier to the bonus fraction that the tablet lines use. The values grow steeply, so tier
	/// 4 prints +500% in the 100-scaled lines. Tier 1 and any unlisted tier both give 0.1.
	/// </summary>
	public double tabletTierValue(){
		switch(tier){
		case 1:
			return 0.1;
		case 2:
			return 0.40;
		case 3:
			return 1.50;
		case 4:
			return 5;
		case 5:
			return 20;
			case 6:
				return 75;
		default:
			return 0.1;
		}
	}
}
