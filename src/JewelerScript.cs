/*
 * Lists accessory items with the summed gold price of raising their bonus level, and lets the
 * player upgrade the jeweler itself to raise the bonus cap. Start fills two alternating list
 * columns with eligible inventory and equipped accessories, priced for the selected step count. It
 * then writes the cap, title and upgrade price labels and highlights the selected step button. The
 * static interval keeps that step count across panel instances, with 0 meaning up to the cap.
 * Every interval or jeweler-level change goes through CloseOpen, which replaces the panel so that
 * Start rebuilds everything from the new state.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// interval is static so the chosen step count survives CloseOpen replacing the panel; 0 selects
/// upgrading to the cap, and 1, 5 and 10 match the step buttons highlighted in Start.
/// </summary>
public class JewelerScript : MonoBehaviour {public static int interval = 1;
	/// <summary>
	/// Set true by SetItems once at least one row is added; Start reads it after SetItems to choose
	/// the description text, and each new panel instance starts with it false.
	/// </summary>
	private bool hasItems;
	
	public void ClickInterval(int num){
		interval = num;
		// Reopening the panel is what applies the new step count, since list prices are built only
		// in Start.
		CloseOpen();
	}
	
	public void ClickUpgrade(){		
		// The price checked is the one for the next jeweler level, so at level 1 this is the fixed
		// 100,000 for level 2.
		if(!PrimaryData._gold.IsGreaterThanOrEqualTo(UpgradeCost(BuilderScript.JewelerLevel+1))){
			TextScript.ShowTempLabel("Not enough gold!", 1.5f);		
			return;		
		}				
		PrimaryData._gold.SubtractNumber(UpgradeCost(BuilderScript.JewelerLevel+1));		
		TownScript.SetResourceTextGlobal();
		// The level is raised after the gold is taken and before saving, so the save holds both
		// changes; CloseOpen then rebuilds the list with the higher cap.
		BuilderScript.JewelerLevel++;
		new SaveData().Save();
		CloseOpen();
	}
	
	/// <summary>
	/// Levels 2 through 5 use fixed prices; any other level uses 5^(level+3)*100, so level 6 costs
	/// 5^9*100 = 195,312,500. The result is capped at 1000^100 (1e300), which also catches an
	/// infinite Pow result for very large levels.
	/// </summary>
	private IdleNumber UpgradeCost(int level){
		if(level == 2){
			return new IdleNumber(100000); //100,000 gp
		}else if(level == 3){
			return new IdleNumber(600000); //600,000 gp
		}else if(level == 4){
			return new IdleNumber(4000000); //4m gp
		}else if(level == 5){
			return new IdleNumber(40000000); //40m gp
		}
		double num = System.Math.Pow(5, level+3)*100;				
		if(num < 0 || num > System.Math.Pow(1000, 100)){ 
			num = System.Math.Pow(1000, 100); 
		}
		return new IdleNumber(num);
	}
	
	/// <summary>
	/// Sums ValueAtBonus over the bonus levels the upgrade passes through, reading the item's
	/// modifier multiplier once. A step count of n adds the prices at bonusLevel through
	/// bonusLevel+n-1, so bonusLevel 3 with n 5 adds levels 3 to 7. A step count of 0 adds every
	/// level from bonusLevel up to one below MaxUpgradeLevel, and adds nothing if the item is
	/// already at or past the cap.
	/// </summary>
	public static IdleNumber intervalCost(Item item, int interval){
		double cost = 0;
		double mod = item.ModifierValueMultiplier();
		if(interval == 0){
			for(double i = 0; item.bonusLevel+i < MaxUpgradeLevel(); i ++){
				cost += item.ValueAtBonus(item.bonusLevel+i, mod);
			}
		}else{
			for(int x = interval; x > 0; x --){
				cost += item.ValueAtBonus(item.bonusLevel+x-1, mod);
			}
		}	
		return new IdleNumber(cost);
	}
	
	/// <summary>
	/// Counts how many consecutive bonus levels the current gold can pay for, stopping at the cap.
	/// With 100 gold and prices 30, 40 and 50, the loop accepts 30 and then 30+40=70, then stops
	/// because 70+50=120 exceeds the gold, returning 2.
	/// </summary>
	public static double maxUpgradeNumber(Item item){
		if(!PrimaryData._gold.IsGreaterThanOrEqualTo(new IdleNumber(item.ValueAtBonus(item.bonusLevel+1)))){
			return 0;
		}
		double num = 0;
		double cost = 0;
		double mod = item.ModifierValueMultiplier();
		
		// The gold test includes the next price, so the count stops at what the gold covers.
		while(item.bonusLevel+num < MaxUpgradeLevel() && PrimaryData._gold.IsGreaterThanOrEqualTo(new IdleNumber(cost + item.ValueAtBonus(item.bonusLevel+num, mod)))){
			cost += item.ValueAtBonus(item.bonusLevel+num, mod);
			num ++;
		}
		return num;
	}
	
	/// <summary>
	/// Twice the jeweler level plus the level to the power 1.5, truncated by the int cast: level 1
	/// gives 2+1=3, level 3 gives 6+5=11, level 4 gives 8+8=16.
	/// </summary>
	public static int MaxUpgradeLevel(){
		return BuilderScript.JewelerLevel*2+(int)Mathf.Pow(BuilderScript.JewelerLevel, 1.5f);
	}
	
	/// <summary>
	/// Expects a panel named JewelerPrefab(Clone) and a Canvas object to exist. The old panel is
	/// destroyed and a fresh one loaded from Resources is parented to the Canvas, so its Start
	/// rebuilds everything from the static state.
	/// </summary>
	public static void CloseOpen(){
		Destroy(GameObject.Find("JewelerPrefab(Clone)").gameObject);
		TownScript.objectClicked = true;
		GameObject prefab = (GameObject)Instantiate(Resources.Load("JewelerPrefab"));
		// Passing false keeps the prefab's own layout values under the Canvas instead of
		// preserving its world position.
		prefab.transform.SetParent(GameObject.Find("Canvas").transform,false);
	}
	
	private void SetItems(){
		
		// The two Grid transforms are the two list columns, and rows go to them alternately.
		Transform par = transform.Find("Frame").transform.Find("InventoryPanel").transform.Find("Scroll View").transform.Find("Grid").transform;
		Transform par2 = transform.Find("Frame").transform.Find("InventoryPanel").transform.Find("Scroll View2").transform.Find("Grid").transform;
		// Counts rows placed across both loops, starting at -1 so the first row lands in the first
		// column; sharing it keeps equipped rows alternating after the inventory rows.
		int it = -1;
		foreach(Item item in InventoryScript.inventory){
			// Listed only if one more level fits under the cap and the whole selected step count
			// also fits: with cap 11, bonusLevel 8 and interval 5, 13 exceeds 11, so the item is
			// hidden even though 3 levels remain.
			if(item.type == Item.ACCESSORY && item.bonusLevel+1 <= MaxUpgradeLevel()){
				if(!(interval == 0 && item.bonusLevel == MaxUpgradeLevel())){
					if(item.bonusLevel+interval <= MaxUpgradeLevel()){
						hasItems = true;
						it ++;
						GameObject obj = Instantiate(ItemListScript.ListItemObject()) as GameObject;
						obj.transform.Find("Text").transform.
						GetComponent<TextMeshProUGUI>().text = item.Name() + " ~ " + intervalCost(item, interval).StringVersionC();
						obj.transform.Find("Image").transform.
							GetComponent<Image>().sprite = item.Image();
						obj.transform.Find("Image").transform.
							GetComponent<Image>().color = item.SpriteColor();
						obj.transform.GetComponent<ListItemScript>().SetItem(item, (int)ListItemScript.Status.JEWELER);
						if(it % 2 == 0){
							obj.transform.SetParent(par, false);					
						}else{
							obj.transform.SetParent(par2, false);
						}
					}
				}
			}
		}
		// Equipped items get the same interval fit check as inventory items, so they are not listed
		// when the interval would overshoot the cap.
		foreach(HeroData hd in PrimaryData.AllHeroesList()){
			foreach(Item item in hd.AllEquipment()){
				if(item.type == Item.ACCESSORY && item.bonusLevel+1 <= MaxUpgradeLevel() && item.bonusLevel+interval <= MaxUpgradeLevel()){
					hasItems = true;
					it ++;
					GameObject obj = Instantiate(ItemListScript.ListItemObject()) as GameObject;
					obj.transform.Find("Text").transform.
					GetComponent<TextMeshProUGUI>().text = item.Name() + "(E) ~ " + intervalCost(item, interval).StringVersionC();
					obj.transform.Find("Image").transform.
						GetComponent<Image>().sprite = item.Image();
					obj.transform.Find("Image").transform.
						GetComponent<Image>().color = item.SpriteColor();
					obj.transform.GetComponent<ListItemScript>().SetItem(item, (int)ListItemScript.Status.JEWELER);
					if(it % 2 == 0){
						obj.transform.SetParent(par, false);					
					}else{
						obj.transform.SetParent(par2, false);
					}
				}
			}
		}
	}
	
	void Start () {
		// SetItems must run before the description is written, because it is what sets hasItems.
		SetItems();		
		if(hasItems){
			transform.Find("TextDescription").transform.
				GetComponent<Text>().text = "Maximum Bonus Level: +" + MaxUpgradeLevel();
		}else{
			transform.Find("TextDescription").transform.
				GetComponent<Text>().text = "No eligible upgrades in inventory! (Max: + " + MaxUpgradeLevel() + ")";
		}
		transform.Find("TitleText/Text").transform.
				GetComponent<Text>().text = "Jeweler, Lv. " + BuilderScript.JewelerLevel;
		transform.Find("UpgradeButton").transform.Find("Text").transform.
				GetComponent<Text>().text = "Upgrade: " + UpgradeCost(BuilderScript.JewelerLevel+1).StringVersionC() + " GP";
				

		// All four step buttons are greyed first, then the one matching interval is tinted green;
		// any other interval value leaves all four grey.
		transform.Find("IntervalButton").transform.
			GetComponent<Image>().color =  new Color(0.5f, 0.5f, 0.5f);
		
		transform.Find("IntervalButton5").transform.
			GetComponent<Image>().color =  new Color(0.5f, 0.5f, 0.5f);
			
		transform.Find("IntervalButton10").transform.
			GetComponent<Image>().color =  new Color(0.5f, 0.5f, 0.5f);
			
		transform.Find("IntervalButtonMax").transform.
			GetComponent<Image>().color =  new Color(0.5f, 0.5f, 0.5f);
		switch(interval){
			case 0:
				transform.Find("IntervalButtonMax").transform.
					GetComponent<Image>().color =  new Color(0.5f, 1, 0.5f);
				break;
			case 1:
				transform.Find("IntervalButton").transform.
					GetComponent<Image>().color =  new Color(0.5f, 1, 0.5f);
				break;
			case 5:
				transform.Find("IntervalButton5").transform.
					GetComponent<Image>().color =  new Color(0.5f, 1, 0.5f);
				break;
			case 10:
				transform.Find("IntervalButton10").transform.
					GetComponent<Image>().color =  new Color(0.5f, 1, 0.5f);
				break;
			default:
				break;
		}
	}
	
	void Update () {
		// Escape closes the panel through the same CloseButtonScript call as the close button.
		if(Input.GetKeyDown(KeyCode.Escape)){
			transform.GetComponent<CloseButtonScript>().ClickClose();
		}
	}

}
