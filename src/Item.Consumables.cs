/*
 * Applies consumable items in battle, rolls random loot, and scores items for comparison and sale.
 * Using a consumable runs an effect chosen by `_name` with no target, on a hero or on an enemy.
 * The turn then ends: either Quick Hands hands the turn back, or the battle waits for the next
 * turn. The owner's "Spell1" animation plays and the item leaves `InventoryScript.inventory`. The
 * `Random*` factories build item pools gated by `MaxLevel` and pick from them with the shared
 * `PrimaryData.Rand`. `TotalValue`, `isBetterThan`, `ModifierValueMultiplier` and `ValueAtBonus`
 * turn an item's stats and affixes into numbers.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class Item
{
	/// <summary>
	/// Target-less use. The effect runs first, then the common tail: animation, removal unless
	/// `permConsumable`, hiding the current hero's buttons, clearing `usingItem`, and choosing the
	/// next battle state. A `_name` that matches no branch still goes through the tail, so the item
	/// is spent with no effect. Only the two boost jewels return early.
	/// </summary>
	public void ProcessConsumable(){
		if (_name == "Basic Flash Bomb") {
			foreach (EnemyScript e in Battle.livingEnemies()) {
				GraphicFunctions.ShowDamageAnimation4 (e.transform, Color.yellow, new Vector2 (300, 300));
				e.DamageEnemy (new IdleNumber (20), new ElementalTrait (4), null);
				// Resist roll: the chance starts at 0.75 and is scaled down for bosses. A mini
				// boss gets 0.375, a major boss 0.075, and one flagged as both 0.0375.
				float ch = 0.75f;
				if (e.isMiniBoss)
					ch *= 0.5f;
				if (e.isMajorBoss)
					ch *= 0.1f;
				if (!e.StatusEffectResisted (1, ch))
					e.AddStatusEffect (1);
			}
		} else if (_name == "Experience Potion") {
			// This flag lives on `PrimaryData`, not on a hero. When it is already set, only the
			// label shows, but the tail below still runs and spends the item.
			if (!PrimaryData.XPPotion) {
				PrimaryData.XPPotion = true;
				TextScript.ShowTempLabel ("XP Potion activated!", 1.5f);
			} else {
				TextScript.ShowTempLabel ("XP Potion already active!", 1.5f);
			}
		} else if (_name == "Gold Potion") {
			if (!PrimaryData.GoldPotion) {
				PrimaryData.GoldPotion = true;
				TextScript.ShowTempLabel ("Gold Potion activated!", 1.5f);
			} else {
				TextScript.ShowTempLabel ("Gold Potion already active!", 1.5f);
			}
		} else if (_name == "Poison Vial") {
			// Same pattern as the flash bomb, but with no damage, a 0.9 base chance and status
			// effect 2.
			foreach (EnemyScript e in Battle.livingEnemies()) {
				GraphicFunctions.ShowDamageAnimation4 (e.transform, Color.green, new Vector2 (300, 300));
				float ch = 0.9f;
				if (e.isMiniBoss)
					ch *= 0.5f;
				if (e.isMajorBoss)
					ch *= 0.1f;
				if (!e.StatusEffectResisted (2,ch))
					e.AddStatusEffect (2);
			}
		} else if (_name == "Mana Stone") {
			// `livingHeroes()` is called again for the bound and for each index, so every hero
			// alive at that moment gets `CooldownSkills(1, 1)`.
			for (int i = 0; i < Battle.livingHeroes().Count; i++) {
				Battle.livingHeroes () [i].CooldownSkills (1, 1);
			}
		} else if (_name == "Mega-Boost Jewel") {
			// An empty success branch falls through to the tail. A refusal returns before the
			// tail, so the jewel stays in the inventory and the turn is not spent. `false` selects
			// the non-sustained boost here; the next branch passes `true`.
			if (GameObject.Find ("Canvas").transform.GetComponent<PrimaryData> ().StartMegaBoost (false)) {
			} else {
				TextScript.ShowTempLabel ("Boost is already active!", 2f);
				return;
			}
		} else if (_name == "Sustained Boost Jewel") {
			if (GameObject.Find ("Canvas").transform.GetComponent<PrimaryData> ().StartMegaBoost (true)) {
			} else {
				TextScript.ShowTempLabel ("Boost is already active!", 2f);
				return;
			}
		}
		// The tail runs after the effect, so the animation and state change happen even when the
		// effect printed an "already active" label.
		itemOwner.transform.GetComponent<Animator> ().SetTrigger ("Spell1");
		if(!permConsumable)
		InventoryScript.inventory.Remove(this);
		Battle.CurrentHero.HideButtons();
		Battle.usingItem = false;
		// `NextDouble() < 0.33` gives roughly a one-in-three chance. On success the owner acts
		// again through `StartTurn(2)` instead of the 1.66 s wait before the next action.
		if (itemOwner.heroData.HasPassive ("Quick Hands") && PrimaryData.Rand.NextDouble () < 0.33) {
			TextScript.ShowExclamText ("Quick Hands!", Color.yellow, this.itemOwner.transform.Find ("StatusImage").transform, this.itemOwner);
			Battle.CurrentState = Battle.HERO_ACTING;
			itemOwner.StartTurn (2);
		} else {
			Battle.CurrentState = Battle.WAITING_FOR_NEXT_TURN;
			Battle.delayToNextAction = 1.66f;
		}
	}
	/// <summary>
	/// Moves an attachment back into the inventory. An attached skill gem takes priority, so when
	/// both a skill gem and a gemstone are attached, one call removes only the skill gem and a
	/// second call removes the gemstone. With neither attached, nothing happens.
	/// </summary>
	public void RemoveGem(){
		if (AttachedSkillGem != string.Empty) {
			// The skill gem's name travels in the suffix slot of the new item, with quality 1.
			Item i = new Item ("Active Skill Gem", string.Empty, AttachedSkillGem, Color.white, SKILL_GEM, 0, 1);
			InventoryScript.AddItem (i,false);
			AttachedSkillGem = string.Empty;
		} else if(gemstone != null){
			// The gemstone family goes into the slot that `Copy` fills with `bonusLevel`, and its
			// quality into the quality slot, matching how `RandomGem` builds gems.
			Item i = new Item ("Gem Stone", string.Empty, string.Empty, Color.white, GEMSTONE, gemstone.Family,gemstone.Quality);
			 InventoryScript.AddItem (i, false);
			gemstone = null;
		}
	}
	/// <summary>
	/// Returns the size of a potion or tonic's effect. Potions give fixed amounts. Tonics give a
	/// fraction of the target's maximum: a Health Tonic on a hero with MaxHealth 1000 gives 1000 ×
	/// 0.3 = 300. Any other name gives 0. `target` is read only in the tonic cases.
	/// </summary>
	public IdleNumber HealAmount (HeroData target)
	{
		switch (_name) {
		case "Small Health Potion":
			return new IdleNumber (20);
		case "Health Potion":
			return new IdleNumber (60);
		case "Large Health Potion":
			return new IdleNumber (150);
		case "Greater Health Potion":
			return new IdleNumber (500);
		case "Small Mana Potion":
			return new IdleNumber (10);
		case "Mana Potion":
			return new IdleNumber (60);
		case "Large Mana Potion":
			return new IdleNumber (150);
		case "Greater Mana Potion":
			return new IdleNumber (500);
		case "Small Health Tonic":
			return new IdleNumber (target.MaxHealth ().toDouble () * 0.2);
		case "Health Tonic":
			return new IdleNumber (target.MaxHealth ().toDouble () * 0.3);
		case "Large Health Tonic":
			return new IdleNumber (target.MaxHealth ().toDouble () * 0.4);
		case "Small Mana Tonic":
			return new IdleNumber (target.MaxMana ().toDouble () * 0.2);
		case "Mana Tonic":
			return new IdleNumber (target.MaxMana ().toDouble () * 0.3);
		case "Large Mana Tonic":
			return new IdleNumber (target.MaxMana ().toDouble () * 0.4);
		}
		return new IdleNumber (0);
	}
	/// <summary>
	/// Hero-target use. The effect runs first, then the Quick Hands or wait decision, then the
	/// animation. Removal here does not check `permConsumable`. Only a Turkey Leg on an already-fed
	/// hero returns early: the item is kept, the state goes back to `HERO_ACTING` and the owner's
	/// buttons reappear. Other "nothing to do" cases still spend the item and the turn.
	/// </summary>
	public void ProcessConsumable(HeroScript h){
		if (_name == "Small Mana Potion") {
			// Mana potions here call `CooldownSkills` with a second argument that grows with
			// potion size (1, 2, 3, 4). The amounts `HealAmount` returns for mana items are not
			// used by this method.
			h.CooldownSkills (1, 1);
		} else if (_name == "Small Health Potion") {
			h.HealHero (new IdleNumber (20), false);
		} else if (_name == "Health Potion") {
			h.HealHero (new IdleNumber (60), false);
		} else if (_name == "Mana Potion") {
			h.CooldownSkills (1, 2);
		} else if (_name == "Large Health Potion") {
			h.HealHero (new IdleNumber (150), false);
		} else if (_name == "Large Mana Potion") {
			h.CooldownSkills (1, 3);
		} else if (_name == "Small Health Tonic") {
			// All three health tonics share one call, since `HealAmount` picks the fraction (0.2,
			// 0.3 or 0.4 of MaxHealth) from `_name`.
			h.HealHero (HealAmount(h.heroData), false);
		} else if (_name == "Health Tonic") {
			h.HealHero (HealAmount(h.heroData), false);
		} else if (_name == "Large Health Tonic") {
			h.HealHero (HealAmount(h.heroData), false);
		} else if (_name == "Small Mana Tonic") {
			// Mana tonics vary the first argument (0.25, 0.5, 0.75) and keep 100 as the second,
			// unlike the mana potions.
			h.CooldownSkills (0.25f, 100);
		} else if (_name == "Mana Tonic") {
			h.CooldownSkills (0.5f, 100);
		} else if (_name == "Large Mana Tonic") {
			h.CooldownSkills (0.75f, 100);
		} else if (_name == "Greater Health Potion") {
			h.HealHero (new IdleNumber (500), false);
		} else if (_name == "Greater Mana Potion") {
			h.CooldownSkills (1, 4);
		} else if (_name == "Eggnog") {
			h.heroData.statusEffects.Add (new StatusEffect (15));
			// The stats are recalculated after adding effect 15 so the derived stats include it.
			h.heroData.CalculateStats ();
		} else if (_name == "Turkey Leg") {
			if (h.hasStatusEffect (18)) {
				TextScript.ShowTempLabel ("Already well fed!", 1.5f);
				Battle.CurrentState = Battle.HERO_ACTING;
				itemOwner.ShowButtons ();
				return;
			}
			// Three hero image frames are resized to 168×240 before effect 18 is added. The
			// "already fed" check above stops a second Turkey Leg from applying either change.
			h.transform.Find ("HeroImage/Frame10").GetComponent<RectTransform> ().sizeDelta = new Vector2 (168, 240);
			h.transform.Find ("HeroImage/Frame11").GetComponent<RectTransform> ().sizeDelta = new Vector2 (168, 240);
			h.transform.Find ("HeroImage/Frame12").GetComponent<RectTransform> ().sizeDelta = new Vector2 (168, 240);
			h.heroData.statusEffects.Add (new StatusEffect (18));
			h.heroData.CalculateStats ();
        }else if(_name == "Antidotal Mushroom") {
            if (!h.hasStatusEffect(2))
            {
                TextScript.ShowTempLabel("Hero is not poisoned!", 1.25f);
            }else if(AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_POISON))
            {
                TextScript.ShowTempLabel("Poison cannot be removed!", 1.25f);
            }else
            {
                // Removes every poison entry. After `RemoveAt(i)`, the next element shifts into
                // slot i, and `i--` makes the loop recheck that slot instead of skipping it.
                for (int i = 0; i < h.heroData.statusEffects.Count; i++)
                {
                    if (h.heroData.statusEffects[i].effectNumber == (int)PrimaryData.STATUS_EFFECT.POISON)
                    {
                        h.heroData.statusEffects.RemoveAt(i);
                        i--;
                    }
                    // This sits inside the loop, so "CURED!" is shown once per entry scanned. A
                    // hero with three status effects gets three popups.
                    TextScript.ShowExclamText("CURED!", Color.green, h.transform, h);
                }
            }
        }
        else if (_name == "Numb-Away")
        {
            if (!h.hasStatusEffect(1))
            {
                TextScript.ShowTempLabel("Hero is not stunned!", 1.25f);
            }
            else
            {
                // Same removal pattern as the poison cure, matching `STUN`. There is no timeline
                // check here.
                for (int i = 0; i < h.heroData.statusEffects.Count; i++)
                {
                    if (h.heroData.statusEffects[i].effectNumber == (int)PrimaryData.STATUS_EFFECT.STUN)
                    {
                        h.heroData.statusEffects.RemoveAt(i);
                        i--;
                    }
                    TextScript.ShowExclamText("CURED!", Color.green, h.transform, h);
                }
            }
        }
        else if (_name == "Experience Potion")
        {
            // In this overload the XP boost is per-hero status effect 10, added through
            // `AddStatusEffect`, instead of the global flag used by the target-less overload.
            if (!h.hasStatusEffect(10))
            {
                h.AddStatusEffect(new StatusEffect(10));
            }
            else
            {
                TextScript.ShowTempLabel("Already has XP Up!", 1.5f);
            }
        }
        else if (_name == "Gold Potion")
        {
            if (!h.hasStatusEffect(11))
            {
                h.AddStatusEffect(new StatusEffect(11));
            }
            else
            {
                TextScript.ShowTempLabel("Already has Gold Up!", 1.5f);
            }
        }
        // The same Quick Hands roll as the target-less path. Here it runs before the animation and
        // removal.
        if (itemOwner.heroData.HasPassive("Quick Hands") && PrimaryData.Rand.NextDouble() < 0.33)
        {
            TextScript.ShowExclamText("Quick Hands!", Color.yellow, this.itemOwner.transform.Find("StatusImage").transform, this.itemOwner);
            Battle.CurrentState = Battle.HERO_ACTING;
            itemOwner.StartTurn(2);
        }
        else
        {
            Battle.CurrentState = Battle.WAITING_FOR_NEXT_TURN;
            Battle.delayToNextAction = 1.66f;
        }
        itemOwner.transform.GetComponent<Animator>().SetTrigger("Spell1");
        InventoryScript.inventory.Remove(this);
	}
	/// <summary>
	/// Enemy-target use. Only the four health potions have an effect. Any other name goes straight
	/// to the turn decision, animation and unconditional removal.
	/// </summary>
	public void ProcessConsumable(EnemyScript e){
		if (_name == "Small Health Potion") {
			e.HealEnemy (new IdleNumber (20));
		} else if (_name == "Health Potion") {
			e.HealEnemy (new IdleNumber (60));
		} else if (_name == "Large Health Potion") {
			e.HealEnemy (new IdleNumber (150));
		} else if (_name == "Greater Health Potion") {
			e.HealEnemy (new IdleNumber (500));
		}
		if (itemOwner.heroData.HasPassive ("Quick Hands") && PrimaryData.Rand.NextDouble () < 0.33) {
			TextScript.ShowExclamText ("Quick Hands!", Color.yellow, this.itemOwner.transform.Find ("StatusImage").transform, this.itemOwner);
			Battle.CurrentState = Battle.HERO_ACTING;
			itemOwner.StartTurn (2);
		} else {
			Battle.CurrentState = Battle.WAITING_FOR_NEXT_TURN;
			Battle.delayToNextAction = 1.66f;
		}
		itemOwner.transform.GetComponent<Animator> ().SetTrigger ("Spell1");
		InventoryScript.inventory.Remove(this);
	}
	/// <summary>
	/// Scores an item for a given hero. For type 1, a stat-scaled term is computed from
	/// `equipmentFamily`. Family 5 uses Spirit, family 4 splits between Intelligence and Spirit,
	/// families 7 and 8 split between Strength and Agility, and the rest use Strength. Example for
	/// the default branch with Offense 30 and Strength 60: 30 × 60 / 150 + 60 / 4 = 27.
	/// </summary>
	public double TotalValue(HeroData hero){
		double val = 0;
		if (type == 1) {
			if (equipmentFamily == 5) {
				val += Offense ().toDouble () * hero.Spirit ().toDouble () / 150 + hero.Spirit ().toDouble () / 4;
			} else if (equipmentFamily == 4) {
				val += Offense ().toDouble () * hero.Intelligence ().toDouble () / 300 + Offense ().toDouble () * hero.Spirit ().toDouble () / 300 +hero.Intelligence().toDouble() / 8 + hero.Spirit().toDouble() / 8;
			}else if (equipmentFamily == 8 || equipmentFamily == 7) {
				val += Offense ().toDouble () * hero.Strength ().toDouble () / 300 + Offense ().toDouble () * hero.Agility ().toDouble () / 300 + hero.Agility().toDouble() / 8 + hero.Strength().toDouble() / 8;
			} else {
				val += Offense ().toDouble () * hero.Strength ().toDouble () / 150 + hero.Strength ().toDouble () / 4;
			}
			// The percentages compound: with a prefix bonus of 10, 27 becomes 29.7, and the suffix
			// percentage then applies to 29.7.
			val += PrefixBonusDamage ().toDouble () * val / 100.0;
			val += SuffixBonusDamage ().toDouble () * val / 100.0;
			if (_prefix == "Massive") {
				val *= 1.25;
			}
		}
		// For every type, raw offense, defense, the net stats and the raw bonus damage are then
		// added. The bonus damage therefore counts twice for type 1: once as a percentage and once
		// as a flat amount.
		val += Offense ().toDouble ();
		val += Defense ().toDouble ();
		val += netAgility () + netStrength () + netVitality () + netIntelligence () + netLuck () + netCharm () + netSpirit ();
		val += PrefixBonusDamage ().toDouble()+SuffixBonusDamage().toDouble();
		return val;
	}
	/// <summary>
	/// Returns true only when this item is strictly better, so equal items return false both ways.
	/// Type 2 compares gold, type 1 treasure find, type 3 XP, and any other value compares
	/// `TotalValue`. A tie in the chosen measure recurses with type 4, which falls to the
	/// `TotalValue` comparison, so the recursion is one level deep.
	/// </summary>
	public bool isBetterThan(Item i,int compareType, HeroData hero){
		if (compareType == 2) {
			if (GoldPercentBonus () > i.GoldPercentBonus ()) {
				return true;
			} else if (GoldPercentBonus () == i.GoldPercentBonus () && PrefixFlatGoldBonus ().toDouble () + SuffixFlatGoldBonus ().toDouble () > (i.PrefixFlatGoldBonus ().toDouble () + i.SuffixFlatGoldBonus ().toDouble ())) {
				return true;
			} else if (GoldPercentBonus () == i.GoldPercentBonus () && PrefixFlatGoldBonus ().toDouble () + SuffixFlatGoldBonus ().toDouble () == (i.PrefixFlatGoldBonus ().toDouble () + i.SuffixFlatGoldBonus ().toDouble ()) && isBetterThan(i,4,hero)) {
				return true;
			}
			return false;
		} else if(compareType == 1){
			if (PrefixTreasureFindBonus() > i.PrefixTreasureFindBonus()) {
				return true;
			} else if (PrefixTreasureFindBonus() == i.PrefixTreasureFindBonus() && (netCharm() + netLuck()) > (i.netCharm() + i.netLuck())) {
				return true;
			} else if (PrefixTreasureFindBonus() == i.PrefixTreasureFindBonus() && (netCharm() + netLuck()) == (i.netCharm() + i.netLuck()) && isBetterThan(i,4,hero)) {
				return true;
			}
			return false;
		} else if(compareType == 3){
			if (PrefixXPPercentBonus () + SuffixXPPercentBonus () > (i.SuffixXPPercentBonus () + i.PrefixXPPercentBonus ())) {
				return true;
			} else if (PrefixXPPercentBonus () + SuffixXPPercentBonus () == (i.SuffixXPPercentBonus () + i.PrefixXPPercentBonus ()) && isBetterThan(i,4,hero)) {
				return true;
			}
			return false;
		} 
		return (TotalValue(hero) > i.TotalValue(hero));
	}
	/// <summary>
	/// Rarity 2 delegates entirely to `RandomLegendary`. Otherwise there is a 1% chance of one
	/// socket and a 20% chance of a level drawn from `Next((int)MaxLevel^0.66)`. For MaxLevel 100,
	/// 100^0.66 ≈ 20.9, so the bound is 20 and the level is 0–19. For MaxLevel 2 or below, the
	/// bound is 0 or 1, which yields 0.
	/// </summary>
	public static Item RandomBoots(double MaxLevel, int rar){
		if (rar == 2) {
			return RandomLegendary (MaxLevel);
		}
		int sockets = 0;
		if (PrimaryData.Rand.NextDouble () < 0.01) {
			sockets++;
		}
		string prefix = string.Empty;
		string suffix = string.Empty;
		int level = 0;
		// `rar != 2` is always true here because of the early return above.
		if (rar != 2 && PrimaryData.Rand.NextDouble () < 0.2) {
			level = PrimaryData.Rand.Next ((int)Math.Pow (MaxLevel, 0.66));
		}
		// Rare items always get one affix, chosen 50/50 between prefix and suffix, and a 33%
		// chance of the other, so both appear about a third of the time.
		if (rar == 1) {
			if (PrimaryData.Rand.NextDouble () < 0.5) {
				prefix = RandomArmorPrefix (MaxLevel);
				if (PrimaryData.Rand.NextDouble () < 0.33) {
					suffix = RandomArmorSuffix (MaxLevel);
				}
			} else {
				suffix = RandomArmorSuffix (MaxLevel);
				if (PrimaryData.Rand.NextDouble () < 0.33) {
					prefix = RandomArmorPrefix (MaxLevel);
				}
			}
		}
		var typeArray = new List<string> ();
		typeArray.Add ("Sandals");
		typeArray.Add ("Leather Jackboots");
		if (MaxLevel >= 3) {
			typeArray.Add ("Plated Jackboots");
		}
		if (MaxLevel >= 7) {
			typeArray.Add ("Wyrmhide Boots");
		}
		// The pick is uniform over the current pool: from MaxLevel 7 up there are four types at
		// 25% each.
		string type = typeArray[PrimaryData.Rand.Next (typeArray.Count)];
		return new Item (type, prefix, suffix, Color.white, BOOTS, level, RandomItemQuality (type)) { rarity = rar, numSockets = sockets };
	}
	/// <summary>
	/// Same roll structure as `RandomBoots`, with a shield pool that reaches six types at MaxLevel
	/// 100.
	/// </summary>
	public static Item RandomShield(double MaxLevel,int rar){
		if (rar == 2) {
			return RandomLegendary (MaxLevel);
		}
		int sockets = 0;
		if (PrimaryData.Rand.NextDouble () < 0.01) {
			sockets++;
		}
		string prefix = string.Empty;
		string suffix = string.Empty;
		int level = 0;
		if (rar != 2 && PrimaryData.Rand.NextDouble () < 0.2) {
			level = PrimaryData.Rand.Next ((int)Math.Pow (MaxLevel, 0.66));
		}
		if (rar == 1) {
			if (PrimaryData.Rand.NextDouble () < 0.5) {
				prefix = RandomArmorPrefix (MaxLevel);
				if (PrimaryData.Rand.NextDouble () < 0.33) {
					suffix = RandomArmorSuffix (MaxLevel);
				}
			} else {
				suffix = RandomArmorSuffix (MaxLevel);
				if (PrimaryData.Rand.NextDouble () < 0.33) {
					prefix = RandomArmorPrefix (MaxLevel);
				}
			}
		}
		var typeArray = new List<string> ();
		typeArray.Add ("Round Shield");
		typeArray.Add ("Iron Shield");
		typeArray.Add ("Buckler");
		if (MaxLevel >= 3) {
			typeArray.Add ("Kite Shield");
		}
		if (MaxLevel >= 7) {
			typeArray.Add ("Knight's Shield");
		}
        if(MaxLevel >= 100)
        {
            typeArray.Add("Targe");
        }
		string type = typeArray [PrimaryData.Rand.Next (typeArray.Count)];
		return new Item (type, prefix, suffix, Color.white,  SHIELD, level, RandomItemQuality (type)) { rarity = rar, numSockets = sockets };
	}
	/// <summary>
	/// Rarity 2 goes to `RandomLegendary`. A rare roll is downgraded 66% of the time by recursing
	/// with rarity 0, so only about 34% of rare requests keep affixes. The second affix chance is
	/// 10% instead of the 33% used for armour.
	/// </summary>
	public static Item RandomAccessory(double MaxLevel, int rar){
		if (rar == 2) {
			return RandomLegendary (MaxLevel);
		}
		if (rar == 1 && PrimaryData.Rand.NextDouble () < 0.66) {
			return RandomAccessory (MaxLevel, 0);
		}
		int sockets = 0;
		if (PrimaryData.Rand.NextDouble () < 0.01) {
			sockets++;
		}
		int level = 0;
		if (rar != 2 && PrimaryData.Rand.NextDouble () < 0.2) {
			level = PrimaryData.Rand.Next ((int)Math.Pow (MaxLevel, 0.66));
		}
		string prefix = string.Empty;
		string suffix = string.Empty;
		if (rar == 1) {
			if (PrimaryData.Rand.NextDouble () < 0.5) {
				prefix = RandomAccessoryPrefix (MaxLevel);
				if(PrimaryData.Rand.NextDouble() < 0.1){
					suffix = RandomAccessorySuffix (MaxLevel);
				}
			} else {
				suffix = RandomAccessorySuffix (MaxLevel);
				if(PrimaryData.Rand.NextDouble() < 0.1){
					prefix = RandomAccessoryPrefix (MaxLevel);
				}
			}
		}
		var typeArray = new List<string> ();
		typeArray.Add ("Light Gauntlets");
		typeArray.Add ("Heavy Gauntlets");
		typeArray.Add ("Flashy Ring");
		typeArray.Add ("Ring of Wit");
		typeArray.Add ("Ring of Twilight");
		typeArray.Add ("Ring of Vigor");
		typeArray.Add ("Ring of Retribution");
		typeArray.Add ("Diamond Ring");
		typeArray.Add ("Ring of Health");
        typeArray.Add("Ring of Faith");
        typeArray.Add("Ring of Shielding");
        // Drops every type whose name contains the chosen prefix or suffix text, so an affix never
        // repeats a word already in the base name. For example, a suffix "Health" would remove
        // "Ring of Health". `i--` keeps the scan from skipping the element that shifts into the
        // removed slot.
        for (int i = 0; i < typeArray.Count; i++) {
			if ((prefix != string.Empty && typeArray[i].Contains(prefix)) || (suffix != string.Empty && typeArray[i].Contains(suffix))) {
				typeArray.RemoveAt (i);
				i--;
			}
		}
		string type = typeArray [PrimaryData.Rand.Next (typeArray.Count)];
		return new Item (type, prefix, suffix, Color.white,  Item.ACCESSORY, level, RandomItemQuality (type)) { rarity = rar, numSockets = sockets };
	}
	/// <summary>
	/// Rare results are checked in order, each with its own roll, and the first that passes is
	/// returned. Chances scale by (1 + TreasureFind): with TreasureFind 0.5, 0.006 becomes 0.009.
	/// Every check except Eggnog requires being in battle, and Eggnog instead requires the winter
	/// timeline. When all of them fail, the result is a potion 80% of the time and a bomb 20%.
	/// </summary>
	public static Item RandomConsumable(double MaxLevel,int rar){
		if (AlternateTimeline.HasTimeline (8) && PrimaryData.inBattle && PrimaryData.Rand.NextDouble() < 0.006 * (1 + TempleTimeScript.TreasureFind())) {
			return new Item ("Ancient Tablet", string.Empty, string.Empty, Color.white, TABLET,0,1);
		}
		if (AlternateTimeline.HasTimeline (9) && PrimaryData.inBattle && PrimaryData.Rand.NextDouble() < 0.006 * (1 + TempleTimeScript.TreasureFind())) {
			return new Item ("Tablet of the Magi", string.Empty, string.Empty, Color.white, TABLET,0,1);
		}
		if (Level.level == Level.ENDLESSDUNGEON && PrimaryData.inBattle && PrimaryData.Rand.NextDouble() < 0.025 * (1 + TempleTimeScript.TreasureFind())) {
			return new Item ("Ascension Ore", string.Empty, string.Empty, Color.white, CONSUMABLE,0,1);
		}
		if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_WINTER) && PrimaryData.Rand.NextDouble () < 0.01*(1+TempleTimeScript.TreasureFind())) {
			return new Item ("Eggnog", string.Empty, string.Empty, Color.white, CONSUMABLE,0,1);
		}
		if (PrimaryData.Rand.NextDouble () < 0.0001*(1+TempleTimeScript.TreasureFind()) && PrimaryData.inBattle) {
			return RandomClassTablet ();
		}
		if (PrimaryData.Rand.NextDouble () < 0.8) {
			return RandomPotion (MaxLevel, rar);
		}
		return RandomBomb (MaxLevel, rar);
	}
	/// <summary>
	/// Picks one of eight families uniformly, putting the family in the slot after the type and
	/// `gemlevel` in the quality slot. `Next(8)` only yields 0–7, so the default case is never
	/// reached.
	/// </summary>
	public static Item RandomGem(int gemlevel){
		switch (PrimaryData.Rand.Next (8)) {
		case 0:
			return new Item ("Gem Stone", string.Empty, string.Empty, Color.white, GEMSTONE, 2, gemlevel);
		case 1:
			return new Item ("Gem Stone", string.Empty, string.Empty, Color.white,  GEMSTONE, 5, gemlevel);
		case 2:
			return new Item ("Gem Stone", string.Empty, string.Empty, Color.white, GEMSTONE, 1, gemlevel);
		case 3:
			return new Item ("Gem Stone", string.Empty, string.Empty, Color.white, GEMSTONE, 7, gemlevel);
		case 4:
			return new Item ("Gem Stone", string.Empty, string.Empty, Color.white, GEMSTONE, 4, gemlevel);
		case 5:
			return new Item ("Gem Stone", string.Empty, string.Empty, Color.white, GEMSTONE, 6, gemlevel);
		case 6:
			return new Item ("Gem Stone", string.Empty, string.Empty, Color.white, GEMSTONE, 8, gemlevel);
		case 7:
			return new Item ("Gem Stone", string.Empty, string.Empty, Color.white, GEMSTONE, 3, gemlevel);
		default:
			return new Item ("Gem Stone", string.Empty, string.Empty, Color.white, GEMSTONE, 2, 1);
		}
	}
	public static Item RandomClassTablet(){
		return new Item ("Class Tablet", string.Empty, string.Empty, Color.white, TABLET, RandomClassModifier(), 1);
	}
	/// <summary>
	/// A class tablet has a 20% chance. Otherwise the pick is uniform over four tablets, plus
	/// Tablet of Ascension a third of the time. Ascension's overall chance is 0.8 × 0.33 × 1/5 ≈
	/// 5.3%.
	/// </summary>
	public static Item RandomTablet (double MaxLevel, int rar){
		if (PrimaryData.Rand.NextDouble() < 0.2) {
			return RandomClassTablet ();
		}
		var typeArray = new List<string> ();
		typeArray.Add ("Ancient Tablet");
		typeArray.Add ("Tablet of the Magi");
		typeArray.Add ("Tablet of Luster");
		typeArray.Add ("Tablet of Brawn");
		if (PrimaryData.Rand.NextDouble () < 0.33) {
			typeArray.Add ("Tablet of Ascension");
		}
		return new Item (typeArray [PrimaryData.Rand.Next (typeArray.Count)], string.Empty, string.Empty, Color.white, TABLET,0,1);
	}
	/// <summary>
	/// The pool grows with `MaxLevel` and the pick is uniform. Numb-Away is added by two identical
	/// `&gt;= 14` blocks, so it has double weight. At MaxLevel 14 the pool has 7 entries, 2 of
	/// which are Numb-Away.
	/// </summary>
	public static Item RandomPotion (double MaxLevel, int rar)
	{
		var typeArray = new List<string>();
		typeArray.Add("Small Mana Potion");
		typeArray.Add("Small Health Potion");
        typeArray.Add("Antidotal Mushroom");
        if (MaxLevel >= 11)
        {
            typeArray.Add("Mana Potion");
            typeArray.Add("Health Potion");
        }
        if(MaxLevel >= 14)
        {
            typeArray.Add("Numb-Away");
        }
        if (MaxLevel >= 14)
        {
            typeArray.Add("Numb-Away");
        }
        if (MaxLevel >= 19)
        {
            typeArray.Add("Small Health Tonic");
            typeArray.Add("Small Mana Tonic");
        }
        if (MaxLevel >= 21)
        {
            typeArray.Add("Large Mana Potion");
            typeArray.Add("Large Health Potion");
        }
        if (MaxLevel >= 25)
        {
            typeArray.Add("Mana Stone");
        }
        if (MaxLevel >= 31)
        {
            typeArray.Add("Greater Mana Potion");
            typeArray.Add("Greater Health Potion");
        }
        if (MaxLevel >= 35)
        {
            typeArray.Add("Health Tonic");
            typeArray.Add("Mana Tonic");
            typeArray.Add("Experience Potion");
            typeArray.Add("Gold Potion");
        }
        if (MaxLevel >= 45)
        {
            typeArray.Add("Large Health Tonic");
            typeArray.Add("Large Mana Tonic");
        }
        return new Item(typeArray[PrimaryData.Rand.Next(typeArray.Count)], string.Empty, string.Empty, Color.white, CONSUMABLE, 0 ,1);
	}
	/// <summary>
	/// Below MaxLevel 15 this always yields a Basic Flash Bomb; from 15 up, it is 50/50 with a
	/// Poison Vial.
	/// </summary>
	public static Item RandomBomb (double MaxLevel, int rar){
		var typeArray = new List<string>();
		typeArray.Add("Basic Flash Bomb");
		if (MaxLevel >= 15) {
			typeArray.Add ("Poison Vial");
		}
		return new Item(typeArray[PrimaryData.Rand.Next(typeArray.Count)], string.Empty, string.Empty, Color.white, CONSUMABLE,0,1);
	}
	/// <summary>
	/// Builds the multiplier `ValueAtBonus` uses when none is passed. The spread starts at 1, adds
	/// 1 per affix, 1 more when both are present, 8 for legendary, and fixed amounts for particular
	/// affix texts. `bigMods` multiplies by 1.5 each for heavy families, names containing "Gold"
	/// and Experience Potion. Example: heavy armour with a "Massive" prefix and any suffix gives (1
	/// + 1 + 1 + 1 + 5) × 1.5 = 13.5. `_prefix` and `_suffix` are dereferenced, so they must not be
	/// null.
	/// </summary>
	public double ModifierValueMultiplier ()
	{
		double bigMods = 1.0;
		if (equipmentFamily == HEAVY_ARMOUR || equipmentFamily == HEAVY_BOOTS || equipmentFamily == HEAVY_HELMET || equipmentFamily == HEAVY_SHIELD) {
			bigMods = 1.5;
		}
        if (_name.Contains("Gold"))
        {
            bigMods *= 1.5;
        }
		if (_name.Contains ("Experience Potion")) {
			bigMods *= 1.5;
		}
		double modifierSpread = 1.0;
		if (_prefix != string.Empty) {
			modifierSpread += 1;
		}
		if (_suffix != string.Empty) {
			modifierSpread += 1;
		}
		if (_prefix != string.Empty && _suffix != string.Empty) {
			modifierSpread += 1;
		}
		if (rarity == LEGENDARY) {
			modifierSpread += 8;
		}
		if (_prefix.StartsWith ("Massive")) {
			modifierSpread += 5;
		}
		if (_suffix.Contains ("Quick Strike")) {
			modifierSpread += 5;
		}
		if (_suffix.Contains ("Replenishing")) {
			modifierSpread += 8;
		}
		if (_suffix.Contains ("Holy War")) {
			modifierSpread += 5;
		}
		if (_prefix.Contains ("Galactic")) {
			modifierSpread += 5;
		}
		if (_prefix.StartsWith ("Eternal")) {
			modifierSpread += 10;
		}
		if (_suffix.EndsWith ("Time")) {
			modifierSpread += 10;
		}
		return modifierSpread*bigMods;
	}
	/// <summary>
	/// Skill gems are worth 0, and a Diamond Ring is fixed at 2500 + 750 × bonus. Otherwise value =
	/// (50 + 5 × itemLevel × bonus + 7 × (itemLevel + bonus)² × quality²) × modifier, times 10 from
	/// level 100, times tier². Example: level 10, bonus 0, quality 2, modifier 1, tier 1 gives 50 +
	/// 2800 = 2850. Tier 0 gives 0.
	/// </summary>
	public double ValueAtBonus (double bonus, double modValueMultiplier = 0)
	{
		if (type == Item.SKILL_GEM) {
			return 0;
		}
		if (_name == "Diamond Ring") {
			return 2500 + 750 * bonus;
		}
		double flatPower = (Math.Pow (itemLevel + bonus, 2.0) * Math.Pow (quality, 2.0)) * 7;
		double modValue = modValueMultiplier;
		// A caller that passes a positive multiplier skips recomputing `ModifierValueMultiplier`.
		// Zero or a negative value means "compute it".
		if (modValueMultiplier <= 0) {
			modValue = ModifierValueMultiplier ();
		}
		double value = 50 + 10 * itemLevel * bonus / 2;
		value += flatPower;
		value *= modValue;
		if (itemLevel >= 100) {
			value *= 10;
		}
		value *= Math.Pow ((double)(tier), 2);
		return value;
	}
	/// <summary>
	/// Builds a new item from the same constructor arguments plus the five fields in the
	/// initializer. Any other field holds whatever the constructor sets rather than the source
	/// item's value.
	/// </summary>
	public Item Copy(){
		Item i = new Item (_name, _prefix, _suffix, color, type, bonusLevel, quality) {
			tier = tier,
			numSockets = numSockets,
			location = location,
			MarkedToKeep = MarkedToKeep,
			Imbued = Imbued
		};
		return i;
	}
	/// <summary>
	/// Cost of enchanting a modifier through a gem. Matching is exact and case-sensitive on the
	/// whole name, and any name not listed costs 10.
	/// </summary>
	public static int GemEnchantCost(string modName){
		switch (modName) {
		case "Adaptable":
			return 30;
		case "Vicious":
			return 20;
		case "Lucrative":
			return 25;
		case "Scholar's":
			return 35;
		case "Fortuitous":
			return 25;
		case "Stalwart":
			return 20;
		case "Massive":
			return 50;
		case "Eternal":
			return 35;
		case "Galactic":
			return 50;
		case "Quick Strikes":
			return 50;
		case "Holy War":
			return 50;
		case "Time":
			return 35;
		case "Learner's":			
			return 25;
		case "Looter's":
			return 35;
		case "Replenishing":
			return 35;
		case "Evasion":
			return 35;
		default:
			return 10;
		}
	}
}
