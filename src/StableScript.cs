/*
 * Drives a stable panel where the player picks one of six areas and pays gold to travel to a level
 * there. currentIndex (1 to 6) selects the area, and currentTravelLevel holds the level chosen
 * with the up and down arrows. The left, right, up and down handlers change these values and then
 * call SetButtons to redraw labels, costs, locks and arrow visibility. The travel handlers check
 * the party, the lock flags set by SetButtons and the gold, subtract travelCost and call Travel,
 * which hands the target to MapScript and shows a traveling overlay. Once clicked is set, Update
 * animates dots on that overlay and loads scene 2 after six counted seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StableScript : MonoBehaviour {

	/// <summary>
	/// Selected area, 1 Forest through 6 Lake; AreaMapName, areaText, travelCost and SetButtons all
	/// switch on it, and a value outside 1 to 6 matches none of their cases.
	/// </summary>
	int currentIndex = 1;
	/// <summary>
	/// Set by Travel and never cleared here; it blocks the left, right and travel handlers and
	/// switches Update into the traveling countdown. The up and down arrow handlers don't check it.
	/// </summary>
	bool clicked;
	/// <summary>
	/// Seconds counted by Update since Travel, sped up while TravelScript.clicked is set.
	/// </summary>
	float secondsSinceClick;
	/// <summary>
	/// Countdown step in Update: steps 0 to 2 each add one dot, and step 3 waits for the scene
	/// load.
	/// </summary>
	int state;
	/// <summary>
	/// Level picked for the custom button; the arrows keep it between 5 and the area's highest
	/// level minus 1, and changing area resets it to highest minus 2.
	/// </summary>
	public int currentTravelLevel = 10;
	/// <summary>
	/// Overlay instantiated by Travel and written to by Update while clicked is set.
	/// </summary>
	GameObject travelPrefab;
	/// <summary>
	/// True when the level-4 button is locked for the current area; rebuilt by each SetButtons call
	/// and also checked by PickCustomTravel.
	/// </summary>
	bool locked1;
	/// <summary>
	/// True when the level-7 button is locked for the current area; rebuilt by each SetButtons
	/// call.
	/// </summary>
	bool locked2;

	/// <summary>
	/// Moves to the previous area and puts the custom level at that area's highest level minus 2,
	/// e.g. highestGraveyardLevel 12 gives 10. The index isn't bounds-checked here; it stays at 1
	/// or more only because SetButtons hides LeftButton on area 1.
	/// </summary>
	public void ClickLeft() {
		if (clicked) return;
		currentIndex -= 1;
		switch (AreaMapName()) {
		case "Forest": currentTravelLevel = PrimaryData.highestForestLevel - 2; break;
		case "Graveyard": currentTravelLevel = PrimaryData.highestGraveyardLevel - 2; break;
		case "Factory": currentTravelLevel = PrimaryData.highestFactoryLevel - 2; break;
		case "Mushroom": currentTravelLevel = PrimaryData.highestMushroomLevel - 2; break;
		case "Volcano": currentTravelLevel = PrimaryData.highestVolcanoLevel - 2; break;
		case "Lake": currentTravelLevel = PrimaryData.highestLakeLevel - 2; break;
		}
		SetButtons ();
	}

	/// <summary>
	/// Steps the custom level up, wrapping to 5 once it passes the area's highest level minus 1.
	/// With highestForestLevel 12, 11 is the top and one more click gives 5.
	/// </summary>
	public void ClickUp() {
		currentTravelLevel += 1;
		switch (AreaMapName()) {
		case "Forest":
			if (currentTravelLevel > (PrimaryData.highestForestLevel - 1)) {
				currentTravelLevel = 5;
			}
			break;
		case "Graveyard":
			if (currentTravelLevel > (PrimaryData.highestGraveyardLevel - 1)) {
				currentTravelLevel = 5;
			}
			break;
		case "Factory":
			if (currentTravelLevel > (PrimaryData.highestFactoryLevel - 1)) {
				currentTravelLevel = 5;
			}
			break;
		case "Mushroom":
			if (currentTravelLevel > (PrimaryData.highestMushroomLevel - 1)) {
				currentTravelLevel = 5;
			}
			break;
		case "Volcano":
			if (currentTravelLevel > (PrimaryData.highestVolcanoLevel - 1)) {
				currentTravelLevel = 5;
			}
			break;
		case "Lake":
			if (currentTravelLevel > (PrimaryData.highestLakeLevel - 1)) {
				currentTravelLevel = 5;
			}
			break;
		}
		SetButtons ();
	}
	/// <summary>
	/// Steps the custom level down; dropping below 5 wraps to highest minus 2, not minus 1, so with
	/// highestForestLevel 12 a click at 5 gives 10.
	/// </summary>
	public void ClickDown() {
		currentTravelLevel -= 1;
		if (currentTravelLevel < 5) {
			switch (AreaMapName()) {
			case "Forest": currentTravelLevel = PrimaryData.highestForestLevel - 2; break;
			case "Graveyard": currentTravelLevel = PrimaryData.highestGraveyardLevel - 2; break;
			case "Factory": currentTravelLevel = PrimaryData.highestFactoryLevel - 2; break;
			case "Mushroom": currentTravelLevel = PrimaryData.highestMushroomLevel - 2; break;
			case "Volcano": currentTravelLevel = PrimaryData.highestVolcanoLevel - 2; break;
			case "Lake": currentTravelLevel = PrimaryData.highestLakeLevel - 2; break;
			}
		}
		SetButtons ();
	}
	/// <summary>
	/// Buys travel to currentTravelLevel. Checks run in order: at least one hero, every hero a
	/// dragon in the dragons timeline, not already traveling and not locked1, then enough gold;
	/// gold is subtracted only after all of them pass.
	/// </summary>
	public void PickCustomTravel() {
		if (PrimaryData.HeroList ().Count < 1) {
			TextScript.ShowTempLabel("You must bring at least one hero!", 1.25f);
			return;
		}
		if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_DRAGONS)) {
			foreach (HeroData hero in PrimaryData.HeroList()) {
				if (!hero.isDragon()) {
					TextScript.ShowTempLabel("Only dragons may adventure, here...", 1.25f);
					return;
				}
			}
		}
		// Uses locked1, the level-4 flag, so the custom level can't be bought in an area where
		// level 4 is locked.
		if (clicked || locked1) return;
		// The cost is computed here and again for the subtraction; both calls use the same
		// currentIndex and level, so they agree.
		if (!PrimaryData._gold.IsGreaterThanOrEqualTo (travelCost(currentTravelLevel))) {
			TextScript.ShowTempLabel ("Not enough gold to travel there!", 1.50f);
			return;
		}
		PrimaryData._gold.SubtractNumber (travelCost(currentTravelLevel));
		Travel (currentTravelLevel);
	}


	/// <summary>
	/// Moves to the next area and resets the custom level as ClickLeft does. No upper bound is
	/// checked here; SetButtons hides RightButton until the next area is reachable, and always on
	/// area 6.
	/// </summary>
	public void ClickRight() {
		if (clicked) return;
		currentIndex += 1;
		switch (AreaMapName()) {
		case "Forest": currentTravelLevel = PrimaryData.highestForestLevel - 2; break;
		case "Graveyard": currentTravelLevel = PrimaryData.highestGraveyardLevel - 2; break;
		case "Factory": currentTravelLevel = PrimaryData.highestFactoryLevel - 2; break;
		case "Mushroom": currentTravelLevel = PrimaryData.highestMushroomLevel - 2; break;
		case "Volcano": currentTravelLevel = PrimaryData.highestVolcanoLevel - 2; break;
		case "Lake": currentTravelLevel = PrimaryData.highestLakeLevel - 2; break;

		}
		SetButtons ();
	}

	/// <summary>
	/// Buys travel to level 4 of the current area, which costs the base 50 gold in every area
	/// because (4 - 4) * 66 is zero. The dragon check comes before the hero count here; with no
	/// heroes the loop does nothing and the count check still rejects.
	/// </summary>
	public void Click4_1() {
		if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_DRAGONS)) {
			foreach (HeroData hero in PrimaryData.HeroList()) {
				if (!hero.isDragon()) {
					TextScript.ShowTempLabel("Only dragons may adventure, here...", 1.25f);
					return;
				}
			}
		}
		if (PrimaryData.HeroList ().Count < 1) {
			TextScript.ShowTempLabel("You must bring at least one hero!", 1.25f);
			return;
		}
		if (clicked || locked1) return;
		if (!PrimaryData._gold.IsGreaterThanOrEqualTo (travelCost(4))) {
			TextScript.ShowTempLabel ("Not enough gold to travel there!", 1.50f);
			return;
		}
		PrimaryData._gold.SubtractNumber (travelCost(4));
		Travel (4);
	}
	/// <summary>
	/// Starts the trip after payment: clears TownScript's click flags, refreshes every hero, sets
	/// clicked so other buttons stop responding and Update starts counting, and gives MapScript the
	/// target map name and level.
	/// </summary>
	void Travel(int levelNum) {
		TownScript.objectClicked = false;
		foreach (HeroData hero in PrimaryData.HeroList()) {
			hero.Refresh ();
		}
		TownScript.mapClicked = false;
		clicked = true;
		MapScript.target = AreaMapName ();
		MapScript.targetLevel = levelNum;
		// The overlay is parented to the object named Canvas with worldPositionStays false, so it
		// takes the canvas layout instead of keeping its world position.
		travelPrefab = (GameObject)Instantiate (Resources.Load ("travelingPrefab"));
		travelPrefab.transform.SetParent (GameObject.Find ("Canvas").transform, false);
		SoundEffectScript.PlayMusic ("galloping journey sound");
		// An index outside 1 to 6 gives an empty name, matches no case and leaves the prefab's own
		// caption.
		switch (AreaMapName()) {
		case "Forest":
			travelPrefab.transform.Find ("Text").transform.GetComponent<Text> ().text = "Traveling to Figaro Forest";
			break;
		case "Graveyard":
			travelPrefab.transform.Find ("Text").transform.GetComponent<Text> ().text = "Traveling to the Graveyards";
			break;
		case "Factory":
			travelPrefab.transform.Find ("Text").transform.GetComponent<Text> ().text = "Traveling to the Factory Caves";
			break;
		case "Mushroom":
			travelPrefab.transform.Find ("Text").transform.GetComponent<Text> ().text = "Traveling to the Magic Realm";
			break;
		case "Volcano":
			travelPrefab.transform.Find ("Text").transform.GetComponent<Text> ().text = "Flying to Mt. Firax";
			break;
		case "Lake":
			travelPrefab.transform.Find ("Text").transform.GetComponent<Text> ().text = "Flying to the Depths";
			break;
		}
		MapScript.SetTravelingAnimation (travelPrefab);
	}

	/// <summary>
	/// Same checks as Click4_1, but for level 7 and gated by locked2; level 7 costs 50 + mult *
	/// 198, e.g. 4010 gold in the Graveyards where mult is 20.
	/// </summary>
	public void Click7_1() {
		if (PrimaryData.HeroList ().Count < 1) {
			TextScript.ShowTempLabel("You must bring at least one hero!", 1.25f);
			return;
		}
		if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_DRAGONS)) {
			foreach (HeroData hero in PrimaryData.HeroList()) {
				if (!hero.isDragon()) {
					TextScript.ShowTempLabel("Only dragons may adventure, here...", 1.25f);
					return;
				}
			}
		}
		if (clicked || locked2) return;
		if (!PrimaryData._gold.IsGreaterThanOrEqualTo (travelCost(7))) {
			TextScript.ShowTempLabel ("Not enough gold to travel there!", 1.50f);
			return;
		}
		PrimaryData._gold.SubtractNumber (travelCost(7));
		Travel (7);
	}

	/// <summary>
	/// Redraws the panel for currentIndex and recomputes locked1 and locked2, which start false on
	/// each call and stay false for areas 5 and 6. Button1 and Button2 get their costs first; an
	/// area's branch then overwrites them with LOCKED when its highest level is below 4 or 7.
	/// </summary>
	void SetButtons() {
		locked1 = false;
		locked2 = false;
		transform.Find ("SubFrame").transform.Find ("Button1").transform.Find ("Text").transform.GetComponent<Text> ().text = travelCost (4).StringVersionC ();
		transform.Find ("SubFrame").transform.Find ("Button2").transform.Find ("Text").transform.GetComponent<Text> ().text = travelCost (7).StringVersionC ();
		transform.Find ("SubFrame").transform.Find ("TextTitle").transform.GetComponent<Text> ().text = areaText ();
		// Each area case sets arrow visibility and locks from that area's progress; the
		// RightButton rule decides whether the next area may be opened.
		switch (currentIndex) {
		case 1:
			transform.Find ("LeftButton").gameObject.SetActive (false);
			// The next area opens at highest level 11 plus 3 per dimension warp, so two warps need
			// 17.
			if (PrimaryData.highestForestLevel < (11 + (3 * PrimaryData.timesDimensionWarped))) {
				transform.Find ("RightButton").gameObject.SetActive (false);
			} else {
				transform.Find ("RightButton").gameObject.SetActive (true);
			}
			if (PrimaryData.highestForestLevel < 4) {
				transform.Find ("SubFrame").transform.Find ("Button1").transform.Find ("Text").transform.GetComponent<Text> ().text = "LOCKED";
				locked1 = true;
			}
			if (PrimaryData.highestForestLevel < 7) {
				transform.Find ("SubFrame").transform.Find ("Button2").transform.Find ("Text").transform.GetComponent<Text> ().text = "LOCKED";
				locked2 = true;
			}
			// The custom button appears only from highest level 11. Its up arrow is dimmed (alpha
			// 0.5) when the level is at the wrapping top, and its down arrow when the level is 3
			// or less.
			if (PrimaryData.highestForestLevel < 11) {
				transform.Find ("SubFrame").transform.Find ("Button3").gameObject.SetActive (false);
			} else {
				transform.Find ("SubFrame").transform.Find ("Button3").gameObject.SetActive (true);
				if (currentTravelLevel >= (PrimaryData.highestForestLevel - 1)) {
					transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("UpArrow").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0.5f);
				} else {
					transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("UpArrow").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
				}
				if (currentTravelLevel <= 3) {
					transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("DownArrow").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0.5f);
				} else {
					transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("DownArrow").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
				}
				// Shows the level as e.g. 10.1, with the cost of that level in this area.
				transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("TextLevelNumber").transform.GetComponent<Text> ().text = currentTravelLevel + ".1";
				transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("Text").transform.GetComponent<Text> ().text = travelCost (currentTravelLevel).StringVersionC () + " GP";
			}
			break;
		case 2:
			transform.Find ("LeftButton").gameObject.SetActive (true);
			if (PrimaryData.highestGraveyardLevel < (11 + (3 * PrimaryData.timesDimensionWarped))) {
				transform.Find ("RightButton").gameObject.SetActive (false);
			} else {
				transform.Find ("RightButton").gameObject.SetActive (true);
			}
			if (PrimaryData.highestGraveyardLevel < 4) {
				locked1 = true;
				transform.Find ("SubFrame").transform.Find ("Button1").transform.Find ("Text").transform.GetComponent<Text> ().text = "LOCKED";
			}
			if (PrimaryData.highestGraveyardLevel < 7) {
				locked2 = true;
				transform.Find ("SubFrame").transform.Find ("Button2").transform.Find ("Text").transform.GetComponent<Text> ().text = "LOCKED";
			}
			if (PrimaryData.highestGraveyardLevel < 11) {
				transform.Find ("SubFrame").transform.Find ("Button3").gameObject.SetActive (false);
			} else {
				transform.Find ("SubFrame").transform.Find ("Button3").gameObject.SetActive (true);
				if (currentTravelLevel >= (PrimaryData.highestGraveyardLevel - 1)) {
					transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("UpArrow").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0.5f);
				} else {
					transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("UpArrow").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
				}
				if (currentTravelLevel <= 3) {
					transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("DownArrow").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0.5f);
				} else {
					transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("DownArrow").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
				}
				transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("TextLevelNumber").transform.GetComponent<Text> ().text = currentTravelLevel + ".1";
				transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("Text").transform.GetComponent<Text> ().text = travelCost (currentTravelLevel).StringVersionC () + " GP";
			}
			break;
		case 3:
			transform.Find ("LeftButton").gameObject.SetActive (true);
			// The Factory needs 16 plus 3 per warp before the Magic Realm opens.
			if (PrimaryData.highestFactoryLevel < (16 + (3 * PrimaryData.timesDimensionWarped))) {
				transform.Find ("RightButton").gameObject.SetActive (false);
			} else {
				transform.Find ("RightButton").gameObject.SetActive (true);
			}
			if (PrimaryData.highestFactoryLevel < 4) {
				locked1 = true;
				transform.Find ("SubFrame").transform.Find ("Button1").transform.Find ("Text").transform.GetComponent<Text> ().text = "LOCKED";
			}
			if (PrimaryData.highestFactoryLevel < 7) {
				locked2 = true;
				transform.Find ("SubFrame").transform.Find ("Button2").transform.Find ("Text").transform.GetComponent<Text> ().text = "LOCKED";
			}
			if (PrimaryData.highestFactoryLevel < 11) {
				transform.Find ("SubFrame").transform.Find ("Button3").gameObject.SetActive (false);
			} else {
				transform.Find ("SubFrame").transform.Find ("Button3").gameObject.SetActive (true);
				if (currentTravelLevel >= (PrimaryData.highestFactoryLevel - 1)) {
					transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("UpArrow").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0.5f);
				} else {
					transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("UpArrow").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
				}
				if (currentTravelLevel <= 3) {
					transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("DownArrow").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0.5f);
				} else {
					transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("DownArrow").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
				}
				transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("TextLevelNumber").transform.GetComponent<Text> ().text = currentTravelLevel + ".1";
				transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("Text").transform.GetComponent<Text> ().text = travelCost (currentTravelLevel).StringVersionC () + " GP";
			}
			break;
		case 4:
			transform.Find ("LeftButton").gameObject.SetActive (true);

			// Opening the Volcano from the Magic Realm checks highestVolcanoLevel, not the
			// Mushroom level, together with the party having a Bee Jacket equipped.
			if (PrimaryData.highestVolcanoLevel < 16 || !PrimaryData.PartyHasItemEquipped("Bee Jacket")) {
				transform.Find ("RightButton").gameObject.SetActive (false);
			} else {
				transform.Find ("RightButton").gameObject.SetActive (true);
			}
			if (PrimaryData.highestMushroomLevel < 4) {
				locked1 = true;
				transform.Find ("SubFrame").transform.Find ("Button1").transform.Find ("Text").transform.GetComponent<Text> ().text = "LOCKED";
			}
			if (PrimaryData.highestMushroomLevel < 7) {
				locked2 = true;
				transform.Find ("SubFrame").transform.Find ("Button2").transform.Find ("Text").transform.GetComponent<Text> ().text = "LOCKED";
			}
			if (PrimaryData.highestMushroomLevel < 11) {
				transform.Find ("SubFrame").transform.Find ("Button3").gameObject.SetActive (false);
			} else {
				transform.Find ("SubFrame").transform.Find ("Button3").gameObject.SetActive (true);
				if (currentTravelLevel >= (PrimaryData.highestMushroomLevel - 1)) {
					transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("UpArrow").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0.5f);
				} else {
					transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("UpArrow").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
				}
				if (currentTravelLevel <= 3) {
					transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("DownArrow").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0.5f);
				} else {
					transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("DownArrow").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
				}
				transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("TextLevelNumber").transform.GetComponent<Text> ().text = currentTravelLevel + ".1";
				transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("Text").transform.GetComponent<Text> ().text = travelCost (currentTravelLevel).StringVersionC () + " GP";
			}
			break;
		case 5:
			transform.Find ("LeftButton").gameObject.SetActive (true);
			// Same rule for opening the Lake, using highestLakeLevel and the Bee Jacket.
			if (PrimaryData.highestLakeLevel < 16 || !PrimaryData.PartyHasItemEquipped("Bee Jacket")) {
				transform.Find ("RightButton").gameObject.SetActive (false);
			} else {
				transform.Find ("RightButton").gameObject.SetActive (true);
			}
			// Areas 5 and 6 show the custom button unconditionally and never set LOCKED on Button1
			// or Button2; area 5 bounds its up arrow by highestVolcanoLevel.
			transform.Find ("SubFrame").transform.Find ("Button3").gameObject.SetActive (true);
			if (currentTravelLevel >= (PrimaryData.highestVolcanoLevel - 1)) {
				transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("UpArrow").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0.5f);
			} else {
				transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("UpArrow").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
			}
			if (currentTravelLevel <= 3) {
				transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("DownArrow").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0.5f);
			} else {
				transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("DownArrow").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
			}
			transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("TextLevelNumber").transform.GetComponent<Text> ().text = currentTravelLevel + ".1";
			transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("Text").transform.GetComponent<Text> ().text = travelCost (currentTravelLevel).StringVersionC () + " GP";
			break;
		case 6:
			transform.Find ("LeftButton").gameObject.SetActive (true);
			// The Lake is the last area, so the right arrow is always hidden.
			transform.Find ("RightButton").gameObject.SetActive (false);
			transform.Find ("SubFrame").transform.Find ("Button3").gameObject.SetActive (true);
			if (currentTravelLevel >= (PrimaryData.highestLakeLevel - 1)) {
				transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("UpArrow").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0.5f);
			} else {
				transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("UpArrow").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
			}
			if (currentTravelLevel <= 3) {
				transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("DownArrow").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0.5f);
			} else {
				transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("DownArrow").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
			}
			transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("TextLevelNumber").transform.GetComponent<Text> ().text = currentTravelLevel + ".1";
			transform.Find ("SubFrame").transform.Find ("Button3").transform.Find ("Text").transform.GetComponent<Text> ().text = travelCost (currentTravelLevel).StringVersionC () + " GP";
			break;
		}
	}
	/// <summary>
	/// Title for the panel by currentIndex; area 5 reads Volcano here, while the static AreaText
	/// says Mt. Firax.
	/// </summary>
	string areaText() {
		switch (currentIndex) {
		case 1: return "Figaro Forest";
		case 2: return "Graveyards";
		case 3: return "Factory Caves";
		case 4: return "Magic Realm";
		case 5: return "Volcano";
		case 6: return "Depths";
		}
		return "";
	}
	/// <summary>
	/// Display name keyed by the first level index of each area (1, 4, 7, 10, 13, 16, 17), not by
	/// currentIndex; any other index gives an empty string.
	/// </summary>
	public static string AreaText(int areaNumber) {
		switch (areaNumber) {
		case 1: return "Figaro Forest";
		case 4: return "Graveyards";
		case 7: return "Factory Caves";
		case 10: return "Magic Realm";
		case 13: return "Mt. Firax";
		case 16: return "Dragon's Pike";
		case 17: return "Inter-Dimensional Dungeon";
		}
		return "";
	}
	/// <summary>
	/// Maps a level index to a map name: the area starts at 1, 4, 7, 10, 13, 16, 17 and 18, two
	/// sub-boss indices after each of the first five starts, and 20 to 23 for the remaining maps.
	/// Indexes not listed, such as 19 or anything above 23, return an empty string.
	/// </summary>
	public static string AreaMapName(int LevelIndex) {
		switch (LevelIndex) {
		case 1: return "Forest";
		case 4: return "Graveyard";
		case 7: return "Factory";
		case 10: return "Mushroom";
		case 13: return "Volcano";
		case 16: return "Dragon";
		case 17: return "Endless";
		case 2: return "ForestSubboss";
		case 3: return "ForestSubboss2";
		case 5: return "GraveyardSubboss";
		case 6: return "GraveyardSubboss2";
		case 8: return "FactorySubboss";
		case 9: return "FactorySubboss2";
		case 11: return "MushroomSubboss";
		case 12: return "MushroomSubboss2";
		case 14: return "VolcanoSubboss";
		case 15: return "VolcanoSubboss2";
		case 18: return "Lake";
		case 21: return "LakeSubboss";
		case 22: return "LakeSubboss2";
		case 23: return "DWBoss";
		case 20: return "Castle";
		}
		return "";
	}
	/// <summary>
	/// Map name for currentIndex, used by the arrow handlers, by Travel and for MapScript.target;
	/// unlike the static overload, it is keyed by area position rather than by level index.
	/// </summary>
	string AreaMapName() {
		switch (currentIndex) {
		case 1: return "Forest";
		case 2: return "Graveyard";
		case 3: return "Factory";
		case 4: return "Mushroom";
		case 5: return "Volcano";
		case 6: return "Lake";
		}
		return "";
	}

	/// <summary>
	/// Cost is 50 + mult * (level - 4) * 66, with mult picked by currentIndex (1, 20, 500, 5000,
	/// 50000, 500000) rather than by the argument. Forest level 10: 50 + 1 * 6 * 66 = 446; Factory
	/// level 10: 50 + 500 * 396 = 198050. Levels below 4 give less than 50, and the cost turns
	/// negative once mult * (4 - level) * 66 exceeds 50.
	/// </summary>
	IdleNumber travelCost(int areaNum) {
		float areaMult = 1;
		switch (currentIndex) {
		case 1: areaMult = 1; break;
		case 2: areaMult = 20; break;
		case 3: areaMult = 500; break;
		case 4: areaMult = 5000; break;
		case 5: areaMult = 50000; break;
		case 6: areaMult = 500000; break;
		}
		return new IdleNumber(50 + areaMult * ((areaNum - 4) * 66));
	}

	/// <summary>
	/// Draws the panel once with the starting currentTravelLevel, before any arrow or area change
	/// has reset it.
	/// </summary>
	void Start () {
		SetButtons ();
	}

	/// <summary>
	/// While traveling, counts time to drive the dot animation and the scene change; otherwise
	/// Escape closes the panel through the CloseButtonScript on this object.
	/// </summary>
	void Update () {
		if (clicked) {
			secondsSinceClick += Time.deltaTime;
			// While TravelScript.clicked is set, each frame adds four times deltaTime, so the
			// 6-second wait takes 1.5 real seconds.
			if (TravelScript.clicked) {
				secondsSinceClick += Time.deltaTime * 3;
			}
			// Each step fires at most once per frame, so a large jump in time still advances only
			// one step per frame.
			if (state == 0) {
				if (secondsSinceClick >= 1.5f) {
					travelPrefab.transform.Find ("Text (1)").transform.GetComponent<Text> ().text = ".";
					state++;
				}
			} else if (state == 1) {
				if (secondsSinceClick >= 2.5f) {
					travelPrefab.transform.Find ("Text (1)").transform.GetComponent<Text> ().text = "..";
					state++;
				}
			} else if (state == 2) {
				if (secondsSinceClick >= 3.5f) {
					travelPrefab.transform.Find ("Text (1)").transform.GetComponent<Text> ().text = "...";
					state++;
				}
			} else if (state == 3) {
				if (secondsSinceClick >= 6f) {
					// Adds the time spent in this scene to the stored load timestamp before
					// switching, then loads the scene at build index 2.
					PrimaryData.dateTimeAtSceneLoad = PrimaryData.dateTimeAtSceneLoad.AddSeconds (Time.timeSinceLevelLoad);
					SceneManager.LoadScene(2);
				}
			}
		} else if (Input.GetKeyDown(KeyCode.Escape)) {
			transform.GetComponent<CloseButtonScript> ().ClickClose ();
		}
	}
}
