using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The detail window of one item, opened from a list row: sell it, move it between inventory and
/// storage, or mark it to keep. Equip, Unequip and RemoveEquipment are the one place a hero's
/// slots change with the inventory.
/// </summary>
public class EquipPopupScript : MonoBehaviour {

    Item item;
    int location;
    bool clicked = false;

    public static void Show(Item item, int location) {
        GameObject obj = BasicFunctions.MakePrefab("EquipPopupPrefab", GameObject.Find("Canvas").transform);
        obj.transform.GetComponent<EquipPopupScript>().SetItem(item, location);
    }

    public void SetItem(Item i, int loc) {
        item = i;
        location = loc;
        transform.Find("Frame/TextTitle").GetComponent<Text>().text = item.Name();
        transform.Find("Frame/TextBody").GetComponent<Text>().text = item.Description();
        transform.Find("MoveButton").gameObject.SetActive(location != (int)ListItemScript.Status.CHEST);
        transform.Find("KeepButton").gameObject.SetActive(location != (int)ListItemScript.Status.CHEST);
        transform.Find("MoveButton/Text").GetComponent<Text>().text = location == (int)ListItemScript.Status.STORAGE ? "To Inventory" : "To Storage";
        transform.Find("KeepButton/Text").GetComponent<Text>().text = item.MarkedToKeep ? "Kept" : "Keep";
    }

    /// <summary>
    /// Puts the item on the hero, sending back to the inventory whatever the slot held.
    /// </summary>
    public static void Equip(HeroData hero, Item item) {
        RemoveEquipment(hero, item.type, false);
        InventoryScript.inventory.Remove(item);
        item.Equip(hero);
        PrimaryData.CalculateAllHeroStats();
        new SaveData().Save();
    }

    /// <summary>
    /// Takes the item of the given type off the hero, into storage or the inventory. Nothing is
    /// refused here: callers that may be refused check the inventory first.
    /// </summary>
    public static void RemoveEquipment(HeroData hero, int type, bool toStorage) {
        Item item = null;
        switch (type) {
            case Item.WEAPON: item = hero.weapon; hero.weapon = null; break;
            case Item.ARMOUR: item = hero.armor; hero.armor = null; break;
            case Item.HELMET: item = hero.helmet; hero.helmet = null; break;
            case Item.SHIELD: item = hero.shield; hero.shield = null; break;
            case Item.BOOTS: item = hero.boots; hero.boots = null; break;
            case Item.ACCESSORY: item = hero.accessory; hero.accessory = null; break;
            case Item.SKILL_GEM: item = hero.skillgem; hero.skillgem = null; hero.GemSkill = null; break;
        }
        if (item == null) {
            return;
        }
        item._hero = null;
        if (toStorage) {
            StorageScript.AddItem(item);
        } else {
            InventoryScript.AddItem(item, false);
        }
        if (Battle.fightIsOver) hero.Refresh();
        else hero.CalculateStats();
    }

    /// <summary>
    /// Takes the item off the hero into the inventory, if it has room.
    /// </summary>
    public static void Unequip(HeroData hero, Item item) {
        if (InventoryScript.inventory.Count >= InventoryScript.maxInventorySize) {
            TextScript.ShowTempLabel("Inventory is full!", 1.5f);
            return;
        }
        RemoveEquipment(hero, item.type, false);
        PrimaryData.CalculateAllHeroStats();
        new SaveData().Save();
    }

    /// <summary>
    /// Asks first; inventory and storage items sell for half their value, chest items for all of it.
    /// </summary>
    public void ClickSell() {
        if (item.MarkedToKeep) {
            TextScript.ShowTempLabel("That item is marked to be kept!", 1.5f);
            return;
        }
        IdleNumber price = location == (int)ListItemScript.Status.CHEST ? item.Value() : item.Value().GetDividedBy(2);
        ClickClose();
        GameObject sellConfirm = BasicFunctions.MakePrefab("SellConfirmPrefab", GameObject.Find("Canvas").transform);
        sellConfirm.transform.Find("Frame").transform.Find("TextBody").transform.GetComponent<Text>().text = "Really sell " + item.Name() + " for " + price.StringVersionC() + " GP?";
        SellConfirmScript sc = sellConfirm.transform.GetComponent<SellConfirmScript>();
        sc.item = item;
        sc.inInventory = location == (int)ListItemScript.Status.INVENTORY;
        sc.inStorage = location == (int)ListItemScript.Status.STORAGE;
    }

    /// <summary>
    /// Moves the item to storage, or back to the inventory if there is room, and reopens the panel
    /// it came from so the lists show the move.
    /// </summary>
    public void ClickMove() {
        if (location == (int)ListItemScript.Status.STORAGE) {
            if (!InventoryScript.AddItem(item)) {
                return;
            }
            StorageScript.inventory.Remove(item);
            PrimaryData.CalculateAllHeroStats();
            ClickClose();
            GameObject.Find("StoragePrefab(Clone)").transform.GetComponent<StorageScript>().ForceClose();
            GameObject.Find("Canvas").transform.GetComponent<TownScript>().ClickInventory(true);
        } else {
            InventoryScript.inventory.Remove(item);
            StorageScript.AddItem(item);
            PrimaryData.CalculateAllHeroStats();
            ClickClose();
            GameObject.Find("InventoryPrefab(Clone)").transform.GetComponent<InventoryScript>().ForceClose();
            GameObject.Find("Canvas").transform.GetComponent<TownScript>().ClickInventory(false);
        }
        new SaveData().Save();
    }

    public void ClickKeep() {
        item.MarkedToKeep = !item.MarkedToKeep;
        transform.Find("KeepButton/Text").GetComponent<Text>().text = item.MarkedToKeep ? "Kept" : "Keep";
    }

    public void ClickClose() {
        if (!clicked) {
            clicked = true;
            Destroy(gameObject);
        }
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            ClickClose();
        }
    }
}
