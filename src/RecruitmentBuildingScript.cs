using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The panel of the six recruitment buildings, chosen by SetData: Tavern 1, Forest 2, Graveyard 3,
/// Factory 4, Nest 5, Magic 6 (the same indices as TavernUpgradeScript). Each building houses the
/// heroes recruited there (up to MaxBeds) and a row of visitors who may be hired. Visitors are
/// replaced every SecondsPerNewHeroUpdate seconds; TownScript counts the timers down.
/// </summary>
public class RecruitmentBuildingScript : MonoBehaviour
{
	public static bool ForestUnlocked = false;
	public static bool GraveyardUnlocked = false;
	public static bool FactoryUnlocked = false;
	public static bool NestUnlocked = false;
	public static bool MagicUnlocked = false;
	/// <summary>
	/// Set when a run ends. The next panel opened fills the seats that hired visitors left empty,
	/// in every building.
	/// </summary>
	public static bool CompletedRun = false;

	public static List<HeroData> TavernHeroes;
	public static List<HeroData> ForestHeroes;
	public static List<HeroData> GraveyardHeroes;
	public static List<HeroData> FactoryHeroes;
	public static List<HeroData> NestHeroes;
	public static List<HeroData> MagicHeroes;

	/// <summary>
	/// One seat per visitor; a hired visitor leaves a null seat. Null arrays are made on the next
	/// visit.
	/// </summary>
	public static HeroData[] visitingTavernHeroes;
	public static HeroData[] visitingForestHeroes;
	public static HeroData[] visitingGraveyardHeroes;
	public static HeroData[] visitingFactoryHeroes;
	public static HeroData[] visitingNestHeroes;
	public static HeroData[] visitingMagicHeroes;

	public static float secondsToNewTavernHeroes = 0f;
	public static float secondsToNewForestHeroes = 0f;
	public static float secondsToNewGraveyardHeroes = 0f;
	public static float secondsToNewFactoryHeroes = 0f;
	public static float secondsToNewNestHeroes = 0f;
	public static float secondsToNewMagicHeroes = 0f;

	// Upgrade levels bought in TavernUpgradeScript: beds = recruits housed, stools = visitors,
	// food = refresh time, drink = visitor level.
	public static int TavernBedQuantityLevel = 1, TavernStoolLevel = 1, TavernFoodLevel = 1, TavernDrinkLevel = 1;
	public static int ForestBedQuantityLevel = 1, ForestStoolLevel = 1, ForestFoodLevel = 1, ForestDrinkLevel = 1;
	public static int GraveyardBedQuantityLevel = 1, GraveyardStoolLevel = 1, GraveyardFoodLevel = 1, GraveyardDrinkLevel = 1;
	public static int FactoryBedQuantityLevel = 1, FactoryStoolLevel = 1, FactoryFoodLevel = 1, FactoryDrinkLevel = 1;
	public static int NestBedQuantityLevel = 1, NestStoolLevel = 1, NestFoodLevel = 1, NestDrinkLevel = 1;
	public static int MagicBedQuantityLevel = 1, MagicStoolLevel = 1, MagicFoodLevel = 1, MagicDrinkLevel = 1;

	/// <summary>
	/// The building's level: the lowest of its four upgrades, so all four must rise for the next
	/// tier of visitors. Set by SetTavernLevels.
	/// </summary>
	public static int maxTavernLevel = 1;
	public static int maxForestLevel = 1;
	public static int maxGraveyardLevel = 1;
	public static int maxFactoryLevel = 1;
	public static int maxNestLevel = 1;
	public static int maxMagicLevel = 1;

	private int building = 1;
	private bool clicked = false;

	public static void SetTavernLevels()
	{
		maxTavernLevel = System.Math.Min(System.Math.Min(TavernBedQuantityLevel, TavernStoolLevel), System.Math.Min(TavernFoodLevel, TavernDrinkLevel));
		maxForestLevel = System.Math.Min(System.Math.Min(ForestBedQuantityLevel, ForestStoolLevel), System.Math.Min(ForestFoodLevel, ForestDrinkLevel));
		maxGraveyardLevel = System.Math.Min(System.Math.Min(GraveyardBedQuantityLevel, GraveyardStoolLevel), System.Math.Min(GraveyardFoodLevel, GraveyardDrinkLevel));
		maxFactoryLevel = System.Math.Min(System.Math.Min(FactoryBedQuantityLevel, FactoryStoolLevel), System.Math.Min(FactoryFoodLevel, FactoryDrinkLevel));
		maxNestLevel = System.Math.Min(System.Math.Min(NestBedQuantityLevel, NestStoolLevel), System.Math.Min(NestFoodLevel, NestDrinkLevel));
		maxMagicLevel = System.Math.Min(System.Math.Min(MagicBedQuantityLevel, MagicStoolLevel), System.Math.Min(MagicFoodLevel, MagicDrinkLevel));
	}

	/// <summary>
	/// Recruits a building can house: 4 at bed level 1, two more per level.
	/// </summary>
	public static int MaxBeds(int b)
	{
		int[] levels = { TavernBedQuantityLevel, ForestBedQuantityLevel, GraveyardBedQuantityLevel, FactoryBedQuantityLevel, NestBedQuantityLevel, MagicBedQuantityLevel };
		return 2 + 2 * levels[b - 1];
	}

	/// <summary>
	/// An hour at food level 1, shorter with each level.
	/// </summary>
	public static float SecondsPerNewHeroUpdate(int b)
	{
		int[] levels = { TavernFoodLevel, ForestFoodLevel, GraveyardFoodLevel, FactoryFoodLevel, NestFoodLevel, MagicFoodLevel };
		return 3600f / levels[b - 1];
	}

	/// <summary>
	/// Seats as TavernUpgradeScript shows them: one more than the stool level, except the Nest and
	/// Magic buildings, which seat their stool level.
	/// </summary>
	private static int VisitorCount(int b)
	{
		int[] levels = { TavernStoolLevel, ForestStoolLevel, GraveyardStoolLevel, FactoryStoolLevel, NestStoolLevel, MagicStoolLevel };
		return b >= 5 ? levels[b - 1] : 1 + levels[b - 1];
	}

	public static List<HeroData> Heroes(int b)
	{
		List<HeroData>[] lists = { TavernHeroes, ForestHeroes, GraveyardHeroes, FactoryHeroes, NestHeroes, MagicHeroes };
		return lists[b - 1];
	}

	private static HeroData[] Visitors(int b)
	{
		HeroData[][] seats = { visitingTavernHeroes, visitingForestHeroes, visitingGraveyardHeroes, visitingFactoryHeroes, visitingNestHeroes, visitingMagicHeroes };
		return seats[b - 1];
	}

	/// <summary>
	/// A visitor of the building's kind at its level: a random class up to the building's tier,
	/// at a random level up to the drink level squared.
	/// </summary>
	private static HeroData NewVisitor(int b)
	{
		HeroData h;
		int drink;
		switch (b)
		{
			case 2: h = HeroData.RandomBeast(maxForestLevel, true); drink = ForestDrinkLevel; break;
			case 3: h = HeroData.RandomUndead(maxGraveyardLevel, true); drink = GraveyardDrinkLevel; break;
			case 4: h = HeroData.RandomMachine(maxFactoryLevel, true); drink = FactoryDrinkLevel; break;
			case 5: h = HeroData.RandomDragon(maxNestLevel, true); drink = NestDrinkLevel; break;
			case 6: h = HeroData.RandomMagic(maxMagicLevel, true); drink = MagicDrinkLevel; break;
			default: h = HeroData.RandomHero(maxTavernLevel, true); drink = TavernDrinkLevel; break;
		}
		h.LevelToLevel(1 + PrimaryData.Rand.Next(drink * drink));
		h.Refresh();
		return h;
	}

	/// <summary>
	/// Seats a new row of visitors in building b and restarts its timer.
	/// </summary>
	public static void SetNewHeroes(int b)
	{
		SetTavernLevels();
		HeroData[] seats = new HeroData[VisitorCount(b)];
		for (int i = 0; i < seats.Length; i++)
		{
			seats[i] = NewVisitor(b);
		}
		switch (b)
		{
			case 1: visitingTavernHeroes = seats; secondsToNewTavernHeroes = SecondsPerNewHeroUpdate(1); break;
			case 2: visitingForestHeroes = seats; secondsToNewForestHeroes = SecondsPerNewHeroUpdate(2); break;
			case 3: visitingGraveyardHeroes = seats; secondsToNewGraveyardHeroes = SecondsPerNewHeroUpdate(3); break;
			case 4: visitingFactoryHeroes = seats; secondsToNewFactoryHeroes = SecondsPerNewHeroUpdate(4); break;
			case 5: visitingNestHeroes = seats; secondsToNewNestHeroes = SecondsPerNewHeroUpdate(5); break;
			case 6: visitingMagicHeroes = seats; secondsToNewMagicHeroes = SecondsPerNewHeroUpdate(6); break;
		}
	}

	private static float SecondsToNewHeroes(int b)
	{
		float[] timers = { secondsToNewTavernHeroes, secondsToNewForestHeroes, secondsToNewGraveyardHeroes, secondsToNewFactoryHeroes, secondsToNewNestHeroes, secondsToNewMagicHeroes };
		return timers[b - 1];
	}

	// The building's name in its ad rewards and in TavernUpgradeScript.SetData.
	private static string[] Kinds = { "Tavern", "Forest", "Graveyard", "Factory", "Nest", "Magic" };
	private static string[] Titles = { "Figaro's Tavern", "Forest", "Graveyard", "Factory", "Dragon Nest", "Mushroom Portal" };

	public void SetData(int b)
	{
		building = b;
		SetTavernLevels();
		if (CompletedRun)
		{
			CompletedRun = false;
			for (int i = 1; i <= 6; i++)
			{
				HeroData[] seats = Visitors(i);
				for (int j = 0; seats != null && j < seats.Length; j++)
				{
					if (seats[j] == null)
					{
						seats[j] = NewVisitor(i);
					}
				}
			}
		}
		if (Visitors(b) == null || SecondsToNewHeroes(b) <= 0f)
		{
			SetNewHeroes(b);
		}
		transform.Find("Frame/TitleText/Text").GetComponent<Text>().text = Titles[b - 1];
		SetOldHeroes();
		SetBeds();
		if (b == 1 && !StoryScript.TutorialsShown[StoryScript.TAVERN_TUTORIAL])
		{
			StoryScript.TutorialsShown[StoryScript.TAVERN_TUTORIAL] = true;
			TextScript.ShowText("Figaro's Tavern", "Heroes visit the Tavern looking for work.  Tap Hire to recruit one for gold: recruits join your party while it has room, and live here between adventures.  New visitors arrive over time.");
		}
	}

	/// <summary>
	/// Draws the visitors and the building's recruits.
	/// </summary>
	public void SetOldHeroes()
	{
		HeroData[] seats = Visitors(building);
		for (int i = 0; i < seats.Length; i++)
		{
			Transform row = transform.Find("Frame/Visitors/Visitor" + (i + 1));
			row.gameObject.SetActive(seats[i] != null);
			if (seats[i] != null)
			{
				HeroData h = seats[i];
				row.Find("Text").GetComponent<Text>().text = h.characterName + ", Lv. " + h.Level + " " + h.ClassName();
				row.Find("Image").GetComponent<Image>().sprite = h.sprites[0];
				string cost = "Hire: " + h.HireCost().StringVersionC() + " GP";
				if (h.GemCost() > 0)
				{
					cost += " + " + h.GemCost() + " Gems";
				}
				row.Find("HireButton/Text").GetComponent<Text>().text = cost;
			}
		}
		List<HeroData> recruits = Heroes(building);
		for (int i = 0; i < MaxBeds(building); i++)
		{
			Transform row = transform.Find("Frame/Heroes/Hero" + (i + 1));
			row.gameObject.SetActive(i < recruits.Count);
			if (i < recruits.Count)
			{
				HeroData h = recruits[i];
				string state = TownScript.HeroesInParty().Contains(h) ? " [Party]" : (h.training ? " [Training]" : string.Empty);
				row.Find("Text").GetComponent<Text>().text = h.characterName + ", Lv. " + h.Level + " " + h.ClassName() + state;
				row.Find("Image").GetComponent<Image>().sprite = h.sprites[0];
			}
		}
	}

	public void SetBeds()
	{
		transform.Find("Frame/BedsText").GetComponent<Text>().text = "Recruits: " + Heroes(building).Count + "/" + MaxBeds(building);
	}

	/// <summary>
	/// Hires visitor number index (from 1). The recruit takes a bed here and the first free party
	/// slot.
	/// </summary>
	public void ClickHire(int index)
	{
		HeroData h = Visitors(building)[index - 1];
		if (h == null)
		{
			return;
		}
		if (Heroes(building).Count >= MaxBeds(building))
		{
			TextScript.ShowTempLabel("No room left! Upgrade this building for more recruits.", 2f);
			return;
		}
		if (!PrimaryData._gold.IsGreaterThanOrEqualTo(h.HireCost()))
		{
			TextScript.ShowTempLabel("Not enough gold!", 1.5f);
			return;
		}
		if (PrimaryData._gems.toDouble() < h.GemCost())
		{
			TextScript.ShowTempLabel("Not enough gems!", 1.5f);
			return;
		}
		PrimaryData._gems.SubtractNumber(h.GemCost());
		PrimaryData._gold.SubtractNumber(h.HireCost());
		SoundEffectScript.PlayCoins();
		Visitors(building)[index - 1] = null;
		h.ai.isGuest = false;
		Heroes(building).Add(h);
		HeroData.HighLevelCheck(h);
		AddToParty(h);
		TownScript.SetResourceTextGlobal();
		TextScript.ShowTempLabel(h.characterName + " recruited!", 1.5f);
		if (!StoryScript.TutorialsShown[StoryScript.HERO_RECRUIT_TUTORIAL])
		{
			StoryScript.TutorialsShown[StoryScript.HERO_RECRUIT_TUTORIAL] = true;
			TextScript.ShowText("Hero Recruited!", "Your recruit has joined the party.  Tap a party member to see its stats and gear.  When ready, leave town to begin adventuring!");
		}
		SetOldHeroes();
		SetBeds();
	}

	/// <summary>
	/// Takes visitor number index along for one run only, without a bed or hiring fee: a guest
	/// pays itself from the run's gold and leaves once back in town.
	/// </summary>
	public void ClickGuest(int index)
	{
		HeroData h = Visitors(building)[index - 1];
		if (h == null)
		{
			return;
		}
		if (!AddToParty(h))
		{
			TextScript.ShowTempLabel("Your party is full!", 1.5f);
			return;
		}
		Visitors(building)[index - 1] = null;
		h.OneTimeHire = true;
		SetOldHeroes();
	}

	/// <summary>
	/// Puts h in the first empty party slot; false when there is none.
	/// </summary>
	public static bool AddToParty(HeroData h)
	{
		HeroData[] party = { PrimaryData.hero1, PrimaryData.hero2, PrimaryData.hero3, PrimaryData.hero4 };
		int slots = AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_ONLY_ONE) ? 1 : 4;
		for (int i = 0; i < slots; i++)
		{
			if (party[i] == null)
			{
				TownScript.SetHero(h, i + 1);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Opens the panel of recruit number index (from 1).
	/// </summary>
	public void ClickHero(int index)
	{
		if (TownScript.heroClicked)
		{
			return;
		}
		TownScript.heroClicked = true;
		GameObject panel = BasicFunctions.MakePrefab("Characters/CharacterPanelPrefab", GameObject.Find("Canvas").transform);
		panel.transform.GetComponent<HeroPanelScript>().SetData(Heroes(building)[index - 1], -1);
		HeroPanelScript.SourceIsTavern = true;
		ClickClose();
	}

	/// <summary>
	/// Swaps this panel for the building's upgrade panel, which reopens this one when closed.
	/// </summary>
	public void ClickUpgrade()
	{
		GameObject panel = BasicFunctions.MakePrefab("TavernUpgradePrefab", GameObject.Find("Canvas").transform);
		panel.GetComponent<TavernUpgradeScript>().SetData(Kinds[building - 1]);
		clicked = true;
		Destroy(gameObject);
	}

	// The panel's ad buttons: new visitors, or every hero recovered.
	public void ClickAdVisitors()
	{
		transform.GetComponent<AdScript>().ShowAd(Kinds[building - 1] + "VisitingHeroes", this.gameObject);
	}

	public void ClickAdRecover()
	{
		transform.GetComponent<AdScript>().ShowAd(Kinds[building - 1] + "Heroes", this.gameObject);
	}

	public void ClickClose()
	{
		if (clicked)
		{
			return;
		}
		clicked = true;
		SoundEffectScript.PlayClose();
		TownScript.objectClicked = false;
		gameObject.GetComponent<Animator>().SetTrigger("Close");
		Destroy(gameObject, 1f);
	}

	void Update()
	{
		if (SecondsToNewHeroes(building) <= 0f)
		{
			SetNewHeroes(building);
			SetOldHeroes();
		}
		transform.Find("Frame/TimerText").GetComponent<Text>().text = "New visitors in " + IdleNumber.FormatTimeB(SecondsToNewHeroes(building));
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			ClickClose();
		}
	}
}
