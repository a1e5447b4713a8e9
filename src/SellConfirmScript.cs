/*
 * Confirms the sale of one item or a list of items from a popup, crediting gold and side
 * currencies and removing the items from wherever they are held. ClickYes picks its path from the
 * inInventory and inStorage flags, and if neither is set, from whether a run-completion window is
 * open. The first two paths pay half value, refresh the town and save. The run-completion path
 * pays full value for the single item and removes its list entry. The clicked flag makes the sale
 * and the closing animation happen once, and ClickClose plays the Close trigger and destroys the
 * popup one second later.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SellConfirmScript : MonoBehaviour {
    public Item item;
    public List<Item> multiItems;
    /// <summary>
    /// Set once the popup starts closing. ClickYes and ClickClose both check it, so a second press
    /// neither sells again nor restarts the animation.
    /// </summary>
    bool clicked = false;
    public bool inInventory = false;
    public bool inStorage = false;
    public void ClickClose() {
        if (!clicked) {
            clicked = true;
            gameObject.transform.GetComponent<Animator>().SetTrigger("Close");
            // The one-second delay lets the Close trigger play before the object is removed.
            Destroy(gameObject, 1);
        }
    }
    public void ClickYes() {
        // The coin sound plays before the guard, so it also plays when the popup is already
        // closing.
        SoundEffectScript.PlayCoins();
        if (!clicked) {
            // inInventory is tested before inStorage, so if both were set the inventory path would
            // win. A non-null multiItems selects the batch path; otherwise the single item field
            // is sold.
            if (inInventory) {
                if(multiItems != null) {
                    for (int i = 0; i < multiItems.Count; i++) {
                        // Each sale pays half of Value(); for example, a value of 300 gives 150
                        // gold. Imbued items and skill gems add 0.5 ascension tokens instead of
                        // time mana, and only other eternal items add to the waiting time mana.
                        PrimaryData._gold.AddNumber(multiItems[i].Value().GetDividedBy(2));
                        if (multiItems[i].Imbued || multiItems[i].type == Item.SKILL_GEM)
                        {
                            PrimaryData._ascensionTokens += 0.5;
                        }
                        else if (multiItems[i].isEternal()) { PrimaryData._timeManaWaiting.AddNumber(multiItems[i].TimeManaOnSell()); }

                        // RemoveGem is called for every item type except gemstones before the item
                        // leaves the list.
                        if (multiItems[i].type != Item.GEMSTONE) { multiItems[i].RemoveGem(); }
                        InventoryScript.inventory.Remove(multiItems[i]);
                    }
                    // The multi-sell path checks the inventory window exists; the single-item path
                    // below assumes it does.
                    if(GameObject.Find("InventoryPrefab(Clone)") != null) {
                        GameObject.Find("InventoryPrefab(Clone)").transform.GetComponent<InventoryScript>().ForceClose();
                    }
                } else {
                    PrimaryData._gold.AddNumber(item.Value().GetDividedBy(2));
                    if (item.type != Item.GEMSTONE) { item.RemoveGem(); }
                    InventoryScript.inventory.Remove(item);
                    if (item.Imbued || item.type == Item.SKILL_GEM)
                    {
                        PrimaryData._ascensionTokens += 0.5;
                    }
                    else if (item.isEternal()) { PrimaryData._timeManaWaiting.AddNumber(item.TimeManaOnSell()); }
                    GameObject.Find("InventoryPrefab(Clone)").transform.GetComponent<InventoryScript>().ForceClose();
                }
                // Reopens the inventory through the town canvas (false here, true on the storage
                // path), then refreshes resources, recomputes every hero's stats and saves, so the
                // save holds the new gold and lists.
                GameObject.Find("Canvas").transform.GetComponent<TownScript>().ClickInventory(false);
                GameObject.Find("Canvas").transform.GetComponent<TownScript>().SetResourceText();
                PrimaryData.CalculateAllHeroStats();
                new SaveData().Save();
            }
            else if (inStorage) {
                if (multiItems != null) {
                    for (int i = 0; i < multiItems.Count; i++) {
                        PrimaryData._gold.AddNumber(multiItems[i].Value().GetDividedBy(2));
                        if (multiItems[i].Imbued || multiItems[i].type == Item.SKILL_GEM)
                        {
                            PrimaryData._ascensionTokens += 0.5;
                        }
                        else if (multiItems[i].isEternal()) { PrimaryData._timeManaWaiting.AddNumber(multiItems[i].TimeManaOnSell()); }
                        if (multiItems[i].type != Item.GEMSTONE) { multiItems[i].RemoveGem(); }
                        StorageScript.inventory.Remove(multiItems[i]);
                    }
                    if (GameObject.Find("StoragePrefab(Clone)") != null) {
                        GameObject.Find("StoragePrefab(Clone)").transform.GetComponent<StorageScript>().ForceClose();
                    }
                } else {
                    // Storage closes before the sale here but after the sale in the multi path;
                    // both run before the reopen below.
                    GameObject.Find("StoragePrefab(Clone)").transform.GetComponent<StorageScript>().ForceClose();
                    PrimaryData._gold.AddNumber(item.Value().GetDividedBy(2));
                    if (item.Imbued || item.type == Item.SKILL_GEM)
                    {
                        PrimaryData._ascensionTokens += 0.5;
                    }
                    else if (item.isEternal()) { PrimaryData._timeManaWaiting.AddNumber(item.TimeManaOnSell()); }
                    if (item.type != Item.GEMSTONE) { item.RemoveGem(); }
                    StorageScript.inventory.Remove(item);
                }
                GameObject.Find("Canvas").transform.GetComponent<TownScript>().ClickInventory(true);
                GameObject.Find("Canvas").transform.GetComponent<TownScript>().SetResourceText();
                PrimaryData.CalculateAllHeroStats();
                new SaveData().Save();
            }
            else if(GameObject.Find("CompleteRunPrefab(Clone)") != null) {
                Transform canvas = GameObject.Find("CompleteRunPrefab(Clone)").transform;
                foreach (Transform child in canvas.Find("ChestCommon").transform.Find("ItemListPrefab").transform.Find("List").transform.Find("Grid").transform)
                {
                    if (child.name.Contains("ListItemPrefab") && child.GetComponent<ListItemScript>().item == item) {
                        PrimaryData.currentRunCommon.Remove(item);
                        // The run end already put it in the inventory or storage.
                        InventoryScript.inventory.Remove(item);
                        StorageScript.inventory.Remove(item);
                        // This path pays the full Value() instead of half, and it neither saves
                        // nor refreshes the town.
                        PrimaryData._gold.AddNumber(item.Value());
                        Destroy(child.gameObject);
                        // ClickClose already sets clicked. Returning here skips the fallback close
                        // at the end of the method.
                        ClickClose();
                        clicked = true;
                        return;
                    }
                }
                foreach (Transform child in canvas.Find("ChestRare").transform.Find("ItemListPrefab").transform.Find("List").transform.Find("Grid").transform)
                {
                    if (child.name.Contains("ListItemPrefab") && child.GetComponent<ListItemScript>().item == item) {
                        PrimaryData.currentRunRare.Remove(item);
                        InventoryScript.inventory.Remove(item);
                        StorageScript.inventory.Remove(item);
                        PrimaryData._gold.AddNumber(item.Value());
                        Destroy(child.gameObject);
                        ClickClose();
                        clicked = true;
                        return;
                    }
                }
                foreach (Transform child in canvas.Find("ChestLegendary").transform.Find("ItemListPrefab").transform.Find("List").transform.Find("Grid").transform)
                {
                    if (child.name.Contains("ListItemPrefab") && child.GetComponent<ListItemScript>().item == item) {
                        PrimaryData.CurrentRunLegendary.Remove(item);
                        InventoryScript.inventory.Remove(item);
                        StorageScript.inventory.Remove(item);
                        PrimaryData._gold.AddNumber(item.Value());
                        Destroy(child.gameObject);
                        ClickClose();
                        clicked = true;
                        return;
                    }
                }
            }
            // Fallback for every path that did not return: after an inventory or storage sale, and
            // when no chest entry matched the item.
            ClickClose();
            clicked = true;
        }
    }
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Escape closes the popup without selling anything.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ClickClose();
        }
	}
}
