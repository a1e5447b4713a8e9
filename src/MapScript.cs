/*
 * Runs the world-map screen. On opening, it shows each area's progress and unlock state. A tap on
 * an area goes through a set of checks and, where needed, a selector panel, and then a timed
 * travel screen plays before scene 2 loads. Start reads the static PrimaryData and Level state
 * once to colour buttons, write progress text and reveal unlocked areas and pending sub-boss
 * badges. ClickArea checks the party and the destination, then either calls SetAreaSelector, whose
 * buttons lead back into TravelToArea through the three ClickArea* handlers, or calls TravelToArea
 * directly. TravelToArea sets clicked, which switches Update from listening for Escape to
 * advancing the dot countdown that ends in the scene load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Open, target and targetLevel are static and so are visible beyond this instance. Every other
/// field lives only as long as this map object.
/// </summary>
public class MapScript : MonoBehaviour {
	/// <summary>
	/// Set true in Start and set back to false only on clickClose's full-close path. Nothing on the
	/// travel path in this class clears it.
	/// </summary>
	public static bool Open;

	/// <summary>
	/// Area key the selector was last opened for. The three ClickArea* handlers switch on it, so
	/// while it is empty or unknown they do nothing.
	/// </summary>
	private string areaSelectorArea = string.Empty;

	/// <summary>
	/// True while the selector panel is showing. clickClose uses it to close only the panel instead
	/// of the whole map.
	/// </summary>
	private bool AreaSelectorOpen;

	/// <summary>
	/// Seconds counted by Update since travel began. It is never reset in this class, so the
	/// countdown runs once per map object.
	/// </summary>
	private float secondsSinceClick;

	/// <summary>
	/// TravelToArea sets this to start the travel countdown and block a second trip.
	/// SetAreaSelector and the selector-closing path of clickClose set it back to false.
	/// </summary>
	private bool clicked;

	/// <summary>
	/// Travel screen made by TravelToArea. Update writes the dots into its 'Text (1)' child, so it
	/// must exist whenever clicked is true.
	/// </summary>
	private GameObject travelPrefab;

	/// <summary>
	/// Destination key for the coming trip. Because it is static, the value outlives this map
	/// object across the scene change. ClickArea sets it to the tapped area before any selector
	/// opens, and TravelToArea overwrites it with the final choice, such as a sub-boss key.
	/// </summary>
	public static string target = string.Empty;

	/// <summary>
	/// Reset to 1 each time the map starts. Nothing else in this class writes it.
	/// </summary>
	public static int targetLevel = 1;

	/// <summary>
	/// Dot stage of the travel countdown, from 0 to 3. Because the stages are an else-if chain, the
	/// stage advances at most once per frame.
	/// </summary>
	private int state;

	/// <summary>
	/// True only when Start showed the first-visit tutorial. clickClose clears it and removes the
	/// tutorial target once.
	/// </summary>
	private bool clickBlocked;

	/// <summary>
	/// Puts the hero into slot 1 and returns true only when that slot is empty. If slot 1 is taken,
	/// it returns false and leaves every slot unchanged, without trying slots 2 to 4.
	/// </summary>
	public static bool AddHero(HeroData hero) {
		if (PrimaryData.hero1 == null) {
			PrimaryData.hero1 = hero;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Handler for the selector's area button. It travels to the base area stored by
	/// SetAreaSelector, with the same travel text ClickArea uses for a direct trip.
	/// </summary>
	public void ClickAreaArea() {
		switch (this.areaSelectorArea) {
		case "Forest":
			this.TravelToArea(this.areaSelectorArea, "Traveling to the Forests");
			break;
		case "Graveyard":
			this.TravelToArea(this.areaSelectorArea, "Traveling to the Graveyards");
			break;
		case "Mushroom":
			this.TravelToArea(this.areaSelectorArea, "Traveling to the Magic Realm");
			break;
		case "Factory":
			this.TravelToArea(this.areaSelectorArea, "Traveling to the Caverns");
			break;
		case "Volcano":
			this.TravelToArea(this.areaSelectorArea, "Traveling to the Volcano");
			break;
		case "Lake":
			this.TravelToArea(this.areaSelectorArea, "Traveling to the Depths");
			break;
		}
	}

	/// <summary>
	/// Handler for the selector's gem button. It maps the stored area to its first sub-boss key and
	/// travels there without checking the beaten flag again. SetAreaSelector shows this button only
	/// while that fight is unbeaten.
	/// </summary>
	public void ClickAreaGem() {
		switch (this.areaSelectorArea) {
		case "Forest":
			this.TravelToArea("ForestSubboss", "Traveling to Face the Beast");
			break;
		case "Graveyard":
			this.TravelToArea("GraveyardSubboss", "Traveling to Face the Undead");
			break;
		case "Mushroom":
			this.TravelToArea("MushroomSubboss", "Traveling to the Magic Realm");
			break;
		case "Factory":
			this.TravelToArea("FactorySubboss", "Traveling to the Caverns");
			break;
		case "Volcano":
			this.TravelToArea("VolcanoSubboss", "Traveling to the Volcano");
			break;
		case "Lake":
			this.TravelToArea("LakeSubboss", "Traveling to the Depths");
			break;
		}
	}

	/// <summary>
	/// Handler for the selector's time button. It uses the same mapping as ClickAreaGem, but to the
	/// second sub-boss key, which SetAreaSelector shows only at the higher level threshold.
	/// </summary>
	public void ClickAreaTM() {
		switch (this.areaSelectorArea) {
		case "Forest":
			this.TravelToArea("ForestSubboss2", "Traveling to Face the Beast");
			break;
		case "Graveyard":
			this.TravelToArea("GraveyardSubboss2", "Traveling to Face the Undead");
			break;
		case "Mushroom":
			this.TravelToArea("MushroomSubboss2", "Traveling to the Magic Realm");
			break;
		case "Factory":
			this.TravelToArea("FactorySubboss2", "Traveling to the Caverns");
			break;
		case "Volcano":
			this.TravelToArea("VolcanoSubboss2", "Traveling to the Volcano");
			break;
		case "Lake":
			this.TravelToArea("LakeSubboss2", "Traveling to the Depths");
			break;
		}
	}

	/// <summary>
	/// Opens the selector panel for an area. It loads the area's symbol and switches on the gem and
	/// time buttons for each sub-boss fight the player has reached but not beaten. The thresholds
	/// (4 and 7 for Forest and Graveyard, 5 and 8 for Factory, 7 and 11 for the rest) match the
	/// ones ClickArea uses to decide whether to open this panel and the ones Start uses for map
	/// badges, so all three sets must change together.
	/// </summary>
	public void SetAreaSelector(string area) {
		// Clearing clicked here is safe for the caller, because ClickArea has already returned
		// early if a trip was underway.
		this.clicked = false;
		this.areaSelectorArea = area;
		// This local transform shadows the component's own property, so every Find below is
		// relative to the AreaSelector child.
		var transform = this.transform.Find("AreaSelector").transform;
		switch (area) {
		case "Forest":
			transform.Find("AreaButton/Button").GetComponent<Image>().sprite = Resources.Load<Sprite>("MapItems/ForestSymbol");
			// Example: highestForestLevel 5 with the first sub-boss unbeaten switches on the gem
			// button only, since 5 is below the time button's 7.
			if (PrimaryData.highestForestLevel >= 4 && !PrimaryData.forestSubBossBeaten) {
				transform.Find("GemButton").gameObject.SetActive(true);
			}

			if (PrimaryData.highestForestLevel >= 7 && !PrimaryData.forestSubBossBeaten2) {
				transform.Find("TimeButton").gameObject.SetActive(true);
			}

			break;
		case "Graveyard":
			transform.Find("AreaButton/Button").GetComponent<Image>().sprite = Resources.Load<Sprite>("MapItems/Graveyard 1");
			if (PrimaryData.highestGraveyardLevel >= 4 && !PrimaryData.graveyardSubBossBeaten) {
				transform.Find("GemButton").gameObject.SetActive(true);
			}

			if (PrimaryData.highestGraveyardLevel >= 7 && !PrimaryData.graveyardSubBossBeaten2) {
				transform.Find("TimeButton").gameObject.SetActive(true);
			}

			break;
		case "Factory":
			transform.Find("AreaButton/Button").GetComponent<Image>().sprite = Resources.Load<Sprite>("MapItems/CaveSymbol");
			if (PrimaryData.highestFactoryLevel >= 5 && !PrimaryData.factorySubBossBeaten) {
				transform.Find("GemButton").gameObject.SetActive(true);
			}

			if (PrimaryData.highestFactoryLevel >= 8 && !PrimaryData.factorySubBossBeaten2) {
				transform.Find("TimeButton").gameObject.SetActive(true);
			}

			break;
		case "Mushroom":
			transform.Find("AreaButton/Button").GetComponent<Image>().sprite = Resources.Load<Sprite>("MapItems/MagicSymbol");
			if (PrimaryData.highestMushroomLevel >= 7 && !PrimaryData.mushroomSubBossBeaten) {
				transform.Find("GemButton").gameObject.SetActive(true);
			}

			if (PrimaryData.highestMushroomLevel >= 11 && !PrimaryData.mushroomSubBossBeaten2) {
				transform.Find("TimeButton").gameObject.SetActive(true);
			}

			break;
		case "Volcano":
			transform.Find("AreaButton/Button").GetComponent<Image>().sprite = Resources.Load<Sprite>("MapItems/VolcanoSymbol");
			if (PrimaryData.highestVolcanoLevel >= 7 && !PrimaryData.volcanoSubBossBeaten) {
				transform.Find("GemButton").gameObject.SetActive(true);
			}

			if (PrimaryData.highestVolcanoLevel >= 11 && !PrimaryData.volcanoSubBossBeaten2) {
				transform.Find("TimeButton").gameObject.SetActive(true);
			}

			break;
		case "Lake":
			transform.Find("AreaButton/Button").GetComponent<Image>().sprite = Resources.Load<Sprite>("MapItems/LakeSymbol");
			if (PrimaryData.highestLakeLevel >= 7 && !PrimaryData.lakeSubBossBeaten) {
				transform.Find("GemButton").gameObject.SetActive(true);
			}

			if (PrimaryData.highestLakeLevel >= 11 && !PrimaryData.lakeSubBossBeaten2) {
				transform.Find("TimeButton").gameObject.SetActive(true);
			}

			break;
		}

		// The panel is shown for any key. An unknown key opens it with whatever sprite and button
		// states it already had, since buttons are only ever switched on above.
		transform.gameObject.SetActive(true);
		this.AreaSelectorOpen = true;
	}

	/// <summary>
	/// Handles Back and Escape in two levels. An open selector is closed on its own and the map
	/// stays up; otherwise the map closes, unless a trip has started.
	/// </summary>
	public void clickClose() {
		if (this.AreaSelectorOpen) {
			// Resetting clicked here lets a later tap on another area start a trip.
			this.clicked = false;
			this.transform.Find("AreaSelector").gameObject.SetActive(false);
			this.AreaSelectorOpen = false;
			return;
		}

		SoundEffectScript.PlayClose();
		// The tutorial target is removed on the first full close attempt, even when a running trip
		// keeps the map open.
		if (this.clickBlocked) {
			this.clickBlocked = false;
			TextScript.RemoveTutorialTarget();
		}

		// While a trip is underway, the map stays up for the scene load. Otherwise the Close
		// animation gets one second before the object is destroyed.
		if (!this.clicked) {
			MapScript.Open = false;
			TownScript.mapClicked = false;
			this.gameObject.transform.GetComponent<Animator>().SetTrigger("Close");
			Object.Destroy(this.gameObject, 1f);
		}
	}

	/// <summary>
	/// Entry point for the map's area buttons. The checks run in order: a non-empty party, the
	/// dragon-only rule, the Castle seal, then already-beaten sub-bosses, and each one can end the
	/// call early. They run before the clicked check, so their messages still show during travel.
	/// </summary>
	public void ClickArea(string area) {
		if (PrimaryData.HeroList().Count < 1) {
			TextScript.ShowTempLabel("You must bring at least one hero!", 1.25f);
			return;
		}

		// In the dragon timeline every hero must be a dragon. The first non-dragon found stops the
		// trip with a message.
		if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_DRAGONS)) {
			foreach (var heroData in PrimaryData.HeroList()) {
				if (!heroData.isDragon()) {
					TextScript.ShowTempLabel("Only dragons may adventure, here...", 1.25f);
					return;
				}
			}
		}

		switch (area) {
		case "Castle":
			// The Castle stays sealed until all six area bosses are beaten. Start uses the same
			// six checks to turn the castle button yellow.
			if (!Level.BossBeaten(Level.FOREST2) || !Level.BossBeaten(Level.MUSHROOM) || !Level.BossBeaten(Level.GRAVEYARD) || !Level.BossBeaten(Level.FACTORY) ||
			    !Level.BossBeaten(Level.VOLCANO) || !Level.BossBeaten(Level.LAKE)) {
				TextScript.ShowTempLabel("The gates are magically sealed!", 2f);
				return;
			}

			break;
		// A sub-boss key whose fight is already beaten is ignored silently, with no message.
		case "ForestSubboss":
			if (PrimaryData.forestSubBossBeaten)
				return;
			break;
		case "ForestSubboss2":
			if (PrimaryData.forestSubBossBeaten2)
				return;
			break;
		case "GraveyardSubboss":
			if (PrimaryData.graveyardSubBossBeaten)
				return;
			break;
		case "GraveyardSubboss2":
			if (PrimaryData.graveyardSubBossBeaten2)
				return;
			break;
		case "FactorySubboss":
			if (PrimaryData.factorySubBossBeaten)
				return;
			break;
		case "FactorySubboss2":
			if (PrimaryData.factorySubBossBeaten2)
				return;
			break;
		case "MushroomSubboss":
			if (PrimaryData.mushroomSubBossBeaten)
				return;
			break;
		case "MushroomSubboss2":
			if (PrimaryData.mushroomSubBossBeaten2)
				return;
			break;
		case "VolcanoSubboss":
			if (PrimaryData.volcanoSubBossBeaten)
				return;
			break;
		case "VolcanoSubboss2":
			if (PrimaryData.volcanoSubBossBeaten2)
				return;
			break;
		case "Dragon":
			break;
		}

		// Stops a second trip while the first travel countdown runs.
		if (this.clicked) {
			return;
		}

		// target is written before the selector may open, so it holds the base area even if the
		// player then closes the selector.
		MapScript.target = area;

		bool subBossFightPending;
		switch (area) {
		// A base area with a pending sub-boss opens the selector instead of travelling. Example:
		// highestForestLevel 8 with the first fight beaten and the second not gives false || true,
		// so the selector opens. With both fights beaten, the trip starts at once.
		case "Forest":
			subBossFightPending =
				PrimaryData.highestForestLevel >= 4 && !PrimaryData.forestSubBossBeaten ||
				PrimaryData.highestForestLevel >= 7 && !PrimaryData.forestSubBossBeaten2;

			if (subBossFightPending) {
				this.SetAreaSelector("Forest");
			}
			else {
				this.TravelToArea(target, "Traveling to the Forests");
			}

			break;
		case "Graveyard":
			subBossFightPending = PrimaryData.highestGraveyardLevel >= 4 && !PrimaryData.graveyardSubBossBeaten ||
			          PrimaryData.highestGraveyardLevel >= 7 && !PrimaryData.graveyardSubBossBeaten2;

			if (subBossFightPending) {
				this.SetAreaSelector("Graveyard");
			}
			else {
				this.TravelToArea(target, "Traveling to the Graveyards");
			}

			break;
		case "Factory":
			subBossFightPending = PrimaryData.highestFactoryLevel >= 5 && !PrimaryData.factorySubBossBeaten ||
			          PrimaryData.highestFactoryLevel >= 8 && !PrimaryData.factorySubBossBeaten2;

			if (subBossFightPending) {
				this.SetAreaSelector("Factory");
			}
			else {
				this.TravelToArea(target, "Traveling to the Caverns");
			}

			break;
		case "Mushroom":
			subBossFightPending = PrimaryData.highestMushroomLevel >= 7 && !PrimaryData.mushroomSubBossBeaten ||
			          PrimaryData.highestMushroomLevel >= 11 && !PrimaryData.mushroomSubBossBeaten2;

			if (subBossFightPending) {
				this.SetAreaSelector("Mushroom");
			}
			else {
				this.TravelToArea(target, "Traveling to the Magic Realm");
			}

			break;
		case "Volcano":
			subBossFightPending = PrimaryData.highestVolcanoLevel >= 7 && !PrimaryData.volcanoSubBossBeaten ||
			          PrimaryData.highestVolcanoLevel >= 11 && !PrimaryData.volcanoSubBossBeaten2;

			if (subBossFightPending) {
				this.SetAreaSelector("Volcano");
			}
			else {
				this.TravelToArea(target, "Traveling to the Volcano");
			}

			break;
		case "Lake":
			subBossFightPending = PrimaryData.highestLakeLevel >= 7 && !PrimaryData.lakeSubBossBeaten ||
			          PrimaryData.highestLakeLevel >= 11 && !PrimaryData.lakeSubBossBeaten2;

			if (subBossFightPending) {
				this.SetAreaSelector("Lake");
			}
			else {
				this.TravelToArea(target, "Traveling to the Depths");
			}

			break;
		// Dragon, Space and Castle have no selector and travel at once. A key with no case in this
		// switch only sets target.
		case "Dragon":
			this.TravelToArea(target, "Traveling to Hunt the Dragon");
			break;
		case "Space":
			this.TravelToArea(target, "Traveling to the Unknown");
			break;
		case "Castle":
			this.TravelToArea(target, "Traveling to Storm the Castle");
			break;
		}
	}

	/// <summary>
	/// Starts a trip. It sets clicked so Update begins the countdown, records the final
	/// destination, refreshes every party hero, clears the town's map flags and builds the travel
	/// screen. It needs a GameObject named Canvas in the scene, and a travelingPrefab resource with
	/// Text and 'Text (1)' children.
	/// </summary>
	private void TravelToArea(string area, string traveltext) {
		this.clicked = true;
		MapScript.target = area;
		// Each hero in the party is refreshed before the trip. The using block disposes the
		// enumerator when the loop ends.
		using (var enumerator = PrimaryData.HeroList().GetEnumerator()) {
			while (enumerator.MoveNext()) {
				enumerator.Current.Refresh();
			}
		}

		TownScript.mapClicked = false;
		TownScript.clickBlocked = false;
		// The travel screen is parented to Canvas with worldPositionStays false, so it keeps the
		// prefab's own local layout.
		this.travelPrefab = (GameObject)Object.Instantiate(Resources.Load("travelingPrefab"));
		this.travelPrefab.transform.SetParent(GameObject.Find("Canvas").transform, false);
		this.travelPrefab.transform.Find("Text").transform.GetComponent<Text>().text = traveltext;
		MapScript.SetTravelingAnimation(this.travelPrefab);
		SoundEffectScript.PlayMusic("galloping journey sound");
	}

	/// <summary>
	/// Fills the travel screen's four hero rows from the four party slots. Frames 1, 2 and 3 take
	/// sprites 7, 6 and 8 of each hero, so every present hero's sprite list needs at least nine
	/// entries. An empty slot hides its row instead. Being static, it needs no map instance, only a
	/// prefab with Hero1 to Hero4 children.
	/// </summary>
	public static void SetTravelingAnimation(GameObject tPrefab) {
		if (PrimaryData.hero1 != null) {
			tPrefab.transform.Find("Hero1").transform.Find("Frame1").transform.GetComponent<Image>().sprite =
				PrimaryData.hero1.sprites[7];
			tPrefab.transform.Find("Hero1").transform.Find("Frame2").transform.GetComponent<Image>().sprite =
				PrimaryData.hero1.sprites[6];
			tPrefab.transform.Find("Hero1").transform.Find("Frame3").transform.GetComponent<Image>().sprite =
				PrimaryData.hero1.sprites[8];
		}
		else {
			tPrefab.transform.Find("Hero1").gameObject.SetActive(false);
		}

		if (PrimaryData.hero2 != null) {
			tPrefab.transform.Find("Hero2").transform.Find("Frame1").transform.GetComponent<Image>().sprite =
				PrimaryData.hero2.sprites[7];
			tPrefab.transform.Find("Hero2").transform.Find("Frame2").transform.GetComponent<Image>().sprite =
				PrimaryData.hero2.sprites[6];
			tPrefab.transform.Find("Hero2").transform.Find("Frame3").transform.GetComponent<Image>().sprite =
				PrimaryData.hero2.sprites[8];
		}
		else {
			tPrefab.transform.Find("Hero2").gameObject.SetActive(false);
		}

		if (PrimaryData.hero3 != null) {
			tPrefab.transform.Find("Hero3").transform.Find("Frame1").transform.GetComponent<Image>().sprite =
				PrimaryData.hero3.sprites[7];
			tPrefab.transform.Find("Hero3").transform.Find("Frame2").transform.GetComponent<Image>().sprite =
				PrimaryData.hero3.sprites[6];
			tPrefab.transform.Find("Hero3").transform.Find("Frame3").transform.GetComponent<Image>().sprite =
				PrimaryData.hero3.sprites[8];
		}
		else {
			tPrefab.transform.Find("Hero3").gameObject.SetActive(false);
		}

		if (PrimaryData.hero4 != null) {
			tPrefab.transform.Find("Hero4").transform.Find("Frame1").transform.GetComponent<Image>().sprite =
				PrimaryData.hero4.sprites[7];
			tPrefab.transform.Find("Hero4").transform.Find("Frame2").transform.GetComponent<Image>().sprite =
				PrimaryData.hero4.sprites[6];
			tPrefab.transform.Find("Hero4").transform.Find("Frame3").transform.GetComponent<Image>().sprite =
				PrimaryData.hero4.sprites[8];
		}
		else {
			tPrefab.transform.Find("Hero4").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Sets up the map once when it appears. Each area button shows 'HIGHEST: n' in green once its
	/// boss is beaten, or 'n/m REACHED' otherwise. Here m is 3 times timesDimensionWarped plus a
	/// base of 10 for Forest and Graveyard, 15 for Factory, 20 for Mushroom, 25 for Volcano and
	/// Lake, 30 for Castle and 50 for Dragon and Space. Example: two warps and a forest best of 6
	/// give '6/16 REACHED'.
	/// </summary>
	private void Start() {
		MapScript.Open = true;
		MapScript.targetLevel = 1;
		// Raising these three bests to at least 1 means their progress text and the threshold
		// checks below start from 1 rather than 0.
		if (PrimaryData.highestForestLevel < 1) {
			PrimaryData.highestForestLevel = 1;
		}

		if (PrimaryData.highestGraveyardLevel < 1) {
			PrimaryData.highestGraveyardLevel = 1;
		}

		if (PrimaryData.highestMushroomLevel < 1) {
			PrimaryData.highestMushroomLevel = 1;
		}

		// Gem and time badges on the map buttons use the same thresholds as SetAreaSelector and
		// ClickArea, so a badge marks exactly the areas whose tap opens the selector.
		if (PrimaryData.highestForestLevel >= 4 && !PrimaryData.forestSubBossBeaten) {
			this.transform.Find("ForestButton/GemBoss").transform.gameObject.SetActive(true);
		}

		if (PrimaryData.highestForestLevel >= 7 && !PrimaryData.forestSubBossBeaten2) {
			this.transform.Find("ForestButton/TimeBoss").transform.gameObject.SetActive(true);
		}

		// Beating the forest boss reveals the Factory and Mushroom buttons and their map pieces.
		// The graveyard boss does the same for Lake and Volcano further down. These reveals are
		// only ever switched on in this method, never off.
		if (Level.BossBeaten(Level.FOREST2)) {
			this.transform.Find("ForestButton").transform.Find("Text (1)").transform.GetComponent<Text>().text =
				"HIGHEST: " + PrimaryData.highestForestLevel;
			this.transform.Find("ForestButton").transform.Find("Text (1)").transform.GetComponent<Text>().color =
				Color.green;
			this.transform.Find("FactoryButton").transform.gameObject.SetActive(true);
			this.transform.Find("MushroomButton").transform.gameObject.SetActive(true);
			this.transform.Find("Map/Mushroom").transform.gameObject.SetActive(true);
			this.transform.Find("Map/Cave").transform.gameObject.SetActive(true);
		}
		else {
			this.transform.Find("ForestButton").transform.Find("Text (1)").transform.GetComponent<Text>().text =
				PrimaryData.highestForestLevel + "/" + (3.0 * PrimaryData.timesDimensionWarped + 10.0) +
				" REACHED";
		}

		if (PrimaryData.highestGraveyardLevel >= 4 && !PrimaryData.graveyardSubBossBeaten) {
			this.transform.Find("GraveyardButton/GemBoss").transform.gameObject.SetActive(true);
		}

		if (PrimaryData.highestGraveyardLevel >= 7 && !PrimaryData.graveyardSubBossBeaten2) {
			this.transform.Find("GraveyardButton/TimeBoss").transform.gameObject.SetActive(true);
		}

		if (Level.BossBeaten(Level.GRAVEYARD)) {
			this.transform.Find("GraveyardButton").transform.Find("Text (1)").transform.GetComponent<Text>().text =
				"HIGHEST: " + PrimaryData.highestGraveyardLevel;
			this.transform.Find("GraveyardButton").transform.Find("Text (1)").transform.GetComponent<Text>().color =
				Color.green;
			this.transform.Find("LakeButton").transform.gameObject.SetActive(true);
			this.transform.Find("VolcanoButton").transform.gameObject.SetActive(true);
			this.transform.Find("Map/Volcano").transform.gameObject.SetActive(true);
		}
		else {
			this.transform.Find("GraveyardButton").transform.Find("Text (1)").transform.GetComponent<Text>().text =
				PrimaryData.highestGraveyardLevel + "/" + (3.0 * PrimaryData.timesDimensionWarped + 10.0) +
				" REACHED";
		}

		if (PrimaryData.highestFactoryLevel >= 5 && !PrimaryData.factorySubBossBeaten) {
			this.transform.Find("FactoryButton/GemBoss").transform.gameObject.SetActive(true);
		}

		if (PrimaryData.highestFactoryLevel >= 8 && !PrimaryData.factorySubBossBeaten2) {
			this.transform.Find("FactoryButton/TimeBoss").transform.gameObject.SetActive(true);
		}

		if (Level.BossBeaten(Level.FACTORY)) {
			this.transform.Find("FactoryButton").transform.Find("Text (1)").transform.GetComponent<Text>().text =
				"HIGHEST: " + PrimaryData.highestFactoryLevel;
			this.transform.Find("FactoryButton").transform.Find("Text (1)").transform.GetComponent<Text>().color =
				Color.green;
		}
		else {
			this.transform.Find("FactoryButton").transform.Find("Text (1)").transform.GetComponent<Text>().text =
				PrimaryData.highestFactoryLevel + "/" + (3.0 * PrimaryData.timesDimensionWarped + 15.0) + " REACHED";
		}

		if (PrimaryData.highestMushroomLevel >= 7 && !PrimaryData.mushroomSubBossBeaten) {
			this.transform.Find("MushroomButton/GemBoss").transform.gameObject.SetActive(true);
		}

		if (PrimaryData.highestMushroomLevel >= 11 && !PrimaryData.mushroomSubBossBeaten2) {
			this.transform.Find("MushroomButton/TimeBoss").transform.gameObject.SetActive(true);
		}

		if (Level.BossBeaten(Level.MUSHROOM)) {
			this.transform.Find("MushroomButton").transform.Find("Text (1)").transform.GetComponent<Text>().text =
				"HIGHEST: " + PrimaryData.highestMushroomLevel;
			this.transform.Find("MushroomButton").transform.Find("Text (1)").transform.GetComponent<Text>().color =
				Color.green;
		}
		else {
			this.transform.Find("MushroomButton").transform.Find("Text (1)").transform.GetComponent<Text>().text =
				PrimaryData.highestMushroomLevel + "/" + (3.0 * PrimaryData.timesDimensionWarped + 20.0) + " REACHED";
		}

		// The castle has three states. Past the castle level threshold it turns green and reveals
		// Space and Dragon. With all six bosses beaten it turns yellow and shows progress.
		// Otherwise its text is hidden. Example: if DimensionLevelCountAddition returns 3, a
		// castle best of 34 or more reaches the first state.
		if (PrimaryData.highestCastleLevel >= 31 + Level.DimensionLevelCountAddition()) {
			this.transform.Find("SpaceButton").transform.gameObject.SetActive(true);
			this.transform.Find("DragonButton").transform.gameObject.SetActive(true);
			this.transform.Find("Map/Dragon").transform.gameObject.SetActive(true);
			this.transform.Find("CastleButton/Text (1)").gameObject.SetActive(true);
			this.transform.Find("CastleButton/Text (1)").GetComponent<Text>().text =
				"HIGHEST: " + PrimaryData.highestCastleLevel;
			this.transform.Find("CastleButton/Text (1)").GetComponent<Text>().color = Color.green;
			this.transform.Find("CastleButton").GetComponent<Image>().color = Color.green;
		}
		else if (Level.BossBeaten(Level.FOREST2) && Level.BossBeaten(Level.MUSHROOM) && Level.BossBeaten(Level.GRAVEYARD) && Level.BossBeaten(Level.FACTORY) &&
		         Level.BossBeaten(Level.VOLCANO) && Level.BossBeaten(Level.LAKE)) {
			this.transform.Find("CastleButton").GetComponent<Image>().color = Color.yellow;
			// The Animator's gameObject is the castle button itself, so this line activates the
			// button.
			this.transform.Find("CastleButton").GetComponent<Animator>().gameObject.SetActive(true);
			this.transform.Find("CastleButton").transform.Find("Text (1)").transform.GetComponent<Text>().text =
				PrimaryData.highestCastleLevel + "/" + (3.0 * PrimaryData.timesDimensionWarped + 30.0) + " REACHED";
		}
		else {
			this.transform.Find("CastleButton/Text (1)").gameObject.SetActive(false);
		}

		// Each beaten boss tints one of the castle's six hex markers, whichever castle state was
		// chosen above.
		if (Level.BossBeaten(Level.FOREST2)) {
			this.transform.Find("CastleButton/Hex1").GetComponent<Image>().color = new Color(0f, 0.8f, 0f);
		}

		if (Level.BossBeaten(Level.GRAVEYARD)) {
			this.transform.Find("CastleButton/Hex2").GetComponent<Image>().color = new Color(0.8f, 0.8f, 0.8f);
		}

		if (Level.BossBeaten(Level.FACTORY)) {
			this.transform.Find("CastleButton/Hex3").GetComponent<Image>().color = new Color(0.66f, 0f, 1f);
		}

		if (Level.BossBeaten(Level.MUSHROOM)) {
			this.transform.Find("CastleButton/Hex4").GetComponent<Image>().color = new Color(0.9f, 0.8f, 0.9f);
		}

		if (Level.BossBeaten(Level.LAKE)) {
			this.transform.Find("CastleButton/Hex5").GetComponent<Image>().color = new Color(0f, 0.8f, 0.8f);
		}

		if (Level.BossBeaten(Level.VOLCANO)) {
			this.transform.Find("CastleButton/Hex6").GetComponent<Image>().color = new Color(1f, 0.1f, 0.1f);
		}

		if (PrimaryData.highestVolcanoLevel >= 7 && !PrimaryData.volcanoSubBossBeaten) {
			this.transform.Find("VolcanoButton/GemBoss").transform.gameObject.SetActive(true);
		}

		if (PrimaryData.highestVolcanoLevel >= 11 && !PrimaryData.volcanoSubBossBeaten2) {
			this.transform.Find("VolcanoButton/TimeBoss").transform.gameObject.SetActive(true);
		}

		if (Level.BossBeaten(Level.VOLCANO)) {
			this.transform.Find("VolcanoButton").transform.Find("Text (1)").transform.GetComponent<Text>().text =
				"HIGHEST: " + PrimaryData.highestVolcanoLevel;
			this.transform.Find("VolcanoButton").transform.Find("Text (1)").transform.GetComponent<Text>().color =
				Color.green;
		}
		else {
			this.transform.Find("VolcanoButton").transform.Find("Text (1)").transform.GetComponent<Text>().text =
				PrimaryData.highestVolcanoLevel + "/" + (3.0 * PrimaryData.timesDimensionWarped + 25.0) + " REACHED";
		}

		if (PrimaryData.highestLakeLevel >= 7 && !PrimaryData.lakeSubBossBeaten) {
			this.transform.Find("LakeButton/GemBoss").transform.gameObject.SetActive(true);
		}

		if (PrimaryData.highestLakeLevel >= 11 && !PrimaryData.lakeSubBossBeaten2) {
			this.transform.Find("LakeButton/TimeBoss").transform.gameObject.SetActive(true);
		}

		if (Level.BossBeaten(Level.LAKE)) {
			this.transform.Find("LakeButton").transform.Find("Text (1)").transform.GetComponent<Text>().text =
				"HIGHEST: " + PrimaryData.highestLakeLevel;
			this.transform.Find("LakeButton").transform.Find("Text (1)").transform.GetComponent<Text>().color =
				Color.green;
		}
		else {
			this.transform.Find("LakeButton").transform.Find("Text (1)").transform.GetComponent<Text>().text =
				PrimaryData.highestLakeLevel + "/" + (3.0 * PrimaryData.timesDimensionWarped + 25.0) + " REACHED";
		}

		// Dragon and Space use the same threshold form as the castle, but with 51. Their text is
		// set even while their buttons are still hidden.
		if (PrimaryData.highestDragonLevel < 51 + Level.DimensionLevelCountAddition()) {
			this.transform.Find("DragonButton").transform.Find("Text (1)").transform.GetComponent<Text>().text =
				PrimaryData.highestDragonLevel + "/" + (3.0 * PrimaryData.timesDimensionWarped + 50.0) + " REACHED";
		}
		else {
			this.transform.Find("DragonButton").transform.Find("Text (1)").transform.GetComponent<Text>().text =
				"HIGHEST: " + PrimaryData.highestDragonLevel;
			this.transform.Find("DragonButton").transform.Find("Text (1)").transform.GetComponent<Text>().color =
				Color.green;
		}

		if (PrimaryData.highestSpaceLevel < 51 + Level.DimensionLevelCountAddition()) {
			this.transform.Find("SpaceButton").transform.Find("Text (1)").transform.GetComponent<Text>().text =
				PrimaryData.highestSpaceLevel + "/" + (3.0 * PrimaryData.timesDimensionWarped + 50.0) + " REACHED";
		}
		else {
			this.transform.Find("SpaceButton").transform.Find("Text (1)").transform.GetComponent<Text>().text =
				"HIGHEST: " + PrimaryData.highestSpaceLevel;
			this.transform.Find("SpaceButton").transform.Find("Text (1)").transform.GetComponent<Text>().color =
				Color.green;
		}

		// In the dragon timeline five area buttons take the volcano symbol at a fixed 129 by 103
		// size. The Volcano, Lake, Dragon and Space buttons keep their own look.
		if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_DRAGONS)) {
			var sprite = Resources.Load<Sprite>("MapItems/VolcanoSymbol");
			this.transform.Find("ForestButton").GetComponent<Image>().sprite = sprite;
			this.transform.Find("ForestButton").GetComponent<RectTransform>().sizeDelta = new Vector2(129f, 103f);
			this.transform.Find("CastleButton").GetComponent<Image>().sprite = sprite;
			this.transform.Find("CastleButton").GetComponent<RectTransform>().sizeDelta = new Vector2(129f, 103f);
			this.transform.Find("GraveyardButton").GetComponent<Image>().sprite = sprite;
			this.transform.Find("GraveyardButton").GetComponent<RectTransform>().sizeDelta = new Vector2(129f, 103f);
			this.transform.Find("FactoryButton").GetComponent<Image>().sprite = sprite;
			this.transform.Find("FactoryButton").GetComponent<RectTransform>().sizeDelta = new Vector2(129f, 103f);
			this.transform.Find("MushroomButton").GetComponent<Image>().sprite = sprite;
			this.transform.Find("MushroomButton").GetComponent<RectTransform>().sizeDelta = new Vector2(129f, 103f);
		}

		// The first-visit tutorial shows once per TutorialsShown[StoryScript.MAP_TUTORIAL] and points at the forest
		// button. clickBlocked records that the tutorial target must be cleared when the map
		// closes.
		if (!StoryScript.TutorialsShown[StoryScript.MAP_TUTORIAL]) {
			var gameObject = (GameObject) Object.Instantiate(Resources.Load("SpeakerTextPrefab"));
			gameObject.transform.SetParent(GameObject.Find("Canvas").transform, false);
			gameObject.transform.GetComponent<TextScript>().SetTutorialText(
				"This is where I let you do your thing!  Tap the area to leave town, and begin adventuring.  Good luck, Time Wizard!  We shall meet again!",
				this.transform.Find("ForestButton").gameObject);
			// The speaker box sits at a fixed offset on the Canvas, while its pointer targets the
			// forest button.
			gameObject.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-200f, 100f);
			this.clickBlocked = true;
			// Marking the tutorial shown right away keeps it from returning on the next map open,
			// even if this map is closed at once.
			StoryScript.TutorialsShown[StoryScript.MAP_TUTORIAL] = true;
		}
	}

	/// <summary>
	/// Runs the travel countdown once clicked is set, and otherwise watches for Escape. Counted
	/// time adds one dot at 1.5, 2.5 and 3.5 seconds and loads scene 2 at 6 seconds.
	/// </summary>
	private void Update() {
		if (this.clicked) {
			this.secondsSinceClick += Time.deltaTime;
			// While TravelScript.clicked is true, each frame adds four times its delta. The
			// 6-second countdown then takes 1.5 real seconds.
			if (TravelScript.clicked) {
				this.secondsSinceClick += Time.deltaTime * 3f;
			}

			if (this.state == 0) {
				if (this.secondsSinceClick >= 1.5f) {
					this.travelPrefab.transform.Find("Text (1)").transform.GetComponent<Text>().text = ".";
					this.state++;
				}
			}
			else if (this.state == 1) {
				if (this.secondsSinceClick >= 2.5f) {
					this.travelPrefab.transform.Find("Text (1)").transform.GetComponent<Text>().text = "..";
					this.state++;
				}
			}
			else if (this.state == 2) {
				if (this.secondsSinceClick >= 3.5f) {
					this.travelPrefab.transform.Find("Text (1)").transform.GetComponent<Text>().text = "...";
					this.state++;
				}
			}
			else if (this.state == 3 && this.secondsSinceClick >= 6f) {
				// Time.timeSinceLevelLoad restarts with the next scene, so the time spent in this
				// one is first added to dateTimeAtSceneLoad.
				PrimaryData.dateTimeAtSceneLoad =
					PrimaryData.dateTimeAtSceneLoad.AddSeconds(Time.timeSinceLevelLoad);
				SceneManager.LoadScene(2);
			}
		}
		else if (Input.GetKeyDown(KeyCode.Escape)) {
			this.clickClose();
		}
	}
}
