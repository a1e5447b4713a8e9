/*
 * Runs the storage panel. Start takes the shared static inventory, orders it by the current sort
 * mode, splits it by item type into nine lists of five items per page, and shows them three at a
 * time through SetPanel. Search, multi-select and the potion toggle either rebuild the list
 * contents or change the static multiSellItems selection, and each selection change is followed by
 * a refresh of every list. Selected items are then moved into InventoryScript.inventory or handed
 * to a sell confirmation prefab. Static fields such as the sort mode, page index and potion toggle
 * outlive each panel instance, while the per-instance clicked flag blocks repeated actions once
 * the panel starts closing.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.Advertisements;
using TapjoyUnity;
using System;

public class StorageScript : MonoBehaviour {

    /// <summary>
    /// The field is static, so the chosen sort survives the panel being destroyed and instantiated
    /// again; ClickSort depends on this to re-sort by reopening. It starts at rarity order.
    /// </summary>
    static int CurrentSort = SORT_RARITY;
    /// <summary>
    /// ClickSort cycles through the codes 1 to 5 only. SORT_NONE (0) is handled in Start but is
    /// never produced by that cycle.
    /// </summary>
    const int SORT_BONUS = 1;
    const int SORT_RARITY = 2;
    const int SORT_VALUE = 3;
    const int SORT_NONE = 0;
    const int SORT_PREFIX = 4;
    const int SORT_SUFFIX = 5;

    /// <summary>
    /// A value of -1 means no rarity has been picked yet. Start resets it to -1. selectByRarity
    /// compares item.rarity directly with this number, so the SELECT_ codes must equal the rarity
    /// values they stand for.
    /// </summary>
    static int CurrentSelection = -1;
    const int SELECT_NORMAL = 0;
    const int SELECT_RARE = 1;
    const int SELECT_LEGENDARY = 2;


    /// <summary>
    /// Static, so whether potions are included is remembered between openings of the panel.
    /// SetPotionImage mirrors it in the button's opacity.
    /// </summary>
    public static bool includePotions;

    /// <summary>
    /// The static list of stored items that every panel instance reads and changes. Items leave it
    /// through ClickToInventory and ConsolodateEggs, and they join it through AddItem.
    /// </summary>
    public static List<Item> inventory;

    /// <summary>
    /// Page of category lists currently shown, always in the range 1 to 3. It is static, so a panel
    /// that is reopened (for example by ClickSort) shows the same page again.
    /// </summary>
    public static int currentIndex = 1;

    private Transform grid7Transform;

    /// <summary>
    /// A per-instance latch. Once set by a close, a move to inventory or a sell confirmation, the
    /// guarded actions return early, so a double click cannot move, sell or destroy twice.
    /// </summary>
    private bool clicked;

    private ItemListScript itemList1;
    private ItemListScript itemList2;
    private ItemListScript itemList3;
    private ItemListScript itemList4;
    private ItemListScript itemList5;
    private ItemListScript itemList6;
    private ItemListScript itemList7;
    private ItemListScript itemList8;
    private ItemListScript itemList9;

    public static bool Open;

    /// <summary>
    /// Steps back one page and wraps around. For example, 1 becomes 0, which is below 1, so it
    /// becomes 3.
    /// </summary>
    public void ClickLeft() {
        currentIndex--;
        if (currentIndex < 1) {
            currentIndex = 3;
        }
        SetPanel();
    }

    /// <summary>
    /// Steps forward one page and wraps around. For example, 3 becomes 4, which is above 3, so it
    /// becomes 1.
    /// </summary>
    public void ClickRight() {
        currentIndex++;
        if (currentIndex > 3) {
            currentIndex = 1;
        }
        SetPanel();
    }

    /// <summary>
    /// Each page shows exactly three Image children and the three ItemList children that match them
    /// (1 to 3, 4 to 6, 7 to 9) and hides the other six of each. A currentIndex outside 1 to 3
    /// leaves every child as it was.
    /// </summary>
    private void SetPanel() {
        switch (currentIndex) {
            case 1:
                transform.Find("Frame").transform.Find("Image").gameObject.SetActive(true);
                transform.Find("Frame").transform.Find("Image2").gameObject.SetActive(true);
                transform.Find("Frame").transform.Find("Image3").gameObject.SetActive(true);

                transform.Find("Frame").transform.Find("Image4").gameObject.SetActive(false);
                transform.Find("Frame").transform.Find("Image5").gameObject.SetActive(false);
                transform.Find("Frame").transform.Find("Image6").gameObject.SetActive(false);

                transform.Find("Frame").transform.Find("Image7").gameObject.SetActive(false);
                transform.Find("Frame").transform.Find("Image8").gameObject.SetActive(false);
                transform.Find("Frame").transform.Find("Image9").gameObject.SetActive(false);

                transform.Find("Frame").transform.Find("ItemList1").gameObject.SetActive(true);
                transform.Find("Frame").transform.Find("ItemList2").gameObject.SetActive(true);
                transform.Find("Frame").transform.Find("ItemList3").gameObject.SetActive(true);
                transform.Find("Frame").transform.Find("ItemList4").gameObject.SetActive(false);
                transform.Find("Frame").transform.Find("ItemList5").gameObject.SetActive(false);
                transform.Find("Frame").transform.Find("ItemList6").gameObject.SetActive(false);
                transform.Find("Frame").transform.Find("ItemList7").gameObject.SetActive(false);
                transform.Find("Frame").transform.Find("ItemList8").gameObject.SetActive(false);
                transform.Find("Frame").transform.Find("ItemList9").gameObject.SetActive(false);
                break;
            case 2:
                transform.Find("Frame").transform.Find("Image").gameObject.SetActive(false);
                transform.Find("Frame").transform.Find("Image2").gameObject.SetActive(false);
                transform.Find("Frame").transform.Find("Image3").gameObject.SetActive(false);

                transform.Find("Frame").transform.Find("Image4").gameObject.SetActive(true);
                transform.Find("Frame").transform.Find("Image5").gameObject.SetActive(true);
                transform.Find("Frame").transform.Find("Image6").gameObject.SetActive(true);

                transform.Find("Frame").transform.Find("Image7").gameObject.SetActive(false);
                transform.Find("Frame").transform.Find("Image8").gameObject.SetActive(false);
                transform.Find("Frame").transform.Find("Image9").gameObject.SetActive(false);

                transform.Find("Frame").transform.Find("ItemList1").gameObject.SetActive(false);
                transform.Find("Frame").transform.Find("ItemList2").gameObject.SetActive(false);
                transform.Find("Frame").transform.Find("ItemList3").gameObject.SetActive(false);
                transform.Find("Frame").transform.Find("ItemList4").gameObject.SetActive(true);
                transform.Find("Frame").transform.Find("ItemList5").gameObject.SetActive(true);
                transform.Find("Frame").transform.Find("ItemList6").gameObject.SetActive(true);
                transform.Find("Frame").transform.Find("ItemList7").gameObject.SetActive(false);
                transform.Find("Frame").transform.Find("ItemList8").gameObject.SetActive(false);
                transform.Find("Frame").transform.Find("ItemList9").gameObject.SetActive(false);
                break;
            case 3:
                transform.Find("Frame").transform.Find("Image").gameObject.SetActive(false);
                transform.Find("Frame").transform.Find("Image2").gameObject.SetActive(false);
                transform.Find("Frame").transform.Find("Image3").gameObject.SetActive(false);

                transform.Find("Frame").transform.Find("Image4").gameObject.SetActive(false);
                transform.Find("Frame").transform.Find("Image5").gameObject.SetActive(false);
                transform.Find("Frame").transform.Find("Image6").gameObject.SetActive(false);

                transform.Find("Frame").transform.Find("Image7").gameObject.SetActive(true);
                transform.Find("Frame").transform.Find("Image8").gameObject.SetActive(true);
                transform.Find("Frame").transform.Find("Image9").gameObject.SetActive(true);

                transform.Find("Frame").transform.Find("ItemList1").gameObject.SetActive(false);
                transform.Find("Frame").transform.Find("ItemList2").gameObject.SetActive(false);
                transform.Find("Frame").transform.Find("ItemList3").gameObject.SetActive(false);
                transform.Find("Frame").transform.Find("ItemList4").gameObject.SetActive(false);
                transform.Find("Frame").transform.Find("ItemList5").gameObject.SetActive(false);
                transform.Find("Frame").transform.Find("ItemList6").gameObject.SetActive(false);
                transform.Find("Frame").transform.Find("ItemList7").gameObject.SetActive(true);
                transform.Find("Frame").transform.Find("ItemList8").gameObject.SetActive(true);
                transform.Find("Frame").transform.Find("ItemList9").gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Appends the item to the shared list and tags it with STORAGE. No list on an open panel is
    /// rebuilt here, so an open panel only shows the new item after Start or ClickSearch runs
    /// again.
    /// </summary>
    public static void AddItem(Item i) {
        inventory.Add(i);
        i.location = LocationType.STORAGE;
    }

    public void ClickToInventory() {
        // With nothing selected the method does nothing.
        if (multiSellItems.Count > 0) {
            // Free slots are maxInventorySize minus the current count. For example, with a maximum
            // of 20, 18 items held and 3 selected, 3 is greater than 2, so the label reports 2
            // slots and nothing moves.
            if (multiSellItems.Count > InventoryScript.maxInventorySize - InventoryScript.inventory.Count) {
                TextScript.ShowTempLabel("Inventory has only " + (InventoryScript.maxInventorySize - InventoryScript.inventory.Count) + " slots available!", 1.25f);
            } else {
                 //multi-select
                if (clicked) {
                    return;
                }
                // ClickClose may decline to close while an item is open, but clicked is set right
                // after regardless. The transfer goes ahead, and later clicks on this instance
                // return early.
                ClickClose();

                clicked = true;
                // The loop walks multiSellItems while removing from the storage list, which is a
                // separate list, so the enumeration is not disturbed.
                foreach (Item i in multiSellItems) {
                    i.location = LocationType.INVENTORY;
                    inventory.Remove(i);
                    InventoryScript.inventory.Add(i);

                }

                // Hero stats are recomputed after the move because the inventory contents changed.
                PrimaryData.CalculateAllHeroStats();

                GameObject.Find("Canvas").transform.GetComponent<TownScript>().ClickInventory(false);
            }
        } else {
            return;
        }
    }

    /// <summary>
    /// True while the panel is in multi-select mode. ClickSellMultiple sets it; ClickCancel,
    /// ClickSearch and Start clear it.
    /// </summary>
    public static bool sellingMultiple;
    public static List<Item> multiSellItems;

    /// <summary>
    /// Builds a new selection of every item that is not marked to keep, is not a potion unless
    /// potions are included, is not of rarity Item.EPIC, is not a scroll and does not refuse
    /// multi-sell. When a search is active, an item must also contain the search text, compared in
    /// lower case because ClickSearch lower-cases SearchString.
    /// </summary>
    public void ClickSelectAll() {
        multiSellItems = new List<Item>();
        foreach (Item i in inventory) {
            if (!i.MarkedToKeep) {
                if (i.type != ItemType.POTION || includePotions) {
                    if (i.rarity != Item.EPIC && i.type != ItemType.SCROLL && !i.NoMultiSell()) {
                        if (((SearchString == string.Empty) || (i.Name().ToLower().Contains(SearchString)))){
                            multiSellItems.Add(i);
                        }
                    }
                }
            }
        }

        // All nine lists are refreshed after the selection changes, including the lists on hidden
        // pages.
        transform.Find("Frame").transform.Find("ItemList1").transform.GetComponent<ItemListScript>().SetPanel();
        transform.Find("Frame").transform.Find("ItemList2").transform.GetComponent<ItemListScript>().SetPanel();
        transform.Find("Frame").transform.Find("ItemList3").transform.GetComponent<ItemListScript>().SetPanel();
        transform.Find("Frame").transform.Find("ItemList4").transform.GetComponent<ItemListScript>().SetPanel();
        transform.Find("Frame").transform.Find("ItemList5").transform.GetComponent<ItemListScript>().SetPanel();
        transform.Find("Frame").transform.Find("ItemList6").transform.GetComponent<ItemListScript>().SetPanel();
        transform.Find("Frame").transform.Find("ItemList7").transform.GetComponent<ItemListScript>().SetPanel();
        transform.Find("Frame").transform.Find("ItemList8").transform.GetComponent<ItemListScript>().SetPanel();
        transform.Find("Frame").transform.Find("ItemList9").transform.GetComponent<ItemListScript>().SetPanel();

        TextScript.ShowTempLabel("All unlocked, non-epic items selected!", 1f);
    }

    /// <summary>
    /// Each click replaces the selection and advances the rarity filter 0, 1, 2, 0 and so on.
    /// Because Start resets CurrentSelection to -1, the first click on a fresh panel selects rarity
    /// 0.
    /// </summary>
    public void ClickSelectRarity() {
        multiSellItems = new List<Item>();
        CurrentSelection++;
        if (CurrentSelection > 2) {
            CurrentSelection = 0;
        }

        selectByRarity(CurrentSelection);

        // A label is shown only for the three SELECT_ codes; the wrap above guarantees the value
        // is one of them.
        switch (CurrentSelection) {
            case SELECT_NORMAL:
                TextScript.ShowTempLabel("Common Items Selected.", .5f);
                break;
            case SELECT_RARE:
                TextScript.ShowTempLabel("Rare Items Selected.", .5f);
                break;
            case SELECT_LEGENDARY:
                TextScript.ShowTempLabel("Legendary Items Selected.", .5f);
                break;
        }
    }

    /// <summary>
    /// Toggles potion inclusion and rebuilds the selection for the current rarity. While
    /// CurrentSelection is still -1 from Start, only items whose rarity equals -1 can match.
    /// </summary>
    public void ClickPotion() {
        multiSellItems = new List<Item>();
        includePotions = !includePotions;

        SetPotionImage();

        if (includePotions) {
            TextScript.ShowTempLabel("Potions included.", 1.25f);
        } else {
            TextScript.ShowTempLabel("Potions excluded.", 1.25f);
        }

        selectByRarity(CurrentSelection);
    }

    /// <summary>
    /// Full opacity means potions are included and half opacity means they are excluded. Start
    /// calls this so the image matches the static flag on every opening.
    /// </summary>
    void SetPotionImage() {
        if (includePotions) {
            transform.Find("PotionImage").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        } else {
            transform.Find("PotionImage").transform.GetComponent<Image>().color = new Color(1, 1, 1, .5f);
        }
    }

    /// <summary>
    /// Lower-cased search text. An empty string means no filter. ClickSelectAll and
    /// ClickSellMultiple both read it.
    /// </summary>
    string SearchString = string.Empty;

    /// <summary>
    /// Reads the input field, lower-cases it, leaves multi-select mode and rebuilds all nine lists.
    /// Categories map as follows: weapon, shield, head, body, hands and boots to lists 1 to 6;
    /// potion plus scroll to list 7; junk plus talisman to list 8; egg to list 9.
    /// </summary>
    public void ClickSearch() {
        SearchString = transform.Find("InputField").GetComponent<InputField>().text.ToLower();

        sellingMultiple = false;
        multiSellItems = new List<Item>();

        // With an empty search, every item is listed again in the inventory's stored order rather
        // than in the order chosen by CurrentSort.
        if (SearchString == string.Empty) {
            itemList1.SetInventory(inventory.Where(x => x.type == ItemType.WEAPON).ToList(), (int)ListItemScript.Status.STORAGE);
            itemList2.SetInventory(inventory.Where(x => x.type == ItemType.SHIELD).ToList(), (int)ListItemScript.Status.STORAGE);
            itemList3.SetInventory(inventory.Where(x => x.type == ItemType.HEAD).ToList(), (int)ListItemScript.Status.STORAGE);
            itemList4.SetInventory(inventory.Where(x => x.type == ItemType.BODY).ToList(), (int)ListItemScript.Status.STORAGE);
            itemList5.SetInventory(inventory.Where(x => x.type == ItemType.HANDS).ToList(), (int)ListItemScript.Status.STORAGE);
            itemList6.SetInventory(inventory.Where(x => x.type == ItemType.BOOTS).ToList(), (int)ListItemScript.Status.STORAGE);
            itemList7.SetInventory(inventory.Where(x => x.type == ItemType.POTION || x.type == ItemType.SCROLL).ToList(), (int)ListItemScript.Status.STORAGE);
            itemList8.SetInventory(inventory.Where(x => x.type == ItemType.JUNK || x.type == ItemType.TALISMAN).ToList(), (int)ListItemScript.Status.STORAGE);
            itemList9.SetInventory(inventory.Where(x => x.type == ItemType.EGG).ToList(), (int)ListItemScript.Status.STORAGE);

            return;
        }

        // With a search, an item is listed only when its lower-cased name contains the search
        // text. For example, "sword" matches "Iron Sword". This branch passes 5 as the status
        // argument in place of the STORAGE status.
        itemList1.SetInventory(inventory
            .Where(x => x.type == ItemType.WEAPON && x.Name().ToLower().Contains(SearchString))
            .ToList(), 5);

        itemList2.SetInventory(inventory
            .Where(x => x.type == ItemType.SHIELD && x.Name().ToLower().Contains(SearchString))
            .ToList(), 5);

        itemList3.SetInventory(inventory
            .Where(x => x.type == ItemType.HEAD && x.Name().ToLower().Contains(SearchString))
            .ToList(), 5);

        itemList4.SetInventory(inventory
            .Where(x => x.type == ItemType.BODY && x.Name().ToLower().Contains(SearchString))
            .ToList(), 5);

        itemList5.SetInventory(inventory
            .Where(x => x.type == ItemType.HANDS && x.Name().ToLower().Contains(SearchString))
            .ToList(), 5);

        itemList6.SetInventory(inventory
            .Where(x => x.type == ItemType.BOOTS && x.Name().ToLower().Contains(SearchString))
            .ToList(), 5);

        itemList7.SetInventory(inventory
            .Where(x => (x.type == ItemType.POTION || x.type == ItemType.SCROLL) && x.Name().ToLower().Contains(SearchString))
            .ToList(), 5);

        itemList8.SetInventory(inventory
            .Where(x => (x.type == ItemType.JUNK || x.type == ItemType.TALISMAN) && x.Name().ToLower().Contains(SearchString))
            .ToList(), 5);

        itemList9.SetInventory(inventory
            .Where(x => (x.type == ItemType.EGG) && x.Name().ToLower().Contains(SearchString))
            .ToList(), 5);



    }

    /// <summary>
    /// Appends to multiSellItems without clearing it, so every caller creates a fresh list first.
    /// Unlike ClickSelectAll it skips eternal items rather than epic ones and ignores the search
    /// text, which is why ClickSellMultiple shows the rarity and potion buttons only when no search
    /// is active.
    /// </summary>
    void selectByRarity(int rarity) {
        foreach (Item i in inventory) {
            if (!i.MarkedToKeep && i.rarity == rarity) {
                if (i.type != ItemType.POTION || includePotions) {
                    if (!i.isEternal() && i.type != ItemType.SCROLL && !i.NoMultiSell()) {
                        multiSellItems.Add(i);
                    }
                }
            }
        }

        transform.Find("Frame").transform.Find("ItemList1").transform.GetComponent<ItemListScript>().SetPanel();
        transform.Find("Frame").transform.Find("ItemList2").transform.GetComponent<ItemListScript>().SetPanel();
        transform.Find("Frame").transform.Find("ItemList3").transform.GetComponent<ItemListScript>().SetPanel();
        transform.Find("Frame").transform.Find("ItemList4").transform.GetComponent<ItemListScript>().SetPanel();
        transform.Find("Frame").transform.Find("ItemList5").transform.GetComponent<ItemListScript>().SetPanel();
        transform.Find("Frame").transform.Find("ItemList6").transform.GetComponent<ItemListScript>().SetPanel();
        transform.Find("Frame").transform.Find("ItemList7").transform.GetComponent<ItemListScript>().SetPanel();


        transform.Find("Frame").transform.Find("ItemList8").transform.GetComponent<ItemListScript>().SetPanel();
        transform.Find("Frame").transform.Find("ItemList9").transform.GetComponent<ItemListScript>().SetPanel();
    }

    /// <summary>
    /// Sort by: rarity, bonus level, prefix, suffix, value
    /// </summary>
    public void ClickSort() {
        // Advances the sort mode and wraps around. For example, from SORT_SUFFIX (5) it goes to 6,
        // which is above 5, so it becomes 1, sort by bonus.
        CurrentSort++;
        if (CurrentSort > SORT_SUFFIX) {
            CurrentSort = 1;
        }

        // The sort is not applied in place. This panel closes and a new StoragePrefab is created
        // under Canvas; its Start orders the lists by the updated static CurrentSort. invClicked
        // is set to true again because ClickClose cleared it.
        ClickClose();
        SoundEffectScript.PlayOpen();
        TownScript.invClicked = true;
        GameObject storage = (GameObject)Instantiate(Resources.Load("StoragePrefab"));
        storage.transform.SetParent(GameObject.Find("Canvas").transform, false);

        if (CurrentSort == SORT_RARITY) {
            TextScript.ShowTempLabel("Sorting by rarity.", 1f);
        } else if (CurrentSort == SORT_BONUS) {
            TextScript.ShowTempLabel("Sorting by Bonus Level.", 1f);
        } else if (CurrentSort == SORT_PREFIX) {
            TextScript.ShowTempLabel("Sorting by Prefix.", 1f);
        } else if (CurrentSort == SORT_SUFFIX) {
            TextScript.ShowTempLabel("Sorting by Suffix.", 1f);
        } else if (CurrentSort == SORT_VALUE) {
            TextScript.ShowTempLabel("Sorting by value.", 1f);
        }
    }

    /// <summary>
    /// Leaves multi-select mode. It restores the button colour and label, hides the selection
    /// controls, shows the search controls again, drops the selection and refreshes every list.
    /// </summary>
    public void ClickCancel() {
        sellingMultiple = false;
        transform.Find("MultiSellButton").transform.GetComponent<Image>().color = new Color(193f / 255f, 208f / 255f, 192f / 255f);
        transform.Find("MultiSellButton").transform.Find("Text").transform.GetComponent<Text>().text = "Multi-Select";
        transform.Find("MultiSellCancelButton").transform.gameObject.SetActive(false);
        transform.Find("SelectByRarity").transform.gameObject.SetActive(false);
        transform.Find("SelectAll").transform.gameObject.SetActive(false);
        transform.Find("MultiInventoryButton").transform.gameObject.SetActive(false);
        transform.Find("PotionImage").transform.gameObject.SetActive(false);

        transform.Find("InputField").gameObject.SetActive(true);
        transform.Find("SearchButton").gameObject.SetActive(true);

        multiSellItems = new List<Item>();

        transform.Find("Frame").transform.Find("ItemList1").transform.GetComponent<ItemListScript>().SetPanel();
        transform.Find("Frame").transform.Find("ItemList2").transform.GetComponent<ItemListScript>().SetPanel();
        transform.Find("Frame").transform.Find("ItemList3").transform.GetComponent<ItemListScript>().SetPanel();
        transform.Find("Frame").transform.Find("ItemList4").transform.GetComponent<ItemListScript>().SetPanel();
        transform.Find("Frame").transform.Find("ItemList5").transform.GetComponent<ItemListScript>().SetPanel();
        transform.Find("Frame").transform.Find("ItemList6").transform.GetComponent<ItemListScript>().SetPanel();
        transform.Find("Frame").transform.Find("ItemList7").transform.GetComponent<ItemListScript>().SetPanel();
        transform.Find("Frame").transform.Find("ItemList8").transform.GetComponent<ItemListScript>().SetPanel();
        transform.Find("Frame").transform.Find("ItemList9").transform.GetComponent<ItemListScript>().SetPanel();
    }


    /// <summary>
    /// Works as a two-state button. The first press enters multi-select mode and starts an empty
    /// selection; a later press, with at least one item selected, opens a sell confirmation. A
    /// later press with nothing selected does nothing.
    /// </summary>
    public void ClickSellMultiple() {
        if (!sellingMultiple) {//not set to multi sell yet
            sellingMultiple = true;

            transform.Find("MultiSellButton").transform.GetComponent<Image>().color = new Color(155f / 255f, 155f / 255f, 255f / 256f);
            transform.Find("MultiSellButton").transform.Find("Text").transform.GetComponent<Text>().text = "Sell Selected";
            transform.Find("MultiSellCancelButton").transform.gameObject.SetActive(true);

            transform.Find("SelectAll").transform.gameObject.SetActive(true);
            transform.Find("MultiInventoryButton").transform.gameObject.SetActive(true);

            transform.Find("InputField").gameObject.SetActive(false);
            transform.Find("SearchButton").gameObject.SetActive(false);

            // Rarity selection and the potion toggle ignore the search text, so they are offered
            // only when no search is active.
            if (SearchString == string.Empty) {
                transform.Find("SelectByRarity").transform.gameObject.SetActive(true);
                transform.Find("PotionImage").transform.gameObject.SetActive(true);
            }

            multiSellItems = new List<Item>();
        } else {//is already set to multii sell
            if (multiSellItems.Count > 0) { //sell all
                // A sale is blocked when any selected item is marked to keep or has a socketed
                // gem, meaning AttachedSkillGem is not the empty string. In that case a label is
                // shown and nothing is sold.
                if (multiSellItems.Where(x => x.MarkedToKeep).Count() > 0) {
                    TextScript.ShowTempLabel("Some of those items are marked to be kept!", 1.5f);
                } else if (multiSellItems.Where(x => x.AttachedSkillGem != string.Empty).Count() > 0) {
                    TextScript.ShowTempLabel("Some of those items contain socketed gems!", 1.5f);
                } else {
                    if (clicked)
                        return;
                    ClickClose();
                    clicked = true;

                    GameObject sellConfirm = (GameObject)Instantiate(Resources.Load("SellConfirmPrefab"));
                    sellConfirm.transform.SetParent(GameObject.Find("Canvas").transform, false);
                    // The offered price is the sum of half of each item's value. For example,
                    // items worth 100 and 50 give 50 + 25 = 75.
                    IdleNumber totalValue = new IdleNumber(0);
                    foreach (Item i in multiSellItems) {
                        totalValue.AddNumber(i.Value().GetDividedBy(2));
                    }

                    sellConfirm.transform.Find("Frame").transform.Find("TextBody").transform.GetComponent<Text>().text = "Really sell " + multiSellItems.Count + " items for " + totalValue.StringVersionC() + " GP?";
                    // The same list object is passed to the confirmation, not a copy. inStorage
                    // tells the confirmation the items come from storage.
                    sellConfirm.transform.GetComponent<SellConfirmScript>().multiItems = multiSellItems;
                    sellConfirm.transform.GetComponent<SellConfirmScript>().inStorage = true;
                }
            }
        }
    }

    /// <summary>
    /// Closes without checking InventoryScript.ItemOpen and without resetting Open. The object is
    /// destroyed after one second, which gives the Close animation time to play.
    /// </summary>
    public void ForceClose() {
        SoundEffectScript.PlayClose();
        if (!clicked) {
            TownScript.invClicked = false;
            clicked = true;
            gameObject.transform.GetComponent<Animator>().SetTrigger("Close");
            UnityEngine.Object.Destroy(gameObject, 1f);
        }
    }

    /// <summary>
    /// Refuses to close while an item is open or a close has already started. Open and invClicked
    /// are cleared so other code sees the panel as gone. The close sound plays even when the close
    /// is refused.
    /// </summary>
    public void ClickClose() {
        SoundEffectScript.PlayClose();
        if (!clicked && !InventoryScript.ItemOpen()) {
            Open = false;
            TownScript.invClicked = false;
            clicked = true;
            gameObject.transform.GetComponent<Animator>().SetTrigger("Close");
            Destroy(gameObject, 1f);
        }
    }

    // Use this for initialization
    void Start() {
        // Start caches the nine list components, sets five items per page, resets selection state,
        // sorts and fills the lists, and then shows the page given by the static currentIndex.
        Open = true;

        itemList1 = transform.Find("Frame").transform.Find("ItemList1").transform.GetComponent<ItemListScript>();
        itemList2 = transform.Find("Frame").transform.Find("ItemList2").transform.GetComponent<ItemListScript>();
        itemList3 = transform.Find("Frame").transform.Find("ItemList3").transform.GetComponent<ItemListScript>();
        itemList4 = transform.Find("Frame").transform.Find("ItemList4").transform.GetComponent<ItemListScript>();
        itemList5 = transform.Find("Frame").transform.Find("ItemList5").transform.GetComponent<ItemListScript>();
        itemList6 = transform.Find("Frame").transform.Find("ItemList6").transform.GetComponent<ItemListScript>();
        itemList7 = transform.Find("Frame").transform.Find("ItemList7").transform.GetComponent<ItemListScript>();
        itemList8 = transform.Find("Frame").transform.Find("ItemList8").transform.GetComponent<ItemListScript>();
        itemList9 = transform.Find("Frame").transform.Find("ItemList9").transform.GetComponent<ItemListScript>();

        itemList1.numItemsPerPage = 5;
        itemList2.numItemsPerPage = 5;
        itemList3.numItemsPerPage = 5;
        itemList4.numItemsPerPage = 5;
        itemList5.numItemsPerPage = 5;
        itemList6.numItemsPerPage = 5;
        itemList7.numItemsPerPage = 5;
        itemList8.numItemsPerPage = 5;
        itemList9.numItemsPerPage = 5;

        CurrentSelection = -1;

        sellingMultiple = false;
        transform.Find("MultiSellButton").transform.GetComponent<Image>().color = new Color(193f / 255f, 208f / 255f, 192f / 255f);
        multiSellItems = new List<Item>();

        List<Item> sortInventory = new List<Item>();

        // SORT_NONE uses the shared list itself. The other modes build sorted copies. OrderBy is
        // stable, so items with equal keys keep their stored order. Bonus level sorts highest
        // first; value sorts lowest first by its double form.
        if (CurrentSort == SORT_NONE) {
            sortInventory = inventory;
        } else if (CurrentSort == SORT_RARITY) {
            sortInventory = inventory.OrderBy(x => x.rarity).ToList();
        } else if (CurrentSort == SORT_BONUS) {
            sortInventory = inventory.OrderByDescending(x => x.bonusLevel).ToList(); //highest bonus level
        } else if (CurrentSort == SORT_PREFIX) {
            sortInventory = inventory.OrderBy(x => x._prefix).ToList();
        } else if (CurrentSort == SORT_SUFFIX) {
            sortInventory = inventory.OrderBy(x => x._suffix).ToList();
        } else if (CurrentSort == SORT_VALUE) {
            sortInventory = inventory.OrderBy(x => x.Value().toDouble()).ToList();
        }
        itemList1.SetInventory(sortInventory
            .Where(x => x.type == ItemType.WEAPON)
            .ToList(), (int)ListItemScript.Status.STORAGE);

        itemList2.SetInventory(sortInventory
            .Where(x => x.type == ItemType.SHIELD)
            .ToList(), (int)ListItemScript.Status.STORAGE);

        itemList3.SetInventory(sortInventory
            .Where(x => x.type == ItemType.HEAD)
            .ToList(), (int)ListItemScript.Status.STORAGE);

        itemList4.SetInventory(sortInventory
            .Where(x => x.type == ItemType.BODY)
            .ToList(), (int)ListItemScript.Status.STORAGE);

        itemList5.SetInventory(sortInventory
            .Where(x => x.type == ItemType.HANDS)
            .ToList(), (int)ListItemScript.Status.STORAGE);

        itemList6.SetInventory(sortInventory
            .Where(x => x.type == ItemType.BOOTS)
            .ToList(), (int)ListItemScript.Status.STORAGE);

        itemList7.SetInventory(sortInventory
            .Where(x => x.type == ItemType.POTION || x.type == ItemType.SCROLL)
            .ToList(), (int)ListItemScript.Status.STORAGE);

        // Lists 8 and 9 are filled with 5 as the status argument, where lists 1 to 7 use the
        // STORAGE status.
        itemList8.SetInventory(sortInventory
            .Where(x => (x.type == ItemType.JUNK || x.type == ItemType.TALISMAN))
            .ToList(), 5);

        itemList9.SetInventory(sortInventory
            .Where(x => (x.type == ItemType.EGG))
            .ToList(), 5);
        SetPotionImage();
        // SetPanel runs last so that the page shown matches currentIndex after every list has been
        // filled.
        SetPanel();
    }

    /// <summary>
    /// Stacks consumables in list 7 by name. If a list item with the same item name already exists
    /// in the grid, its count goes up by one; otherwise a new list item is created with a count of
    /// 1. The grid transform is looked up once and cached.
    /// </summary>
    void AddConsumable(Item item) {
        if (grid7Transform == null) {
            grid7Transform = transform.Find("Frame").transform.Find("ItemList7").transform.Find("List").transform.Find("Grid").transform;
        }
        foreach (Transform child in grid7Transform) {
            // Only children whose names contain ListItemPrefab are treated as list items; any
            // other grid children are skipped.
            if (child.name.Contains("ListItemPrefab")) {
                ListItemScript lis = child.transform.GetComponent<ListItemScript>();
                if (lis.item.Name() == item.Name()) {
                    InventoryScript.SetItemCount(lis, lis.count + 1);
                    return;
                }
            }
        }

        GameObject newItem = Instantiate(ItemListScript.ListItemObject());
        newItem.transform.Find("Text").transform.GetComponent<TextMeshProUGUI>().text = item.Name();
        newItem.transform.Find("Image").transform.GetComponent<Image>().sprite = item.Image();
        newItem.transform.Find("Image").transform.GetComponent<Image>().color = item.SpriteColor();
        newItem.transform.GetComponent<ListItemScript>().SetItem(item, (int)ListItemScript.Status.STORAGE);
        newItem.transform.GetComponent<ListItemScript>().count = 1;
        newItem.transform.SetParent(grid7Transform, false);
    }

    /// <summary>
    /// Pressing Escape goes through ClickClose, so the same guards apply: nothing closes while an
    /// item is open or a close has already begun.
    /// </summary>
    void Update() {
        //closes modal escape key
        if (Input.GetKeyDown(KeyCode.Escape)) {
            ClickClose();
        }
    }

    /// <summary>
    /// Merges eggs that share the same material, which is the text after the first '|' in _prefix.
    /// The first egg of each material is kept, and its numSockets holds the combined count. Each
    /// later egg adds max(numSockets, 1) and is removed from storage. For example, three eggs with
    /// counts 0, 2 and 0 leave one egg with 1 + 2 + 1 = 4. A prefix without a '|' makes the index
    /// [1] throw.
    /// </summary>
    public static void ConsolodateEggs() {
        List<Item> eggs = inventory.Where(x => x.type == ItemType.EGG).ToList();
        List<Item> consolidated = new List<Item>();

        // The loop walks a separate list of eggs, so removing eggs from inventory inside it does
        // not disturb the iteration.
        for (int i = 0; i < eggs.Count; i++) {
            string material = eggs[i]._prefix.Split('|')[1];

            bool found = false;
            for (int x = 0; x < consolidated.Count; x++) {
                if (consolidated[x]._prefix.Split('|')[1] == material) {
                    found = true;
                    consolidated[x].numSockets += Math.Max(eggs[i].numSockets, 1);
                    inventory.Remove(eggs[i]);
                    break;
                }
            }

            if (!found) {
                // The kept egg's count is raised to at least 1 before merging, so a count set by an
                // earlier call is kept and further matches add to it.
                eggs[i].numSockets = Math.Max(eggs[i].numSockets, 1);
                consolidated.Add(eggs[i]);
            }
        }
    }
}
