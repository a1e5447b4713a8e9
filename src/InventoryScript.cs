using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The party's carried items and the inventory panel that lists them. The list is static, so it
/// lives on while the panel is closed; StorageScript keeps the items put away.
/// </summary>
public class InventoryScript : MonoBehaviour {

    public static List<Item> inventory;
    public static int maxInventorySize = 30;
    public static bool Open;

    private bool clicked;

    /// <summary>
    /// The enchanter's names for item kinds, by the Item type each stands for: WEAPON tells its
    /// weapons from its armour; the other kinds it leaves out.
    /// </summary>
    public enum Type {
        WEAPON = Item.WEAPON,
        GEM = Item.GEMSTONE,
        FACET = Item.SKILL_GEM,
        DAMAGESCROLL = Item.CONSUMABLE,
        FORGESCROLL = Item.TABLET,
        FREEENCHANTSCROLL = Item.EGG,
        ENCHANTPOWDER = Item.MISC,
        COG = Item.ACCESSORY
    }

    /// <summary>
    /// With checkFull, a full inventory refuses the item with a message and false is returned.
    /// Without it the item is always taken (loot, returned gems, rewards already paid for).
    /// </summary>
    public static bool AddItem(Item item, bool checkFull = true) {
        if (checkFull && inventory.Count >= maxInventorySize) {
            TextScript.ShowTempLabel("Inventory is full!", 1.5f);
            return false;
        }
        item.location = LocationType.INVENTORY;
        inventory.Add(item);
        return true;
    }

    /// <summary>
    /// True while an item's detail window is open.
    /// </summary>
    public static bool ItemOpen() {
        return GameObject.Find("EquipPopupPrefab(Clone)") != null;
    }

    /// <summary>
    /// Shows a stack of equal items as one row with its count.
    /// </summary>
    public static void SetItemCount(ListItemScript lis, int count) {
        lis.count = count;
        lis.transform.Find("CountText").GetComponent<Text>().text = "x" + count;
    }

    void Start() {
        Open = true;
        transform.Find("ItemList").GetComponent<ItemListScript>().SetInventory(inventory, LocationType.INVENTORY);
        transform.Find("CountText").GetComponent<Text>().text = inventory.Count + "/" + maxInventorySize;
    }

    public void ClickClose() {
        SoundEffectScript.PlayClose();
        if (!clicked && !ItemOpen()) {
            Open = false;
            TownScript.invClicked = false;
            clicked = true;
            gameObject.transform.GetComponent<Animator>().SetTrigger("Close");
            Destroy(gameObject, 1f);
        }
    }

    /// <summary>
    /// Closes even while an item window is open, so a sale can reopen the panel with the new list.
    /// </summary>
    public void ForceClose() {
        if (!clicked) {
            TownScript.invClicked = false;
            clicked = true;
            gameObject.transform.GetComponent<Animator>().SetTrigger("Close");
            Destroy(gameObject, 1f);
        }
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            ClickClose();
        }
    }
}
