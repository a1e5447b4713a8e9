/*
 * Runs the Enchanter window, which lists inventory items eligible for enchanting with a gold or
 * gem price, rerolls or sets their prefix and suffix, and buys the building's next level. Start
 * fills the labels, the optional gem picker dropdowns and the item lists. A toggle change or an
 * upgrade rebuilds the whole window through CloseOpen, which destroys the prefab and instantiates
 * a fresh one. Picker mode is kept in a static field so it outlives that rebuild. The chosen
 * prefix and suffix are also static, and they drive the filtering in SetItems, the price in
 * gemCost and the result of Enchant.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class EnchanterScript : MonoBehaviour
{
    /// <summary>
    /// The selected prefix (PickerOne) and suffix (PickerTwo) text. They are static so gemCost and
    /// Enchant can read them without an instance, and Start clears both every time the window
    /// loads.
    /// </summary>
    public static string PickerOne = string.Empty;
    public static string PickerTwo = string.Empty;
    /// <summary>
    /// Survives the destroy and re-instantiate done by CloseOpen, so Start can restore the toggle
    /// to it.
    /// </summary>
    private static bool gemPickerOn = false;
    public static float secondsSinceLoad = 0f;
    /// <summary>
    /// Setting the toggle's isOn in Start can invoke its value-changed callback, and this flag
    /// makes ToggleGemPicker ignore that call instead of rebuilding the window again.
    /// </summary>
    bool loading = true;

    public void ClickUpgrade()
    {
        // The price is that of the level after the current one, and it is checked before anything
        // is spent.
        if (!PrimaryData._gold.IsGreaterThanOrEqualTo(UpgradeCost(BuilderScript.EnchanterLevel + 1)))
        {
            TextScript.ShowTempLabel("Not enough gold!", 1.5f);
            return;
        }

        // Gold is deducted before the level rises and the game is saved. The window is then
        // rebuilt so every label shows the new level and the next price.
        PrimaryData._gold.SubtractNumber(UpgradeCost(BuilderScript.EnchanterLevel + 1));
        TownScript.SetResourceTextGlobal();
        BuilderScript.EnchanterLevel++;
        new SaveData().Save();
        CloseOpen();
    }

    /// <summary>
    /// Levels 2 to 6 use fixed prices, and every other level uses 5^(level+3)*100. For example,
    /// level 7 gives 5^10*100 = 976,562,500, and level 1 gives 5^4*100 = 62,500. The result is
    /// capped at 1000^100 (1e300).
    /// </summary>
    private IdleNumber UpgradeCost(int level)
    {
        if (level == 2) return new IdleNumber(100000);
        if (level == 3) return new IdleNumber(350000);
        if (level == 4) return new IdleNumber(850000);
        if (level == 5) return new IdleNumber(3500000);
        if (level == 6) return new IdleNumber(15000000);
        double cost = System.Math.Pow(5, level + 3) * 100;
        if (cost < 0 || cost > System.Math.Pow(1000, 100)) cost = System.Math.Pow(1000, 100);
        return new IdleNumber(cost);
    }

    public static int MaxUpgradeLevel()
    {
        // Level*5 plus the truncated level^1.5. For example, level 3 gives 15 + (int)5.196 = 20,
        // and level 4 gives 20 + 8 = 28.
        return (BuilderScript.EnchanterLevel * 5) + (int)System.Math.Pow(BuilderScript.EnchanterLevel, 1.50);
    }

    public static void CloseOpen()
    {
        // The window is found by its clone name and replaced with a new instance parented to the
        // Canvas. This is how any state change gets a fully re-run Start.
        Destroy(GameObject.Find("EnchanterPrefab(Clone)").gameObject);
        TownScript.objectClicked = true;
        GameObject Window = (GameObject)Instantiate(Resources.Load("EnchanterPrefab"));
        Window.transform.SetParent(GameObject.Find("Canvas").transform, false);
    }

    public static IdleNumber enchantCost(Item i)
    {
        // Five times the item's value, so an item worth 200 costs 1000 gold.
        return new IdleNumber(i.Value().toDouble() * 5);
    }

    /// <summary>
    /// Socketed items in picker mode cost 100 plus the gem cost of both chosen modifiers. Socketed
    /// items otherwise cost 5, and unsocketed items in picker mode cost the two modifiers' costs
    /// alone. A result of 0 means the item is priced in gold instead, which SetItems tests with
    /// gemCost &lt; 1.
    /// </summary>
    public static double gemCost(Item i)
    {
        if (i.IsSocketed() && gemPickerOn)
        {
            return 100 + Item.GemEnchantCost(PickerOne) + Item.GemEnchantCost(PickerTwo);
        }
        if (i.IsSocketed()) return 5;
        if (gemPickerOn)
        {
            return Item.GemEnchantCost(PickerOne) + Item.GemEnchantCost(PickerTwo);
        }
        return 0;
    }

    /// <summary>
    /// In picker mode the chosen prefix and suffix are written directly, with no roll and no rarity
    /// change. Otherwise one side is rolled at 50/50. Weapons then roll the other side with a 33%
    /// chance and armor with a 50% chance, and the item becomes RARE. If neither modifier changed,
    /// the roll repeats by recursion until at least one does.
    /// </summary>
    public static void Enchant(Item i)
    {
        if (gemPickerOn)
        {
            i._prefix = PickerOne;
            i._suffix = PickerTwo;
            return;
        }
        string oldSuffix = i._suffix;
        string oldPrefix = i._prefix;
        if (i.type == (int)InventoryScript.Type.WEAPON)
        {
            if (PrimaryData.Rand.NextDouble() < 0.5)
            {
                i._prefix = Item.RandomWeaponPrefix(MaxUpgradeLevel());
                if (PrimaryData.Rand.NextDouble() < 0.33)
                    i._suffix = Item.RandomWeaponSuffix(MaxUpgradeLevel());
            }
            else
            {
                i._suffix = Item.RandomWeaponSuffix(MaxUpgradeLevel());
                if (PrimaryData.Rand.NextDouble() < 0.33)
                    i._prefix = Item.RandomWeaponPrefix(MaxUpgradeLevel());
            }

        } else
        {
            if (PrimaryData.Rand.NextDouble() < 0.5)
            {
                i._prefix = Item.RandomArmorPrefix(MaxUpgradeLevel());
                if (PrimaryData.Rand.NextDouble() < 0.5)
                    i._suffix = Item.RandomArmorSuffix(MaxUpgradeLevel());
            }
            else
            {
                i._suffix = Item.RandomArmorSuffix(MaxUpgradeLevel());
                if (PrimaryData.Rand.NextDouble() < 0.5)
                    i._prefix = Item.RandomArmorPrefix(MaxUpgradeLevel());
            }
        }
        i.rarity = Item.RARE;
        if (oldPrefix == i._prefix && oldSuffix == i._suffix)
        {
            Enchant(i);
        }
    }

    public void ClickPickerHelp()
    {
        string description = "The Enchanter can apply modifiers automatically with the help of Gems.\n\n" +
            "The Gem Enchanter allows you to select a Prefix and Suffix to apply them to your chosen item, in exchange for Gems.  " +
            "Timeline specific modifiers are not available through the Gem Enchanter.\n\n" +
            "Warning:  If the resulting item is not 'Eternal' or 'of Time', then the item may be lost after a Time Warp like any normal item!";
        TextScript.ShowText("Gem Enchanter", description);
    }

    public void ToggleGemPicker(bool on)
    {
        if (loading) return;
        // Reads the toggle component directly rather than the on parameter, resets the load timer
        // and rebuilds the window so Start applies the new mode.
        gemPickerOn = transform.Find("Picker/Toggle").GetComponent<Toggle>().isOn;
        secondsSinceLoad = 0;
        CloseOpen();
    }

    public void SetPrefixSuffixPickers()
    {
        // Merges weapon and armor prefixes within the current bonus cap, drops duplicates and
        // sorts them case-insensitively for the first dropdown.
        List<string> prefixes = Item.WeaponPrefixes(MaxUpgradeLevel());
        foreach (string s in Item.ArmorPrefixes(MaxUpgradeLevel()))
        {
            if (!prefixes.Contains(s))
                prefixes.Add(s);
        }
        prefixes = prefixes.OrderBy(x => x.ToUpper()).ToList();
        transform.Find("Picker/Dropdown").GetComponent<Dropdown>().ClearOptions();
        transform.Find("Picker/Dropdown").GetComponent<Dropdown>().AddOptions(prefixes);
    }

    public void SelectPicker(int index)
    {
        // The prefix is whatever option the first dropdown currently shows.
        PickerOne = transform.Find("Picker/Dropdown").GetComponent<Dropdown>().options[transform.Find("Picker/Dropdown").GetComponent<Dropdown>().value].text;

        // Index 1 means the prefix changed, so the suffix list is rebuilt to match it. An
        // armor-only prefix offers armor suffixes, a weapon-only prefix offers weapon suffixes,
        // and any other prefix offers the deduplicated union. The selection then resets to the
        // first option.
        if (index == 1)
        {
            transform.Find("Picker/Dropdown2").GetComponent<Dropdown>().ClearOptions();
            if (Item.ModIsArmorOnly(PickerOne, true))
            {
                transform.Find("Picker/Dropdown2").GetComponent<Dropdown>().AddOptions(Item.ArmorSuffixes(MaxUpgradeLevel()).OrderBy(x => x.ToUpper()).ToList());
            }
            else if (Item.ModIsWeaponOnly(PickerOne, true))
            {
                transform.Find("Picker/Dropdown2").GetComponent<Dropdown>().AddOptions(Item.WeaponSuffixes(MaxUpgradeLevel()).OrderBy(x => x.ToUpper()).ToList());
            }
            else
            {
                List<string> suffixes = Item.WeaponSuffixes(MaxUpgradeLevel());
                foreach (string s in Item.ArmorSuffixes(MaxUpgradeLevel()))
                {
                    if (!suffixes.Contains(s))
                        suffixes.Add(s);
                }
                transform.Find("Picker/Dropdown2").GetComponent<Dropdown>().AddOptions(suffixes.OrderBy(x => x.ToUpper()).ToList());
            }
            transform.Find("Picker/Dropdown2").GetComponent<Dropdown>().value = 0;
        }

        PickerTwo = transform.Find("Picker/Dropdown2").GetComponent<Dropdown>().options[transform.Find("Picker/Dropdown2").GetComponent<Dropdown>().value].text;

        // The item list depends on the picks, so it is rebuilt after every selection.
        SetItems();
    }



    /// <summary>
    /// Clears the previous ListItem rows from both grids, then adds one row per eligible item.
    /// </summary>
    public void SetItems()
    {
        transform.Find("GoldText/Text").GetComponent<Text>().text = PrimaryData._gold.StringVersionC();
        transform.Find("GemText/Text").GetComponent<Text>().text = PrimaryData._gems.StringVersionC();

        Transform inventorySlotsContainer = transform.Find("Frame").transform.Find("InventoryPanel").transform.Find("Scroll View").transform.Find("Grid").transform;
        Transform inventorySlotsContainer2 = transform.Find("Frame").transform.Find("InventoryPanel").transform.Find("Scroll View2").transform.Find("Grid").transform;
        foreach (Transform item in inventorySlotsContainer)
        {
            if (item.name.Contains("ListItem"))
                Destroy(item.gameObject);
        }

        foreach (Transform item in inventorySlotsContainer2)
        {
            if (item.name.Contains("ListItem"))
                Destroy(item.gameObject);
        }
        // Starts at -1 so the first shown item gets 0 and lands in the first grid. Later items
        // alternate between the grids by parity.
        int count = -1;
        foreach (Item i in InventoryScript.inventory)
        {
            if (i.type == (int)InventoryScript.Type.GEM)
                continue;
            if (i.type == (int)InventoryScript.Type.DAMAGESCROLL)
                continue;
            if (i.type == (int)InventoryScript.Type.ENCHANTPOWDER)
                continue;
            if (i.type == (int)InventoryScript.Type.FORGESCROLL)
                continue;
            if (i.type == (int)InventoryScript.Type.FREEENCHANTSCROLL)
                continue;
            // Items above the level's enchantable cap, legendary or epic bases, and items marked
            // to keep are never offered.
            if (i.bonusLevel > MaxUpgradeLevel())
                continue;
            if (i.baseIsLegendaryOrEpic())
                continue;
            if (i.MarkedToKeep)
                continue;
            if (i.type == (int)InventoryScript.Type.COG)
                continue;
            if (i.type == (int)InventoryScript.Type.FACET)
                continue;
            // In picker mode, weapons are hidden when either pick is armor-only, and non-weapons
            // are hidden when either pick is weapon-only.
            if (gemPickerOn)
            {
                if (i.type == (int)InventoryScript.Type.WEAPON && (Item.ModIsArmorOnly(PickerOne, true) || Item.ModIsArmorOnly(PickerTwo, false)))
                    continue;
                else if (i.type != (int)InventoryScript.Type.WEAPON && (Item.ModIsWeaponOnly(PickerOne, true) || Item.ModIsWeaponOnly(PickerTwo, false)))
                    continue;
            }

            count++;
            GameObject itemObject = Instantiate(ItemListScript.ListItemObject());
            // A gem cost below 1 means the row shows the gold price. Otherwise it shows the gem
            // price in yellow.
            if (gemCost(i) < 1)
            {
                itemObject.transform.Find("Text").transform.GetComponent<TextMeshProUGUI>().text = i.Name() + " ~ " + enchantCost(i).StringVersionC();
            }
            else
            {
                itemObject.transform.Find("Text").transform.GetComponent<TextMeshProUGUI>().text = i.Name() + " ~ " + gemCost(i) + " GEMS";
                itemObject.transform.Find("Text").transform.GetComponent<TextMeshProUGUI>().color = Color.yellow;
            }
            itemObject.transform.Find("Image").transform.GetComponent<Image>().sprite = i.Image();
            itemObject.transform.Find("Image").transform.GetComponent<Image>().color = i.SpriteColor();
            itemObject.transform.GetComponent<ListItemScript>().SetItem(i, (int)ListItemScript.Status.NONE);

            if (count % 2 == 0)
            {
                itemObject.transform.SetParent(inventorySlotsContainer, false);
            }
            else
            {
                itemObject.transform.SetParent(inventorySlotsContainer2, false);
            }
        }
    }

    //Initializes the enchanter screen
    void Start()
    {
        // Both picks are cleared. In picker mode, SelectPicker(1) below fills them again from the
        // freshly built dropdowns.
        PickerOne = PickerTwo = string.Empty;

        transform.Find("Picker/Toggle").GetComponent<Toggle>().isOn = gemPickerOn;
        secondsSinceLoad = 0;
        transform.Find("Picker").gameObject.SetActive(true);
        if (gemPickerOn)
        {
            transform.Find("Picker/Dropdown").gameObject.SetActive(true);
            transform.Find("Picker/Dropdown2").gameObject.SetActive(true);
            transform.Find("Picker/Text").gameObject.SetActive(true);
            transform.Find("Picker/Button").gameObject.SetActive(true);

            SetPrefixSuffixPickers();
            SelectPicker(1);
            transform.Find("GemText").gameObject.SetActive(true);

        }

        transform.Find("TextDescription").transform.GetComponent<Text>().text = "Maximum Enchantable Bonus Level: +" + MaxUpgradeLevel();
        transform.Find("TitleText/Text").transform.GetComponent<Text>().text = "Enchanter, Lv. " + BuilderScript.EnchanterLevel;

        transform.Find("UpgradeButton").transform.Find("Text").transform.GetComponent<Text>().text = "Upgrade: " + UpgradeCost(BuilderScript.EnchanterLevel + 1).StringVersionC() + " GP";
        SetItems();
        // From here on, toggle changes are handled by ToggleGemPicker.
        loading = false;
    }

    void Update()
    {
        //Check for escape click and close if pressed.
        if (UnityEngine.Input.GetKeyDown(KeyCode.Escape))
        {
            transform.GetComponent<CloseButtonScript>().ClickClose();
        }
        // Counts seconds since the window was built or the picker was last toggled, since both
        // reset it to 0.
        secondsSinceLoad += Time.deltaTime;
    }
}
