using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// One row of an item list. What a click on the row does depends on the list it was set into.
/// </summary>
public class ListItemScript : MonoBehaviour {

    /// <summary>
    /// The lists a row can belong to (the location given to SetItem). NONE is a row that belongs
    /// to no item list of its own: the enchanter's.
    /// </summary>
    public enum Status {
        CHEST = 0,
        INVENTORY = 1,
        BLACKSMITH = 3,
        NONE = 4,
        STORAGE = 5,
        JEWELER = 6,
        IMBUE = 7,
        EQUIP = 8,
        ALCHEMIST = 11,
        HATCHERY = 12
    }

    public Item item;
    public int count = 1;
    public bool isEquipped = false;
    public HeroPanelScript equipTarget = null;
    int location;

    public void SetItem(Item i, int loc) {
        item = i;
        location = loc;
        // A storage row chosen for a multi-select action is marked.
        bool selected = loc == (int)Status.STORAGE && StorageScript.multiSellItems != null && StorageScript.multiSellItems.Contains(i);
        transform.Find("Selected").gameObject.SetActive(selected);
        // In the alchemist's picker, items that cannot yet make a known kind of recipe with the
        // slots already filled are greyed.
        if (loc == (int)Status.ALCHEMIST && !AlchemistScript.Prefab.transform.GetComponent<AlchemistScript>().ResultPossible(i)) {
            transform.Find("Text").GetComponent<TextMeshProUGUI>().color = Color.gray;
        }
    }

    public void Click() {
        switch (location) {
            case (int)Status.INVENTORY:
            case (int)Status.STORAGE:
            case (int)Status.EQUIP:
                if (location == (int)Status.STORAGE && StorageScript.sellingMultiple) {
                    Select();
                } else if (equipTarget != null) {
                    // The [EQ] row takes the worn item off; any other row puts its item on.
                    if (isEquipped) EquipPopupScript.Unequip(equipTarget.hero, item);
                    else EquipPopupScript.Equip(equipTarget.hero, item);
                    equipTarget.ClickSlot(item.type);
                } else {
                    EquipPopupScript.Show(item, location);
                }
                break;
            case (int)Status.CHEST:
                EquipPopupScript.Show(item, location);
                break;
            case (int)Status.BLACKSMITH:
                if (Upgrade(BlacksmithScript.intervalCost(item, BlacksmithScript.interval), BlacksmithScript.interval, BlacksmithScript.MaxUpgradeLevel())) {
                    BlacksmithScript.SetItem(item._hero != null, item, transform);
                    BlacksmithScript.SetGoldTextGlobal();
                }
                break;
            case (int)Status.JEWELER:
                if (Upgrade(JewelerScript.intervalCost(item, JewelerScript.interval), JewelerScript.interval, JewelerScript.MaxUpgradeLevel())) {
                    JewelerScript.CloseOpen();
                }
                break;
            case (int)Status.NONE:
                Enchant();
                break;
            case (int)Status.IMBUE:
                Imbue();
                break;
            case (int)Status.ALCHEMIST:
                SetAlchemyItem();
                break;
            case (int)Status.HATCHERY:
                AddEgg();
                break;
        }
    }

    /// <summary>
    /// The info button of an equip list row shows the item without equipping it.
    /// </summary>
    public void ClickInfo() {
        TextScript.ShowText(item.Name(), item.Description());
    }

    void Select() {
        if (StorageScript.multiSellItems.Contains(item)) {
            StorageScript.multiSellItems.Remove(item);
        } else {
            StorageScript.multiSellItems.Add(item);
        }
        SetItem(item, location);
    }

    /// <summary>
    /// Raises the bonus level by the chosen step (0: up to the cap) for the given gold.
    /// </summary>
    bool Upgrade(IdleNumber cost, int interval, int max) {
        if (!PrimaryData._gold.IsGreaterThanOrEqualTo(cost)) {
            TextScript.ShowTempLabel("Not enough gold!", 1.5f);
            return false;
        }
        PrimaryData._gold.SubtractNumber(cost);
        item.bonusLevel = interval == 0 ? max : item.bonusLevel + interval;
        item.SetEquipmentValues();
        SoundEffectScript.PlayCoins();
        AfterChange();
        return true;
    }

    /// <summary>
    /// Paid in gems when the enchanter asks for gems, otherwise in gold.
    /// </summary>
    void Enchant() {
        double gems = EnchanterScript.gemCost(item);
        if (gems >= 1) {
            if (!PrimaryData._gems.IsGreaterThanOrEqualTo(gems)) {
                TextScript.ShowTempLabel("Not enough gems!", 1.5f);
                return;
            }
            PrimaryData._gems.SubtractNumber(gems);
        } else {
            IdleNumber gold = EnchanterScript.enchantCost(item);
            if (!PrimaryData._gold.IsGreaterThanOrEqualTo(gold)) {
                TextScript.ShowTempLabel("Not enough gold!", 1.5f);
                return;
            }
            PrimaryData._gold.SubtractNumber(gold);
        }
        EnchanterScript.Enchant(item);
        item.SetEquipmentValues();
        TextScript.ShowTempLabel("Enchanted: " + item.Name(), 1.5f);
        AfterChange();
        EnchanterScript.CloseOpen();
    }

    /// <summary>
    /// Imbuing costs one Ascension Token, the token that selling an imbued item gives half of back.
    /// </summary>
    void Imbue() {
        if (PrimaryData._ascensionTokens < 1) {
            TextScript.ShowTempLabel("Not enough Ascension Tokens!", 1.25f);
            return;
        }
        PrimaryData._ascensionTokens -= 1;
        item.Imbued = true;
        item.SetEquipmentValues();
        TextScript.ShowTempLabel("Imbued: " + item.Name(), 1.5f);
        AfterChange();
        GameObject.Find("DimensionPrefab(Clone)").transform.GetComponent<DimensionalGateScript>().SetImbuePanel();
    }

    /// <summary>
    /// Puts the item into the alchemist's slot being picked.
    /// </summary>
    void SetAlchemyItem() {
        AlchemistScript a = AlchemistScript.Prefab.transform.GetComponent<AlchemistScript>();
        if (AlchemistScript.CurrentIndex == 1) a.i1 = item;
        if (AlchemistScript.CurrentIndex == 2) a.i2 = item;
        if (AlchemistScript.CurrentIndex == 3) a.i3 = item;
        a.transform.Find("Item" + AlchemistScript.CurrentIndex + "/Text").GetComponent<Text>().text = item.Name();
        a.FinishSetItem();
    }

    /// <summary>
    /// Lays the egg in the chosen nest. A stacked egg (numSockets above 1) gives up one of its
    /// count; a single one leaves its list.
    /// </summary>
    void AddEgg() {
        HatcheryScript.Prefab.transform.GetComponent<HatcheryScript>().AddPet(new Pet(item._prefix, true));
        if (item.numSockets > 1) {
            item.numSockets--;
        } else if (item.location == LocationType.STORAGE) {
            StorageScript.inventory.Remove(item);
        } else {
            InventoryScript.inventory.Remove(item);
        }
        new SaveData().Save();
    }

    void AfterChange() {
        PrimaryData.CalculateAllHeroStats();
        TownScript.SetResourceTextGlobal();
        new SaveData().Save();
    }
}
