/*
 * Runs the hatchery panel, with up to ten nests shown as children Nest1 to Nest10 under
 * Frame/InventoryPanel. Pets live in a static list shared by every instance, and each pet's nest
 * is its hatcheryIndex. InitPets redraws every nest from that list and is called after almost
 * every change. ClickPet either buys the next nest, selects a pet, or opens the egg list, and
 * AddPet later puts the egg in the nest stored in selectedPetIndex. Breeding holds two
 * opposite-gender pets in breedingPetA and breedingPetB, and ConfirmBreed swaps them for the
 * offspring built by BreedingResult. The static time bonuses are sums of trait benefits from all
 * non-active pets, and SetTimeBonuses recomputes them after each change.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.UI;

public class HatcheryScript : MonoBehaviour {

	/// <summary>
	/// Static, so the pets outlive this panel and are reachable from UpdateTime and SetTimeBonuses;
	/// a pet's position in this list has no link to its nest number.
	/// </summary>
	public static List<Pet> pets = new List<Pet>();
	/// <summary>
	/// Nests 1 to NestsUnlocked can hold pets, nest NestsUnlocked+1 is drawn as the one to buy, and
	/// higher nests are hidden.
	/// </summary>
	public static int NestsUnlocked = 1; // starting value is 1

	/// <summary>
	/// Collects frame time so the nest timers are rewritten about once a second rather than every
	/// frame.
	/// </summary>
	private float timeSinceUpdate = 0.0f;
	/// <summary>
	/// Makes ClickClose run its animation and destroy only once, even if Close and Escape both
	/// fire.
	/// </summary>
	private bool clicked = false;

	/// <summary>
	/// SetTimeBonuses resets this to 1 and adds each non-active pet's Incubation benefit; two such
	/// pets giving 0.25 and 0.5 make 1.75, so shown egg times divide by 1.75.
	/// </summary>
	public static float incubationBonus = 1f;  // incubation bonus, from hatchery pet benefits
	public static float trainBonus = 1f;  // combat trainer bonus, from hatchery pet benefits

// BREEDING
	private Pet breedingPetA = null;
	/// <summary>
	/// Null means the slot is empty; pets in either slot get "Breeding..." as their nest timer and
	/// are skipped by the per-second timer refresh.
	/// </summary>
	private Pet breedingPetB = null;

// NEST PANEL
	private Pet selectedPet = null;
	/// <summary>
	/// Nest number of the last nest clicked, or after ConfirmBreed the nest of a removed parent;
	/// AddPet assigns it to the new pet, so it must be set before an egg is added.
	/// </summary>
	private int selectedPetIndex;

	/// <summary>
	/// Set in Start to this panel's game object.
	/// </summary>
	public static GameObject Prefab;
	
	/// <summary>
	/// Plays the Close animation and destroys the panel one second later, leaving time for the
	/// animation, then clears TownScript.objectClicked.
	/// </summary>
	public void ClickClose() {
		if (clicked == false) {
			clicked = true;
		    base.gameObject.transform.GetComponent<Animator>().SetTrigger("Close");
		    Destroy(base.gameObject, 1f);
		    TownScript.objectClicked = false;
		}
	}

// INIT ////////////////////////////////////////////////////////////////////
	void Start () {
		Debug.Log("pet count: " + pets.Count());
		Prefab = base.gameObject;
		InitPets();
	}

// UPDATE ////////////////////////////////////////////////////////////////////
	void Update () {
		// Escape closes the panel and skips this frame's timer work.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			ClickClose();
			return;
		}

	    timeSinceUpdate += Time.deltaTime;
		if (timeSinceUpdate > 1f) {  // get current time text
			// Subtracting 1 instead of resetting keeps the remainder, so 1.3 seconds leaves 0.3
			// toward the next refresh.
			timeSinceUpdate -= 1f;
			foreach (Pet p in pets) {
				int i = p.hatcheryIndex;
				// The active pet and breeding pets keep the "ACTIVE" or "Breeding..." text set by
				// InitPets.
				if (PrimaryData.currentPet != p && breedingPetA != p && breedingPetB != p) {
					// Level below 1 means still an egg, so the incubation bonus applies; otherwise
					// the training bonus does. For example, 120 seconds with a bonus of 2 shows as
					// 60 seconds.
					if (p.Level < 1)
						transform.Find("Frame/InventoryPanel/Nest" + p.hatcheryIndex + "/TimerText").GetComponent<Text>().text = IdleNumber.FormatTime(p.secondsToNextLevel / incubationBonus);
					else
						transform.Find("Frame/InventoryPanel/Nest" + p.hatcheryIndex + "/TimerText").GetComponent<Text>().text = IdleNumber.FormatTime(p.secondsToNextLevel / trainBonus);
				}

				// A pet's needsUpdate flag forces a full redraw, and the flag is then cleared so
				// it happens once.
				if (p.needsUpdate) {
					InitPets();
					p.needsUpdate = false;
				}
			}
		}	
	}

	public static void BoostTime() {
	}
	/// <summary>
	/// Advances every pet except the active one by the elapsed time scaled by its bonus, so the
	/// active pet never grows; pets in the breeding room are not excluded.
	/// </summary>
	public static void UpdateTime(double time) {
		foreach (Pet p in pets) {
			if (p != PrimaryData.currentPet) {
				if (p.Level < 1)
					p.UpdateHatcheryTime(time * incubationBonus);
				else
					p.UpdateHatcheryTime(time * trainBonus);
			}
		}
	}

// NEST PANEL FUNCS ////////////////////////////////////////////////////////////////////
	private void SetPetData() {
		// Stays empty when nothing is selected, which clears the info text.
		string s = string.Empty;
		if (selectedPet != null) {
			if (selectedPet.Level < 1)
				s = "???";
			else {
				s = selectedPet.Name + "\n";
				s += "Type: " + selectedPet.PetType + "\n";
				s += "Lv. " + selectedPet.Level + "\n";
				// Aptitude is shown times 100, so 1.125 appears as 112.5.
				s += "Aptitude: " + (selectedPet.Aptitude * 100) + "\n";
				s += "Gender: " + selectedPet.Gender + "\n\n";
				s += selectedPet.traitA + ": " + HeroData.intToRoman(selectedPet.traitRankA) + "\n";
				// Traits B and C are optional and left out when empty; trait A is always listed.
				if (selectedPet.traitB != string.Empty)	s += selectedPet.traitB + ": " + HeroData.intToRoman(selectedPet.traitRankB) + "\n";
				if (selectedPet.traitC != string.Empty)	s += selectedPet.traitC + ": " + HeroData.intToRoman(selectedPet.traitRankC) + "\n";
			}
		}
		transform.Find("Frame/Controls/Text").GetComponent<Text>().text = s;
	}

	/// <summary>
	/// Index is a 1-based nest number. Any index above NestsUnlocked is treated as the purchase
	/// nest: it is bought only if Time Mana covers NestTMCost, the new count is saved through
	/// GeneralData, and the panel is redrawn with no selection.
	/// </summary>
	public void ClickPet(int index) {
		selectedPetIndex = index;
		if (NestsUnlocked < index) {
			if (PrimaryData._timeMana.toDouble() >= NestTMCost()) {
				PrimaryData._timeMana.SubtractNumber(NestTMCost());
				NestsUnlocked += 1;
				GeneralData.AddValue("NESTSUNLOCKED", NestsUnlocked.ToString(), true);
			}
			selectedPet = null;
			InitPets();
			SetPetFonts();
			return;
		}

		// Finds the pet, if any, whose nest matches the clicked index.
		bool found = false;
		selectedPet = null;
		foreach (Pet p in pets) {
			if (p.hatcheryIndex == index) {
				selectedPet = p;
				found = true;
				break;
			}
		}

		// Every nest label is set back to normal before the selected one is made bold.
		SetPetFonts();
		SetPetData();
		if (found) {
			transform.Find("Frame/InventoryPanel/Nest" + selectedPet.hatcheryIndex + "/Text").GetComponent<Text>().fontStyle = FontStyle.BoldAndItalic;
			transform.Find("Frame/Controls").gameObject.SetActive(true);

			if (selectedPet.Level < 1) {  // still in incubation
				transform.Find("Frame/Controls/ActivateButton").gameObject.SetActive(false);
				transform.Find("Frame/Controls/BreedButton").gameObject.SetActive(false);
				transform.Find("Frame/Controls/ViewButton").gameObject.SetActive(false);
			} else {
				transform.Find("Frame/Controls/ActivateButton").gameObject.SetActive(true);
				transform.Find("Frame/Controls/BreedButton").gameObject.SetActive(true);
				transform.Find("Frame/Controls/ViewButton").gameObject.SetActive(true);
				if (selectedPet == PrimaryData.currentPet)
					transform.Find("Frame/Controls/ActivateButton/Text").GetComponent<Text>().text = "Deactivate";
				else
					transform.Find("Frame/Controls/ActivateButton/Text").GetComponent<Text>().text = "Activate";

				// A pet in either breeding slot cannot be activated, and its Breed button becomes
				// a remove button.
				if (breedingPetA == selectedPet) { // is in breeding room...
					transform.Find("Frame/Controls/BreedButton/Text").GetComponent<Text>().text = "Remove From Breeding Room";
					transform.Find("Frame/Controls/ActivateButton").gameObject.SetActive(false);
				} else if (breedingPetB == selectedPet) { // is in breeding room...
					transform.Find("Frame/Controls/BreedButton/Text").GetComponent<Text>().text = "Remove From Breeding Room";
					transform.Find("Frame/Controls/ActivateButton").gameObject.SetActive(false);
				} else {
					transform.Find("Frame/Controls/BreedButton/Text").GetComponent<Text>().text = "Breed";
					transform.Find("Frame/Controls/ActivateButton").gameObject.SetActive(true);
				}	
			}
		} else {
			// Empty owned nest: the egg list opens, and AddPet reads selectedPetIndex, which now
			// holds this nest's number.
			LoadEggList();
		}
	}

	public void ClickListClose() {
		transform.Find("ItemListPrefab").gameObject.SetActive(false);
	}

	private void LoadEggList() {
		// Eggs from the inventory come first, followed by eggs from storage.
		List<Item> invList = InventoryScript.inventory.Where(x => x.type == Item.EGG).ToList();
		invList.AddRange(StorageScript.inventory.Where(x => x.type == Item.EGG).ToList());
		ItemListScript sc = transform.Find("ItemListPrefab").transform.GetComponent<ItemListScript>();
		sc.numItemsPerPage = 7;
		sc.SetInventory(invList, (int)ListItemScript.Status.HATCHERY, null);
		transform.Find("ItemListPrefab").gameObject.SetActive(true);
	}

// PET FUNCTIONS ////////////////////////////////////////////////////////////////////
	public void InitPets() {
		// Also refreshes the Time Mana readout at the top of the panel.
		transform.Find("GoldText/Text").GetComponent<Text>().text = PrimaryData._timeMana.StringVersionC();
		// buildings
		for (int i = NestsUnlocked + 2; i < 11; i++) {    // inactive nests
			transform.Find("Frame/InventoryPanel/Nest" + i).gameObject.SetActive(false);
		}
		// The i < 11 bound caps the hatchery at ten nests, so once all ten are owned no purchase
		// nest is drawn.
		for (int i = 1; i <= NestsUnlocked + 1 && i < 11; i++) {  // active nests
			GameObject g = transform.Find("Frame/InventoryPanel/Nest" + i).gameObject;
			g.SetActive(true);
			// The purchase nest hides its image and shows its Time Mana cost in the timer text.
			if (i == NestsUnlocked + 1) { // this nest is next to buy
				g.transform.GetComponent<Image>().enabled = false;
				g.transform.Find("TimerText").GetComponent<Text>().text = new IdleNumber(NestTMCost()).StringVersionC() + " TM";
			} else {
				g.transform.GetComponent<Image>().enabled = true;
				bool found = false;
				foreach (Pet p in pets) {
					if (p.hatcheryIndex == i) {
						found = true;
						if (p.Level > 0) {
							g.transform.Find("Text").GetComponent<Text>().text = "Lv. " + p.Level;
							g.transform.Find("GenderText").GetComponent<Text>().text = p.Gender;
						} else  {
							g.transform.Find("Text").GetComponent<Text>().text = "Incubating...";
							g.transform.Find("GenderText").GetComponent<Text>().text = string.Empty;
						}
						// The active pet shows "ACTIVE" instead of a timer.
						if (PrimaryData.currentPet == p)
							g.transform.Find("TimerText").GetComponent<Text>().text = "ACTIVE";
						else
							g.transform.Find("TimerText").GetComponent<Text>().text = IdleNumber.FormatTime(p.secondsToNextLevel);

						g.transform.Find("Button").GetComponent<Image>().color = Color.clear;
						g.transform.GetComponent<Image>().sprite = p.image();

						// Runs last, so a breeding pet's "Breeding..." replaces whatever timer
						// text was set above.
						if (p == breedingPetA || p == breedingPetB)
							g.transform.Find("TimerText").GetComponent<Text>().text = "Breeding...";
					}
				}
				// No pet has this nest number, so it is drawn as empty with a white button for
				// adding an egg.
				if (found == false) {
					g.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/EmptyNest");
					g.transform.Find("Text").GetComponent<Text>().text = "Add an Egg...";
					g.transform.Find("TimerText").GetComponent<Text>().text = string.Empty;
					g.transform.Find("Button").GetComponent<Image>().color = Color.white;
				}
			}
		}

		// The control panel is shown only while a pet is selected.
		if (selectedPet == null) {
			transform.Find("Frame/Controls").gameObject.SetActive(false);
		} else {
			transform.Find("Frame/Controls").gameObject.SetActive(true);
		}
	}
	/// <summary>
	/// Each nest costs 85 times the previous one: 595 with one nest unlocked, 50575 with two.
	/// </summary>
	private double NestTMCost() {
		return (Math.Pow(85, NestsUnlocked) * 7.0);
	}

	/// <summary>
	/// Expects children Nest1 to Nest10 to exist, including hidden ones.
	/// </summary>
	private void SetPetFonts() {
		for (int i = 1; i < 11; i++) {
			transform.Find("Frame/InventoryPanel/Nest" + i + "/Text").GetComponent<Text>().fontStyle = FontStyle.Normal;
		}
	}

	/// <summary>
	/// Clears both slots without redrawing the nests or the breeding room.
	/// </summary>
	public void RemovePetsFromBreeding() {
		breedingPetA = null;
		breedingPetB = null;
	}

	// pet
	public void ActivatePet() {
		if (selectedPet != null) {
			if (selectedPet == PrimaryData.currentPet)
				PrimaryData.currentPet = null;
			else
				PrimaryData.currentPet = selectedPet;
			PrimaryData.CalculateAllHeroStats();
			selectedPet = null;
			InitPets();
			SetTimeBonuses();
			TownScript.SetPet();
		}
	}
	/// <summary>
	/// A pet already in a slot is taken out. Otherwise an active pet is deactivated first, then the
	/// pet fills the first free slot if its gender differs from the other occupant. With both slots
	/// full, it must differ from A's gender; it then replaces A and B is cleared.
	/// </summary>
	public void BreedPet() {
		if (breedingPetA == selectedPet) {
			breedingPetA = null;
			SetBreedPanel();
			InitPets();
			return;
		}

		if (breedingPetB == selectedPet) {
			breedingPetB = null;
			SetBreedPanel();
			InitPets();
			return;
		}

		if (selectedPet == PrimaryData.currentPet) {
			PrimaryData.currentPet = null;
			TownScript.SetPet();
			PrimaryData.CalculateAllHeroStats();
		}

		if (breedingPetA == null) {
			if (breedingPetB != null && breedingPetB.Gender == selectedPet.Gender) {
				TextScript.ShowTempLabel("Monsters must be of opposite genders to breed!", 1f);
				return;
			}
			breedingPetA = selectedPet;
		} else if (breedingPetB == null) {
			if (breedingPetA.Gender == selectedPet.Gender) {
				TextScript.ShowTempLabel("Monsters must be of opposite genders to breed!", 1f);
				return;
			}
			breedingPetB = selectedPet;
		} else {
			if (breedingPetA.Gender == selectedPet.Gender) {
				TextScript.ShowTempLabel("Monsters must be of opposite genders to breed!", 1f);
				return;
			}
			breedingPetA = selectedPet;	
			breedingPetB = null;
		}
		selectedPet = null;
		SetBreedPanel();
		InitPets();
	}

	/// <summary>
	/// Only asks for confirmation, passing the action name and this object; ConfirmReleasePet does
	/// the removal.
	/// </summary>
	public void ReleasePet() {
		if (selectedPet == null) return;
		GemConfirmScript.ShowConfirm("ReleasePet", base.gameObject);
	}
	public void ConfirmReleasePet() {
		// Deactivating first lets hero stats be recalculated without the released pet's benefits.
		if (PrimaryData.currentPet == selectedPet) {
			PrimaryData.currentPet = null;
			PrimaryData.CalculateAllHeroStats();
			TownScript.SetPet();
		}
		// Removes only the first entry that refers to the selected pet.
		for (int i = 0; i < pets.Count; i++) {
			if (pets[i] == selectedPet) {
				pets.RemoveAt(i);
				break;
			}
		}
		if (breedingPetA == selectedPet) breedingPetA = null;
		if (breedingPetB == selectedPet) breedingPetB = null;
		selectedPet = null;
		InitPets();
		SetBreedPanel();
		SetTimeBonuses();
	}

	/// <summary>
	/// Opens a pet detail panel under Canvas; passing false to SetParent keeps the prefab's local
	/// layout.
	/// </summary>
	public void ViewPet() {
		GameObject prefab = (GameObject)Instantiate(Resources.Load("PetPanelPrefab"));
		prefab.transform.SetParent(GameObject.Find("Canvas").transform, false);
		prefab.transform.GetComponent<PetPanelScript>().SetData(selectedPet);
	}

// BREEDING PANEL ////////////////////////////////////////////////////////////////////
	public void ClickBreed() { // clicking breed button
		// Breeding needs both slots filled.
		if (breedingPetA == null || breedingPetB == null) return; 
		GemConfirmScript.ShowConfirm("BreedPet", base.gameObject); 
	}

	public void ConfirmBreed() {
		if (breedingPetA == null || breedingPetB == null) return;

		// Stepping i back after RemoveAt stops the next pet from being skipped. selectedPetIndex
		// ends as the nest of the parent found later in the list, so the baby takes that nest and
		// the other parent's nest becomes empty.
		for (int i = 0; i < pets.Count; i++) {
			if (pets[i] == breedingPetA || pets[i] == breedingPetB) {
				selectedPetIndex = pets[i].hatcheryIndex;
				pets.RemoveAt(i);
				i -= 1;
			}
		}
		Pet newPet = BreedingResult(breedingPetA, breedingPetB);
		AddPet(newPet);

		breedingPetA = null;
		breedingPetB = null;
		selectedPet = null;
		SetBreedPanel();
		TextScript.ShowTempLabel("Congratulations!  A new baby monster is now growing...", 2f);
		InitPets();
		SetTimeBonuses();
	}

	/// <summary>
	/// The egg goes into nest selectedPetIndex, and the egg list is closed.
	/// </summary>
	public void AddPet(Pet p) {
		pets.Add(p);
		p.hatcheryIndex = selectedPetIndex;
		transform.Find("ItemListPrefab").gameObject.SetActive(false);
		InitPets();
		SetTimeBonuses();
	}

// SOME HATCHERY FUNCTIONS  ////////////////////////////////////////////////////////////////////
	public static void SetTimeBonuses() {
		incubationBonus = 1f;
		trainBonus = 1f;
		foreach(Pet p in pets) {
			if (p != PrimaryData.currentPet) {
				incubationBonus += p.TraitBenefit("Incubation");
				trainBonus += p.TraitBenefit("Training");
			}
		}
	}
	public void SetBreedPanel() {
		if (breedingPetA == null) transform.Find("Frame/BreedingRoom/Nest1").GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/EmptyNest");
		else transform.Find("Frame/BreedingRoom/Nest1").GetComponent<Image>().sprite = breedingPetA.image();

		if (breedingPetB == null) transform.Find("Frame/BreedingRoom/Nest2").GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/EmptyNest");
		else transform.Find("Frame/BreedingRoom/Nest2").GetComponent<Image>().sprite = breedingPetB.image();
	}

	/// <summary>
	/// Returns 0 when otherPet lacks the trait, which BreedingResult reads as not inherited.
	/// Otherwise it averages the two ranks, rounds up, and may add one, with the chance set by
	/// otherPet's slot: A 66%, B 50%, C 33%. Ranks 2 and 3 give 3, or 4 after a successful roll.
	/// </summary>
	private static int ResultingTraitRank(string traitName, int originalRank, Pet otherPet) {
		if (otherPet.traitA == traitName) {
			int i = Mathf.CeilToInt((originalRank + otherPet.traitRankA) / 2f);
			if (PrimaryData.Rand.NextDouble() < 0.66) i += 1;
			return i;
		}
		if (otherPet.traitB == traitName) {
			int i = Mathf.CeilToInt((originalRank + otherPet.traitRankB) / 2f);
			if (PrimaryData.Rand.NextDouble() < 0.5) i += 1;
			return i;
		}
		if (otherPet.traitC == traitName) {
			int i = Mathf.CeilToInt((originalRank + otherPet.traitRankC) / 2f);
			if (PrimaryData.Rand.NextDouble() < 0.33) i += 1;
			return i;
		}
		return 0;
	}

	/// <summary>
	/// Builds an egg from two parents: type, traits, aptitude, shininess, gender and generation.
	/// Randomness comes from PrimaryData.Rand, so each call can give a different result.
	/// </summary>
	public static Pet BreedingResult(Pet petA, Pet petB) {
		string petType = petA.PetType;
		// Each parent's type has an even chance, unless any non-parent pet has a Breed Selector
		// benefit of exactly 1, which forces petA's type.
		if (PrimaryData.Rand.NextDouble() < 0.5) {
			petType = petB.PetType;
		}
		foreach (Pet p in pets) { // trait checking
			if (p != petA && p != petB) {
				if (p.TraitBenefit("Breed Selector") == 1f) {
					petType = petA.PetType;
				}
			}
		}
		
		// An empty name marks a trait slot as not yet filled.
		string traitA = string.Empty;
		string traitB = string.Empty;
		string traitC = string.Empty;
		int traitRankA = 1;
		int traitRankB = 1;
		int traitRankC = 1;

		// Only petA traits that petB also has are inherited, packed into the first free slot in
		// petA's order. The rank stored comes from a second random call and can differ by one from
		// the rank tested.
		if (ResultingTraitRank(petA.traitA, petA.traitRankA, petB) > 0) {
			traitA = petA.traitA;
			traitRankA = ResultingTraitRank(petA.traitA, petA.traitRankA, petB);
		}
		if (ResultingTraitRank(petA.traitB, petA.traitRankB, petB) > 0) {
			if (traitA == string.Empty) {
				traitA = petA.traitB;
				traitRankA = ResultingTraitRank(petA.traitB, petA.traitRankB, petB);
			} else {
				traitB = petA.traitB;
				traitRankB = ResultingTraitRank(petA.traitB, petA.traitRankB, petB);
			}
		}
		if (ResultingTraitRank(petA.traitC, petA.traitRankC, petB) > 0) {
			if (traitA == string.Empty) {
				traitA = petA.traitC;
				traitRankA = ResultingTraitRank(petA.traitC, petA.traitRankC, petB);
			} else if (traitB == string.Empty) {
				traitB = petA.traitC;
				traitRankB = ResultingTraitRank(petA.traitC, petA.traitRankC, petB);
			} else {
				traitC = petA.traitC;
				traitRankC = ResultingTraitRank(petA.traitC, petA.traitRankC, petB);
			}
		}
		// With no shared trait, all three slots take the chosen type's base traits.
		if (traitA == string.Empty) {
			traitA = Pet.BaseTraitA(petType);
			traitRankA = Pet.BaseTraitARank(petType);
			traitB =  Pet.BaseTraitB(petType);
			traitRankB = Pet.BaseTraitBRank(petType);
			traitC = Pet.BaseTraitC(petType);
			traitRankC = Pet.BaseTraitCRank(petType);
		}
		if (traitB == string.Empty) { // A was inherited, so look for residual non-A traits from the two parenets
			// Takes the first trait, checking petA's before petB's, that is not already in A or C.
			if (traitA != petA.traitA && traitC != petA.traitA) {
				traitB = petA.traitA;
				traitRankB = petA.traitRankA;
			} else if (traitA != petA.traitB && traitC != petA.traitB) {
				traitB = petA.traitB;
				traitRankB = petA.traitRankB;
			} else if (traitA != petA.traitC && traitC != petA.traitC) {
				traitB = petA.traitC;
				traitRankB = petA.traitRankC;
			} else if (traitA != petB.traitA && traitC != petB.traitA) {
				traitB = petB.traitA;
				traitRankB = petB.traitRankA;
			} else if (traitA != petB.traitB && traitC != petB.traitB) {
				traitB = petB.traitB;
				traitRankB = petB.traitRankB;
			} else if (traitA != petB.traitC && traitC != petB.traitC) {
				traitB = petB.traitC;
				traitRankB = petB.traitRankC;
			}
		}
		// Unlike B, this fill checks petB's traits before petA's.
		if (traitC == string.Empty) { // still haven't found a trait (inherited or) to put into traitC
			// look for residula benefits
			if (traitA != petB.traitA && traitB != petB.traitA) {
				traitC = petB.traitA;
				traitRankC = petB.traitRankA;
			} else if (traitA != petB.traitB && traitB != petB.traitB) {
				traitC = petB.traitB;
				traitRankC = petB.traitRankB;
			} else if (traitA != petB.traitC && traitB != petB.traitC) {
				traitC = petB.traitC;
				traitRankC = petB.traitRankC;
			} else if (traitA != petA.traitA && traitB != petA.traitA) {
				traitC = petA.traitA;
				traitRankC = petA.traitRankA;
			} else if (traitA != petA.traitB && traitB != petA.traitB) {
				traitC = petA.traitB;
				traitRankC = petA.traitRankB;
			} else if (traitA != petA.traitC && traitB != petA.traitC) {
				traitC = petA.traitC;
				traitRankC = petA.traitRankC;
			}
		}
		// The parent whose type was not chosen supplies extra candidates; with matching parent
		// types, that shared type is used.
		string petBenefitType = petA.PetType;
		if (petType == petA.PetType) petBenefitType = petB.PetType; 

		// Candidates are that type's base traits not already held, with their base ranks.
		List<string> randomTraitNames = new List<string>();
		List<int> randomTraitRanks = new List<int>();
		if (Pet.BaseTraitA(petBenefitType) != string.Empty) {
			string s = Pet.BaseTraitA(petBenefitType);
			if (s != traitA && s != traitB && s != traitC) {
				randomTraitNames.Add(s);
				randomTraitRanks.Add(Pet.BaseTraitARank(petBenefitType));
			}
		}
		if (Pet.BaseTraitB(petBenefitType) != string.Empty) {
			string s = Pet.BaseTraitB(petBenefitType);
			if (s != traitA && s != traitB && s != traitC) {
				randomTraitNames.Add(s);
				randomTraitRanks.Add(Pet.BaseTraitBRank(petBenefitType));
			}
		}
		if (Pet.BaseTraitC(petBenefitType) != string.Empty) {
			string s = Pet.BaseTraitC(petBenefitType);
			if (s != traitA && s != traitB && s != traitC) {
				randomTraitNames.Add(s);
				randomTraitRanks.Add(Pet.BaseTraitCRank(petBenefitType));
			}
		}
		bool traitWasAdded = false;
		for (int i = 0; i < randomTraitNames.Count; i++) {
			// The first candidate is always tried and later ones only on a 50% roll. One candidate
			// fills the first of A, B or C that is empty or ranked lower.
			if (PrimaryData.Rand.NextDouble() < 0.5 || traitWasAdded == false) { // choose random selection if theyre not already representged by less
				// A candidate replaces a slot only if it is empty or holds a strictly lower rank.
				// If nothing qualifies, traitWasAdded stays false and the next candidate is also
				// tried without a roll. With ranks 3, 2 and 1, a rank 2 candidate replaces C.
				if (traitA == string.Empty || randomTraitRanks[i] > traitRankA) {
					traitWasAdded = true;
					traitA = randomTraitNames[i];
					traitRankA = randomTraitRanks[i];
				} else if (traitB == string.Empty || randomTraitRanks[i] > traitRankB) {
					traitWasAdded = true;
					traitB = randomTraitNames[i];
					traitRankB = randomTraitRanks[i];
				} else if (traitC == string.Empty || randomTraitRanks[i] > traitRankC) {
					traitWasAdded = true;
					traitC = randomTraitNames[i];
					traitRankC = randomTraitRanks[i];
				}	
			}
		}
		// Parents of 1.0 and 1.2 give 1.1 plus up to 0.25, so a value from 1.1 to below 1.35,
		// rounded to four decimals.
		double aptitude = (petA.Aptitude + petB.Aptitude) / 2.0;
		aptitude += PrimaryData.Rand.NextDouble() * 0.25;
		aptitude = Math.Round(aptitude, 4);

		bool isShiny = false;
		// Shininess is inherited from either parent and can also appear on its own.
		if (petA.isShiny || petB.isShiny || PrimaryData.Rand.NextDouble() < 1.0 / 500) isShiny = true;  // 1 in 500 chance

		// Hatch time depends only on the chosen type.
		double seconds = Pet.SecondsToHatchEgg(petType);
		string gender = "♂";
		if (PrimaryData.Rand.NextDouble() < 0.5) gender = "♀";

		// Generation is one more than the higher parent's, so parents of generations 2 and 4 give
		// 5.
		int gen = petA.generation;
		if (petB.generation > gen) gen = petB.generation;
		gen += 1;

		// The offspring is built by writing the values into a data string and parsing it with the
		// Pet constructor.
		string s_ = Pet.DataStringFromValues(string.Empty, petType, petType, 0,
			traitA, traitRankA, traitB, traitRankB, traitC, traitRankC, isShiny, seconds, aptitude, gender, -1, gen);
		
		return new Pet(s_, true);
	}
	// end breed panel

	// [] faqs  ////////////////////////////////////////////////////////////////////
	public void ClickHelp() 
	{
		// Help text is built up line by line and shown in a scrolling text window titled The
		// Hatchery.
		string s = "The Hatchery is where you can grow monster eggs into Pets.  Your active Pet will serve you by granting passive bonuses to your stats, boosts, and other potential traits.\n\n";
		s += "*  The Hatchery is a unique, Timeline/Dimensionless building.  Its levels and contents do not change after any Time-warp or Dimension changes.\n";
		s += "*  Nests are unlocked by spending the listed amount of Time Mana.\n";
		s += "*  Place an egg into an empty nest to begin incubuation.  Once the egg's timer has expired, the egg will hatch into a monster, which can then be activated in order to gain its benefits.\n";
		s += "*  If you have 2 monsters, of opposite genders, you can choose to breed them.  Doing so will sacrifice the parents, but will grant an egg with potentially greater Traits and Aptitude.\n";
		s += "*  Monsters Level Up by staying in their Nest.  In other words - your Active monster will NOT gain levels over time.\n";
		s += "*  Monster eggs are very rare drops, and are only possible after defeating an adequate number of the associated monster type.\n";

		TextScript.ShowScrollText("The Hatchery", s);
	}
}
