/*
 * Drives battles, run endings, the map and the endless dungeon through the host's click, wait and
 * show commands, then checks the game's static state. Most tests start with ToForest, which boots
 * a new game to the town, makes hero1 a level-10 soldier, seeds PrimaryData.Rand, zeroes the gold
 * and loads build index 2 with the forest as the map's target. WaitForTurn then polls until the
 * hero can act. Since the state lives in static fields, each test sets what it relies on before
 * acting.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
	/// <summary>A new game's party of one travels to the forest (the map's target, then the battle scene).</summary>
	static HeroScript ToForest(Action seed = null)
	{
		Play.Town();
		PrimaryData.hero1 = new HeroData();
		PrimaryData.hero1.SetClass(HeroData.CLASS_SOLDIER, false);
		PrimaryData.hero1.LevelToLevel(10);
		PrimaryData.hero1.Refresh();
		// A fixed seed keeps the battle's rolls repeatable. The seed callback runs afterwards, so
		// it can replace this seed or change the hero before the scene loads.
		PrimaryData.Rand = new System.Random(7);
		PrimaryData._gold = new IdleNumber(0);
		MapScript.target = "Forest";
		MapScript.targetLevel = 1;
		seed?.Invoke();
		UnityEngine.SceneManagement.SceneManager.LoadScene(2);
		// The scene is built at the start of the next frame, so half a second lets its heroes and
		// enemies appear before Hero1 is looked up.
		Host.Run("wait 0.5");
		return Host.Find("Canvas/Hero1").GetComponent<HeroScript>();
	}

	static void WaitForTurn(HeroScript hero)
	{
		// Polls in 0.1 s steps, at most 300 times (30 s of game time), until the hero's buttons
		// are on while the battle waits for a choice. The assert fails a test whose turn never
		// came.
		for (int i = 0; i < 300 && !(hero.buttonsOn && Battle.CurrentState == Battle.WAITING_FOR_CHOICE); i++) Host.Run("wait 0.1");
		Assert.True(hero.buttonsOn);
	}

	[Fact]
	public void ForestRunAttacksUsesSkillAndItemThenBanksTheGold()
	{
		HeroScript hero = ToForest();
		Assert.Equal(Level.FOREST2, Level.level);
		WaitForTurn(hero);
		EnemyScript enemy = Battle.livingEnemies()[0];
		IdleNumber before = new IdleNumber(enemy.currentHealth);
		Host.Run("click Canvas/Enemies/" + enemy.gameObject.name + " OnPointerDown");
		// The attack counts if the enemy died, its health fell or its text reads Dodged!, so a
		// dodge doesn't fail the test.
		Assert.True(enemy.done || !enemy.currentHealth.IsGreaterThanOrEqualTo(before) || enemy.transform.Find("ExclamText").GetComponent<UnityEngine.UI.Text>().text == "Dodged!");

		WaitForTurn(hero);
		Host.Run("click Canvas/Hero1 ClickSkill");
		// The skill click may arm a targeted skill. Only then does a click on the first living
		// enemy aim it. Either way the skill must end up on cooldown.
		if (Battle.usingSkill) Host.Run("click Canvas/Enemies/" + Battle.livingEnemies()[0].gameObject.name + " OnPointerDown");
		Assert.True(hero.heroData.Skill.turnsToCooldown > 0);

		InventoryScript.inventory.Add(new Item("Small Health Potion", string.Empty, string.Empty, Color.white, Item.CONSUMABLE, 0, 1));
		WaitForTurn(hero);
		// Health at 1 makes the heal measurable: the check wants at least 21, or the max health
		// when that is lower.
		hero.heroData.currentHealth = new IdleNumber(1);
		Host.Run("click Canvas/Hero1 ClickItem");
		// The potion is picked from the item panel, then the hero itself is clicked as its target.
		Host.Run("click Canvas/Hero1/ItemPanel/Item0 Click");
		Host.Run("click Canvas/Hero1 OnPointerDown");
		Assert.True(hero.heroData.currentHealth.IsGreaterThanOrEqualTo(Math.Min(21, hero.heroData.MaxHealth().toDouble())));
		Assert.DoesNotContain(InventoryScript.inventory, i => i._name == "Small Health Potion");

		// The party falls: the run ends once, and its gold goes to the town.
		hero.DamageHero(new IdleNumber(1e9), new ElementalTrait(1), false);
		Host.Run("wait 1");
		Assert.Equal(Battle.RUN_COMPLETE, Battle.CurrentState);
		// Exactly one complete-run panel under the canvas, even though the party was hit for far
		// more than its health.
		Assert.Single(GameObject.Find("Canvas").transform.Cast<Transform>(), t => t.name == "CompleteRunPrefab(Clone)");
		double runGold = PrimaryData._currentRunGold.toDouble();
		Assert.True(PrimaryData.RunStagesCompleted >= 1 && runGold > 0);
		// The gold ad pays the announced 50% of the run's gold on top of the banked gold.
		double banked = PrimaryData._gold.toDouble();
		Host.Run("click CompleteRunPrefab(Clone) ClickAd");
		// For example, 1000 banked and 200 run gold must give 1100 after the ad, compared to whole
		// units.
		Assert.Equal(banked + runGold / 2, PrimaryData._gold.toDouble(), 0);
		// The first CompleteRun click moves the panel on to its chests, as the chest test shows.
		// The second returns to the town, which the TownScript on the canvas proves.
		Host.Run("click CompleteRunPrefab(Clone) CompleteRun");
		Host.Run("click CompleteRunPrefab(Clone) CompleteRun");
		Assert.NotNull(GameObject.Find("Canvas").GetComponent<TownScript>());
		Assert.True(PrimaryData._gold.toDouble() >= runGold);
	}

	[Fact]
	public void FireballFromItsBattleButtonHurtsTheEnemiesThenCoolsDownToTheFirstBattlesHint()
	{
		ToForest();
		EnemyScript enemy = Battle.livingEnemies()[0];
		double before = enemy.currentHealth.toDouble();
		// ClickWizardPower 1 acts at once, without the hero's turn. A second click inside the
		// cooldown only shows the not-ready message.
		Host.Run("click Canvas ClickWizardPower 1");
		Assert.True(enemy.currentHealth.toDouble() < before);
		Host.Run("click Canvas ClickWizardPower 1");
		Assert.Contains("Wizard Power is not yet ready!", Host.Run("show Canvas"));
		// The countdown follows game time: 5 s of waiting turns 1m 30s into 1m 25s, and past 90 s
		// the power reads ready.
		Assert.Contains("WizardPower1\n    Text: 1m 30s", Host.Run("show Canvas"));
		Host.Run("wait 5");
		Assert.Contains("WizardPower1\n    Text: 1m 25s", Host.Run("show Canvas"));
		Host.Run("wait 90");
		Assert.Contains("Wizard Power Ready!", Host.Run("show Canvas"));
	}

	[Fact]
	public void AHeroKilledByThornsOnItsKillingBlowEndsTheRun()
	{
		HeroScript hero = ToForest();
		WaitForTurn(hero);
		EnemyScript enemy = Battle.livingEnemies().Single();
		enemy.Thorns = true;
		// With both at 1 health and thorns on, the hero's hit kills the enemy and the thorns kill
		// the hero. The run must still end with its panel shown.
		enemy.currentHealth = new IdleNumber(1);
		hero.heroData.currentHealth = new IdleNumber(1);
		Host.Run("click Canvas/Enemies/" + enemy.gameObject.name + " OnPointerDown");
		Host.Run("wait 3");
		Assert.Equal(Battle.RUN_COMPLETE, Battle.CurrentState);
		Assert.NotNull(Host.Find("Canvas/CompleteRunPrefab(Clone)"));
	}

	[Fact]
	public void AChestItemSoldAtTheRunEndIsPaidOnceAndKeptNowhere()
	{
		HeroScript hero = ToForest();
		Item sandals = new Item("Sandals", string.Empty, string.Empty, Color.white, Item.BOOTS, 0, 1);
		PrimaryData.currentRunCommon.Add(sandals);
		hero.DamageHero(new IdleNumber(1e9), new ElementalTrait(1), false);
		Host.Run("wait 1");
		// After the party falls, the run's common item also sits in the inventory. Selling it from
		// the chest list must pay Value() once and leave no copy in the inventory, the storage or
		// the run's list.
		Assert.Contains(sandals, InventoryScript.inventory);
		double gold = PrimaryData._gold.toDouble();
		Host.Run("click CompleteRunPrefab(Clone) CompleteRun");
		Host.Run("click CompleteRunPrefab(Clone)/ChestCommon/ItemListPrefab/List/Grid/ListItemPrefab(Clone) Click");
		Host.Run("click Canvas/EquipPopupPrefab(Clone) ClickSell");
		Host.Run("click Canvas/SellConfirmPrefab(Clone) ClickYes");
		Assert.Equal(gold + sandals.Value().toDouble(), PrimaryData._gold.toDouble(), 3);
		Assert.DoesNotContain(sandals, InventoryScript.inventory.Concat(StorageScript.inventory).Concat(PrimaryData.currentRunCommon));
	}

	[Fact]
	public void AStunnedEnemysSkippedTurnLeavesTheHeroItsWholeTurn()
	{
		// With this seed the stun outlasts the enemy's first status check.
		HeroScript hero = ToForest(() => PrimaryData.Rand = new System.Random(3));
		WaitForTurn(hero);
		EnemyScript enemy = Battle.livingEnemies()[0];
		// Huge health keeps the enemy alive through the hero's attack, so its stunned turn comes.
		enemy.currentHealth = enemy.maxHealth = new IdleNumber(1e12);
		enemy.AddStatusEffect(1);
		Host.Run("click Canvas/Enemies/" + enemy.gameObject.name + " OnPointerDown");
		WaitForTurn(hero);
		// Once the hero's next turn comes, two more seconds must not move currentTurnIndex or
		// leave the waiting-for-choice state.
		int turn = Battle.currentTurnIndex;
		Host.Run("wait 2");
		Assert.Equal(turn, Battle.currentTurnIndex);
		Assert.Equal(Battle.WAITING_FOR_CHOICE, Battle.CurrentState);
	}

	[Fact]
	public void TheLevelsLastGroupLeadsToTheNextLevelAndRaisesTheAreasHighest()
	{
		// No battle is needed. With subLevel at sublevelsPerLevel (10 of 10) at the highest forest
		// level, BeatEnemy must move to the next level and raise the highest by one (say from 4 to
		// 5), and it must start secondsToSetNew.
		int highest = PrimaryData.highestForestLevel;
		Level.level = Level.FOREST2;
		Level.sublevelsPerLevel = 10;
		PrimaryData.currentLevel = highest;
		PrimaryData.subLevel = 10;
		PrimaryData.BeatEnemy();
		Assert.Equal(highest + 1, PrimaryData.currentLevel);
		Assert.Equal(highest + 1, PrimaryData.highestForestLevel);
		Assert.True(PrimaryData.secondsToSetNew > 0);
	}

	[Fact]
	public void AilmentsWearOffButRunLongBuffsStay()
	{
		StatusEffect stun = new StatusEffect(1), xpUp = new StatusEffect(10);
		// After three turns, the stun's removal chance must reach 1 while xpUp's stays 0.
		for (int i = 0; i < 3; i++) { stun.AddTurn(); xpUp.AddTurn(); }
		Assert.True(stun.RemovalChance() >= 1);
		Assert.Equal(0, xpUp.RemovalChance());
		// Trait 2 must deal 1.5 times damage against NATURE, and NATURE only 0.75 times against
		// trait 2.
		Assert.Equal(1.5, new ElementalTrait(2).AttackModifierAgainst(new ElementalTrait((int)ELEMENTAL_TRAITS.NATURE)));
		Assert.Equal(0.75, new ElementalTrait((int)ELEMENTAL_TRAITS.NATURE).AttackModifierAgainst(new ElementalTrait(2)));
	}

	[Fact]
	public void AHiredHerosDefendOptionsRiseInChanceUpToNever()
	{
		HeroAI ai = new HeroAI { isGuest = false };
		float[] chances = new float[4];
		// For a non-guest hero, defendFrequency 41 to 43 must give strictly rising chances and 44
		// a chance of 0.
		for (int i = 0; i < 4; i++) { ai.defendFrequency = 41 + i; chances[i] = ai.DefendPercent(); }
		Assert.True(chances[0] < chances[1] && chances[1] < chances[2]);
		Assert.Equal(0f, chances[3]);
	}

	/// <summary>The forest's last level with the Statue of Preemption at 9 starts at its boss.</summary>
	static void ToForestBoss(Action seed)
	{
		// The seed callback runs last inside ToForest's own seed, so it can set up the hero. Then
		// up to 300 s of game time is allowed for the run to end.
		ToForest(() => { MapScript.targetLevel = 10; PrimaryData.StatueLevelSkip = 9; seed(); });
		Assert.True(Battle.enemies[0].isMajorBoss);
		for (int i = 0; i < 300 && Battle.CurrentState != Battle.RUN_COMPLETE; i++) Host.Run("wait 1");
	}

	[Fact]
	public void TheForestBossEndsTheRunOpensItsRecruitsAndPaysGemsAndTimeMana()
	{
		// A level-300 hero beats the boss. The run must open the forest recruits, mark boss 1
		// beaten, set the highest forest level to 11, pay at least 1 gem and 100 time mana, and
		// offer the Sub-Boss as the next area.
		ToForestBoss(() => PrimaryData.hero1.LevelToLevel(300));
		Assert.True(RecruitmentBuildingScript.ForestUnlocked && Level.BossBeaten(1));
		Assert.Equal(11, PrimaryData.highestForestLevel);
		Assert.True(PrimaryData._gems.toDouble() >= 1 && PrimaryData._timeManaWaiting.toDouble() >= 100);
		Assert.Equal("Sub-Boss", Host.Find("CompleteRunPrefab(Clone)/NextAreaButton/Text").GetComponent<UnityEngine.UI.Text>().text);
	}

	[Fact]
	public void AutoPrestigeRestartsAMaxedHeroAndAutoNextAreaTravelsToTheSubBoss()
	{
		ToForestBoss(() =>
		{
			// One level short of MAX_LEVEL with 1e30 XP, the hero maxes out during the run.
			// AutoPrestige must restart it at level 1 with PRESTIGE UP!, and AutoNextArea must
			// reach the Bear sub-boss within 17 s.
			PrimaryData.hero1.LevelToLevel(HeroData.MAX_LEVEL - 1);
			PrimaryData.hero1.currentXP = new IdleNumber(1e30);
			Settings.AutoPrestige = Settings.AutoNextArea = true;
		});
		Assert.Equal(1, PrimaryData.hero1.Level);
		Assert.Equal("PRESTIGE UP!", Host.Find("CompleteRunPrefab(Clone)/PRH1/TextLvlUp").GetComponent<UnityEngine.UI.Text>().text);
		Host.Run("wait 17");
		Assert.Equal(Level.FOREST_SUBBOSS, Level.level);
		Assert.Equal("Bear", Battle.enemies[0].name);
	}

	// A new game with the time server, a hero hired at the tavern, back in the town.
	static void TownWithAHero()
	{
		Play.Town();
		// Hiring through the tavern gives the party a hero, so leaving the town leads to a battle.
		foreach (string c in new[] { "Canvas ClickBuilding TavernPrefab", "Canvas/TavernPrefab(Clone) ClickHire 1",
			"Canvas/TavernPrefab(Clone) ClickClose" }) Host.Run("click " + c);
	}

	[Fact]
	public void TheMapsForestTravelsToAForestBattle()
	{
		TownWithAHero();
		Host.Run("click Canvas ClickLeaveTown");
		// A new game's map offers the Forest and the Graveyard only: the other areas start hidden.
		string map = Host.Run("show Canvas/MapPrefab(Clone)");
		Assert.Contains("GraveyardButton", map);
		Assert.DoesNotContain("FactoryButton", map);
		// The host refuses a click on a hidden button and answers with an inactive-object message.
		Assert.Contains("inactive object", Host.Run("click Canvas/MapPrefab(Clone)/FactoryButton ClickArea Factory"));
		Host.Run("click Canvas/MapPrefab(Clone)/ForestButton ClickArea Forest");
		Assert.Equal("Forest", MapScript.target);
		Host.Run("wait 7");
		Assert.Equal(Level.FOREST2, Level.level);
		Assert.NotEmpty(Battle.enemies);
		// The hired hero became hero1 and leads the battle's party.
		Assert.Same(PrimaryData.hero1, Battle.heroes[0].heroData);
	}

	[Fact]
	public void ClosingTheAreaSelectorKeepsTheMapOpen()
	{
		TownWithAHero();
		// The test relies on the forest click opening the AreaSelector at highest level 4.
		// clickClose must hide the selector and leave the map in place two seconds later.
		PrimaryData.highestForestLevel = 4;
		Host.Run("click Canvas ClickLeaveTown");
		Host.Run("click Canvas/MapPrefab(Clone)/ForestButton ClickArea Forest");
		Host.Run("click Canvas/MapPrefab(Clone) clickClose");
		Host.Run("wait 2");
		GameObject map = Host.Find("Canvas/MapPrefab(Clone)");
		Assert.NotNull(map);
		Assert.False(map.transform.Find("AreaSelector").gameObject.activeSelf);
	}

	[Fact]
	public void AnEndlessAttemptClosesTheFreeGateForHalfAnHour()
	{
		TownWithAHero();
		Host.Run("click Canvas ClickEndless");
		Host.Run("click Canvas/EndlessPrefab(Clone) ClickEnter");
		Host.Run("wait 7");
		Assert.Equal(Level.ENDLESSDUNGEON, Level.level);
		Battle.heroes[0].DamageHero(new IdleNumber(1e9), new ElementalTrait(1), false);
		Host.Run("wait 1");
		// Two clicks bring the party back to the town. The first attempt was free, and
		// AllTimeHighLevel must record the level reached.
		Host.Run("click CompleteRunPrefab(Clone) CompleteRun");
		Host.Run("click CompleteRunPrefab(Clone) CompleteRun");
		Assert.Equal(PrimaryData.currentLevel, EndlessDungeonScript.AllTimeHighLevel);
		PrimaryData._gems = new IdleNumber(10);
		Host.Run("click Canvas ClickEndless");
		Host.Run("wait 1");
		// A second entry right away costs 10 gems: the button shows the price, and entering takes
		// all of them.
		Assert.Equal("Enter:10     ", Host.Find("Canvas/EndlessPrefab(Clone)/EnterButton/Text").GetComponent<UnityEngine.UI.Text>().text);
		Host.Run("click Canvas/EndlessPrefab(Clone) ClickEnter");
		Assert.Equal(0, PrimaryData._gems.toDouble());
	}

	[Fact]
	public void APaidEndlessEntryWithoutAHeroKeepsTheGems()
	{
		Play.Town();
		TownScript.clickBlocked = false;
		// With no hero hired and a last attempt that finished just now, the paid entry is refused
		// and all 10 gems stay.
		EndlessDungeonScript.TimeLastAttemptFinished = DateTime.UtcNow;
		PrimaryData._gems = new IdleNumber(10);
		Host.Run("click Canvas ClickEndless");
		Host.Run("click Canvas/EndlessPrefab(Clone) ClickEnter");
		Assert.Equal(10, PrimaryData._gems.toDouble());
	}

	[Fact]
	public void LastWeeksEndlessHighIsClaimedOnceInANewWeek()
	{
		TownWithAHero();
		EndlessDungeonScript.WeeklyHighLevel = 30;
		// A last attempt eight days ago puts the weekly high of 30 in a past week, so the claim
		// button shows. Claiming pays 4 gems, hides the button and leaves LastHighWeekly plus
		// WeeklyHighLevel at 0.
		EndlessDungeonScript.TimeLastAttemptFinished = DateTime.UtcNow.AddDays(-8);
		Host.Run("click Canvas ClickEndless");
		Assert.True(Host.Find("Canvas/EndlessPrefab(Clone)/ClaimWeeklyButton").activeSelf);
		double gems = PrimaryData._gems.toDouble();
		Host.Run("click Canvas/EndlessPrefab(Clone) ClickWeeklyPrize");
		Assert.Equal(gems + 4, PrimaryData._gems.toDouble());
		Assert.False(Host.Find("Canvas/EndlessPrefab(Clone)/ClaimWeeklyButton").activeSelf);
		Assert.Equal(0, EndlessDungeonScript.LastHighWeekly + EndlessDungeonScript.WeeklyHighLevel);
	}
}
