/*
 * Drives the town's item features end to end by sending click, show, type and wait commands
 * through Host.Run to a booted game, then checks the static game state directly: inventory,
 * storage, gold, gems, hero equipment and pets. Every test starts from Town, which boots a new
 * game and overwrites gold and gems. Buttons are reached by a scene path plus a handler name.
 * Assertions search the text that "show" returns. Because all of this state is static, the tests
 * rely on the serial run set at assembly level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ItemsTests
{
	// The town of a new game with this much gold and gems, an empty inventory and storage, no block.
	static void Town(double gold, double gems = 0)
	{
		Play.Town();
		PrimaryData._gold = new IdleNumber(gold);
		PrimaryData._gems = new IdleNumber(gems);
		TownScript.clickBlocked = false;
	}

	/// <summary>
	/// The prefix is "Adaptable" by default; tests pass string.Empty for a common sword and "Sharp"
	/// for the one that storage's rarity selection must leave behind.
	/// </summary>
	static Item Sword(string prefix = "Adaptable") => new Item("Shortsword", prefix, string.Empty, Color.white, Item.WEAPON, 0, 1);

	static string Run(string line) => Host.Run(line);

	[Fact]
	public void AShopSellsTwoItemsAndRefusesWhenGoldIsShort()
	{
		Town(0);
		Run("click Canvas ClickBuilding WeaponShop");
		// The shop text carries a restock countdown, which shows the shop prefab opened.
		Assert.Contains("New stock in", Run("show Canvas/ShopPrefab(Clone)"));
		PrimaryData._gold = new IdleNumber(10000);
		// Slot 0 is bought twice, and the gold check sums both items' Value. The price is
		// therefore whatever the item reports, compared to 3 decimal places.
		Run("click Canvas/ShopPrefab(Clone) ClickBuy 0");
		Run("click Canvas/ShopPrefab(Clone) ClickBuy 0");
		Assert.Equal(2, InventoryScript.inventory.Count);
		Assert.Equal(10000 - InventoryScript.inventory[0].Value().toDouble() - InventoryScript.inventory[1].Value().toDouble(), PrimaryData._gold.toDouble(), 3);
		// One gold is taken to be below slot 0's price, so the third purchase must be refused and
		// the count must stay at 2.
		PrimaryData._gold = new IdleNumber(1);
		Run("click Canvas/ShopPrefab(Clone) ClickBuy 0");
		Assert.Contains("Not enough gold!", Run("show Canvas"));
		Assert.Equal(2, InventoryScript.inventory.Count);
	}

	[Fact]
	public void AFullInventoryRefusesAPurchaseButTakesLoot()
	{
		Town(1e6);
		// Filling to maxInventorySize makes AddItem return false from then on.
		for (int i = 0; i < InventoryScript.maxInventorySize; i++) InventoryScript.AddItem(Sword());
		Assert.False(InventoryScript.AddItem(Sword()));
		Run("click Canvas ClickBuilding ArmorShop");
		Run("click Canvas/ShopPrefab(Clone) ClickBuy 0");
		Assert.Contains("Inventory is full!", Run("show Canvas"));
		// Gold is unchanged, because the refused purchase took nothing.
		Assert.Equal(1e6, PrimaryData._gold.toDouble());
		// With false as the second argument, loot goes past the cap, and the count becomes
		// maxInventorySize + 1.
		Assert.True(InventoryScript.AddItem(Sword(), false));
		Assert.Equal(InventoryScript.maxInventorySize + 1, InventoryScript.inventory.Count);
	}

	[Fact]
	public void AShopRestocksWhenItsTimerRunsOut()
	{
		Town(0);
		Run("click Canvas ClickBuilding PotionShop");
		string before = Run("show Canvas/ShopPrefab(Clone)/Frame");
		// The countdown is set to one second and two seconds are waited, so the timer runs out. A
		// value above 3000 shows it was reset to a new interval, and the Frame text must differ
		// from its earlier capture.
		ShopScript.secondsToPotionShopUpdate = 1;
		Run("wait 2");
		Assert.True(ShopScript.secondsToPotionShopUpdate > 3000);
		Assert.NotEqual(before, Run("show Canvas/ShopPrefab(Clone)/Frame"));
	}

	[Fact]
	public void AHeroEquipsAnItemFromItsPanelAndTakesItOff()
	{
		Town(0);
		// The hero is set as hero1, so that ClickHero 1 opens its panel.
		HeroData hero = HeroData.RandomHero(1, false);
		PrimaryData.hero1 = hero;
		Item sword = Sword();
		InventoryScript.AddItem(sword);
		Run("click Canvas ClickHero 1");
		// Slot 1 lists the inventory sword, and clicking the entry equips it.
		Run("click Canvas/CharacterPanelPrefab(Clone) ClickSlot 1");
		Run("click Canvas/CharacterPanelPrefab(Clone)/Frame/ItemList/List/Grid/ListItemPrefab(Clone) Click");
		Assert.Same(sword, hero.weapon);
		Assert.Empty(InventoryScript.inventory);
		Assert.Contains("[EQ] Adaptable Shortsword", Run("show Canvas/CharacterPanelPrefab(Clone)/Frame/ItemList"));
		// The same entry, now tagged [EQ], unequips on a second click and returns the same
		// instance to the inventory.
		Run("click Canvas/CharacterPanelPrefab(Clone)/Frame/ItemList/List/Grid/ListItemPrefab(Clone) Click");
		Assert.Null(hero.weapon);
		Assert.Equal(new[] { sword }, InventoryScript.inventory);
	}

	[Fact]
	public void TakingOffIsRefusedWhenTheInventoryIsFullAndRemovalCanGoToStorage()
	{
		Town(0);
		HeroData hero = HeroData.RandomHero(1, false);
		Item sword = Sword();
		// Equip is called directly, with no UI involved.
		EquipPopupScript.Equip(hero, sword);
		for (int i = 0; i < InventoryScript.maxInventorySize; i++) InventoryScript.AddItem(Sword());
		// With the inventory full, Unequip leaves the weapon on.
		EquipPopupScript.Unequip(hero, sword);
		Assert.Same(sword, hero.weapon);
		// RemoveEquipment with true sends the weapon to storage instead and sets its location to
		// STORAGE.
		EquipPopupScript.RemoveEquipment(hero, Item.WEAPON, true);
		Assert.Null(hero.weapon);
		Assert.Equal(new[] { sword }, StorageScript.inventory);
		Assert.Equal(LocationType.STORAGE, sword.location);
	}

	[Fact]
	public void ItemsMoveToStorageAndCommonOnesAreSoldTogether()
	{
		Town(0);
		Item rare = Sword("Sharp"), common1 = Sword(string.Empty), common2 = Sword(string.Empty);
		foreach (Item i in new[] { common1, rare, common2 }) InventoryScript.AddItem(i);
		Run("click Canvas ClickInventory false");
		// Each pass clicks the first list entry and moves it, then waits a second before the next
		// pass. After three passes the inventory is empty.
		for (int n = 0; n < 3; n++)
		{
			Run("click Canvas/InventoryPrefab(Clone)/ItemList/List/Grid/ListItemPrefab(Clone) Click");
			Run("click Canvas/EquipPopupPrefab(Clone) ClickMove");
			Run("wait 1");
		}
		Assert.Empty(InventoryScript.inventory);
		Run("click Canvas/InventoryPrefab(Clone) ClickClose");
		Run("wait 1");
		Run("click Canvas ClickInventory true");
		// The search is typed in lowercase and still finds the Sharp sword.
		Run("type Canvas/StoragePrefab(Clone)/InputField sharp");
		Run("click Canvas/StoragePrefab(Clone) ClickSearch");
		string found = Run("show Canvas/StoragePrefab(Clone)/Frame/ItemList1");
		Assert.Contains("Sharp Shortsword", found);
		// Splitting on the prefab name gives one more piece than there are entries, so a length of
		// 2 means exactly one entry.
		Assert.Equal(2, found.Split("ListItemPrefab").Length);
		// ClickSellMultiple, then ClickSelectRarity, then ClickSellMultiple again leads to a
		// confirm popup. After Yes only the Sharp sword remains, so the selection held the two
		// common swords.
		Run("click Canvas/StoragePrefab(Clone) ClickSellMultiple");
		Run("click Canvas/StoragePrefab(Clone) ClickSelectRarity");
		Run("click Canvas/StoragePrefab(Clone) ClickSellMultiple");
		// Expected gold is half of each common sword's Value, summed. Gold started at 0, so the
		// total equals the sale.
		double half = common1.Value().GetDividedBy(2).toDouble() + common2.Value().GetDividedBy(2).toDouble();
		Run("click Canvas/SellConfirmPrefab(Clone) ClickYes");
		Assert.Equal(new[] { rare }, StorageScript.inventory);
		Assert.Equal(half, PrimaryData._gold.toDouble(), 3);
	}

	[Fact]
	public void TheSmithsUpgradeAndTheEnchanterAppliesThePickedModifiersForGems()
	{
		Town(1e6, 500);
		BuilderScript.BlacksmithLevel = BuilderScript.JewelerLevel = BuilderScript.EnchanterLevel = 1;
		Item sword = Sword(string.Empty), ring = new Item("Ring of Wit", string.Empty, string.Empty, Color.white, Item.ACCESSORY, 0, 1);
		InventoryScript.AddItem(sword);
		InventoryScript.AddItem(ring);
		// The cost of one upgrade level is read before the click, while bonusLevel is still 0.
		double cost = BlacksmithScript.intervalCost(sword, 1).toDouble();
		Run("click Canvas ClickBuilding BlacksmithPrefab");
		// The blacksmith's entry path ends in (Clone)(Clone), unlike the jeweler's. The quotes
		// keep the space in "Scroll View" inside one argument.
		Run("click \"Canvas/BlacksmithPrefab(Clone)/Frame/InventoryPanel/Scroll View/Grid/ListItemPrefab(Clone)(Clone)\" Click");
		Assert.Equal(1, sword.bonusLevel);
		Assert.Equal(1e6 - cost, PrimaryData._gold.toDouble(), 3);
		Run("click Canvas/BlacksmithPrefab(Clone) ClickClose");
		Run("click Canvas ClickBuilding JewelerPrefab");
		Run("click \"Canvas/JewelerPrefab(Clone)/Frame/InventoryPanel/Scroll View/Grid/ListItemPrefab(Clone)\" Click");
		Assert.Equal(1, ring.bonusLevel);
		Run("click Canvas/JewelerPrefab(Clone) ClickClose");
		Run("click Canvas ClickBuilding EnchanterPrefab");
		// The picker toggle is switched on and gem picking is chosen. The enchant then writes
		// PickerOne and PickerTwo as prefix and suffix, and takes GemEnchantCost for each from the
		// 500 gems.
		Run("type Canvas/EnchanterPrefab(Clone)/Picker/Toggle true");
		Run("click Canvas/EnchanterPrefab(Clone) ToggleGemPicker true");
		Run("click \"Canvas/EnchanterPrefab(Clone)/Frame/InventoryPanel/Scroll View/Grid/ListItemPrefab(Clone)\" Click");
		Assert.Equal((EnchanterScript.PickerOne, EnchanterScript.PickerTwo), (sword._prefix, sword._suffix));
		Assert.Equal(500 - Item.GemEnchantCost(sword._prefix) - Item.GemEnchantCost(sword._suffix), PrimaryData._gems.toDouble());
	}

	// The Alchemist opened, each slot filled with the picker's first row.
	static void AlchemistWithItsSlotsFilled()
	{
		Run("click Canvas ClickBuilding AlchemistPrefab");
		for (int slot = 1; slot <= 3; slot++)
		{
			// Each of slots 1 to 3 takes the first row of the picker list.
			Run("click Canvas/AlchemistPrefab(Clone) ClickSetItem " + slot);
			Run("click Canvas/AlchemistPrefab(Clone)/ItemListPrefab/List/Grid/ListItemPrefab(Clone) Click");
		}
	}

	[Fact]
	public void TheAlchemistMixesThreeOresIntoAnIngot()
	{
		Town(0, 10);
		for (int i = 0; i < 3; i++) InventoryScript.AddItem(new Item("Iron Ore", string.Empty, string.Empty, Color.white, Item.CONSUMABLE, 0, 1));
		AlchemistWithItsSlotsFilled();
		// One mix turns the three ores into a single ingot and costs one gem, so 10 falls to 9.
		Run("click Canvas/AlchemistPrefab(Clone) ClickMix");
		Assert.Equal("Iron Ingot", Assert.Single(InventoryScript.inventory)._name);
		Assert.Equal(9, PrimaryData._gems.toDouble());
	}

	[Fact]
	public void ABulkMixLeavesACopyMarkedToKeep()
	{
		Town(0, 10);
		// Only the first of the 15 ores is marked to keep.
		for (int i = 0; i < 15; i++) InventoryScript.AddItem(new Item("Iron Ore", string.Empty, string.Empty, Color.white, Item.CONSUMABLE, 0, 1) { MarkedToKeep = i == 0 });
		AlchemistWithItsSlotsFilled();
		// Dropdown option 1 sets the multiplier for a bulk mix. Afterwards a kept ore must remain,
		// and the test expects gems to stay at 10.
		Run("type Canvas/AlchemistPrefab(Clone)/Dropdown 1");
		Run("click Canvas/AlchemistPrefab(Clone) SetMultiplier");
		Run("click Canvas/AlchemistPrefab(Clone) ClickMix");
		Assert.Contains(InventoryScript.inventory, i => i.MarkedToKeep);
		Assert.Equal(10, PrimaryData._gems.toDouble());
	}

	[Fact]
	public void EggsHatchBreedAndAPetIsActivatedViewedAndReleased()
	{
		Town(0);
		HatcheryScript.pets = new List<Pet>();
		HatcheryScript.NestsUnlocked = 3;
		Pet a = Pet.RandomPet("Cave Bat", 20), b;
		// The second level 20 Cave Bat is redrawn until its gender differs from the first, which
		// the breeding step later needs.
		do b = Pet.RandomPet("Cave Bat", 20); while (b.Gender == a.Gender);
		// Each egg carries its pet's data string in the prefix field.
		foreach (Pet p in new[] { a, b }) InventoryScript.AddItem(new Item("Monster Egg", p.GetDataString(), string.Empty, Color.white, Item.EGG, 0, 2));
		Run("click Canvas ClickBuilding HatcheryPrefab");
		for (int nest = 1; nest <= 2; nest++)
		{
			Run("click Canvas/HatcheryPrefab(Clone) ClickPet " + nest);
			Run("click Canvas/HatcheryPrefab(Clone)/ItemListPrefab/List/Grid/ListItemPrefab(Clone) Click");
		}
		Assert.Empty(InventoryScript.inventory);
		// Advancing the hatchery by 3600 seconds lets the egg in nest 1 hatch, and its panel then
		// shows Lvl: 1.
		HatcheryScript.UpdateTime(3600);
		Run("click Canvas/HatcheryPrefab(Clone) ClickPet 1");
		Run("click Canvas/HatcheryPrefab(Clone) ViewPet");
		Assert.Contains("Lvl: 1", Run("show Canvas/PetPanelPrefab(Clone)"));
		Run("click Canvas/HatcheryPrefab(Clone) ActivatePet");
		Assert.Same(HatcheryScript.pets[0], PrimaryData.currentPet);
		// Both pets are marked for breeding. After the gem confirm, pets holds only the new egg at
		// level 0, and that egg is then found by its hatcheryIndex and released.
		foreach (int nest in new[] { 1, 2 }) { Run("click Canvas/HatcheryPrefab(Clone) ClickPet " + nest); Run("click Canvas/HatcheryPrefab(Clone) BreedPet"); }
		Run("click Canvas/HatcheryPrefab(Clone) ClickBreed");
		Run("click Canvas/GemConfirmPrefab(Clone) ClickYes");
		Pet egg = Assert.Single(HatcheryScript.pets);
		Assert.Equal(0, egg.Level);
		Run("click Canvas/HatcheryPrefab(Clone) ClickPet " + egg.hatcheryIndex);
		Run("click Canvas/HatcheryPrefab(Clone) ReleasePet");
		Run("click Canvas/GemConfirmPrefab(Clone) ClickYes");
		Assert.Empty(HatcheryScript.pets);
	}
}
