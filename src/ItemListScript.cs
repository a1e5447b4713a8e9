/*
 * Shows a list of items in pages of rows under the "List/Grid" child. SetInventory stores the
 * list, the screen location and the equip target, resets to page 1 and calls SetPanel, which
 * destroys every row and builds the current page again. Stackable items in storage, and every list
 * at the alchemist, are merged by display name into one row with a count. Holding a page button
 * repeats ClickLeft or ClickRight every 0.17 s through Update.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;

public class ItemListScript : MonoBehaviour {
	/// <summary>
	/// Cached prefab shared by all list instances, loaded from Resources the first time
	/// ListItemObject is called.
	/// </summary>
	public static GameObject _ListItemObject;
    public HeroPanelScript equipTarget = null;
	int pageCount = 1;
	int currentIndex = 1;
	/// <summary>
	/// Public so the Inspector can set it, and set to 1000 for unpaged storage so that everything
	/// fits on one page.
	/// </summary>
	public int numItemsPerPage = 6;
	private bool buttonDown;
	private float secondsSincePointerDown;
	private int buttonnumber;

    List<Item> inventory;
    int Location;
    Item _equippedItem;
    public static GameObject ListItemObject()
    {
        if (_ListItemObject == null)
        {
            _ListItemObject = Resources.Load<GameObject>("ListItemPrefab");
        }
        return _ListItemObject;
    }

    void Start()
    {
        // Keeps SetPanel from failing on a null list when nothing has been set before Start.
        if (inventory == null) inventory = new List<Item>();
        SetPanel();
    }
    /// <summary>
    /// Sets the marked item first, so the rebuild run by the other overload already tags it with
    /// "[EQ]".
    /// </summary>
    public void SetInventory( List<Item> items, int location, HeroPanelScript eqTarget, Item equippedItem)
    {
        _equippedItem = equippedItem;
        SetInventory(items, location, eqTarget);
    }
    /// <summary>
    /// Page 1 is forced on every call. This overload leaves _equippedItem as it was last set, and
    /// numItemsPerPage stays at 1000 after an unpaged storage list until something changes it.
    /// </summary>
    public void SetInventory(List<Item> items,int location, HeroPanelScript eqTarget = null)
    {
        Location = location;
        inventory = items;
        currentIndex = 1;
        equipTarget = eqTarget;
        if(location == (int)ListItemScript.Status.STORAGE &&Settings.PagedStorage == false)
        {
            numItemsPerPage = 1000;
        }
        SetPanel();
	}

    public void SetPanel()
    {
        // get a reference to the panel    
        Transform p = transform.Find("List").transform.Find("Grid").transform;

        // destroying all list items
        foreach (Transform t in p)
        {
            Destroy(t.gameObject);
        }
        // && binds tighter than ||, so this reads as a non-empty list and either storage whose
        // first item is a consumable, tablet, gemstone or skill gem, or any alchemist list. Only
        // inventory[0] decides for storage, on the reading that a storage list holds one kind.
        if (inventory.Count>0 && (Location == (int)ListItemScript.Status.STORAGE && (inventory[0].type == Item.CONSUMABLE || inventory[0].type == Item.TABLET || inventory[0].type == Item.GEMSTONE || inventory[0].type == Item.SKILL_GEM) || Location == (int)ListItemScript.Status.ALCHEMIST))
        {
            //Items merged to list
		    //Names list
		    List<Item> MergedItemList = new List<Item>();
		    List<int> MergedItemCtrList = new List<int>();
            // Merges by display name, comparing each item against every row kept so far. Only
            // consumables, tablets and gemstones stack, so three equal potions make one row with a
            // count of 3, while skill gems still get one row each.
            for(int i =0 ;i < inventory.Count;i++) {
                bool flag = false;
                for(int j = 0;j < MergedItemList.Count;j++) {
                    if(MergedItemList[j].Name() == inventory[i].Name()) {
                        if(inventory[i].type == Item.CONSUMABLE || inventory[i].type == Item.TABLET || inventory[i].type == Item.GEMSTONE) {
                            MergedItemCtrList[j]++;
                            flag = true;
                            break;
                        }
                    }
                }
                if(flag == false) {
                    MergedItemList.Add(inventory[i]);
                    MergedItemCtrList.Add(1);
                }
            }
			// Page p covers merged rows (p−1)×size through p×size−1, so with 6 per page, page 2
			// shows rows 6 to 11.
			for(int i = (currentIndex-1) * numItemsPerPage; (i < MergedItemList.Count && i - (currentIndex -1)*numItemsPerPage < numItemsPerPage); i++) {
                // instantiate prefab if we are still within range of the collection
                GameObject newListItem = (GameObject)Instantiate(ListItemObject());
                
                // In merged rows the "[EQ]" mark is only text, because isEquipped is set only in
                // the plain branch below.
                if (MergedItemList[i] == _equippedItem) {
                newListItem.transform.Find("Text").transform.GetComponent<TextMeshProUGUI>().text = "[EQ] " + MergedItemList[i].ListFormattedName();
                }
                else {
                newListItem.transform.Find("Text").transform.GetComponent<TextMeshProUGUI>().text = MergedItemList[i].ListFormattedName();
                }
                
				newListItem.transform.Find("Image").transform.GetComponent<Image>().sprite = MergedItemList[i].Image();
                //items now have image color
				newListItem.transform.Find("Image").transform.GetComponent<Image>().color = MergedItemList[i].SpriteColor();
				newListItem.transform.GetComponent<ListItemScript>().SetItem(MergedItemList[i],Location);
				newListItem.transform.GetComponent<ListItemScript>().equipTarget = equipTarget;
                // add prefab as a child to panel
				newListItem.transform.SetParent(p,false);
                // Rows with a count of 1 show no number.
                if(MergedItemCtrList[i]>1)InventoryScript.SetItemCount(newListItem.GetComponent<ListItemScript>(), MergedItemCtrList[i]);
            }
            // Page count rounds up, so 13 rows at 6 per page give (13+5)/6 = 3 pages.
            pageCount = (MergedItemList.Count + numItemsPerPage - 1)/numItemsPerPage;
            GameObject num = transform.Find("PageText").transform.GetComponent<Text>().gameObject;
            num.GetComponent<Text>().text = currentIndex + "/" + pageCount;
            return;
        }
		// Plain branch with one row per item, using the same page window as the merged branch.
		for(int i = (currentIndex-1) * numItemsPerPage; (i < inventory.Count && i - (currentIndex -1)*numItemsPerPage < numItemsPerPage); i++) {
            // instantiate prefab if we are still within range of the collection
            GameObject newListItem = (GameObject)Instantiate(ListItemObject());
            	
			
			if(_equippedItem==inventory[i]){
			newListItem.transform.GetComponent<ListItemScript>().isEquipped=true;
            newListItem.transform.Find("Text").transform.GetComponent<TextMeshProUGUI>().text = "[EQ] " + inventory[i].ListFormattedName();
            }
			else {
            newListItem.transform.Find("Text").transform.GetComponent<TextMeshProUGUI>().text = inventory[i].ListFormattedName();
            }
            newListItem.transform.Find("Image").transform.GetComponent<Image>().sprite = inventory[i].Image();
                //items now have image color
				newListItem.transform.Find("Image").transform.GetComponent<Image>().color = inventory[i].SpriteColor();

			newListItem.transform.GetComponent<ListItemScript>().SetItem(inventory[i], Location);
            newListItem.transform.GetComponent<ListItemScript>().equipTarget = equipTarget;
            // Only equip lists show the info button on each row.
            if (Location == (int)ListItemScript.Status.EQUIP)
            {
                newListItem.transform.Find("InfoButton").gameObject.SetActive(true);

            }

			
		
            // add prefab as a child to panel
            newListItem.transform.SetParent(p, false);
        }

        //Updates pageText

        pageCount = (inventory.Count + numItemsPerPage - 1) / numItemsPerPage;
        
        // An empty list shows "0/0" and leaves pageCount at 0, which ClickLeft must handle.
        if (inventory.Count > 0)
        {
            GameObject num = transform.Find("PageText").transform.GetComponent<Text>().gameObject;
            num.GetComponent<Text>().text = currentIndex + "/" + ((inventory.Count + numItemsPerPage - 1) / numItemsPerPage);
        }
        else
        {
            GameObject num = transform.Find("PageText").transform.GetComponent<Text>().gameObject;
            num.GetComponent<Text>().text = "0/0";
        }
    }
	
	/// <summary>
	/// While a page button is held, a page turn fires each time more than 0.17 s has built up, and
	/// the timer then restarts. Releasing the button sets the timer back to zero, so a quick tap
	/// fires no repeat here.
	/// </summary>
	void Update () {
	if (buttonDown) {
            secondsSincePointerDown += Time.deltaTime;
            if (secondsSincePointerDown > 0.17f) {
                //Execute methods associated with button press
                if (buttonnumber==1) {
                ClickLeft();
                } else {
                ClickRight();
                }
                //Reset timer
                 secondsSincePointerDown = 0;
            }
        } else {
            //Reset input button release
            secondsSincePointerDown = 0;
        }
}

	
	/// <summary>
	/// A button number of 1 means left, and any other value pages right.
	/// </summary>
	public void onPointerDownRaceButton(int button) {
        buttonDown = true;
		buttonnumber=button;
    }
    public void onPointerUpRaceButton(int button) {
        buttonDown = false;
		buttonnumber=button;
    }
    /// <summary>
    /// Going past the last page wraps to page 1.
    /// </summary>
    public void ClickRight() {
        if (currentIndex < pageCount) {
            currentIndex++;
        } else {
            currentIndex = 1;
        }
        SetPanel();
    }

    /// <summary>
    /// Going before page 1 wraps to the last page, or stays on page 1 when pageCount is 0 for an
    /// empty list.
    /// </summary>
    public void ClickLeft() {
        
        if (currentIndex > 1) {
            currentIndex--;
        } else {
            currentIndex = pageCount > 0 ? pageCount : 1;
        }
        SetPanel();
    }
}
