/*
 * Runs the blacksmith panel. On Start it fills two scroll grids, alternating between them, with
 * inventory and equipped hero items that can still be upgraded, and shows gold, building level and
 * the building's next upgrade price. The static interval is kept across rebuilds and sets both
 * which items are listed and what cost each row quotes. A value of 0 means "up to the cap", and 1,
 * 5 and 10 have step buttons. Changing the interval, upgrading the building, or a row that can no
 * longer take a step all call CloseOpen, which replaces the panel so Start runs again.
 * MaxUpgradeLevel ties the item bonus cap to the building level.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BlacksmithScript : MonoBehaviour
{
	bool hasItems;
	public static int interval = 1;
	/// <summary>
	/// Template built once per panel by AddItem and then cloned for every row, so the original list
	/// item object is never parented into a grid.
	/// </summary>
	GameObject liPrefab;
	public void ClickInterval(int num)
	{
		interval = num;
		CloseOpen();
	}
	public void ClickUpgrade()
	{
		if (PrimaryData._gold.IsGreaterThanOrEqualTo(UpgradeCost(BuilderScript.BlacksmithLevel + 1)))
		{
			// Gold is taken only after the check passes. Save runs after the level increment so
			// the new level is stored, and CloseOpen redraws the panel with the raised cap and the
			// next price.
			PrimaryData._gold.SubtractNumber(UpgradeCost(BuilderScript.BlacksmithLevel + 1));
			TownScript.SetResourceTextGlobal();
			BuilderScript.BlacksmithLevel++;
			SaveData sc = new SaveData();
			sc.Save();
			CloseOpen();
		}
		else
		{
			TextScript.ShowTempLabel("Not enough gold!", 1.5f);
		}
	}
	public void SetGoldText()
	{
		transform.Find("GoldText/Text").GetComponent<Text>().text = PrimaryData._gold.StringVersionC();
	}
	/// <summary>
	/// Levels 2 to 5 have fixed prices, and higher levels use 5^(level+3)*100. For level 6 that is
	/// 5^9*100 = 195,312,500. The result is capped at 1000^100.
	/// </summary>
	IdleNumber UpgradeCost (int level)
	{
		if (level == 2)
			return new IdleNumber(25000);
		else if (level == 3)
			return new IdleNumber(150000);
		else if (level == 4)
			return new IdleNumber(1000000);
		else if (level == 5)
			return new IdleNumber(10000000);
		else
		{
			double i = (Math.Pow(5, level + 3) * 100);
			if (i < 0 || i > Math.Pow(1000, 100))
				i = Math.Pow(1000, 100);
			return new IdleNumber(i);
		}
	}
	public static int MaxUpgradeLevel()
	{
		// Level 1 gives 2 + 1 = 3. Level 3 gives 6 + (int)5.8 = 11, because the power is
		// truncated.
		return BuilderScript.BlacksmithLevel * 2 + (int)Math.Pow(BuilderScript.BlacksmithLevel, 1.6f);
	}
	public static void CloseOpen() {
		Destroy (GameObject.Find ("BlacksmithPrefab(Clone)").gameObject);
		TownScript.objectClicked = true;
		var go = (GameObject)Instantiate (Resources.Load ("BlacksmithPrefab"));
		go.transform.SetParent (GameObject.Find ("Canvas").transform, false);
	}
	private void SetItems()
	{
		Transform evenGrid = transform.Find("Frame").transform.Find("InventoryPanel").transform.Find("Scroll View").transform.Find("Grid").transform;
		Transform oddGrid = transform.Find("Frame").transform.Find("InventoryPanel").transform.Find("Scroll View2").transform.Find("Grid").transform;
		// Starts at -1 so the first listed item gets index 0 and goes to the even grid. The
		// counter is shared by both loops, so the alternation carries on into equipped items.
		int ItemCount = -1;
		foreach (Item i in InventoryScript.inventory)
		{
			if (i.type != Item.CONSUMABLE && i.type != Item.GEMSTONE && i.type != Item.ACCESSORY
				&& i.type != Item.EGG && i.type != Item.TABLET && i.type != Item.SKILL_GEM
				&& i.type != 8 && i.bonusLevel + interval <= MaxUpgradeLevel())
			{
				// With interval 0, the previous test lets through items already at the cap, and
				// this test drops them.
				if (!(interval == 0 && i.bonusLevel == MaxUpgradeLevel()))
				{
					hasItems = true;
					ItemCount++;
					if (ItemCount % 2 == 0)
						AddItem(i, evenGrid, false);
					else
						AddItem(i, oddGrid, false);
				}
			}
		}
		foreach (HeroData h in PrimaryData.HeroList())
		{
			foreach (Item i in h.AllEquipment())
			{
				// Equipped items use a shorter exclusion list, so gemstone and egg types are not
				// filtered out here.
				if (i.type != Item.CONSUMABLE && i.type != Item.TABLET
					&& i.type != Item.SKILL_GEM && i.type != Item.ACCESSORY && i.type != 8 
					&& i.bonusLevel + interval <= MaxUpgradeLevel())
				{
					if (!(interval == 0 && i.bonusLevel == MaxUpgradeLevel()))
					{
						hasItems = true;
						ItemCount++;
						if (ItemCount % 2 == 0)
							AddItem(i, evenGrid, true);
						else
							AddItem(i, oddGrid, true);
					}
				}
			}
		}
	}
	public static void SetGoldTextGlobal()
	{
		GameObject.Find ("BlacksmithPrefab(Clone)").transform.GetComponent <BlacksmithScript> ().SetGoldText ();
	}
	public static void SetItem(bool Equipped, Item i, Transform ListItemPrefab)
	{
		// Refreshes one row in place. If the item can no longer take another step of the current
		// interval, the whole panel is rebuilt instead, which removes the row.
		if (i.bonusLevel + interval > MaxUpgradeLevel() || (interval == 0 && i.bonusLevel == MaxUpgradeLevel()))
		{
			CloseOpen();
			return;
		}
		if (Equipped)
			ListItemPrefab.Find("Text").transform.GetComponent<TextMeshProUGUI>().text = i.Name() + "(E) ~ " + intervalCost(i, interval).StringVersionC();
		else
			ListItemPrefab.Find("Text").transform.GetComponent<TextMeshProUGUI>().text = i.Name() + " ~ " + intervalCost(i, interval).StringVersionC();
		ListItemPrefab.Find ("Image").transform.GetComponent<Image> ().sprite = i.Image();
		ListItemPrefab.Find ("Image").transform.GetComponent<Image> ().color = i.SpriteColor();
		ListItemPrefab.GetComponent<ListItemScript> ().SetItem (i, (int)ListItemScript.Status.BLACKSMITH);
	}
	public static double maxUpgradeNumber(Item item)
	{
		if (PrimaryData._gold.IsGreaterThanOrEqualTo(new IdleNumber(item.ValueAtBonus((item.bonusLevel + 1)))))
		{
			// Counts how many levels in a row the current gold can pay for, starting at the item's
			// bonus level and stopping at the cap. For example, with 100 gold and level costs of
			// 30, 40 and 50, the running totals are 30 and 70, then 120 fails, so the result is 2.
			double iterate = 0;
			double total = 0;
			double modifierMultiplier = item.ModifierValueMultiplier();
			// The check includes the next level's cost, so the count stops at what the gold covers.
			while (item.bonusLevel + iterate <  MaxUpgradeLevel() && PrimaryData._gold.IsGreaterThanOrEqualTo(new IdleNumber(total + item.ValueAtBonus(item.bonusLevel + iterate, modifierMultiplier))))
			{
				total += item.ValueAtBonus(item.bonusLevel + iterate, modifierMultiplier);
				iterate++;
			}
			return iterate;
		}
		return 0;
	}
	public static IdleNumber intervalCost(Item item, int interval)
	{
		double totalpay = 0;
		double modifierMultiplier = item.ModifierValueMultiplier();
		// Interval 0 adds up every level from the current bonus up to one below the cap. For
		// example, bonus 8 with cap 11 sums levels 8, 9 and 10.
		if (interval == 0)
		{
			double iterate = 0;
			double maxUpgradeNum = MaxUpgradeLevel();
			while (item.bonusLevel + iterate < maxUpgradeNum)
			{
				totalpay += item.ValueAtBonus(item.bonusLevel + iterate, modifierMultiplier);
				iterate++;
			}
		}
		else
		{
			// Sums the levels from the current bonus through bonus + interval - 1, working from
			// the top down.
			for (int iterate = interval; iterate > 0; iterate--)
			{
				totalpay += item.ValueAtBonus(item.bonusLevel + iterate - 1, modifierMultiplier);
			}
		}
		return new IdleNumber(totalpay);
	}
	void AddItem(Item i, Transform grid, bool Equipped)
	{
		if (liPrefab == null)
			liPrefab = Instantiate (ItemListScript.ListItemObject ());
		var go = Instantiate (liPrefab);

		if (Equipped)
			go.transform.Find("Text").transform.GetComponent<TextMeshProUGUI>().text = i.Name() + "(E) ~ " + intervalCost(i, interval).StringVersionC();
		else
			go.transform.Find("Text").transform.GetComponent<TextMeshProUGUI>().text = i.Name() + " ~ " + intervalCost(i, interval).StringVersionC();
		go.transform.Find ("Image").transform.GetComponent<Image> ().sprite = i.Image();
		go.transform.Find ("Image").transform.GetComponent<Image> ().color = i.SpriteColor();
		go.transform.GetComponent<ListItemScript> ().SetItem (i, (int)ListItemScript.Status.BLACKSMITH);
		// Passing false keeps the prefab's local layout instead of its world position, so the grid
		// arranges the row.
		go.transform.SetParent (grid, false);
	}
	void Start()
	{
		SetItems();
		SetGoldText();
		// hasItems is set only by SetItems, so SetItems must run before this text is chosen.
		if (hasItems)
			transform.Find("TextDescription").transform.GetComponent<Text>().text = "Maximum Bonus Level: +" + MaxUpgradeLevel();
		else
			transform.Find("TextDescription").transform.GetComponent<Text>().text = "No eligible upgrades in inventory! (Max: + " + MaxUpgradeLevel() + ")";
		transform.Find("TitleText/Text").transform.GetComponent<Text>().text = "Blacksmith, Lv. " + BuilderScript.BlacksmithLevel;
		transform.Find("UpgradeButton").transform.Find("Text").transform.GetComponent<Text>().text = "Upgrade: " + UpgradeCost(BuilderScript.BlacksmithLevel + 1).StringVersionC() + " GP";
		// All four buttons are reset to grey and the switch turns the selected one green. An
		// interval value other than 0, 1, 5 or 10 leaves every button grey.
		transform.Find("IntervalButton").transform.GetComponent<Image>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f);
		transform.Find("IntervalButton5").transform.GetComponent<Image>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f);
		transform.Find("IntervalButton10").transform.GetComponent<Image>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f);
		transform.Find("IntervalButtonMax").transform.GetComponent<Image>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f);
		switch (interval)
		{
			case 0:
				transform.Find("IntervalButtonMax").transform.GetComponent<Image>().color = new UnityEngine.Color(0.5f, 1, 0.5f);
				break;
			case 1:
				transform.Find("IntervalButton").transform.GetComponent<Image>().color = new UnityEngine.Color(0.5f, 1, 0.5f);
				break;
			case 5:
				transform.Find("IntervalButton5").transform.GetComponent<Image>().color = new UnityEngine.Color(0.5f, 1, 0.5f);
				break;
			case 10:
				transform.Find("IntervalButton10").transform.GetComponent<Image>().color = new UnityEngine.Color(0.5f, 1, 0.5f);
				break;
		}
	}
	void Update()
	{
		// Escape uses the same close path as the panel's close button.
		if (Input.GetKeyDown(KeyCode.Escape))
			transform.GetComponent<CloseButtonScript>().ClickClose();
	}
}
