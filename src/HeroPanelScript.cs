using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The character panel of one hero: class, level, experience, stats, equipment and skills. It is
/// opened for a party slot (index 1..4) from the town, or for a hero kept in a building (index -1,
/// SourceIsTavern) from a recruitment building or the Training Grounds.
/// </summary>
public class HeroPanelScript : MonoBehaviour {

	public static bool Open = false;
	/// <summary>
	/// True when the panel was opened from a building's list rather than a party slot.
	/// </summary>
	public static bool SourceIsTavern = false;

	public HeroData hero;
	private List<Item> drawnEquipment;
	private bool clicked = false;

	public void SetData(HeroData h, int index) {
		Open = true;
		hero = h;
		Draw();
	}

	private void Draw() {
		hero.CalculateStats();
		drawnEquipment = hero.AllEquipment();
		transform.Find("Frame/TitleText/Text").GetComponent<Text>().text = hero.characterName;
		transform.Find("Frame/Image").GetComponent<Image>().sprite = hero.sprites[0];
		transform.Find("Frame/ClassText").GetComponent<Text>().text = hero.ClassName() + (hero.PrestigeTier > 1 ? " " + HeroData.intToRoman(hero.PrestigeTier) : string.Empty);
		transform.Find("Frame/LevelText").GetComponent<Text>().text = "Lv. " + hero.Level + "   XP: " + hero.currentXP.StringVersionC() + "/" + hero.XPToLevel().StringVersionC() + "   TP: " + hero.TP;
		transform.Find("Frame/StatsText").GetComponent<Text>().text =
			"HP: " + hero.MaxHealth().StringVersionC() + "   MP: " + hero.MaxMana().StringVersionC() + "   Attack: " + hero.TotalCurrentAttack().StringVersionC() +
			"\nStrength: " + hero.Strength().StringVersionC() + "\nAgility: " + hero.Agility().StringVersionC() + "\nIntelligence: " + hero.Intelligence().StringVersionC() +
			"\nVitality: " + hero.Vitality().StringVersionC() + "\nCharm: " + hero.Charm().StringVersionC() + "\nSpirit: " + hero.Spirit().StringVersionC() + "\nLuck: " + hero.Luck().StringVersionC();
		SetSlot("Weapon", hero.weapon);
		SetSlot("Armor", hero.armor);
		SetSlot("Helmet", hero.helmet);
		SetSlot("Shield", hero.shield);
		SetSlot("Boots", hero.boots);
		SetSlot("Accessory", hero.accessory);
		SetSlot("SkillGem", hero.skillgem);
		transform.Find("Frame/SkillText").GetComponent<Text>().text = hero.Skill.skillname + ": " + hero.Skill.Description() + "\n" + hero.SkillB.skillname + ": " + hero.SkillB.Description();
		transform.Find("Frame/EquipText").GetComponent<Text>().text = hero.CanEquipText(true);
		transform.Find("Frame/PartyButton/Text").GetComponent<Text>().text = TownScript.HeroesInParty().Contains(hero) ? "Leave Party" : "Join Party";
		transform.Find("Frame/TrainButton/Text").GetComponent<Text>().text = hero.training ? "Stop Training" : "Train";
	}

	private void SetSlot(string slot, Item item) {
		transform.Find("Frame/" + slot + "Button/Text").GetComponent<Text>().text = item == null ? slot + ": -" : item.Name();
	}

	/// <summary>
	/// Lists the inventory items of that type (Item's type numbers) the hero can wear; a row
	/// clicked in the list equips its item on this panel's hero. The worn item heads the list as
	/// its [EQ] row; clicking that row takes it off.
	/// </summary>
	public void ClickSlot(int type) {
		List<Item> items = InventoryScript.inventory.FindAll(i => i.type == type && i.HeroCanEquip(hero));
		Item equipped = hero.AllEquipment().Find(i => i.type == type);
		if (equipped != null) items.Insert(0, equipped);
		transform.Find("Frame/ItemList").GetComponent<ItemListScript>().SetInventory(items, (int)ListItemScript.Status.EQUIP, this, equipped);
	}

	/// <summary>
	/// Takes the hero out of the party, or puts it in the first free slot.
	/// </summary>
	public void ClickParty() {
		if (TownScript.HeroesInParty().Contains(hero)) {
			TownScript.SetHero(null, hero == PrimaryData.hero1 ? 1 : hero == PrimaryData.hero2 ? 2 : hero == PrimaryData.hero3 ? 3 : 4);
		} else if (hero.training) {
			TextScript.ShowTempLabel("This hero is training!", 1.5f);
			return;
		} else if (!RecruitmentBuildingScript.AddToParty(hero)) {
			TextScript.ShowTempLabel("Your party is full!", 1.5f);
			return;
		}
		Draw();
	}

	/// <summary>
	/// Sends the hero to a free sparring spot of the Training Grounds (out of the party), or brings
	/// it back.
	/// </summary>
	public void ClickTrain() {
		if (hero.training) {
			TrainingScript.RemoveHero(hero);
		} else if (TrainingScript.hero1 != null && TrainingScript.hero2 != null) {
			TextScript.ShowTempLabel("Both sparring spots are taken!", 1.5f);
			return;
		} else {
			if (TownScript.HeroesInParty().Contains(hero)) {
				ClickParty();
			}
			TrainingScript.SetHero(hero, TrainingScript.hero1 == null ? 1 : 2);
		}
		Draw();
	}

	public void ClickClose() {
		if (clicked) {
			return;
		}
		clicked = true;
		Open = false;
		TownScript.heroClicked = false;
		SoundEffectScript.PlayClose();
		gameObject.GetComponent<Animator>().SetTrigger("Close");
		Destroy(gameObject, 1f);
	}

	void Update() {
		// A row of the item list equips straight onto the hero: redraw when the gear changed.
		if (!hero.AllEquipment().SequenceEqual(drawnEquipment)) {
			Draw();
		}
		if (Input.GetKeyDown(KeyCode.Escape)) {
			ClickClose();
		}
	}
}
