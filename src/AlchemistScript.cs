/*
 * Runs an alchemy panel where the player fills three item slots, sees a gem price and mixes them
 * into one result. ClickSetItem opens a filtered item list for a slot. FinishSetItem prices the
 * filled combination and shows or hides the quantity dropdown, SetMultiplier turns the dropdown
 * choice into a gem multiplier and a mix count, and ClickMix pays, removes the ingredients, adds
 * the result and saves. ResultingItem is the rule engine behind all of these: it returns null for
 * an invalid mix and also records the matched recipe in currentRecipe, which ClickMix adds to the
 * static KnownRecipes list that Recipe reads when listing recipes.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class AlchemistScript : MonoBehaviour
{
	/// <summary>
	/// Set to this panel's GameObject in Start; being static, it refers to whichever instance
	/// started last.
	/// </summary>
	public static GameObject Prefab;
	/// <summary>
	/// The three ingredient slots, where null means empty. ResultingItem, ResultPossible and
	/// SetMultiplier all read them, and ClickMix clears them after a mix.
	/// </summary>
	public Item i1;
	public Item i2;
	public Item i3;
	/// <summary>
	/// False when SetMultiplier finds fewer matching items than the chosen mix count; ClickMix then
	/// refuses any mix whose multiplier is above 1.
	/// </summary>
	bool multiEnabled;

	/// <summary>
	/// Gems per single mix, set by FinishSetItem from the kind of result.
	/// </summary>
	int cost = 5;
	/// <summary>
	/// Gem multiplier for bulk mixes. The price is cost * multiplier, so bulk options charge less
	/// than one price per mix; x5 charges 3 times cost.
	/// </summary>
	int multiplier = 1;
	/// <summary>
	/// Slot number passed to the latest ClickSetItem call.
	/// </summary>
	public static int CurrentIndex = 1;
	/// <summary>
	/// How many results one click produces; values below 2 take the single-mix path in ClickMix.
	/// </summary>
	int nummixes = 1;
	/// <summary>
	/// Recipe ids the player has completed. Being static, it is shared by every panel instance, and
	/// Recipe shows a recipe's text only if its id is here.
	/// </summary>
	public static List<int> KnownRecipes = new List<int>();
	/// <summary>
	/// Recipe id matched by the last ResultingItem call, or -1 when none matched.
	/// </summary>
	int currentRecipe = -1;
	/// <summary>
	/// Recipe ids stored in KnownRecipes and switched on by Recipe.
	/// </summary>
	const int TABLET_UPGRADE = 1;
	const int BOOST_JEWEL_UPGRADE = 2;
	const int GEMSTONE_UPGRADE = 3;
	const int INGOT_UPGRADE = 4;
	const int LEGENDARY_ENCHANT = 5;
	const int TEMPER_WEAPON = 6;
	const int PROPERTY_TRANSFER = 7;
	const int WHETSTONE = 8;
	const int OMNI = 9;
	const int TABLET_TRANSFER = 10;
	const int JEWELER = 11;
	// Use this for initialization
	void Start () {
		// Records the instance and fills the quantity dropdown once, before any slot is set.
		Prefab = gameObject;
		SetPickerData();
	}

	/// <summary>
	/// Returns the recipe description for an id, or "???" when the id is not yet known or not
	/// listed, so undiscovered recipes stay hidden.
	/// </summary>
	string Recipe(int index)
	{
		if (!KnownRecipes.Contains(index))
		{
			return "???";
		}
		else
		{
			switch(index)
			{
			case TABLET_UPGRADE:
				return "RECIPE: 3 Identical Tablets\nRESULT: 1 Upgraded Tablet"; 
			case BOOST_JEWEL_UPGRADE:
				return "RECIPE: 3 Mega-Boost Jewels\nRESULT: 1 Sustained Boost Jewel";
			case GEMSTONE_UPGRADE:
				return "RECIPE: 3 Identical Gemstones\nRESULT: 1 Upgraded Gemstone";
			case INGOT_UPGRADE:
				return "RECIPE: 3 Metal Ores or Ingots\nRESULT: 1 Upgraded Ingot";
			case LEGENDARY_ENCHANT:
				return "RECIPE: 1 Ascension Ingot + 1 Rare Equipment + 1 Legendary Equipment\n(NOTE: Rare and Legendary Equipment must be of the same basic type.)\nRESULT: Original Legendary with Rare Item's Modifiers";
			case TEMPER_WEAPON:
				return "RECIPE: 1 Ore or Ingot + 1 Ore or Ingot + 1 Equipment\n(NOTE: Resulting bonus level cannot exceed either material's maximum.)\nRESULT: Original Equipment with Upgraded Bonus Level";
			case PROPERTY_TRANSFER:
				return "RECIPE: 3 Equipment of the same Basic Type\n(NOTE: Prefix and/or Suffix must match on 2 of the items.  Those modifiers transfer.)\nRESULT: Original Equipment with any Prefix/Suffix Shared from Remaining 2 Items";
			case WHETSTONE:
				return "RECIPE: 2 Whetstones and 1 Equipment\nRESULT: Original Equipment with improved Quality";
			case OMNI:
				return "RECIPE: 1 Omnistone Alpha, 1 Omnistone Omega, 1 Tier 5 Equipment\n"
				+ "RESULT: Original Equipment at Maximum Tier";
			case TABLET_TRANSFER:
				return "RECIPE: 1 Class Tablet + 1 Ascension Ingot + 1 Skill Gem\n"
				+ "RESULT: 1 Tablet for the Skill Gem's base Hero class";
			case JEWELER:
				return "RECIPE: 1 Jeweler's Orb, 1 Jeweler's Dust, 1 Unsocketed Equipment\n"
				+ "RESULT: Original Equipment with Socket";
			default:
				return "???";
			}
		}
	}

	public void ClickRecipes()
	{
		// Builds one text holding every recipe, separated by blank lines in this fixed order, and
		// shows it in a scroll window; unknown recipes appear as "???".
		string str = string.Empty;
		str += Recipe(PROPERTY_TRANSFER);
		str += "\n\n" + Recipe(INGOT_UPGRADE);
		str += "\n\n" + Recipe(GEMSTONE_UPGRADE);
		str += "\n\n" + Recipe(TABLET_UPGRADE);
		str += "\n\n" + Recipe(BOOST_JEWEL_UPGRADE);
		str += "\n\n" + Recipe(TEMPER_WEAPON);
		str += "\n\n" + Recipe(LEGENDARY_ENCHANT);
		str += "\n\n" + Recipe(PROPERTY_TRANSFER);
		str += "\n\n" + Recipe(WHETSTONE);
		str += "\n\n" + Recipe(TABLET_TRANSFER);
		str += "\n\n" + Recipe(OMNI);
		str += "\n\n" + Recipe(JEWELER);
		TextScript.ShowScrollText("Alchemy Recipes", str);
	}

	// Update is called once per frame
	void Update () {
		// Escape closes the panel the same way a finished mix does.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Close ();
		}
	}

	public static void CloseOpen()
	{
		// Replaces the open panel with a fresh clone loaded from Resources, which resets slots,
		// cost and dropdown. objectClicked stays true because a panel remains open.
		Destroy(GameObject.Find("AlchemistPrefab(Clone)").gameObject);
		TownScript.objectClicked = true;
		GameObject obj = (GameObject)Instantiate(Resources.Load("AlchemistPrefab"));
		// Passing false keeps the prefab's local layout rather than its world position when it is
		// parented under the Canvas.
		obj.transform.SetParent (GameObject.Find("Canvas").transform, false);
	}

	public static void Close()
	{
		// Destroys the clone found by its instantiated name and clears objectClicked, so the town
		// view no longer counts a panel as open.
		Destroy(GameObject.Find("AlchemistPrefab(Clone)").gameObject);
		TownScript.objectClicked = false;
	}

	public void ClickMix()
	{
		// Checks run in this order: enough gems for cost * multiplier, then a valid result, then
		// enough items for a bulk mix. The ResultingItem call here also refreshes currentRecipe.
		if (PrimaryData._gems.toDouble() < cost * multiplier)
		{
			TextScript.ShowTempLabel("Not enough gems to perform this recipe!", 1);
			return;
		}
		else if (ResultingItem() == null)
		{
			TextScript.ShowTempLabel("That combination does not yield any new item!",1);
			currentRecipe = -1;
			return;
		}
		// multiEnabled is checked only when multiplier is above 1, so a x1 mix skips this check.
		if (multiplier > 1 && !multiEnabled)
		{
			return;
		}
		// Gems are taken before any item is removed. Every slot item that is not itself a gemstone
		// then has RemoveGem called on it.
		PrimaryData._gems.SubtractNumber(cost * multiplier);
		if (i1.type != Item.GEMSTONE)
		{
			i1.RemoveGem();
		}
		if (i2.type != Item.GEMSTONE)
		{
			i2.RemoveGem();
		}
		if (i3.type != Item.GEMSTONE)
		{
			i3.RemoveGem();
		}
		if (nummixes < 2)
		{
			// Single mix: the result is built from the slot items, then each slot item is removed
			// from the list its location points to (1 is taken as the inventory, anything else as
			// storage), and the result goes to the inventory.
			Item item = ResultingItem();
			if (i1.location == 1)
			{
				InventoryScript.inventory.Remove(i1);
			}
			else
			{
				StorageScript.inventory.Remove(i1);
			}
			
			if (i2.location == 1)
			{
				InventoryScript.inventory.Remove(i2);
			}
			else
			{
				StorageScript.inventory.Remove(i2);
			}
			
			if (i3.location == 1)
			{
				InventoryScript.inventory.Remove(i3);
			}
			else
			{
				StorageScript.inventory.Remove(i3);
			}
			
			InventoryScript.AddItem(item);
			// A recipe is announced only the first time its id is added.
			if (!KnownRecipes.Contains(currentRecipe))
			{
				KnownRecipes.Add(currentRecipe);
				TextScript.ShowTempLabel("New recipe discovered!", 2);
				SoundEffectScript.PlayAchievement();
			}
			TextScript.ShowText("Alchemy Successful!", "You've successfully combined:\n"
				+ i1.Name() + "\n" + i2.Name() + "\n" + i3.Name() + "\n\nResulting item: " + item.Name());
		}
		else
		{
			// Each bulk iteration removes one item matching each slot's kind, looking in the
			// inventory first and then in storage. The break right after Remove is required,
			// because changing a list while a foreach walks it throws an exception.
			for (int i = 0; i < nummixes; i++)
			{
				// Each flag records whether the inventory already supplied that slot's item, so
				// storage is searched only when it did not.
				bool flag1 = false;
				bool flag2 = false;
				bool flag3 = false;
				foreach (Item iter in InventoryScript.inventory)
				{
					if (SameKind(iter, i1))
					{
						flag1 = true;
						InventoryScript.inventory.Remove(iter);
						break;
					}
				}
				if (!flag1)
				{
					foreach (Item iter in StorageScript.inventory)
					{
						if (SameKind(iter, i1))
						{
							flag1 = true;
							StorageScript.inventory.Remove(iter);
							break;
						}
					}
				}
				foreach (Item iter in InventoryScript.inventory)
				{
					if (SameKind(iter, i2))
					{
						flag2 = true;
						InventoryScript.inventory.Remove(iter);
						break;
					}
				}
				if (!flag2)
				{
					foreach (Item iter in StorageScript.inventory)
					{
						if (SameKind(iter, i2))
						{
							flag2 = true;
							StorageScript.inventory.Remove(iter);
							break;
						}
					}
				}
				foreach (Item iter in InventoryScript.inventory)
				{
					if (SameKind(iter, i3))
					{
						flag3 = true;
						InventoryScript.inventory.Remove(iter);
						break;
					}
				}
				if (!flag3)
				{
					foreach (Item iter in StorageScript.inventory)
					{
						if (SameKind(iter, i3))
						{
							flag3 = true;
							StorageScript.inventory.Remove(iter);
							break;
						}
					}
				}
				// A fresh ResultingItem call per iteration gives each mix its own result object.
				// It reads the slot items, which stay set during the loop even when they were
				// among the items removed.
				Item item = ResultingItem();
				InventoryScript.AddItem(item);
			}
			// Discovery and the summary run once for the whole batch; the summary shows the result
			// name followed by the count nummixes.
			if (!KnownRecipes.Contains(currentRecipe))
			{
				KnownRecipes.Add(currentRecipe);
				TextScript.ShowTempLabel("New recipe discovered!", 2);
				SoundEffectScript.PlayAchievement();
			}
			TextScript.ShowText("Alchemy Successful!", "You've successfully combined:\n"
			                    + i1.Name() + "\n" + i2.Name() + "\n" + i3.Name() + "\n\nResulting item: " + ResultingItem().Name()+ " x" + nummixes);
		}
		// Clearing the slots, closing the panel, refreshing the resource text and saving end every
		// successful mix.
		i1 = null; i2 = null; i3 = null;
		Close();
		TownScript.SetResourceTextGlobal();
		(new SaveData()).Save();
	}

	/// <summary>
	/// Bonus levels that one ore or ingot adds in a tempering mix; any other name adds 0.
	/// </summary>
	int bonusNum(Item item)
	{
		switch (item._name)
		{
		case "Iron Ore": return 1;
		case "Iron Ingot": return 4;
		case "Steel Ingot": return 10;
		case "Orichalcum Ingot": return 30;
		case "Mithril Ingot": return 90;
		default: return 0;
		}
	}

	/// <summary>
	/// Highest total bonus level that a tempering material allows. Example: an item at 195 with an
	/// Iron Ingot and a Steel Ingot would reach 195 + 4 + 10 = 209, above the Iron Ingot cap of
	/// 200, so ResultingItem rejects it. Unlisted names cap at 0.
	/// </summary>
	int maxUpgradeLevel(Item item)
	{
		switch(item._name)
		{
		case "Iron Ore": return 100;
		case "Iron Ingot": return 200;
		case "Steel Ingot": return 350;
		case "Orichalcum Ingot": return 1000;
		case "Mithril Ingot": return 10000;
		default: return 0;
		}
	}
	
	bool ItemIsEpicOrLegendary(Item i)
	{
		return i.rarity == Item.LEGENDARY || i.rarity == Item.EPIC;
	}

	bool SameKind(Item x, Item slot)
	{
		// Two items count as the same ingredient when name and tier match and the candidate is not
		// marked to keep; tablets must also match bonus level. Used to count and remove bulk
		// ingredients.
		return x.Name() == slot.Name() && x.tier == slot.tier && !x.MarkedToKeep
			&& (slot.type != Item.TABLET || x.bonusLevel == slot.bonusLevel);
	}

	int CountLike(Item slot)
	{
		// Counts matching items across inventory and storage, which includes the slot items
		// themselves when they sit in those lists.
		return InventoryScript.inventory.Count(x => SameKind(x, slot)) + StorageScript.inventory.Count(x => SameKind(x, slot));
	}

	Item ResultingItem()
	{
		// Tries recipes in a fixed order: tablet recipes, three identical jewels or gemstones,
		// every recipe involving an item with consumableNotUseable, then same-type property
		// transfer. The consumable branch always returns, so property transfer is reached only
		// when no slot holds such an item. Any empty slot gives null.
		if (i1 == null || i2 == null || i3 == null)
		{
			return null;
		}
		// Tablet recipes need a tablet in the first slot. Three tablets equal in name, tier and
		// bonus level give the same tablet one tier higher; for example, three tier 2 tablets make
		// one tier 3.
		if (i1.type == Item.TABLET) //IF TABLETS
		{
			if (i1.Name() == i2.Name() && i1.Name() == i3.Name()
			    && i1.tier == i2.tier && i1.tier == i3.tier
			    && i1.bonusLevel == i2.bonusLevel && i1.bonusLevel == i3.bonusLevel)
			{
				currentRecipe = TABLET_UPGRADE;
				return new Item(i1._name, string.Empty, string.Empty,
				                Color.white, Item.TABLET, i1.bonusLevel, i1.quality) { tier = i1.tier + 1 };
			}
			else if (i2._name == "Ascension Ingot" && i3.type == Item.SKILL_GEM)
			{
				// Tablet transfer needs the exact order tablet, Ascension Ingot, skill gem. A
				// negative base class number from the gem's suffix means no tablet can be made.
				if (SkillScript.BaseHeroClassNum(i3._suffix) < 0)
				{
					return null;
				}
				currentRecipe = TABLET_TRANSFER;
				return new Item("Class Tablet", string.Empty, string.Empty, Color.white,
				           Item.TABLET, SkillScript.BaseHeroClassNum(i3._suffix), 1);
			}
		}
		// Three items with equal names: Mega-Boost Jewels become one Sustained Boost Jewel, and
		// gemstones below quality 12 become one gemstone with quality + 1 and the first gemstone's
		// bonus level. Other equal-name sets fall through.
		if (i1.Name() == i2.Name() && i1.Name() == i3.Name())
		{
			if (i1.Name().Contains("Mega-Boost Jewel"))
			{
				currentRecipe = BOOST_JEWEL_UPGRADE;
				return new Item("Sustained Boost Jewel", string.Empty, string.Empty, 
				                Color.white, Item.CONSUMABLE, 0, 1);
			}
			else if ( i1.type == Item.GEMSTONE)
			{
				if (i1.quality < 12)
				{
					//Upgrade Gemstone.
					currentRecipe = GEMSTONE_UPGRADE;
					return new Item("Gem Stone", string.Empty, string.Empty, Color.white,
					                Item.GEMSTONE, i1.bonusLevel, (int)(i1.quality + 1));
				}
			}
		}
		if (i1.consumableNotUseable || i2.consumableNotUseable || i3.consumableNotUseable)
		{
			// From here on every path returns. Three equal names follow the upgrade chain, and a
			// name outside the chain resets currentRecipe and gives null.
			if (i1._name == i2._name && i1._name == i3._name)
			{
				currentRecipe = INGOT_UPGRADE;
				switch (i1._name)
				{
				case "Iron Ore":
					return new Item("Iron Ingot", string.Empty, string.Empty, Color.white,
					           Item.CONSUMABLE, 0, 1);
				case "Iron Ingot":
					return new Item("Steel Ingot", string.Empty, string.Empty, Color.white,
					           Item.CONSUMABLE, 0, 1);
				case "Steel Ingot":
					return new Item("Orichalcum Ingot", string.Empty, string.Empty, Color.white,
					           Item.CONSUMABLE, 0, 1);
				case "Orichalcum Ingot":
					return new Item("Mithril Ingot", string.Empty, string.Empty, Color.white,
					           Item.CONSUMABLE, 0, 1);
				case "Ascension Ingot":
					return new Item("Tablet of Ascension", string.Empty, string.Empty, Color.white,
					           Item.TABLET, 0, 1);
				case "Ascension Ore":
					return new Item("Ascension Ingot", string.Empty, string.Empty, Color.white,
					           Item.CONSUMABLE, 0, 1);
				default:
					currentRecipe = -1;
					return null;
				}
			}
			else
			{
				// Ascension Ore works only as three identical ores, so a mixed set containing it
				// fails.
				if (i1._name == "Ascension Ore" || i2._name == "Ascension Ore" || i3._name == "Ascension Ore")
				{
					return null;
				}
				else if (i1._name == "Ascension Ingot" || i2._name == "Ascension Ingot" || i3._name == "Ascension Ingot")
				{
					// currentRecipe is set before the checks below. The ingot may sit in any slot.
					// The other two items must share a type; one must be epic or legendary
					// equipment, and the other must be equipment whose base is neither and which
					// carries a prefix or suffix. The result copies the epic or legendary item and
					// takes both affixes from the other item, replacing its own.
					currentRecipe = LEGENDARY_ENCHANT;
					if (i1._name == "Ascension Ingot")
					{
						if (i2.type != i3.type)
						{
							return null;
						}
						if (i2.isEquipment() && ItemIsEpicOrLegendary(i2) && i3.isEquipment() && !i3.baseIsLegendaryOrEpic())
						{
							if (i3._prefix != string.Empty || i3._suffix != string.Empty)
							{
							Item ret = i2.Copy();
							ret._prefix = i3._prefix; ret._suffix = i3._suffix;
							ret.SetEquipmentValues();
							return ret;
							}
						}
						if (i3.isEquipment() && ItemIsEpicOrLegendary(i3) && i2.isEquipment() && !i2.baseIsLegendaryOrEpic())
						{
							if (i2._prefix != string.Empty || i2._suffix != string.Empty)
							{
							Item ret = i3.Copy();
							ret._prefix = i2._prefix; ret._suffix = i2._suffix;
							ret.SetEquipmentValues();
							return ret;
							}
						}
					}
					if (i2._name == "Ascension Ingot")
					{
						if (i1.type != i3.type)
						{
							return null;
						}
						if (i1.isEquipment() && ItemIsEpicOrLegendary(i1) && i3.isEquipment() && !i3.baseIsLegendaryOrEpic())
						{
							if (i3._prefix != string.Empty || i3._suffix != string.Empty)
							{
							Item ret = i1.Copy();
							ret._prefix = i3._prefix; ret._suffix = i3._suffix;
							ret.SetEquipmentValues();
							return ret;
							}
						}
						if (i3.isEquipment() && ItemIsEpicOrLegendary(i3) && i1.isEquipment() && !i1.baseIsLegendaryOrEpic())
						{
							if (i1._prefix != string.Empty || i1._suffix != string.Empty)
							{
							Item ret = i3.Copy();
							ret._prefix = i1._prefix; ret._suffix = i1._suffix;
							ret.SetEquipmentValues();
							return ret;
							}
						}
					}
					if (i3._name == "Ascension Ingot")
					{
						if (i1.type != i2.type)
						{
							return null;
						}
						if (i2.isEquipment() && ItemIsEpicOrLegendary(i2) && i1.isEquipment() && !i1.baseIsLegendaryOrEpic())
						{
							if (i1._prefix != string.Empty || i1._suffix != string.Empty)
							{
							Item ret = i2.Copy();
							ret._prefix = i1._prefix; ret._suffix = i1._suffix;
							ret.SetEquipmentValues();
							return ret;
							}
						}
						if (i1.isEquipment() && ItemIsEpicOrLegendary(i1) && i2.isEquipment() && !i2.baseIsLegendaryOrEpic())
						{
							if (i2._prefix != string.Empty || i2._suffix != string.Empty)
							{
							Item ret = i1.Copy();
							ret._prefix = i2._prefix; ret._suffix = i2._suffix;
							ret.SetEquipmentValues();
							return ret;
							}
						}
					}
				}
				else if (i1._name == "Whetstone" || i2._name == "Whetstone" || i3._name == "Whetstone")
				{
					// Whetstone mix: the first slot holding a whetstone decides the branch, and
					// the other two slots must hold one more whetstone and one equipment, in
					// either order. Quality rises by 0.1 up to 2, and items already at 2 or more
					// are refused; for example, 1.95 becomes 2.05 and is clamped to 2.
					if (i1._name == "Whetstone")
					{
						if (!(i2._name == "Whetstone" && i3.isEquipment()) && !(i3._name == "Whetstone" && i2.isEquipment()))
						{
							return null;
						}
						if (i2._name == "Whetstone")
						{
							if (i3.quality >= 2)
							{
								return null;
							}
							Item ret = i3.Copy();
							ret.quality += 0.1;
							if (ret.quality > 2)
							{
								ret.quality = 2;
							}
							ret.SetEquipmentValues();
							currentRecipe = WHETSTONE;
							return ret;
						}
						else if (i3._name == "Whetstone")
						{
							if (i2.quality >= 2)
							{
								return null;
							}
							Item ret = i2.Copy();
							ret.quality += 0.1;
							if (ret.quality > 2)
							{
								ret.quality = 2;
							}
							ret.SetEquipmentValues();
							currentRecipe = WHETSTONE;
							return ret;
						}
					}
					else if (i2._name == "Whetstone")
					{
						if (!(i1._name == "Whetstone" && i3.isEquipment()) && !(i3._name == "Whetstone" && i1.isEquipment()))
						{
							return null;
						}
						if (i1._name == "Whetstone")
						{
							if (i3.quality >= 2)
							{
								return null;
							}
							Item ret = i3.Copy();
							ret.quality += 0.1;
							if (ret.quality > 2)
							{
								ret.quality = 2;
							}
							ret.SetEquipmentValues();
							currentRecipe = WHETSTONE;
							return ret;
						}
						else if (i3._name == "Whetstone")
						{
							if (i1.quality >= 2)
							{
								return null;
							}
							Item ret = i1.Copy();
							ret.quality += 0.1;
							if (ret.quality > 2)
							{
								ret.quality = 2;
							}
							ret.SetEquipmentValues();
							currentRecipe = WHETSTONE;
							return ret;
						}
					}
					else if (i3._name == "Whetstone")
					{
						if (!(i1._name == "Whetstone" && i2.isEquipment()) && !(i2._name == "Whetstone" && i1.isEquipment()))
						{
							return null;
						}
						if (i1._name == "Whetstone")
						{
							if (i2.quality >= 2)
							{
								return null;
							}
							Item ret = i2.Copy();
							ret.quality += 0.1;
							if (ret.quality > 2)
							{
								ret.quality = 2;
							}
							ret.SetEquipmentValues();
							currentRecipe = WHETSTONE;
							return ret;
						}
						else if (i2._name == "Whetstone")
						{
							if (i1.quality >= 2)
							{
								return null;
							}
							Item ret = i1.Copy();
							ret.quality += 0.1;
							if (ret.quality > 2)
							{
								ret.quality = 2;
							}
							ret.SetEquipmentValues();
							currentRecipe = WHETSTONE;
							return ret;
						}
					}
				}
				else if (i1._name == "Omnistone Alpha" || i2._name == "Omnistone Alpha" || i3._name == "Omnistone Alpha")
				{
					// Same slot pattern as the whetstones, using Omnistone Alpha, Omnistone Omega
					// and an equipment item. Only tier 5 equipment qualifies, and the copy is set
					// to tier 6.
					if (i1._name == "Omnistone Alpha")
					{
						if (!(i2._name == "Omnistone Omega" && i3.isEquipment()) && !(i3._name == "Omnistone Omega" && i2.isEquipment()))
						{
							return null;
						}
						if (i2._name == "Omnistone Omega")
						{
							if (i3.tier != 5)
							{
								return null;
							}
							Item ret = i3.Copy();
							ret.tier = 6;
							ret.SetEquipmentValues();
							currentRecipe = OMNI;
							return ret;
						}
						else if (i3._name == "Omnistone Omega")
						{
							if (i2.tier != 5)
							{
								return null;
							}
							Item ret = i2.Copy();
							ret.tier = 6;
							ret.SetEquipmentValues();
							currentRecipe = OMNI;
							return ret;
						}
					}
					else if (i2._name == "Omnistone Alpha")
					{
						if (!(i1._name == "Omnistone Omega" && i3.isEquipment()) && !(i3._name == "Omnistone Omega" && i1.isEquipment()))
						{
							return null;
						}
						if (i1._name == "Omnistone Omega")
						{
							if (i3.tier != 5)
							{
								return null;
							}
							Item ret = i3.Copy();
							ret.tier = 6;
							ret.SetEquipmentValues();
							currentRecipe = OMNI;
							return ret;
						}
						else if (i3._name == "Omnistone Omega")
						{
							if (i1.tier != 5)
							{
								return null;
							}
							Item ret = i1.Copy();
							ret.tier = 6;
							ret.SetEquipmentValues();
							currentRecipe = OMNI;
							return ret;
						}
					}
					else if (i3._name == "Omnistone Alpha")
					{
						if (!(i1._name == "Omnistone Omega" && i2.isEquipment()) && !(i2._name == "Omnistone Omega" && i1.isEquipment()))
						{
							return null;
						}
						if (i1._name == "Omnistone Omega")
						{
							if (i2.tier != 5)
							{
								return null;
							}
							Item ret = i2.Copy();
							ret.tier = 6;
							ret.SetEquipmentValues();
							currentRecipe = OMNI;
							return ret;
						}
						else if (i2._name == "Omnistone Omega")
						{
							if (i1.tier != 5)
							{
								return null;
							}
							Item ret = i1.Copy();
							ret.tier = 6;
							ret.SetEquipmentValues();
							currentRecipe = OMNI;
							return ret;
						}
					}
				}
				else if (i1._name == "Jeweler's Dust" || i2._name == "Jeweler's Dust" || i3._name == "Jeweler's Dust")
				{
					// Same pattern again with Jeweler's Dust, Jeweler's Orb and equipment that has
					// no socket; the copy gets exactly one socket.
					if (i1._name == "Jeweler's Dust")
					{
						if (!(i2._name == "Jeweler's Orb" && i3.isEquipment()) && !(i3._name == "Jeweler's Orb" && i2.isEquipment()))
						{
							return null;
						}
						if (i2._name == "Jeweler's Orb")
						{
							if (i3.numSockets > 0)
							{
								return null;
							}
							Item ret = i3.Copy();
							ret.numSockets = 1;
							ret.SetEquipmentValues();
							currentRecipe = JEWELER;
							return ret;
						}
						else if (i3._name == "Jeweler's Orb")
						{
							if (i2.numSockets > 0)
							{
								return null;
							}
							Item ret = i2.Copy();
							ret.numSockets = 1;
							ret.SetEquipmentValues();
							currentRecipe = JEWELER;
							return ret;
						}
					}
					else if (i2._name == "Jeweler's Dust")
					{
						if (!(i1._name == "Jeweler's Orb" && i3.isEquipment()) && !(i3._name == "Jeweler's Orb" && i1.isEquipment()))
						{
							return null;
						}
						if (i1._name == "Jeweler's Orb")
						{
							if (i3.numSockets > 0)
							{
								return null;
							}
							Item ret = i3.Copy();
							ret.numSockets = 1;
							ret.SetEquipmentValues();
							currentRecipe = JEWELER;
							return ret;
						}
						else if (i3._name == "Jeweler's Orb")
						{
							if (i1.numSockets > 0)
							{
								return null;
							}
							Item ret = i1.Copy();
							ret.numSockets = 1;
							ret.SetEquipmentValues();
							currentRecipe = JEWELER;
							return ret;
						}
					}
					else if (i3._name == "Jeweler's Dust")
					{
						if (!(i1._name == "Jeweler's Orb" && i2.isEquipment()) && !(i2._name == "Jeweler's Orb" && i1.isEquipment()))
						{
							return null;
						}
						if (i1._name == "Jeweler's Orb")
						{
							if (i2.numSockets > 0)
							{
								return null;
							}
							Item ret = i2.Copy();
							ret.numSockets = 1;
							ret.SetEquipmentValues();
							currentRecipe = JEWELER;
							return ret;
						}
						else if (i2._name == "Jeweler's Orb")
						{
							if (i1.numSockets > 0)
							{
								return null;
							}
							Item ret = i1.Copy();
							ret.numSockets = 1;
							ret.SetEquipmentValues();
							currentRecipe = JEWELER;
							return ret;
						}
					}
				}
				else
				{
					// Tempering: two consumable materials and one equipment, in any slots. The new
					// bonus level must stay within both materials' caps. Example: bonus 95 with
					// two Iron Ores gives 95 + 1 + 1 = 97, which is under the Iron Ore cap of 100.
					if (i1.consumableNotUseable && i2.consumableNotUseable && i3.isEquipment())
					{
						currentRecipe = TEMPER_WEAPON;
						if (i3.bonusLevel + bonusNum(i1) + bonusNum(i2) > maxUpgradeLevel(i1) 
						    || i3.bonusLevel + bonusNum(i1) + bonusNum(i2) > maxUpgradeLevel(i2))
						{
							return null;
						}
						Item ret = i3.Copy();
						ret.bonusLevel += bonusNum(i1) + bonusNum(i2);
						ret.SetEquipmentValues();
						return ret;
					}
					else if (i1.consumableNotUseable && i3.consumableNotUseable && i2.isEquipment())
					{
						currentRecipe = TEMPER_WEAPON;
						if (i2.bonusLevel + bonusNum(i1) + bonusNum(i3) > maxUpgradeLevel(i1) 
						    || i2.bonusLevel + bonusNum(i1) + bonusNum(i3) > maxUpgradeLevel(i3))
						{
							return null;
						}
						Item ret = i2.Copy();
						ret.bonusLevel += bonusNum(i1) + bonusNum(i3);
						ret.SetEquipmentValues();
						return ret;
					}
					else if (i2.consumableNotUseable && i3.consumableNotUseable && i1.isEquipment())
					{
						currentRecipe = TEMPER_WEAPON;
						if (i1.bonusLevel + bonusNum(i2) + bonusNum(i3) > maxUpgradeLevel(i2) 
						    || i1.bonusLevel + bonusNum(i2) + bonusNum(i3) > maxUpgradeLevel(i3))
						{
							return null;
						}
						Item ret = i1.Copy();
						ret.bonusLevel += bonusNum(i2) + bonusNum(i3);
						ret.SetEquipmentValues();
						return ret;
					}
				}
				// Reached when no consumable recipe matched, including a legendary enchant that
				// found no valid pair.
				currentRecipe = -1;
				return null;
			}
		}
		// Property transfer: three items of one type, none of them with an epic or legendary base.
		if (i1.type == i2.type && i1.type == i3.type)
		{
			if (i1.baseIsLegendaryOrEpic() || i2.baseIsLegendaryOrEpic() || i3.baseIsLegendaryOrEpic())
			{
				return null;
			}
			currentRecipe = PROPERTY_TRANSFER;
			string prefix = string.Empty;
			string suffix = string.Empty;
			// A prefix transfers only when exactly two slots share it and the third differs.
			// Example: prefixes A, A, B give A. A shared empty prefix leaves prefix empty, which
			// counts the same as no match.
			if (i1._prefix == i2._prefix && i1._prefix != i3._prefix)
			{
				prefix = i1._prefix;
			}
			else if (i2._prefix == i3._prefix && i2._prefix != i1._prefix)
			{
				prefix = i2._prefix;
			}
			else if (i1._prefix == i3._prefix && i1._prefix != i2._prefix)
			{
				prefix = i1._prefix;
			}
			if (i1._suffix == i2._suffix && i1._suffix != i3._suffix)
			{
				suffix = i1._suffix;
			}
			else if (i2._suffix == i3._suffix && i2._suffix != i1._suffix)
			{
				suffix = i2._suffix;
			}
			else if (i1._suffix == i3._suffix && i1._suffix != i2._suffix)
			{
				suffix = i1._suffix;
			}
			// Neither affix transfers, so there is no result.
			if (prefix == string.Empty && suffix == string.Empty)
			{
				return null;
			}
			if (prefix != string.Empty)
			{
				Item ret;
				// The copy is taken from the slot whose prefix differs from the shared one, so
				// that item gains the prefix and any shared suffix as well.
				if (prefix != i3._prefix)
				{
					ret = i3.Copy();
				}
				else if (prefix != i2._prefix)
				{
					ret = i2.Copy();
				}
				else
				{
					ret = i1.Copy();
				}
				ret._prefix = prefix;
				if (suffix != string.Empty)
				{
					ret._suffix = suffix;
				}
				ret.SetEquipmentValues();
				return ret;
			}
			else if (suffix != string.Empty)
			{
				//We don't want resulting elemental ability tablets to have multiple elemental abilities!
				if (i1.type == Item.SKILL_GEM)
				{
					// Any two skill gems whose names contain "Active" block the transfer; this
					// check applies only when no prefix transfers.
					if (i1._name.Contains("Active") && i2._name.Contains("Active"))
					{
						return null;
					}
					if (i1._name.Contains("Active") && i3._name.Contains("Active"))
					{
						return null;
					}
					if (i2._name.Contains("Active") && i3._name.Contains("Active"))
					{
						return null;
					}
				}
				Item ret;
				// As with the prefix, the copy comes from the item whose suffix differs from the
				// shared one.
				if (suffix != i3._suffix)
				{
					ret = i3.Copy();
				}
				else if (suffix != i2._suffix)
				{
					ret = i2.Copy();
				}
				else
				{
					ret = i1.Copy();
				}
				ret._suffix = suffix;
				if (prefix != string.Empty)
				{
					ret._prefix = prefix;
				}
				ret.SetEquipmentValues();
				return ret;
			}
		}
		return null;
	}

	public bool ResultPossible(Item testItem)
	{
		// Tells whether testItem could still lead to a valid mix given the filled slots. With two
		// filled slots it puts testItem in the first empty slot, runs ResultingItem and clears
		// that slot again; with three filled slots the current slots are tested unchanged. Either
		// way currentRecipe may change. With one filled slot it accepts only a matching tablet, a
		// matching Mega-Boost Jewel or a matching gemstone below quality 12.
		if (i1 == null && i2 == null && i3 == null)
		{
			return true;
		}
		// b1 becomes the first filled slot and b2 a second filled slot, or null when only one slot
		// is filled. Example: with only i3 set, b1 is i3 and b2 is null.
		Item b1 = i1;
		if (b1 == null && i2 != null)
		{
			b1 = i2;
		}
		else if (b1 == null && i3 != null)
		{
			b1 = i3;
		}
		Item b2 = i2;
		if (b1 == i2)
		{
			b2 = i3;
		}
		if (b2 == null && b1 == i1)
		{
			b2 = i3;
		}
		if (b2 != null)
		{
			if (i1 == null)
			{
				i1 = testItem;
			}
			else if (i2 == null)
			{
				i2 = testItem;
			}
			else if (i3 == null)
			{
				i3 = testItem;
			}
			bool value = ResultingItem () != null;
			if (i1 == testItem)
			{
				i1 = null;
			}
			if (i2 == testItem)
			{
				i2 = null;
			}
			if (i3 == testItem)
			{
				i3 = null;
			}
			return value;
		}
		// With one filled slot, only same-name upgrades can be predicted from a single item.
		if (b1.type == Item.TABLET && b1.Name() == testItem.Name()
		    	&& b1.tier == testItem.tier && b1.bonusLevel == testItem.bonusLevel)
		{
			return true;
		}
		else if (b1.Name() == testItem.Name())
		{
			if (b1.Name().Contains("Mega-Boost Jewel"))
			{
				return true;
			}
			else if (b1.type == Item.GEMSTONE)
			{
				if (b1.quality < 12) 
				{
					//Upgrade Gemstone.
					return true;
				}
			}
		}
		return false;
	}

	public void SetMultiplier()
	{
		// Needs all three slots. The dropdown index follows the option order in SetPickerData, and
		// MAX uses -1 for both values until the item count is known.
		if (i1 == null || i2 == null || i3 == null)
		{
			return;
		}
		switch (transform.Find("Dropdown").transform.GetComponent<Dropdown>().value)
		{
		case 0:
			multiplier = 1;
			nummixes = 1;
			break;
		case 1:
			multiplier = 3;
			nummixes = 5;
			break;
		case 2:
			multiplier = 6;
			nummixes = 10;
			break;
		case 3:
			multiplier = 15;
			nummixes = 25;
			break;
		case 4:
			multiplier = 60;
			nummixes = 100;
			break;
		case 5:
			multiplier = -1;
			nummixes = -1;
			break;
		}
		
		// Each slot's item is counted across inventory and storage, divided by how many slots hold
		// that kind, and the fewest whole mixes wins. For example, 8 copies of one item allow 2 mixes.
		int max = new[] { i1, i2, i3 }.Min(s => CountLike(s) / new[] { i1, i2, i3 }.Count(t => SameKind(t, s)));
		
		// MAX mixes as many times as the items allow and charges 60 percent of that many prices,
		// at least one. Example: max 10 gives multiplier 6; max 1 gives 0.6, which is raised to 1.
		if (multiplier == -1)
		{
			transform.Find("TextMultiplier/TextMaxQuantity").GetComponent<Text>().text = "(x" + max + ")";
			multiplier = (int)System.Math.Max(1, max * 0.6);
			nummixes = max;
		}
		else
		{
			transform.Find("TextMultiplier/TextMaxQuantity").GetComponent<Text>().text = string.Empty;
		}
		
		// Too few items disables bulk mixing and replaces the price text with a warning.
		if (max < nummixes)
		{
			multiEnabled = false;
			
			transform.Find("MixButton").transform.Find("Text").GetComponent<Text>().text = "Not enough items!";
		}
		else
		{
			multiEnabled = true;
			transform.Find("MixButton").transform.Find("Text").GetComponent<Text>().text = "Mix ~ " + cost * multiplier + " Gems";
		}
	}

	void SetPickerData()
	{
		// Fills the quantity dropdown; the option order must match the case numbers in
		// SetMultiplier.
		Dropdown drop = transform.Find("Dropdown").transform.GetComponent<Dropdown>();
		
		List<string> options = new List<string>();
		options.Add("x1");
		options.Add("x5");
		options.Add("x10");
		options.Add("x25");
		options.Add("x100");
		options.Add("MAX");
		drop.AddOptions(options);
	}

	bool ItemAlreadySet(Item i)
	{
		// Compares references, so a different item with the same name is not treated as set.
		return i == i1 || i == i2 || i == i3;
	}

	public void ClickSetItem(int index)
	{
		// A second click while the list is open only closes the list. Otherwise the slot is
		// recorded in CurrentIndex and the candidate list is built.
		if (transform.Find("ItemListPrefab").gameObject.activeSelf)
		{
			transform.Find("ItemListPrefab").gameObject.SetActive(false);
			return;
		}
		CurrentIndex = index;
		// Inventory candidates are tablets below tier 6, Mega-Boost Jewels and consumable
		// materials. The loop below adds items with a prefix or suffix, gemstones, and
		// non-accessory epic or legendary items that are usable in alchemy and carry no attached
		// skill gem. Storage adds only tablets below tier 6, consumable materials and gemstones.
		// Items already in a slot or marked to keep are left out.
		List<Item> invSorted = InventoryScript.inventory.Where(x => ((x.type == Item.TABLET && x.tier < 6)
			|| x._name == "Mega-Boost Jewel" || x.consumableNotUseable) && !ItemAlreadySet(x) && !x.MarkedToKeep).ToList();
		foreach(Item i in InventoryScript.inventory)
		{
			if ((i._prefix != string.Empty || i._suffix != string.Empty || i.type == Item.GEMSTONE
			     || ((i.rarity == Item.LEGENDARY || i.rarity == Item.EPIC) && i.type != Item.ACCESSORY)) &&
			    !i.CannotUseInAlchemy()&& !i.MarkedToKeep && !ItemAlreadySet(i) && i.AttachedSkillGem == string.Empty)
			{
				invSorted.Add(i);
			}
		}
		foreach(Item i in StorageScript.inventory)
		{
			if (((i.type == Item.TABLET && i.tier < 6) || i.consumableNotUseable || i.type == Item.GEMSTONE) && !ItemAlreadySet(i) && !i.MarkedToKeep)
			{
				invSorted.Add(i);
			}
		}
		// OrderBy is stable, so sorting by name and then by type groups items by type with names
		// in order inside each group.
		invSorted = invSorted.OrderBy(x => x.Name()).OrderBy(x => x.type).ToList();
		ItemListScript sc = transform.Find("ItemListPrefab").transform.GetComponent<ItemListScript>();
		sc.numItemsPerPage = 5;
		sc.SetInventory(invSorted, (int)ListItemScript.Status.ALCHEMIST);
		transform.Find("ItemListPrefab").gameObject.SetActive(true);
	}

	public void FinishSetItem()
	{
		// Closes the list and resets to a single mix. With all slots set, it shows the mix button
		// and prices the mix by the kind of result. Quantity controls appear only for ingot,
		// gemstone, tablet and boost jewel results, and there the dropdown is reset to x1. With
		// any slot empty, the mix controls are hidden.
		transform.Find("ItemListPrefab").gameObject.SetActive(false);
		multiplier = 1;
		nummixes = 1;
		if (i1 != null && i2 != null && i3 != null)
		{
			transform.Find("MixButton").gameObject.SetActive(true);
			// Each branch calls ResultingItem again, which builds a new item and sets
			// currentRecipe on every call.
			if (ResultingItem() != null && ResultingItem().Name().Contains("Ingot"))
			{
				if (i1.Name().Contains("Ascension"))
				{
					cost = 3;
				}
				else
				{
					cost = 1;
				}
				transform.Find("MixButton").transform.Find("Text").GetComponent<Text>().text = "Mix ~ " + cost * multiplier + " Gems";
				transform.Find("Dropdown").gameObject.SetActive(true);
				transform.Find("TextMultiplier").gameObject.SetActive(true);
				transform.Find("Dropdown").transform.GetComponent<Dropdown>().value = 0;
			}
			else if (ResultingItem() != null && ResultingItem()._name == "Gem Stone")
			{
				cost = 1;
				transform.Find("MixButton").transform.Find("Text").GetComponent<Text>().text = "Mix ~ " + cost * multiplier + " Gems";
				transform.Find("Dropdown").gameObject.SetActive(true);
				transform.Find("TextMultiplier").gameObject.SetActive(true);
				transform.Find("Dropdown").transform.GetComponent<Dropdown>().value = 0;
			}
			else if (ResultingItem() != null && ResultingItem().Name().Contains("Tablet"))
			{
				if (i1.Name().Contains("Ascension"))
				{
					cost = 3;
				}
				else
				{
					cost = 2;
				}
				transform.Find("MixButton").transform.Find("Text").GetComponent<Text>().text = "Mix ~ " + cost * multiplier + " Gems";
				transform.Find("Dropdown").gameObject.SetActive(true);
				transform.Find("TextMultiplier").gameObject.SetActive(true);
				transform.Find("Dropdown").transform.GetComponent<Dropdown>().value = 0;
			}
			else if (ResultingItem() != null && ResultingItem().IsSocketed())
			{
				// Socketed results cost 100 gems and allow only single mixes, as does the fallback
				// below at 3 gems.
				cost = 100;
				transform.Find("MixButton").transform.Find("Text").GetComponent<Text>().text = "Mix ~ " + cost * multiplier + " Gems";
				transform.Find("Dropdown").gameObject.SetActive(false);
				transform.Find("TextMultiplier").gameObject.SetActive(false);
			}
			else if (ResultingItem() != null && ResultingItem()._name == "Sustained Boost Jewel")
			{
				cost = 3;
				transform.Find("MixButton").transform.Find("Text").GetComponent<Text>().text = "Mix ~ " + cost * multiplier + " Gems";
				transform.Find("Dropdown").gameObject.SetActive(true);
				transform.Find("TextMultiplier").gameObject.SetActive(true);
				transform.Find("Dropdown").transform.GetComponent<Dropdown>().value = 0;
			}
			else
			{
				cost = 3;
				transform.Find("MixButton").transform.Find("Text").GetComponent<Text>().text = "Mix ~ " + cost * multiplier + " Gems";
				transform.Find("Dropdown").gameObject.SetActive(false);
				transform.Find("TextMultiplier").gameObject.SetActive(false);
			}
		}
		else
		{
			transform.Find("MixButton").gameObject.SetActive(false);
			transform.Find("Dropdown").gameObject.SetActive(false);
			transform.Find("TextMultiplier").gameObject.SetActive(false);
		}
	}
}
