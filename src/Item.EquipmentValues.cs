/*
 * Looks up an item's base stats and classification by its display name, then scales those stats in
 * fixed stages. The one method matches _name against a table of weapons, helmets, body armour,
 * shields, boots and accessories. For the matched entry it writes the level, stat values, family,
 * rarity and display fields. After the lookup it forces rarity to EPIC for imbued items and
 * multiplies the nine stats by a tier curve. It then passes each stat by reference to the
 * bonus-level, quality and Adaptable-prefix helpers, in that order. Each stage reads what the
 * stage before it left, so _name, tier, bonusLevel, quality and _prefix must be set before the
 * call.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Json;
using UnityEngine.Purchasing;

public partial class Item {
    /// <summary>
    /// Rebuilds this item's stats from _name and its tier, bonus, quality and prefix fields. A case
    /// writes only the fields it names. Anything it leaves out keeps the value it held before the
    /// call: itemLevel for Shortbow, animationType for every armour piece, or any stat a case does
    /// not mention. Those leftovers are then scaled along with everything else, so an unmentioned
    /// stat is scaled from its current value, not from a fresh base. A name with no matching case
    /// skips the lookup but still runs every scaling stage on the existing stats.
    /// </summary>
    public void SetEquipmentValues ()
    {
        // A C# switch on a string compares ordinally, so _name must match a label character for
        // character, including capitals and apostrophes. There is no default branch, so an unknown
        // name changes nothing here.
        switch (_name) {
            // Family 7 holds the three claw entries, Beast's Claw, Wyrmling Paw and Dragon Claw.
            // All three use animationType 0, and only Dragon Claw sets a rarity.
            case "Beast's Claw":
                this.itemLevel = 5;
                this._Offense = new IdleNumber (5);
                this._Agility = new IdleNumber (2);
                this.equipmentFamily = 7;
                animationType = 0; 
                break;
            case "Wyrmling Paw":
                this.itemLevel = 30;
                this._Offense = new IdleNumber (14);
                this._Strength = new IdleNumber (7);
                this.equipmentFamily = 7;
                animationType = 0; 
                break;
            // Worked example at tier 2, where the factor is 2^3.7 ≈ 12.996. Offense 40 becomes
            // about 519.8, Strength 25 about 324.9 and Vitality 15 about 194.9, before the bonus,
            // quality and prefix stages.
            case "Dragon Claw":
                this.itemLevel = 50;
                this._Offense = new IdleNumber (40);
                this._Strength = new IdleNumber (25);
                this._Vitality = new IdleNumber (15);
                this.equipmentFamily = 7;
                animationType = 0; 
                rarity = EPIC;
                break;
            // Family 1 is the sword group, Broadsword through Gem Blade. Iron Sword has a lower
            // itemLevel than Broadsword even though it comes after it; only the label text decides
            // which case runs, never the order of the cases.
            case "Broadsword":
                this.itemLevel = 3;
                this._Offense = new IdleNumber (6);
                this.equipmentFamily = 1;
                animationType = 0; 
                break;
            case "Iron Sword":
                this.itemLevel = 1;
                this._Offense = new IdleNumber (5);
                this.equipmentFamily = 1;
                animationType = 0; 
                break;
            case "Scimitar":
                this.itemLevel = 7;
                this._Offense = new IdleNumber (7);
                this._Agility = new IdleNumber (3);
                this._Luck = new IdleNumber (2);
                this.equipmentFamily = 1;
                animationType = 0; 
                break;
            // Katana needs itemLevel 21 yet has less Offense than Soul Slicer at level 10. The
            // table does not rise with level, and each entry's numbers stand alone.
            case "Katana":
                this.itemLevel = 21;
                this._Offense = new IdleNumber (15);
                this._Agility = new IdleNumber (8);
                this.equipmentFamily = 1;
                animationType = 0; 
                break;
            // Soul Slicer and the other LEGENDARY swords set rarity directly. Rarity comes from
            // the entry and is not derived from level or stats.
            case "Soul Slicer":
                this.itemLevel = 10;
                this._Offense = new IdleNumber (16);
                this._Spirit = new IdleNumber (8);
                rarity = LEGENDARY;
                this.equipmentFamily = 1;
                animationType = 0; 
                break;
            // The Spark is the only case that writes type with the plain number 1. The accessory
            // cases further down write type = ACCESSORY instead.
            case "The Spark":
                this.itemLevel = 25;
                this._Offense = new IdleNumber (28);
                this._Agility = new IdleNumber (14);
                rarity = LEGENDARY;
                this.equipmentFamily = 1;
                this.type = 1;
                animationType = 0; 
                break;
            // Blood Blade sets only Offense among the stats. Its other eight stats keep their
            // prior values and still go through the tier and later stages.
            case "Blood Blade":
                this.itemLevel = 36;
                this._Offense = new IdleNumber (39);
                rarity = LEGENDARY;
                this.equipmentFamily = 1;
                animationType = 0; 
                break;
            case "Excalibur":
                this.itemLevel = 40;
                this._Offense = new IdleNumber (44);
                this._Agility = new IdleNumber (22);
                this._Vitality = new IdleNumber (23);
                this._Defense = new IdleNumber (25);
                rarity = LEGENDARY;
                this.equipmentFamily = 1;
                animationType = 0; 
                break;
            // Excalibur II is EPIC while Excalibur is LEGENDARY. Its stats roughly scale up the
            // same four-stat spread: Offense 44 becomes 64, and Defense 25 becomes 40.
            case "Excalibur II":
                this.itemLevel = 50;
                this._Offense = new IdleNumber (64);
                this._Agility = new IdleNumber (35);
                this._Vitality = new IdleNumber (35);
                this._Defense = new IdleNumber (40);
                rarity = EPIC;
                this.equipmentFamily = 1;
                animationType = 0; 
                break;
            case "Zoltan's Vengeance":
                this.itemLevel = 60;
                this._Offense = new IdleNumber (79);
                this._Strength = new IdleNumber (28);
                this._Spirit = new IdleNumber (27);
                rarity = LEGENDARY;
                this.equipmentFamily = 1;
                animationType = 0; 
                break;
            // Gem Blade writes Offense and all seven secondary stats, leaving only Defense alone.
            // At tier 2 each 50 becomes about 50 × 12.996 ≈ 649.8.
            case "Gem Blade":
                this.itemLevel = 70;
                this._Offense = new IdleNumber (100);
                this._Agility = new IdleNumber (50);
                this._Vitality = new IdleNumber (50);
                this._Intelligence = new IdleNumber (50);
                this._Spirit = new IdleNumber (50);
                this._Charm = new IdleNumber (50);
                this._Strength = new IdleNumber (50);
                this._Luck = new IdleNumber (50);
                rarity = EPIC;
                this.equipmentFamily = 1;
                animationType = 0; 
                break;
            // Family 8 is the bow group. These four bow cases are the only places in the method
            // that set isRanged, and nothing here sets it back to false. Shortbow sets no
            // itemLevel, so it keeps its prior level.
            case "Shortbow":
                this._Offense = new IdleNumber (2);
                this._Agility = new IdleNumber (2);
                this.equipmentFamily = 8;
                isRanged = true;
                animationType = 1; 
                break;
            case "Yew Bow":
                this.itemLevel = 5;
                this._Offense = new IdleNumber (4);
                this._Agility = new IdleNumber (4);
                this.equipmentFamily = 8;
                isRanged = true;
                animationType = 1; 
                break;
            // Elven Bow is the only bow with an Intelligence value. Yew Bow and Shortbow split
            // their points evenly between Offense and Agility.
            case "Elven Bow":
                this.itemLevel = 10;
                this._Offense = new IdleNumber (11);
                this._Agility = new IdleNumber (7);
                this._Intelligence = new IdleNumber (5);
                this.equipmentFamily = 8;
                isRanged = true;
                animationType = 1; 
                break;
            // Titan Bow is the only bow given a rarity. At tier 3, where the factor is 3^3.7 ≈
            // 58.26, its Offense 34 becomes about 1981.
            case "Titan Bow":
                this.itemLevel = 40;
                this._Offense = new IdleNumber (34);
                this._Strength = new IdleNumber (14);
                this._Agility = new IdleNumber (20);
                this._Vitality = new IdleNumber (23);
                rarity = LEGENDARY;
                this.equipmentFamily = 8;
                isRanged = true;
                animationType = 1; 
                break;
            // Family 0 covers Shortsword through Twin Fang. Shortsword sets no itemLevel, like
            // Shortbow and Handaxe.
            case "Shortsword":
                this._Offense = new IdleNumber (4);
                this.equipmentFamily = 0;
                animationType = 0; 
                break;
            case "Broad Dagger":
                this.itemLevel = 3;
                this._Offense = new IdleNumber (3);
                this._Agility = new IdleNumber (3);
                this.equipmentFamily = 0;
                animationType = 0; 
                break;
            case "Dirk":
                this.itemLevel = 5;
                this._Offense = new IdleNumber (6);
                this._Agility = new IdleNumber (5);
                this.equipmentFamily = 0;
                animationType = 0; 
                break;
            case "Poignard":
                this.itemLevel = 21;
                this._Offense = new IdleNumber (12);
                this._Agility = new IdleNumber (9);
                this.equipmentFamily = 0;
                animationType = 0; 
                break;
            // Dragon Tooth is the only family 0 entry with a rarity. Twin Fang has a higher level
            // and higher stats but is left at its prior rarity.
            case "Dragon Tooth":
                this.itemLevel = 10;
                this._Offense = new IdleNumber (13);
                this._Agility = new IdleNumber (10);
                rarity = LEGENDARY;
                this.equipmentFamily = 0;
                animationType = 0; 
                break;
            case "Twin Fang":
                this.itemLevel = 40;
                this._Offense = new IdleNumber (45);
                this._Agility = new IdleNumber (25);
                this.equipmentFamily = 0;
                animationType = 0; 
                break;
            // Family 2 covers War Axe through Guard's Axe. Handaxe sets no itemLevel, so its level
            // is whatever the item already held.
            case "War Axe":
                this.itemLevel = 3;
                this._Offense = new IdleNumber (6);
                this.equipmentFamily = 2;
                animationType = 0; 
                break;
            case "Double Axe":
                this.itemLevel = 7;
                this._Offense = new IdleNumber (8);
                this._Strength = new IdleNumber (4);
                this.equipmentFamily = 2;
                animationType = 0; 
                break;
            case "Handaxe":
                this._Offense = new IdleNumber (4);
                this.equipmentFamily = 2;
                animationType = 0; 
                break;
            case "Dwarven Axe":
                this.itemLevel = 21;
                this._Offense = new IdleNumber (17);
                this._Strength = new IdleNumber (7);
                this.equipmentFamily = 2;
                animationType = 0; 
                break;
            // The Pendulum and Guard's Axe are the LEGENDARY axes. Dwarven Axe, at level 21,
            // carries no rarity.
            case "The Pendulum":
                this.itemLevel = 30;
                this._Offense = new IdleNumber (32);
                this._Vitality = new IdleNumber (13);
                rarity = LEGENDARY;
                this.equipmentFamily = 2;
                animationType = 0; 
                break;
            case "Guard's Axe":
                this.itemLevel = 60;
                this._Offense = new IdleNumber (70);
                this._Strength = new IdleNumber (32);
                rarity = LEGENDARY;
                this.equipmentFamily = 2;
                animationType = 0; 
                break;
            // Family 4 is the staff group. Here animationType is written before equipmentFamily;
            // the order of assignments inside a case does not change the result. The staffs use
            // animationType 1.
            case "Oak Staff":
                this._Offense = new IdleNumber (2);
                this._Spirit = new IdleNumber (3);
                animationType = 1;
                this.equipmentFamily = 4;
                break;
            case "Minor Mage Staff":
                this.itemLevel = 7;
                this._Offense = new IdleNumber (4);
                this._Spirit = new IdleNumber (5);
                this._Intelligence = new IdleNumber (5);
                animationType = 1;
                this.equipmentFamily = 4;
                break;
            // Greater Mage Staff needs level 35, but Lava Staff at level 30 has far more Offense
            // (25 against 9). Level and stats are set independently for each entry.
            case "Greater Mage Staff":
                this.itemLevel = 35;
                this._Offense = new IdleNumber (9);
                this._Spirit = new IdleNumber (18);
                this._Intelligence = new IdleNumber (15);
                animationType = 1;
                this.equipmentFamily = 4;
                break;
            case "Lava Staff":
                this.itemLevel = 30;
                this._Offense = new IdleNumber (25);
                this._Spirit = new IdleNumber (25);
                this._Agility = new IdleNumber (20);
                animationType = 1;
                this.equipmentFamily = 4;
                break;
            // Staff of Growth writes itemLevel last in its case. Since nothing in the case reads
            // it, the position makes no difference.
            case "Staff of Growth":
                this._Offense = new IdleNumber (6);
                this._Spirit = new IdleNumber (8);
                this._Vitality = new IdleNumber (5);
                animationType = 1;
                this.equipmentFamily = 4;
                rarity = LEGENDARY;
                this.itemLevel = 10;
                break;
            case "Staff of Divinity":
                this._Offense = new IdleNumber (9);
                this._Spirit = new IdleNumber (14);
                animationType = 1;
                this.equipmentFamily = 4;
                rarity = LEGENDARY;
                this.itemLevel = 12;
                break;
            case "Shaman's Conduit":
                this._Offense = new IdleNumber (8);
                this._Spirit = new IdleNumber (9);
                this._Vitality = new IdleNumber (6);
                animationType = 1;
                this.equipmentFamily = 4;
                rarity = LEGENDARY;
                this.itemLevel = 16;
                break;
            // Candy Cane sits in family 4 with the staffs but uses animationType 0, the value used
            // by most of the other weapon families. Animation and family are chosen separately for
            // each entry.
            case "Candy Cane":
                this.itemLevel = 50;
                this._Offense = new IdleNumber (22);
                this._Strength = new IdleNumber (13);
                this._Vitality = new IdleNumber (17);
                this._Spirit = new IdleNumber (29);
                this.equipmentFamily = 4;
                animationType = 0; 
                rarity = LEGENDARY;
                break;
            // Family 5 is the wand group. The wands are the only entries in the method that use
            // animationType 3.
            case "Wooden Wand":
                this._Offense = new IdleNumber (1);
                this._Spirit = new IdleNumber (4);
                animationType = 3;
                this.equipmentFamily = 5;
                break;
            case "Necromancer's Rod":
                this.itemLevel = 5;
                this._Offense = new IdleNumber (2);
                this._Spirit = new IdleNumber (7);
                this._Intelligence = new IdleNumber (5);
                animationType = 3;
                this.equipmentFamily = 5;
                break;
            case "Acolyte's Wand":
                this.itemLevel = 24;
                this._Offense = new IdleNumber (7);
                this._Spirit = new IdleNumber (10);
                this._Intelligence = new IdleNumber (13);
                animationType = 3;
                this.equipmentFamily = 5;
                break;
            // Merlin's Wand is the only EPIC wand. At tier 3 its Spirit 50 becomes about 50 ×
            // 58.26 ≈ 2913 before the later stages.
            case "Merlin's Wand":
                this.itemLevel = 30;
                this._Offense = new IdleNumber (35);
                this._Spirit = new IdleNumber (50);
                this._Intelligence = new IdleNumber (40);
                animationType = 3;
                this.equipmentFamily = 5;
                rarity = EPIC;
                break;
            // Family 3 covers Spear through Bardiche. Spear sets no itemLevel.
            case "Spear":
                this._Offense = new IdleNumber (4);
                this._Agility = new IdleNumber (1);
                this.equipmentFamily = 3;
                animationType = 0; 
                break;
            case "Javelin":
                this.itemLevel = 7;
                this._Offense = new IdleNumber (7);
                this._Agility = new IdleNumber (3);
                this.equipmentFamily = 3;
                animationType = 0; 
                break;
            case "Trident":
                this.itemLevel = 13;
                this._Offense = new IdleNumber (13);
                this._Agility = new IdleNumber (4);
                this._Defense = new IdleNumber (4);
                this.equipmentFamily = 3;
                animationType = 0; 
                break;
            // Midas' Spear is LEGENDARY at level 7, the same level as the plain Javelin. Rarity
            // does not follow level in this table.
            case "Midas' Spear":
                this.itemLevel = 7;
                this._Offense = new IdleNumber (9);
                this._Intelligence = new IdleNumber (7);
                this.equipmentFamily = 3;
                animationType = 0; 
                rarity = LEGENDARY;
                break;
            case "Halberd of the Mountain":
                this.itemLevel = 18;
                this._Offense = new IdleNumber (24);
                this._Strength = new IdleNumber (9);
                this._Vitality = new IdleNumber (9);
                this._Agility = new IdleNumber (8);
                this.equipmentFamily = 3;
                animationType = 0; 
                rarity = LEGENDARY;
                break;
            case "Bardiche":
                this.itemLevel = 40;
                this._Offense = new IdleNumber (60);
                this._Strength = new IdleNumber (20);
                this.equipmentFamily = 3;
                animationType = 0; 
                break;
            // Family 6 entries use animationType 1, the same value as the bows and staffs, while
            // the other non-wand weapon families mostly use 0.
            case "Mace":
                this._Offense = new IdleNumber (4);
                this.equipmentFamily = 6;
                animationType = 1;
                break;
            case "Morning Star":
                this.itemLevel = 7;
                this._Offense = new IdleNumber (8);
                this.equipmentFamily = 6;
                animationType = 1;
                break;
            case "Hammer":
                this.itemLevel = 7;
                this._Offense = new IdleNumber (7);
                this._Strength = new IdleNumber (3);
                this.equipmentFamily = 6;
                animationType = 1;
                break;
            case "Bone Crusher":
                this.itemLevel = 12;
                this._Offense = new IdleNumber (20);
                this._Strength = new IdleNumber (12);
                this._Vitality = new IdleNumber (8);
                this.equipmentFamily = 6;
                rarity = LEGENDARY;
                animationType = 1;
                break;
            // None of the cases from here to the end of the switch sets animationType or isRanged.
            // Armour and accessories keep whatever values those fields already hold.
            case "Horned Helm":
                this.itemLevel = 4;
                this._Defense = new IdleNumber (3);
                this._Strength = new IdleNumber (2);
                // Armour pieces take their family from named constants, while weapons use plain
                // numbers.
                this.equipmentFamily = HEAVY_HELMET;
                break;
            // Chain Coif, like many armour entries below, sets no itemLevel, so the item keeps its
            // prior level.
            case "Chain Coif":
                this._Defense = new IdleNumber (2);
                this.equipmentFamily = HEAVY_HELMET;
                break;
            case "Leather Hood":
                this._Defense = new IdleNumber (1);
                this.equipmentFamily = LIGHT_HELMET;
                break;
            // The collars are filed under LIGHT_HELMET. None of the four collars sets an
            // itemLevel, so their Defense steps of 3, 5, 9 and 19 show up only in the stats.
            case "Leather Collar":
                this._Defense = new IdleNumber (3);
                this.equipmentFamily = LIGHT_HELMET;
                break;
            case "Wyrmhide Collar":
                this._Defense = new IdleNumber (5);
                this.equipmentFamily = LIGHT_HELMET;
                break;
            case "Gold Plated Collar":
                this._Defense = new IdleNumber (9);
                this.equipmentFamily = LIGHT_HELMET;
                break;
            // this.rarity and the bare rarity used elsewhere are the same field. Both spellings,
            // and the two spellings of itemLevel, appear throughout the table.
            case "Cerberus' Collar":
                this._Defense = new IdleNumber (19);
                this._Vitality = new IdleNumber (12);
                this.equipmentFamily = LIGHT_HELMET;
                this.rarity = EPIC;
                break;
            case "Pumpkin Helm":
                this._Defense = new IdleNumber (24);
                this._Charm = new IdleNumber (17);
                itemLevel = 50;
                this.equipmentFamily = HEAVY_HELMET;
                rarity = LEGENDARY;
                break;
            // Elven Helm, Elven Chestplate and Elven Greaves are all level 50 LEGENDARY entries.
            // Elven Bow, at level 10, has no rarity.
            case "Elven Helm":
                this._Defense = new IdleNumber (23);
                this._Agility = new IdleNumber (15);
                this._Spirit = new IdleNumber (15);
                this._Intelligence = new IdleNumber (13);
                itemLevel = 50;
                this.equipmentFamily = LIGHT_HELMET;
                rarity = LEGENDARY;
                break;
            case "Egg Head":
                this._Defense = new IdleNumber (30);
                this._Vitality = new IdleNumber (15);
                itemLevel = 50;
                this.equipmentFamily = HEAVY_HELMET;
                rarity = LEGENDARY;
                break;
            case "Knight's Helm":
                itemLevel = 5;
                this._Defense = new IdleNumber (4);
                this.equipmentFamily = HEAVY_HELMET;
                break;
            case "Rogue's Hood":
                this._Defense = new IdleNumber (1);
                this._Agility = new IdleNumber (2);
                this._Luck = new IdleNumber (1);
                this.equipmentFamily = LIGHT_HELMET;
                break;
            // Lancelot's Visage is LEGENDARY at level 6. At tier 2 its Defense 7 becomes about 91.
            case "Lancelot's Visage":
                itemLevel = 6;
                this._Defense = new IdleNumber (7);
                this._Vitality = new IdleNumber (4);
                this._Charm = new IdleNumber (5);
                this.equipmentFamily = HEAVY_HELMET;
                rarity = LEGENDARY;
                break;
            case "Helm of the Gladiator":
                itemLevel = 15;
                this._Defense = new IdleNumber (9);
                this._Strength = new IdleNumber (6);
                this._Agility = new IdleNumber (6);
                this.equipmentFamily = HEAVY_HELMET;
                rarity = LEGENDARY;
                break;
            // Body armour is split across LIGHT_ARMOUR, MEDIUM_ARMOUR and HEAVY_ARMOUR. Only the
            // constant chosen here tells the three weights apart; the stat sizes overlap between
            // them.
            case "Fur Coat":
                this._Defense = new IdleNumber (2);
                this.equipmentFamily = LIGHT_ARMOUR;
                break;
            case "Apprentice's Robe":
                this._Defense = new IdleNumber (1);
                this._Intelligence = new IdleNumber (2);
                this.equipmentFamily = LIGHT_ARMOUR;
                break;
            case "Enchanted Tunic":
                this.itemLevel = 7;
                this._Defense = new IdleNumber (2);
                this._Spirit = new IdleNumber (4);
                this._Intelligence = new IdleNumber (4);
                this.equipmentFamily = LIGHT_ARMOUR;
                break;
            case "Leather Pauldrons":
                this.itemLevel = 2;
                this._Defense = new IdleNumber (3);
                this.equipmentFamily = MEDIUM_ARMOUR;
                break;
            case "Chainmail Tunic":
                this.itemLevel = 5;
                this._Defense = new IdleNumber (5);
                this.equipmentFamily = MEDIUM_ARMOUR;
                break;
            // Half Platemail needs level 3 but gives the same Defense 5 as Chainmail Tunic at
            // level 5. Each entry is set by hand.
            case "Half Platemail":
                this.itemLevel = 3;
                this._Defense = new IdleNumber (5);
                this.equipmentFamily = HEAVY_ARMOUR;
                break;
            case "Full Platemail":
                this.itemLevel = 10;
                this._Defense = new IdleNumber (8);
                this.equipmentFamily = HEAVY_ARMOUR;
                break;
            case "Dwarven Cuirass":
                this.itemLevel = 50;
                this._Defense = new IdleNumber (36);
                this.equipmentFamily = HEAVY_ARMOUR;
                break;
            // Thor's Breastplate is EPIC at level 60. At tier 2 its Defense 45 becomes about
            // 584.8, and Strength 25 about 324.9.
            case "Thor's Breastplate":
                this.itemLevel = 60;
                this._Defense = new IdleNumber (45);
                this._Vitality = new IdleNumber (23);
                this._Strength = new IdleNumber (25);
                this.equipmentFamily = HEAVY_ARMOUR;
                rarity = EPIC;
                break;
            case "Golden Breastplate":
                this.itemLevel = 25;
                this._Defense = new IdleNumber (10);
                this.equipmentFamily = MEDIUM_ARMOUR;
                break;
            // In King's Mantle and the entries after it, the secondary stats come after rarity.
            // Order within a case does not matter, because nothing in the switch reads these
            // fields.
            case "King's Mantle":
                this.itemLevel = 20;
                this._Defense = new IdleNumber (11);
                this.equipmentFamily = LIGHT_ARMOUR;
                rarity = LEGENDARY;
                this._Charm = new IdleNumber (12);
                this._Intelligence = new IdleNumber (9);
                this._Luck = new IdleNumber (7);
                break;
            case "Knight's Wall":
                this.itemLevel = 21;
                this._Defense = new IdleNumber (20);
                this.equipmentFamily = HEAVY_ARMOUR;
                rarity = LEGENDARY;
                this._Vitality = new IdleNumber (12);
                this._Spirit = new IdleNumber (6);
                break;
            case "Vivirax's Cloak":
                this.itemLevel = 26;
                this._Defense = new IdleNumber (17);
                this.equipmentFamily = LIGHT_ARMOUR;
                rarity = LEGENDARY;
                this._Spirit = new IdleNumber (16);
                this._Intelligence = new IdleNumber (10);
                break;
            case "Ghostly Curtain":
                this.itemLevel = 35;
                this._Defense = new IdleNumber (27);
                this.equipmentFamily = HEAVY_ARMOUR;
                rarity = LEGENDARY;
                this._Spirit = new IdleNumber (15);
                break;
            case "Komi's Armor":
                this.itemLevel = 50;
                this._Defense = new IdleNumber (34);
                this.equipmentFamily = LIGHT_ARMOUR;
                rarity = LEGENDARY;
                this._Strength = new IdleNumber (27);
                this._Agility = new IdleNumber (25);
                break;
            case "Mephisto's Shroud":
                this.itemLevel = 50;
                this._Defense = new IdleNumber (34);
                this.equipmentFamily = LIGHT_ARMOUR;
                rarity = EPIC;
                this._Vitality = new IdleNumber (20);
                this._Spirit = new IdleNumber (25);
                break;
            case "Bee Jacket":
                this.itemLevel = 50;
                this._Defense = new IdleNumber (33);
                this.equipmentFamily = LIGHT_ARMOUR;
                rarity = EPIC;
                this._Agility = new IdleNumber (33);
                break;
            // Pumpkin Armor and Pumpkin Helm are level 50, while Pumpkin Shield and Pumpkin Boots
            // are level 35. All four are LEGENDARY.
            case "Pumpkin Armor":
                this.itemLevel = 50;
                this._Defense = new IdleNumber (35);
                this.equipmentFamily = HEAVY_ARMOUR;
                rarity = LEGENDARY;
                this._Strength = new IdleNumber (25);
                this._Vitality = new IdleNumber (25);
                break;
            case "Egg Armor":
                this.itemLevel = 50;
                this._Defense = new IdleNumber (40);
                this.equipmentFamily = HEAVY_ARMOUR;
                rarity = LEGENDARY;
                this._Vitality = new IdleNumber (35);
                break;
            case "Sentinel's Suit":
                this.itemLevel = 60;
                this._Defense = new IdleNumber (50);
                this.equipmentFamily = HEAVY_ARMOUR;
                rarity = EPIC;
                this._Strength = new IdleNumber (35);
                this._Spirit = new IdleNumber (30);
                break;
            case "Elven Chestplate":
                this._Defense = new IdleNumber (32);
                this._Agility = new IdleNumber (18);
                this._Spirit = new IdleNumber (18);
                this._Vitality = new IdleNumber (18);
                itemLevel = 50;
                this.equipmentFamily = LIGHT_ARMOUR;
                rarity = LEGENDARY;
                break;
            // Shields use LIGHT_SHIELD or HEAVY_SHIELD. Round Shield, Buckler and Iron Shield set
            // no itemLevel.
            case "Round Shield":
                this._Defense = new IdleNumber (2);
                this.equipmentFamily = LIGHT_SHIELD;
                break;
            case "Targe":
                this.itemLevel = 30;
                this._Defense = new IdleNumber (15);
                this._Agility = new IdleNumber (10);
                this.equipmentFamily = LIGHT_SHIELD;
                break;
            case "Pumpkin Shield":
                this.itemLevel = 35;
                this._Defense = new IdleNumber (20);
                this._Charm = new IdleNumber (15);
                rarity = LEGENDARY;
                this.equipmentFamily = HEAVY_SHIELD;
                break;
            case "Sir Duck's Shield":
                this.itemLevel = 40;
                this._Defense = new IdleNumber (29);
                this._Vitality = new IdleNumber (22);
                this.equipmentFamily = HEAVY_SHIELD;
                rarity = LEGENDARY;
                break;
            case "Yolken Shield":
                this.itemLevel = 44;
                this._Defense = new IdleNumber (30);
                this._Vitality = new IdleNumber (25);
                this.equipmentFamily = HEAVY_SHIELD;
                rarity = LEGENDARY;
                break;
            case "Buckler":
                this._Defense = new IdleNumber (1);
                this._Agility = new IdleNumber (3);
                this.equipmentFamily = LIGHT_SHIELD;
                break;
            case "Kite Shield":
                this.itemLevel = 3;
                this._Defense = new IdleNumber (4);
                this.equipmentFamily = HEAVY_SHIELD;
                break;
            case "Iron Shield":
                this._Defense = new IdleNumber (3);
                this.equipmentFamily = HEAVY_SHIELD;
                break;
            case "Knight's Shield":
                this.itemLevel = 7;
                this._Defense = new IdleNumber (5);
                this.equipmentFamily = HEAVY_SHIELD;
                break;
            // Minor Aegis writes Vitality after rarity, and the result is the same as writing it
            // first. At tier 2 its Defense 15 becomes about 194.9.
            case "Minor Aegis":
                this.itemLevel = 20;
                this._Defense = new IdleNumber (15);
                this.equipmentFamily = HEAVY_SHIELD;
                rarity = LEGENDARY;
                this._Vitality = new IdleNumber (9);
                break;
            case "Victor's Target":
                this.itemLevel = 20;
                this._Defense = new IdleNumber (12);
                this.equipmentFamily = LIGHT_SHIELD;
                rarity = LEGENDARY;
                this._Agility = new IdleNumber (7);
                this._Vitality = new IdleNumber (5);
                break;
            // Boots use LIGHT_BOOTS or HEAVY_BOOTS. Leather Jackboots and Sandals set no level.
            case "Leather Jackboots":
                this._Defense = new IdleNumber (2);
                this._Vitality = new IdleNumber (1);
                this.equipmentFamily = LIGHT_BOOTS;
                break;
            case "Wyrmhide Boots":
                this.itemLevel = 7;
                this._Defense = new IdleNumber (5);
                this._Strength = new IdleNumber (3);
                this.equipmentFamily = HEAVY_BOOTS;
                break;
            case "Plated Jackboots":
                this.itemLevel = 3;
                this._Defense = new IdleNumber (3);
                this._Vitality = new IdleNumber (2);
                this.equipmentFamily = HEAVY_BOOTS;
                break;
            // Boots of Avarice is the EPIC boot built around Luck. At tier 3 its Luck 20 becomes
            // about 1165.
            case "Boots of Avarice":
                this.itemLevel = 40;
                this._Defense = new IdleNumber (15);
                this._Luck = new IdleNumber (20);
                this.equipmentFamily = HEAVY_BOOTS;
                rarity = EPIC;
                break;
            case "Pumpkin Boots":
                this.itemLevel = 35;
                this._Defense = new IdleNumber (20);
                this._Agility = new IdleNumber (20);
                this.equipmentFamily = HEAVY_BOOTS;
                rarity = LEGENDARY;
                break;
            case "Elven Greaves":
                this._Defense = new IdleNumber (15);
                this._Agility = new IdleNumber (24);
                this._Spirit = new IdleNumber (15);
                itemLevel = 50;
                this.equipmentFamily = LIGHT_BOOTS;
                rarity = LEGENDARY;
                break;
            case "Shell Sandals":
                this._Defense = new IdleNumber (22);
                this._Vitality = new IdleNumber (20);
                itemLevel = 50;
                this.equipmentFamily = HEAVY_BOOTS;
                rarity = LEGENDARY;
                break;
            case "Sandals":
                this._Defense = new IdleNumber (1);
                this._Intelligence = new IdleNumber (1);
                this.equipmentFamily = LIGHT_BOOTS;
                break;
            case "Ice Talons":
                this.itemLevel = 20;
                this._Defense = new IdleNumber (6);
                this._Agility = new IdleNumber (8);
                this.equipmentFamily = LIGHT_BOOTS;
                rarity = LEGENDARY;
                break;
            // Goblin Boots needs level 55, the highest level among the boots, and is EPIC.
            case "Goblin Boots":
                this.itemLevel = 55;
                this._Defense = new IdleNumber (27);
                this._Agility = new IdleNumber (25);
                this._Luck = new IdleNumber (25);
                this.equipmentFamily = LIGHT_BOOTS;
                rarity = EPIC;
                break;
            // Gauntlets, rings, coins and amulets all share the ACCESSORY family.
            case "Light Gauntlets":
                this._Defense = new IdleNumber (2);
                this.equipmentFamily = ACCESSORY;
                break;
            // Heavy Gauntlets is the only case that sets _AgilityPenalty. That field is not among
            // the nine stats passed through the tier, bonus, quality and Adaptable stages, so it
            // stays at 1 whatever the item's tier.
            case "Heavy Gauntlets":
                this._Defense = new IdleNumber (3);
                this.equipmentFamily = ACCESSORY;
                this._AgilityPenalty = new IdleNumber (1);
                break;
            case "Ring of Wit":
                this._Intelligence = new IdleNumber (2);
                this.equipmentFamily = ACCESSORY;
                break;
            case "Flashy Ring":
                this._Charm = new IdleNumber (2);
                this.equipmentFamily = ACCESSORY;
                break;
            // Only the seven rings from Ring of Twilight through Ring of Shielding set color.
            // Every other item keeps its existing color. Ring of Twilight sets no stat, so all
            // nine stats keep their prior values.
            case "Ring of Twilight":
                itemLevel = 5;
                this.equipmentFamily = ACCESSORY;
                this.color = UnityEngine.Color.yellow;
                break;
            case "Ring of Vigor":
                itemLevel = 4;
                this._Strength = new IdleNumber (3);
                this._Vitality = new IdleNumber (3);
                this.color = UnityEngine.Color.green;
                this.equipmentFamily = ACCESSORY;
                break;
            case "Ring of Retribution":
                itemLevel = 3;
                this.equipmentFamily = ACCESSORY;
                this.color = UnityEngine.Color.black;
                break;
            // Diamond Ring sets neither a level nor a stat. Apart from family and color,
            // everything comes from the item's prior state.
            case "Diamond Ring":
                this.equipmentFamily = ACCESSORY;
                this.color = UnityEngine.Color.cyan;
                break;
            case "Ring of Health":
                itemLevel = 3;
                this._Vitality = new IdleNumber (5);
                this.equipmentFamily = ACCESSORY;
                this.color = UnityEngine.Color.green;
                break;
            case "Ring of Faith":
                itemLevel = 3;
                this._Spirit = new IdleNumber (5);
                this.equipmentFamily = ACCESSORY;
                this.color = UnityEngine.Color.yellow;
                break;
            case "Ring of Shielding":
                itemLevel = 10;
                this._Defense = new IdleNumber (3);
                this.equipmentFamily = ACCESSORY;
                this.color = UnityEngine.Color.gray;
                break;
            case "Ring of the Green Shaman":
                this._Spirit = new IdleNumber (7);
                this._Vitality = new IdleNumber (5);
                this.equipmentFamily = ACCESSORY;
                rarity = LEGENDARY;
                this.itemLevel = 7;
                break;
            // Charon's Coin and Charon's Green Coin differ in stats and level, and only the green
            // one sets Imbued. That flag changes its final rarity.
            case "Charon's Coin":
                this._Spirit = new IdleNumber (4);
                this._Luck = new IdleNumber (10);
                this.equipmentFamily = ACCESSORY;
                rarity = LEGENDARY;
                this.itemLevel = 12;
                break;
            // Slime Coin sets no stat, only family, rarity and level.
            case "Slime Coin":
                this.equipmentFamily = ACCESSORY;
                rarity = LEGENDARY;
                this.itemLevel = 25;
                break;
            // Traced through the method: rarity is set to LEGENDARY here, Imbued becomes true, and
            // the check after the switch then changes rarity to EPIC. The LEGENDARY written here
            // never survives the method.
            case "Charon's Green Coin":
                this._Spirit = new IdleNumber (12);
                this._Luck = new IdleNumber (25);
                this.equipmentFamily = ACCESSORY;
                rarity = LEGENDARY;
                Imbued = true;
                this.itemLevel = 25;
                break;
            case "Ring of Moments":
                this._Spirit = new IdleNumber (15);
                this.equipmentFamily = ACCESSORY;
                rarity = LEGENDARY;
                this.itemLevel = 30;
                break;
            // Only four cases write type = ACCESSORY: Ring of the Sloth King, Mana Master's Ring,
            // Swordsman's Honor and Ring of Destiny. The other accessories leave type at its prior
            // value.
            case "Ring of the Sloth King":
                this._Vitality = new IdleNumber (22);
                this._Luck = new IdleNumber (26);
                this.equipmentFamily = ACCESSORY;
                rarity = EPIC;
                this.type = ACCESSORY;
                this.itemLevel = 50;
                break;
            // Mana Master's Ring has the highest level in the table, 150 (shared with Dragonlord's
            // Amulet), yet sets no stat. It is EPIC both here and through Imbued.
            case "Mana Master's Ring":
                this.equipmentFamily = ACCESSORY;
                rarity = EPIC;
                this.type = ACCESSORY;
                Imbued = true;
                this.itemLevel = 150;
                break;
            case "Swordsman's Honor":
                this._Agility = new IdleNumber (28);
                this._Charm = new IdleNumber (28);
                this.equipmentFamily = ACCESSORY;
                rarity = LEGENDARY;
                this.type = ACCESSORY;
                this.itemLevel = 100;
                break;
            // Ring of Destiny sets Imbued before the other fields. Placement does not matter,
            // because Imbued is read only after the switch ends.
            case "Ring of Destiny":
                Imbued = true;
                this._Spirit = new IdleNumber (23);
                this.equipmentFamily = ACCESSORY;
                rarity = EPIC;
                this.type = ACCESSORY;
                this.itemLevel = 50;
                break;
            case "Gizzard Girdle":
                Imbued = true;
                this._Luck = new IdleNumber (34);
                this.equipmentFamily = ACCESSORY;
                rarity = EPIC;
                this.itemLevel = 100;
                break;
            // Butterfly Wings at tier 2 gives Luck of about 1299.6 and Agility of about 779.8,
            // before the bonus and quality stages.
            case "Butterfly Wings":
                Imbued = true;
                this._Luck = new IdleNumber (100);
                this._Agility = new IdleNumber (60);
                this.equipmentFamily = ACCESSORY;
                rarity = EPIC;
                this.itemLevel = 100;
                break;
            case "Crucifix":
                Imbued = true;
                this._Spirit = new IdleNumber (110);
                this.equipmentFamily = ACCESSORY;
                rarity = EPIC;
                this.itemLevel = 100;
                break;
            // The amulets from here on are all level 100 EPIC entries, except Dragonlord's Amulet
            // at level 150. Each is defined only by which stats it raises.
            case "Hydra's Amulet":
                this._Agility = new IdleNumber (80);
                this._Strength = new IdleNumber (80);
                this.equipmentFamily = ACCESSORY;
                rarity = EPIC;
                this.itemLevel = 100;
                break;
            case "Red Dragon's Amulet":
                this._Agility = new IdleNumber (100);
                this._Strength = new IdleNumber (60);
                this.equipmentFamily = ACCESSORY;
                rarity = EPIC;
                this.itemLevel = 100;
                break;
            // Green Dragon's Amulet and Barbed Drake's Amulet write the same Strength 100 and
            // Vitality 60 pair.
            case "Green Dragon's Amulet":
                this._Strength = new IdleNumber (100);
                this._Vitality = new IdleNumber (60);
                this.equipmentFamily = ACCESSORY;
                rarity = EPIC;
                this.itemLevel = 100;
                break;
            case "Light Dragon's Amulet":
                this._Spirit = new IdleNumber (100);
                this._Strength = new IdleNumber (60);
                this.equipmentFamily = ACCESSORY;
                rarity = EPIC;
                this.itemLevel = 100;
                break;
            case "Dark Dragon's Amulet":
                this._Charm = new IdleNumber (100);
                this._Spirit = new IdleNumber (60);
                this.equipmentFamily = ACCESSORY;
                rarity = EPIC;
                this.itemLevel = 100;
                break;
            case "Metal Dragon's Amulet":
                this._Vitality = new IdleNumber (100);
                this._Strength = new IdleNumber (60);
                this.equipmentFamily = ACCESSORY;
                rarity = EPIC;
                this.itemLevel = 100;
                break;
            case "Barbed Drake's Amulet":
                this._Strength = new IdleNumber (100);
                this._Vitality = new IdleNumber (60);
                this.equipmentFamily = ACCESSORY;
                rarity = EPIC;
                this.itemLevel = 100;
                break;
            case "Ethereal Dragon's Amulet":
                this._Spirit = new IdleNumber (100);
                this._Intelligence = new IdleNumber (60);
                this.equipmentFamily = ACCESSORY;
                rarity = EPIC;
                this.itemLevel = 100;
                break;
            // Dragonlord's Amulet gives 75 to every secondary stat and leaves Offense and Defense
            // alone. At tier 2 each 75 becomes about 974.7.
            case "Dragonlord's Amulet":
                this._Strength = new IdleNumber (75);
                this._Vitality = new IdleNumber (75);
                this._Spirit = new IdleNumber (75);
                this._Intelligence = new IdleNumber (75);
                this._Luck = new IdleNumber (75);
                this._Agility = new IdleNumber (75);
                this._Strength = new IdleNumber (75);
                this._Charm = new IdleNumber (75);
                this.equipmentFamily = ACCESSORY;
                rarity = EPIC;
                this.itemLevel = 150;
                break;
        }
        // Imbued is checked after the switch, so it overrides whatever rarity a case set. Nothing
        // in this method sets Imbued to false, so a true value left from before the call also
        // forces EPIC.
        if (Imbued) {
            rarity = EPIC;
        }
        if (this.tier > 1) {
            _Offense = new IdleNumber ( _Offense.toDouble() * Math.Pow (this.tier, 3.7));
            _Defense = new IdleNumber ( _Defense.toDouble() * Math.Pow (this.tier, 3.7));
            _Strength = new IdleNumber ( _Strength.toDouble() * Math.Pow (this.tier, 3.7));
            _Vitality = new IdleNumber ( _Vitality.toDouble() * Math.Pow (this.tier, 3.7));
            _Agility = new IdleNumber ( _Agility.toDouble() * Math.Pow (this.tier, 3.7));
            _Spirit = new IdleNumber ( _Spirit.toDouble() * Math.Pow (this.tier, 3.7));
            _Intelligence = new IdleNumber ( _Intelligence.toDouble() * Math.Pow (this.tier, 3.7));
            _Charm = new IdleNumber ( _Charm.toDouble() * Math.Pow (this.tier, 3.7));
            _Luck = new IdleNumber ( _Luck.toDouble() * Math.Pow (this.tier, 3.7));
        }
        // This stage runs only when bonusLevel is positive, and it comes after tier scaling, so
        // the helper receives values that are already tier-scaled. Each stat is passed by ref so
        // applyBonusLevel can assign a new IdleNumber straight to the field.
        if (this.bonusLevel > 0) {
            applyBonusLevel (bonusLevel, ref _Offense);
            applyBonusLevel (bonusLevel, ref _Defense);
            applyBonusLevel (bonusLevel, ref _Strength);
            applyBonusLevel (bonusLevel, ref _Vitality);
            applyBonusLevel (bonusLevel, ref _Agility);
            applyBonusLevel (bonusLevel, ref _Intelligence);
            applyBonusLevel (bonusLevel, ref _Spirit);
            applyBonusLevel (bonusLevel, ref _Charm);
            applyBonusLevel (bonusLevel, ref _Luck);
        }
        // Quality has no guard, unlike the tier and bonus stages. Every item passes through
        // applyQualityLevel whatever its quality value, and the helper works on stats already
        // scaled by tier and bonus.
        applyQualityLevel (quality, ref _Offense);
        applyQualityLevel (quality, ref _Defense);
        applyQualityLevel (quality, ref _Strength);
        applyQualityLevel (quality, ref _Vitality);
        applyQualityLevel (quality, ref _Agility);
        applyQualityLevel (quality, ref _Intelligence);
        applyQualityLevel (quality, ref _Spirit);
        applyQualityLevel (quality, ref _Charm);
        applyQualityLevel (quality, ref _Luck);
        // The prefix is compared exactly with "Adaptable". A null or different _prefix compares
        // unequal and skips this stage. It runs last, so it acts on the stats after tier, bonus
        // and quality have all been applied.
        if (this._prefix == "Adaptable") {
            applyAdaptableMod (ref _Offense);
            applyAdaptableMod (ref _Defense);
            applyAdaptableMod (ref _Strength);
            applyAdaptableMod (ref _Vitality);
            applyAdaptableMod (ref _Agility);
            applyAdaptableMod (ref _Intelligence);
            applyAdaptableMod (ref _Spirit);
            applyAdaptableMod (ref _Charm);
            applyAdaptableMod (ref _Luck);
        }
    }

}
