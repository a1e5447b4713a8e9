/*
 * Performs a rebirth reset when the player confirms, and closes its panel on Escape. ClickYes
 * resets gold, buildings, shop and recruitment timers, dungeon progress and the party. It carries
 * over pending time mana, eternal items and detached gems. If StatueLevelHeroKeeper is above zero,
 * it also keeps the party heroes with reduced level and TP. Items to keep are gathered into one
 * list that becomes the new storage, and eternal inventory items are moved back to the inventory.
 * Kept heroes are placed into recruitment rosters and party slots, after which the method saves
 * and loads scene 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RebirthScript : MonoBehaviour {

	public RebirthScript() {}

	/// <summary>
	/// Order matters here. Gems and eternal equipment are collected before storage and inventory
	/// are replaced. Kept heroes are added to the recruitment lists only after those lists are
	/// recreated, because otherwise the recreation would wipe them.
	/// </summary>
	public void ClickYes() {
		PrimaryData.dimensionBeaten = false;
		// New gold is 500 plus the statue bonus, for example 2000 if StatueStartingGold returned
		// 1500. Gold earned before the rebirth is discarded.
		PrimaryData._gold = new IdleNumber((500.0 + TempleTimeScript.StatueStartingGold(PrimaryData.StatueLevelStartingGold)));
		// Pending time mana is added to the main total before being zeroed, so it carries over
		// instead of being lost.
		PrimaryData._timeMana.AddNumber(PrimaryData._timeManaWaiting);
		PrimaryData._timeManaWaiting = new IdleNumber(0);
		BuilderScript.AccessoryShopLevel = TempleTimeScript.StartingBuildingLevel();
		BuilderScript.WeaponShopLevel = TempleTimeScript.StartingBuildingLevel();
		BuilderScript.ArmorShopLevel = TempleTimeScript.StartingBuildingLevel();
		BuilderScript.PotionShopLevel = TempleTimeScript.StartingBuildingLevel();
		BuilderScript.StableLevel = TempleTimeScript.StartingBuildingLevel();
		BuilderScript.BlacksmithLevel = TempleTimeScript.StartingBuildingLevel();
		BuilderScript.EnchanterLevel = TempleTimeScript.StartingBuildingLevel();
		BuilderScript.JewelerLevel = TempleTimeScript.StartingBuildingLevel();
		// Manasmith first gets half the starting level, then is forced to 1 when
		// StatueLevelConstruction exceeds 1. Alchemist stays 0 unless that level exceeds 2. With
		// construction 2, Manasmith is 1 and Alchemist 0; with construction 3, both are 1.
		BuilderScript.ManasmithLevel = TempleTimeScript.StartingBuildingLevel() / 2;
		if (PrimaryData.StatueLevelConstruction > 1) {
			BuilderScript.ManasmithLevel = 1;
		}
		if (PrimaryData.StatueLevelConstruction <= 2) {
			BuilderScript.AlchemistLevel = 0;
		} else {
			BuilderScript.AlchemistLevel = 1;
		}
		BuilderScript.TrainingLevel = TempleTimeScript.StartingBuildingLevel();
		ShopScript.secondsToAccessoryShopUpdate = 0f;
		ShopScript.secondsToArmorShopUpdate = 0f;
		ShopScript.secondsToPotionShopUpdate = 0f;
		ShopScript.secondsToWeaponShopUpdate = 0f;
		List<Item> storedItems = new List<Item>();
		List<Item> eternalItems = new List<Item>();
		List<HeroData> heroPreservedList = new List<HeroData>();
		// The kept heroes are the current party objects themselves, changed in place. Empty party
		// slots add null entries, which every later loop skips.
		if (PrimaryData.StatueLevelHeroKeeper > 0) {
			heroPreservedList.Add(PrimaryData.hero1);
			heroPreservedList.Add(PrimaryData.hero2);
			heroPreservedList.Add(PrimaryData.hero3);
			heroPreservedList.Add(PrimaryData.hero4);
			using (List<HeroData>.Enumerator enumerator = heroPreservedList.GetEnumerator()) {
				while (enumerator.MoveNext()) {
					HeroData current = enumerator.Current;
					if (current == null) {
						continue;
					}
					current.SlimeMult = 1f;
					// The AI string, weapon and armor are captured before SetClass and
					// LevelToLevel and restored afterwards, so whatever those calls do to them is
					// undone.
					string aiString = current.ai.AIString();
					// TP and Level are both scaled by the preserve percent. Level is then
					// truncated and raised to at least 1: level 37 at 0.5 gives 18.5, then 18,
					// while level 1 at 0.5 gives 0.5, then 0, then 1.
					current.TP = (current.TP * TempleTimeScript.StatueHeroPreservePercent());
					current.Level = (current.Level * TempleTimeScript.StatueHeroPreservePercent());
					current.Level = (int)current.Level;
					if (current.Level < 1) {
						current.Level = 1;
					}
					current.currentXP = new IdleNumber(0);
					Item weapon = current.weapon;
					Item armor = current.armor;
					current.SetClass(current.classNum, true);
					current.ai.SetFromAIString(aiString);
					current.LevelToLevel((int)current.Level);
					current.weapon = weapon;
					current.armor = armor;
				}
			}
		}
		// Only heroes outside the kept list are stripped. A skill gem attached to the weapon
		// becomes a separate kept item, and socketed gemstones go to storage through
		// RemoveGemstone. Of their equipment, only eternal pieces are kept.
		using (List<HeroData>.Enumerator enumerator1 = PrimaryData.AllHeroesList().GetEnumerator()) {
			while (enumerator1.MoveNext()) {
				HeroData hero = enumerator1.Current;
				if (heroPreservedList.Contains(hero)) {
					continue;
				}
				if (hero.weapon != null && hero.weapon.AttachedSkillGem != string.Empty) {
					Item skillGemItem = new Item("Active Skill Gem", string.Empty, hero.weapon.AttachedSkillGem, Color.white, Item.SKILL_GEM, 0, 1.0);
					storedItems.Add(skillGemItem);
					hero.weapon.AttachedSkillGem = string.Empty;
				}
				// Gemstones are removed in this first pass so that eternal pieces kept by the
				// second pass no longer carry them.
				using (List<Item>.Enumerator enumerator2 = hero.AllEquipment().GetEnumerator()) {
					while (enumerator2.MoveNext()) {
						Item item = enumerator2.Current;
						RemoveGemstone(item);
					}
				}
				using (List<Item>.Enumerator enumerator3 = hero.AllEquipment().GetEnumerator()) {
					while (enumerator3.MoveNext()) {
						Item item = enumerator3.Current;
						if (!item.isEternal()) {
							continue;
						}
						storedItems.Add(item);
					}
				}
			}
		}
		// Inventory and storage items lose their attached skill gems and socketed gemstones, which
		// become standalone kept items. Items whose own type is GEMSTONE are left untouched by the
		// gemstone step.
		for (int i = 0; i < InventoryScript.inventory.Count; i++) {
			if (InventoryScript.inventory[i].AttachedSkillGem != string.Empty) {
				Item skillGemItem = new Item("Active Skill Gem", string.Empty, InventoryScript.inventory[i].AttachedSkillGem, Color.white, Item.SKILL_GEM, 0, 1.0);
				storedItems.Add(skillGemItem);
				InventoryScript.inventory[i].AttachedSkillGem = string.Empty;
			}
			if (InventoryScript.inventory[i].gemstone != null && InventoryScript.inventory[i].type != Item.GEMSTONE) {
				Item gemItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, InventoryScript.inventory[i].gemstone.Family, InventoryScript.inventory[i].gemstone.Quality);
				storedItems.Add(gemItem);
				InventoryScript.inventory[i].gemstone = null;
			}
		}
		for (int i = 0; i < StorageScript.inventory.Count; i++) {
			if (StorageScript.inventory[i].AttachedSkillGem != string.Empty) {
				Item skillGemItem = new Item("Active Skill Gem", string.Empty, StorageScript.inventory[i].AttachedSkillGem, Color.white, Item.SKILL_GEM, 0, 1.0);
				storedItems.Add(skillGemItem);
				StorageScript.inventory[i].AttachedSkillGem = string.Empty;
			}
			if (StorageScript.inventory[i].gemstone != null && StorageScript.inventory[i].type != Item.GEMSTONE) {
				Item gemItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, StorageScript.inventory[i].gemstone.Family, StorageScript.inventory[i].gemstone.Quality);
				storedItems.Add(gemItem);
				StorageScript.inventory[i].gemstone = null;
			}
		}
		// Eternal inventory items go into both lists. eternalItems marks which ones return to the
		// inventory later, while eternal storage items stay in storage.
		using (List<Item>.Enumerator enumerator4 = InventoryScript.inventory.GetEnumerator()) {
			while (enumerator4.MoveNext()) {
				Item item = enumerator4.Current;
				if (!item.isEternal()) {
					continue;
				}
				storedItems.Add(item);
				eternalItems.Add(item);
			}
		}
		using (List<Item>.Enumerator enumerator5 = StorageScript.inventory.GetEnumerator()) {
			while (enumerator5.MoveNext()) {
				Item item = enumerator5.Current;
				if (!item.isEternal()) {
					continue;
				}
				storedItems.Add(item);
			}
		}
		// Every kept item gets location 2. Items with prefix "Eternal" and suffix "Time" also gain
		// one bonusLevel and have their values recomputed, so they grow with each rebirth.
		using (List<Item>.Enumerator enumerator6 = storedItems.GetEnumerator()) {
			while (enumerator6.MoveNext()) {
				Item item = enumerator6.Current;
				item.location = 2;
				if (item._prefix != "Eternal" || item._suffix != "Time") {
					continue;
				}
				item.bonusLevel++;
				item.SetEquipmentValues();
			}
		}
		// Recruitment rosters are recreated empty, which drops every hero not re-added below.
		// Visiting lists are nulled and arrival timers zeroed.
		RecruitmentBuildingScript.TavernHeroes = new List<HeroData>();
		RecruitmentBuildingScript.ForestHeroes = new List<HeroData>();
		RecruitmentBuildingScript.GraveyardHeroes = new List<HeroData>();
		RecruitmentBuildingScript.FactoryHeroes = new List<HeroData>();
		RecruitmentBuildingScript.NestHeroes = new List<HeroData>();
		RecruitmentBuildingScript.MagicHeroes = new List<HeroData>();
		RecruitmentBuildingScript.visitingTavernHeroes = null;
		RecruitmentBuildingScript.visitingForestHeroes = null;
		RecruitmentBuildingScript.visitingGraveyardHeroes = null;
		RecruitmentBuildingScript.visitingFactoryHeroes = null;
		RecruitmentBuildingScript.visitingNestHeroes = null;
		RecruitmentBuildingScript.visitingMagicHeroes = null;
		RecruitmentBuildingScript.secondsToNewFactoryHeroes = 0f;
		RecruitmentBuildingScript.secondsToNewForestHeroes = 0f;
		RecruitmentBuildingScript.secondsToNewGraveyardHeroes = 0f;
		RecruitmentBuildingScript.secondsToNewNestHeroes = 0f;
		RecruitmentBuildingScript.secondsToNewTavernHeroes = 0f;
		RecruitmentBuildingScript.secondsToNewMagicHeroes = 0f;
		// Storage becomes exactly the kept list, so non-eternal items from the old storage and
		// inventory are gone.
		StorageScript.inventory = storedItems;
		InventoryScript.inventory = new List<Item>();
		// Eternal items move back to the inventory until it reaches maxInventorySize, and the rest
		// stay in storage. After RemoveAt the index is decremented so the element that shifted
		// into slot i is not skipped.
		for (int i = 0; i < StorageScript.inventory.Count; i++) {
			if (eternalItems.Contains(StorageScript.inventory[i])) {
				InventoryScript.AddItem(StorageScript.inventory[i], false);
				StorageScript.inventory.RemoveAt(i);
				i--;
			}
			if (InventoryScript.inventory.Count >= InventoryScript.maxInventorySize) {
				break;
			}
		}
		RecruitmentBuildingScript.TavernBedQuantityLevel = 1;
		RecruitmentBuildingScript.TavernDrinkLevel = 1;
		RecruitmentBuildingScript.TavernFoodLevel = 1;
		RecruitmentBuildingScript.TavernStoolLevel = 1;
		RecruitmentBuildingScript.ForestBedQuantityLevel = 1;
		RecruitmentBuildingScript.ForestDrinkLevel = 1;
		RecruitmentBuildingScript.ForestFoodLevel = 1;
		RecruitmentBuildingScript.ForestStoolLevel = 1;
		RecruitmentBuildingScript.GraveyardBedQuantityLevel = 1;
		RecruitmentBuildingScript.GraveyardDrinkLevel = 1;
		RecruitmentBuildingScript.GraveyardFoodLevel = 1;
		RecruitmentBuildingScript.GraveyardStoolLevel = 1;
		RecruitmentBuildingScript.FactoryBedQuantityLevel = 1;
		RecruitmentBuildingScript.FactoryDrinkLevel = 1;
		RecruitmentBuildingScript.FactoryFoodLevel = 1;
		RecruitmentBuildingScript.FactoryStoolLevel = 1;
		RecruitmentBuildingScript.NestBedQuantityLevel = 1;
		RecruitmentBuildingScript.NestDrinkLevel = 1;
		RecruitmentBuildingScript.NestFoodLevel = 1;
		RecruitmentBuildingScript.NestStoolLevel = 1;
		RecruitmentBuildingScript.MagicBedQuantityLevel = 1;
		RecruitmentBuildingScript.MagicDrinkLevel = 1;
		RecruitmentBuildingScript.MagicFoodLevel = 1;
		RecruitmentBuildingScript.MagicStoolLevel = 1;
		PrimaryData.forestSubBossBeaten = false;
		PrimaryData.forestSubBossBeaten2 = false;
		PrimaryData.graveyardSubBossBeaten = false;
		PrimaryData.graveyardSubBossBeaten2 = false;
		PrimaryData.factorySubBossBeaten = false;
		PrimaryData.factorySubBossBeaten2 = false;
		PrimaryData.mushroomSubBossBeaten = false;
		PrimaryData.mushroomSubBossBeaten2 = false;
		PrimaryData.volcanoSubBossBeaten = false;
		PrimaryData.volcanoSubBossBeaten2 = false;
		PrimaryData.lakeSubBossBeaten = false;
		PrimaryData.lakeSubBossBeaten2 = false;
		PrimaryData.lakeBossBeaten = false;
		PrimaryData.dwBossBeaten = false;
		PrimaryData.highestForestLevel = 1;
		PrimaryData.highestGraveyardLevel = 1;
		PrimaryData.highestFactoryLevel = 1;
		PrimaryData.highestMushroomLevel = 1;
		PrimaryData.highestVolcanoLevel = 1;
		PrimaryData.highestCastleLevel = 1;
		PrimaryData.highestLakeLevel = 1;
		PrimaryData.highestSpaceLevel = 1;
		PrimaryData.highestDragonLevel = 1;
		if (PrimaryData.dragonsBeaten < (PrimaryData.timesDimensionWarped + 1)) {
			PrimaryData.highestDragonLevel = 1;
		}
		PrimaryData.hero1 = null;
		PrimaryData.hero2 = null;
		PrimaryData.hero3 = null;
		PrimaryData.hero4 = null;
		// timesRebirthed counts rebirths, and justRebirthed is left set for TownScript to read
		// after the scene loads.
		PrimaryData.timesRebirthed++;
		TownScript.justRebirthed = true;
		AlternateTimeline.timelineA = null;
		AlternateTimeline.timelineB = null;
		AlternateTimeline.currentTimelineA = -1;
		AlternateTimeline.currentTimelineB = -1;
		TrainingScript.hero1 = null;
		TrainingScript.hero2 = null;
		int heroNumber = 0;
		// Each kept hero goes to the roster matching its class type. When adding it would exceed
		// MaxBeds for that building, the building's bed level is raised by one first. For example,
		// a fourth human hero with MaxBeds(1) returning 3 raises TavernBedQuantityLevel.
		using (List<HeroData>.Enumerator enumerator7 = heroPreservedList.GetEnumerator()) {
			while (enumerator7.MoveNext()) {
				HeroData keptHero = enumerator7.Current;
				if (keptHero == null) {
					continue;
				}
				if (HeroData.ClassType(keptHero.classNum) == HeroData.HUMAN) {
					if ((RecruitmentBuildingScript.TavernHeroes.Count + 1) > RecruitmentBuildingScript.MaxBeds(1)) {
						RecruitmentBuildingScript.TavernBedQuantityLevel++;
					}
					RecruitmentBuildingScript.TavernHeroes.Add(keptHero);
				} else if (HeroData.ClassType(keptHero.classNum) == HeroData.NATURE) {
					if ((RecruitmentBuildingScript.ForestHeroes.Count + 1) > RecruitmentBuildingScript.MaxBeds(2)) {
						RecruitmentBuildingScript.ForestBedQuantityLevel++;
					}
					RecruitmentBuildingScript.ForestHeroes.Add(keptHero);
				} else if (HeroData.ClassType(keptHero.classNum) == HeroData.UNDEAD) {
					if ((RecruitmentBuildingScript.GraveyardHeroes.Count + 1) > RecruitmentBuildingScript.MaxBeds(3)) {
						RecruitmentBuildingScript.GraveyardBedQuantityLevel++;
					}
					RecruitmentBuildingScript.GraveyardHeroes.Add(keptHero);
				} else if (HeroData.ClassType(keptHero.classNum) == HeroData.MACHINE) {
					if ((RecruitmentBuildingScript.FactoryHeroes.Count + 1) > RecruitmentBuildingScript.MaxBeds(4)) {
						RecruitmentBuildingScript.FactoryBedQuantityLevel++;
					}
					RecruitmentBuildingScript.FactoryHeroes.Add(keptHero);
				} else if (HeroData.ClassType(keptHero.classNum) == HeroData.DRAGON) {
					if ((RecruitmentBuildingScript.NestHeroes.Count + 1) > RecruitmentBuildingScript.MaxBeds(5)) {
						RecruitmentBuildingScript.NestBedQuantityLevel++;
					}
					RecruitmentBuildingScript.NestHeroes.Add(keptHero);
				} else if (HeroData.ClassType(keptHero.classNum) == HeroData.MAGIC) {
					if ((RecruitmentBuildingScript.MagicHeroes.Count + 1) > RecruitmentBuildingScript.MaxBeds(6)) {
						RecruitmentBuildingScript.MagicBedQuantityLevel++;
					}
					RecruitmentBuildingScript.MagicHeroes.Add(keptHero);
				}
				// heroNumber counts only non-null kept heroes, so party slots are refilled from 1
				// without gaps. If hero1 was empty, the old hero2 becomes slot 1.
				heroNumber++;
				TownScript.SetHero(keptHero, heroNumber);
			}
		}
		(new SaveData()).Save();
		// Time.timeSinceLevelLoad restarts at zero when a new scene loads, so the time spent in
		// this scene is first added to the stored load timestamp.
		PrimaryData.dateTimeAtSceneLoad = PrimaryData.dateTimeAtSceneLoad.AddSeconds(Time.timeSinceLevelLoad);
		SceneManager.LoadScene(1);
	}

	/// <summary>
	/// Does nothing for a null item or one with no gemstone. Otherwise it adds a new gemstone item
	/// with the same Family and Quality to StorageScript and clears the socket.
	/// </summary>
	public static void RemoveGemstone(Item i) {
		if (i != null && i.gemstone != null) {
			Item gemItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, i.gemstone.Family, i.gemstone.Quality);
			StorageScript.AddItem(gemItem);
			i.gemstone = null;
		}
	}

	private void Start() {}

	/// <summary>
	/// Escape behaves like the close button and requires a CloseButtonScript on the same
	/// GameObject.
	/// </summary>
	private void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			transform.GetComponent<CloseButtonScript>().ClickClose();
		}
	}
}
