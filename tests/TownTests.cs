/*
 * These tests drive the town's buildings through Host.Run clicks and key presses on cloned UI
 * panels and check the static game state afterwards. Most tests start a new town through the Town
 * helper, which sets the gold and unblocks building clicks. Tavern and Builder helpers wrap the
 * repeated clicks. SeasonalShop instead installs a seasonal timeline before the town starts. The
 * last two tests call HeroData.SetClass and SetTavernLevels directly without starting a town.
 */
using System;
using System.Linq;
using Xunit;

public class TownTests
{
	// The town of a new game with this much gold and no tutorial block.
	static void Town(double gold)
	{
		Play.Town();
		PrimaryData._gold = new IdleNumber(gold);
		// Without this, a new game's first tutorial keeps clicks on other buildings from opening
		// them.
		TownScript.clickBlocked = false;
	}

	/// <summary>
	/// The path names the tavern panel's clone, so this helper only works while the tavern panel is
	/// open.
	/// </summary>
	static string Tavern(string command) => Host.Run("click Canvas/TavernPrefab(Clone) " + command);

	[Fact]
	public void HiringFillsThePartyAndIsRefusedWithoutGold()
	{
		Town(500);
		Host.Run("click Canvas ClickBuilding TavernPrefab");
		Tavern("ClickHire 1");
		// 500 gold pays for exactly one hire, so the second one is refused.
		Tavern("ClickHire 2");
		Assert.Contains("Not enough gold!", Host.Run("show Canvas"));
		Assert.Null(PrimaryData.hero2);
		PrimaryData._gold = new IdleNumber(500);
		Tavern("ClickHire 2");
		// Hires join TavernHeroes in hire order, matching the party slots.
		Assert.Equal(RecruitmentBuildingScript.TavernHeroes, new[] { PrimaryData.hero1, PrimaryData.hero2 });
		// A tavern that has not been upgraded holds 4 recruits.
		Assert.Contains("Recruits: 2/4", Host.Run("show Canvas/TavernPrefab(Clone)"));
		Assert.Equal(0, PrimaryData._gold.toDouble());
	}

	[Fact]
	public void UpgradedBedsHouseMoreAndAFullBuildingRefuses()
	{
		Town(1000);
		// These heroes are added directly to fill all 4 base beds, with no gold spent.
		for (int i = 0; i < 4; i++) RecruitmentBuildingScript.TavernHeroes.Add(HeroData.RandomHero(1, false));
		Host.Run("click Canvas ClickBuilding TavernPrefab");
		Tavern("ClickHire 1");
		Assert.Contains("No room left!", Host.Run("show Canvas"));
		Assert.Equal(4, RecruitmentBuildingScript.TavernHeroes.Count);
		Tavern("ClickUpgrade");
		Host.Run("click Canvas/TavernUpgradePrefab(Clone) UpgradeBeds");
		Host.Run("click Canvas/TavernUpgradePrefab(Clone) ClickClose");
		// One bed upgrade raises the capacity from 4 to 6, which frees room for the fifth hire.
		Assert.Contains("Recruits: 4/6", Host.Run("show Canvas/TavernPrefab(Clone)"));
		Tavern("ClickHire 1");
		Assert.Equal(5, RecruitmentBuildingScript.TavernHeroes.Count);
	}

	[Fact]
	public void AHiredSeatGetsANewVisitorAfterTheRefreshTime()
	{
		Town(500);
		Host.Run("click Canvas ClickBuilding TavernPrefab");
		Tavern("ClickHire 1");
		// Hiring empties the visitor's seat until the refresh timer runs out.
		Assert.Null(RecruitmentBuildingScript.visitingTavernHeroes[0]);
		// The wait is one second past the level-1 refresh interval.
		Host.Run("wait " + (RecruitmentBuildingScript.SecondsPerNewHeroUpdate(1) + 1));
		Assert.NotNull(RecruitmentBuildingScript.visitingTavernHeroes[0]);
		Assert.True(Host.Find("Canvas/TavernPrefab(Clone)/Frame/Visitors/Visitor1").activeSelf);
	}

	[Fact]
	public void TheCollectionMarksANewClassOnceAndItsCloseFreesTheTown()
	{
		Town(500);
		Host.Run("click Canvas ClickBuilding TavernPrefab");
		Tavern("ClickHire 1");
		Tavern("ClickClose");
		Host.Run("wait 2");
		string name = PrimaryData.hero1.ClassName();
		Host.Run("click Canvas ClickCollection");
		// The first opening after the hire marks the class as new.
		Assert.Contains("Hero: " + name + "  (new)", Host.Run("show Canvas/CollectionPrefab(Clone)"));
		Host.Run("key Escape");
		// This second opening only works if the Escape close freed the town. Its entry must then
		// show the class name followed directly by the line end, without the new marker.
		Host.Run("click Canvas ClickCollection");
		Assert.Contains("Entry0: Hero: " + name + "\n", Host.Run("show Canvas/CollectionPrefab(Clone)"));
	}

	[Fact]
	public void EscapeOnTheFirstTutorialFreesTheOtherBuildings()
	{
		Play.Town();
		Host.Run("key Escape");
		// The pause gives the tutorial's close time to finish before the Builder is clicked.
		Host.Run("wait 1.5");
		Host.Run("click Canvas ClickBuilding BuilderPrefab");
		Assert.NotNull(Host.Find("Canvas/BuilderPrefab(Clone)"));
	}

	// The Builder opened, with its skip-build box ticked as a player ticks it.
	static void BuilderSkippingTheBuild()
	{
		Host.Run("click Canvas ClickBuilding BuilderPrefab");
		// Typing only sets the toggle's value; the click then runs the handler that reads it, as a
		// real tick would.
		Host.Run("type Canvas/BuilderPrefab(Clone)/SkipBuildToggle true");
		Host.Run("click Canvas/BuilderPrefab(Clone) ToggleSkipBuild");
	}

	[Fact]
	public void TheBuilderBuildsOneThenAll()
	{
		// A billion gold covers a single build and then building everything.
		Town(1e9);
		int training = BuilderScript.TrainingLevel;
		BuilderSkippingTheBuild();
		Host.Run("click Canvas/BuilderPrefab(Clone) ClickBuild Training");
		Assert.Equal(training + 1, BuilderScript.TrainingLevel);
		Host.Run("click Canvas/BuilderPrefab(Clone) ClickBuildAll");
		Assert.True(BuilderScript.WeaponShopLevel >= 1 && BuilderScript.ArmorShopLevel >= 1);
		Assert.True(PrimaryData._gold.toDouble() < 1e9);
	}

	[Fact]
	public void BuildAllCostsTheGoldItsButtonShows()
	{
		Town(1e6);
		BuilderSkippingTheBuild();
		// The button text is read before buying. The assertion then formats the gold actually
		// spent in the same style, so the two must match exactly.
		string price = Host.Find("Canvas/BuilderPrefab(Clone)/SubFrame/BuildAllButton/Text").GetComponent<UnityEngine.UI.Text>().text;
		Host.Run("click Canvas/BuilderPrefab(Clone) ClickBuildAll");
		Assert.Equal(price, new IdleNumber(1e6 - PrimaryData._gold.toDouble()).StringVersionC() + " GP");
	}

	[Fact]
	public void TwoSparringHeroesGainTPAndStats()
	{
		Town(1000);
		// The training building must exist for ClickTrain to place heroes.
		BuilderScript.TrainingLevel = 1;
		Host.Run("click Canvas ClickBuilding TavernPrefab");
		Tavern("ClickHire 1");
		Tavern("ClickHire 2");
		Tavern("ClickClose");
		HeroData hero = PrimaryData.hero1;
		double strength = hero.Strength().toDouble();
		for (int slot = 1; slot <= 2; slot++)
		{
			Host.Run("click Canvas ClickHero " + slot);
			Host.Run("click Canvas/CharacterPanelPrefab(Clone) ClickTrain");
			Host.Run("click Canvas/CharacterPanelPrefab(Clone) ClickClose");
			Host.Run("wait 1");
		}
		// Training takes hero1 out of its party slot; the second hero is held in
		// TrainingScript.hero2.
		Assert.True(hero.training && TrainingScript.hero2 != null && PrimaryData.hero1 == null);
		// 36000 s is ten hours of game time, enough for the TP and stat gains checked below.
		Host.Run("wait 36000");
		Assert.True(hero.TP >= 100);
		Assert.True(hero.Strength().toDouble() > strength);
	}

	[Fact]
	public void TheTempleSellsAStatueAndTimeWarps()
	{
		Town(1000);
		PrimaryData._timeMana = new IdleNumber(1000);
		PrimaryData._timeManaWaiting = new IdleNumber(100);
		double rebirths = PrimaryData.timesRebirthed;
		int statue = PrimaryData.StatueLevelXP;
		Host.Run("click Canvas ClickBuilding RebirthPrefab");
		Host.Run("click Canvas/RebirthPrefab(Clone) ClickBuy XPStatue");
		Assert.Equal(statue + 1, PrimaryData.StatueLevelXP);
		// A sword carrying a gemstone is put in the inventory before the warp. Afterwards a Gem
		// Stone is found in storage or inventory.
		InventoryScript.AddItem(new Item("Shortsword", string.Empty, string.Empty, UnityEngine.Color.white, Item.WEAPON, 0, 1)
			{ AttachedSkillGem = "Fireball", gemstone = new Gemstone(Gemstone.RUBY, 1) });
		Host.Run("click Canvas/RebirthPrefab(Clone) ClickTimeWarp");
		Host.Run("click Canvas/RebirthConfirmPrefab(Clone) ClickYes");
		Host.Run("wait 1");
		Assert.Equal(rebirths + 1, PrimaryData.timesRebirthed);
		// The time warp empties the tavern.
		Assert.Empty(RecruitmentBuildingScript.TavernHeroes);
		Assert.Contains(StorageScript.inventory.Concat(InventoryScript.inventory), i => i._name == "Gem Stone");
	}

	[Fact]
	public void TheGateSellsTheWizardIntoATavernBed()
	{
		Town(0);
		PrimaryData._ascensionTokens = 10;
		// The class is removed from the unlocked list so the gate offers it for sale.
		PrimaryData.unlockedHeroClasses.Remove(HeroData.CLASS_DIMENSION_WIZARD);
		Host.Run("click Canvas ClickBuilding DimensionPrefab");
		Host.Run("click Canvas/DimensionPrefab(Clone) ClickBuyWizard");
		HeroData wizard = RecruitmentBuildingScript.TavernHeroes[0];
		Assert.Equal("Wizard of Dimension", wizard.characterClass);
		Assert.Equal("Barrier", wizard.Skill.skillname);
		// The wizard costs all 10 tokens.
		Assert.Equal(0, PrimaryData._ascensionTokens);
	}

	[Fact]
	public void WizardPowerXPUnlocksLevelsAndEquipsASpellInABoughtSlot()
	{
		Town(0);
		WizardPowerPanelScript.WizardPowerXP = 550;
		Host.Run("click Canvas ClickWizardPowers");
		foreach (string c in new[] { "ClickPowerButton Sap", "ClickLevelUp", "ClickLevelUp", "ClickBuySlot", "ClickEquip" })
			Host.Run("click Canvas/WizardPowerPrefab(Clone) " + c);
		WizardPower sap = PrimaryData.WizardPowers.Find(p => p.Name() == "Sap");
		Assert.Equal(2, sap.PowerLevel);
		// 550 XP minus the 500 spent on two levels and a slot leaves 50.
		Assert.Equal(50, WizardPowerPanelScript.WizardPowerXP);
		Assert.True(sap.Equipped && WizardPowerPanelScript.WizardPowerSlots == 2);
		Assert.Contains("Sap, Lv. 2 (ACTIVE)", Host.Run("show Canvas/WizardPowerPrefab(Clone)/Frame/InfoPanel/NameText"));
	}

	// A save in a seasonal timeline, holding this much of its currency, with its shop open.
	static void SeasonalShop(int timeline, double currency)
	{
		Play.Town(null, () =>
		{
			// This runs before the start, so the town loads in the seasonal timeline.
			AlternateTimeline.currentTimelineA = timeline;
			AlternateTimeline.timelineA = new AlternateTimeline(timeline);
		});
		PrimaryData.seasonalCurrency = new IdleNumber(currency);
		TownScript.clickBlocked = false;
		Host.Run("click Canvas ClickBuilding SeasonalShop");
	}

	[Fact]
	public void TheHalloweenShopSellsAPumpkinHelmForPumpkins()
	{
		SeasonalShop(AlternateTimeline.TIMELINE_HALLOWEEN, 600);
		Host.Run("click Canvas/SeasonalShop(Clone) ClickButton 1");
		// The helm costs 500 of the 600, leaving 100.
		Assert.Equal(100, PrimaryData.seasonalCurrency.toDouble());
		Assert.Contains(InventoryScript.inventory, i => i._name == "Pumpkin Helm");
		Assert.Contains("Text: 100", Host.Run("show Canvas/SeasonalShop(Clone)/GoldText/Text"));
		// The canvas counter updates as well as the shop's own text.
		Assert.Contains("Text: 100", Host.Run("show Canvas/Pumpkins/Text"));
	}

	[Fact]
	public void TheEasterShopRefusesAShieldItsEggsDoNotCover()
	{
		SeasonalShop(AlternateTimeline.TIMELINE_EASTER, 1000);
		// Easter uses the same building click, but its panel is a different clone,
		// EasterShop(Clone).
		Host.Run("click Canvas/EasterShop(Clone) ClickButton 4");
		// A refused purchase leaves all 1000 eggs.
		Assert.Equal(1000, PrimaryData.seasonalCurrency.toDouble());
		Assert.DoesNotContain(InventoryScript.inventory, i => i._name == "Yolken Shield");
	}

	[Fact]
	public void SetClassBuildsTheClassAndKeepsTheNameOnlyWhenAsked()
	{
		HeroData wolf = new HeroData();
		// The false argument does not ask to keep the name; the wolf's class alone sets what it
		// can equip.
		wolf.SetClass(HeroData.CLASS_NATURE_WOLF, false);
		Assert.True(wolf.canEquipClaws && !wolf.canEquipShortSwords && !wolf.canEquipHeavyArmour);
		Assert.Equal("Pack Animal", wolf.SkillB.skillname);
		HeroData lieutenant = new HeroData { characterName = "Kept" };
		lieutenant.SetClass(HeroData.CLASS_LIEUTENANT, true);
		Assert.Equal("Kept", lieutenant.characterName);
		Assert.Equal(2, lieutenant.heroTier);
		Assert.True(lieutenant.canEquipLongSwords && lieutenant.ai.isGuest);
	}

	[Fact]
	public void ABuildingsLevelIsItsLowestUpgrade()
	{
		// The bed, food and drink upgrades are at 3 and the stool at 2. The lowest is 2, so the
		// forest level is 2; raising the stool to 3 lifts it to 3.
		RecruitmentBuildingScript.ForestBedQuantityLevel = RecruitmentBuildingScript.ForestFoodLevel = RecruitmentBuildingScript.ForestDrinkLevel = 3;
		RecruitmentBuildingScript.ForestStoolLevel = 2;
		RecruitmentBuildingScript.SetTavernLevels();
		Assert.Equal(2, RecruitmentBuildingScript.maxForestLevel);
		RecruitmentBuildingScript.ForestStoolLevel = 3;
		RecruitmentBuildingScript.SetTavernLevels();
		Assert.Equal(3, RecruitmentBuildingScript.maxForestLevel);
	}
}
