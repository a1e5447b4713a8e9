/*
 * These tests check that game state survives a fresh start. Each test boots the host or the town
 * in its own save directory, changes state through Host.Run commands or by setting static fields,
 * and saves. It then boots again in the same directory and asserts on what was read back. Several
 * tests also check how time spent away is credited to timers and run gold. Because the game state
 * lives in statics, every test builds its state from scratch rather than relying on another test.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StateTests
{
	/// <summary>
	/// The GUID is created once per class load, and each test appends its own suffix, so saves from
	/// different tests and runs never share a directory.
	/// </summary>
	static readonly string Dir = Path.Combine(Path.GetTempPath(), "state-" + Guid.NewGuid().ToString("N"));

	// A later start of the program (Host.Boot sets the statics back as a new process has them), on to the town.
	[Fact]
	public void LanguageAndPreferencesAreReadBackOnTheTitle()
	{
		string dir = Dir + "-title";
		Host.Boot(dir);
		Host.Run("type Canvas/Image/LanguageDropdown 1");
		Host.Run("click Canvas SetLanguage");
		Host.Run("click Canvas ClickPlay");
		Host.Run("click Canvas ClickSettings");
		Host.Run("type Canvas/SettingsPrefab(Clone)/PlayGamesOffToggle true");
		Host.Run("click Canvas/SettingsPrefab(Clone) ClickClose");

		// Booting the same directory a second time is what makes the assertions below test reading
		// back, not the live state.
		Host.Boot(dir);
		Assert.Contains("TitleTranslated: ¡Bienvenido", Host.Run("show Canvas/Image"));
		Assert.True(Settings.PlayGamesOff);
		Assert.DoesNotContain("Signed in as", Host.Run("show Canvas"));
	}

	[Fact]
	public void NewGameIsSavedAndLoadedOnTheNextStart()
	{
		string dir = Dir + "-save";
		Play.Town(dir);
		Assert.Contains("Text: 500", Host.Run("show Canvas/Gold"));
		Host.Run("click Canvas ClickBuilding TavernPrefab");
		Host.Run("click Canvas/TavernPrefab(Clone) ClickHire 1");
		HeroData hero = PrimaryData.hero1;
		Item sword = new Item("Shortsword", string.Empty, string.Empty, Color.white, Item.WEAPON, 0, 1);
		InventoryScript.AddItem(sword);
		EquipPopupScript.Equip(hero, sword);
		Settings.AutoSell = true;
		// Equipping and AutoSell were set in code rather than through the UI, so the save is
		// triggered explicitly.
		new SaveData().Save();

		Play.Town(dir);
		// The hire cost the whole 500, so 0 gold here shows the spent balance was saved.
		Assert.Contains("Text: 0", Host.Run("show Canvas/Gold"));
		Assert.Equal(hero.characterName, PrimaryData.hero1.characterName);
		// Same, not just Equal: after loading, the party slot and the tavern list must still refer
		// to one hero object.
		Assert.Same(PrimaryData.hero1, RecruitmentBuildingScript.TavernHeroes[0]);
		Assert.Equal("Shortsword", PrimaryData.hero1.weapon._name);
		Assert.True(Settings.AutoSell);
	}

	[Fact]
	public void AwayTimeIsCreditedFromTheSavedTime()
	{
		string dir = Dir + "-away";
		Play.Town(dir);
		RecruitmentBuildingScript.secondsToNewTavernHeroes = 7200f;
		IdleTime.SetTime();
		// The saved scene-load time is 65 minutes in the past. On the next start that is 3900 s
		// away, so the 7200 s tavern timer should drop to about 7200 − 3900 = 3300. The range
		// allows for time that passes during the test.
		PrimaryData.dateTimeAtSceneLoad = IdleTime.GetTime().AddMinutes(-65);
		new SaveData().Save();

		Play.Town(dir);
		Assert.Contains("You were away for 1h", Host.Run("show Canvas/IdleTextPrefab(Clone)"));
		Assert.InRange(RecruitmentBuildingScript.secondsToNewTavernHeroes, 3280f, 3310f);
	}

	// The start finds no time server; the player's retry, once one answers, credits the time away.
	[Fact]
	public void AwayTimeIsCreditedWhenTheClockIsSetByTheRetry()
	{
		string dir = Dir + "-retry";
		Play.Town(dir);
		PrimaryData.dateTimeAtSceneLoad = IdleTime.GetTime().AddMinutes(-65);
		new SaveData().Save();

		// The setup callback runs before the start and points the clock at an address that cannot
		// answer, so the first sync fails.
		Play.Town(dir, () => Environment.SetEnvironmentVariable("TIME_SERVER_URL", "http://127.0.0.1:1/"));
		// The working server is restored before the retry; the away credit must come from the
		// retry alone.
		Environment.SetEnvironmentVariable("TIME_SERVER_URL", TimeServer.Url);
		Host.Run("click Canvas/TimeSyncPrefab(Clone) RetrySystemTime");
		Assert.Contains("You were away for 1h", Host.Run("show Canvas/IdleTextPrefab(Clone)"));
	}

	[Fact]
	public void TheTimeAwayIsCreditedOnResume()
	{
		Play.Town();
		Host.Run("pause");
		// Real time passes while paused, so resume has a gap to credit.
		System.Threading.Thread.Sleep(3000);
		Host.Run("resume");
		Assert.Contains("Welcome back!", Host.Run("show Canvas/IdleTextPrefab(Clone)"));
	}

	[Fact]
	public void ARunSavedInBattleGoesOnWithItsRateForTheTimeAway()
	{
		string dir = Dir + "-battle";
		Play.Town(dir);
		Host.Run("click Canvas ClickBuilding TavernPrefab");
		Host.Run("click Canvas/TavernPrefab(Clone) ClickHire 1");
		Host.Run("click Canvas/TavernPrefab(Clone) ClickClose");
		Host.Run("wait 2");
		Host.Run("click Canvas ClickLeaveTown");
		Host.Run("click Canvas/MapPrefab(Clone) ClickArea Forest");
		Host.Run("wait 9");
		PrimaryData.RunGPGained = 100;
		PrimaryData.totalRunTime = 10;
		PrimaryData._currentRunGold = new IdleNumber(50);
		// Adding timeSinceLevelLoad puts the saved time 60 s before now. At 100 gained over 10 s
		// of run, the expected gold is 50 + 60 × 10 = 650, hence the 640–670 range.
		PrimaryData.dateTimeAtSceneLoad = IdleTime.GetTime().AddSeconds(-60 - Time.timeSinceLevelLoad);
		new SaveData().Save();

		Play.Town(dir);
		Host.Run("wait 1");
		// A Level component on the canvas shows the run restarted in battle, not in the town.
		Assert.NotNull(GameObject.Find("Canvas").GetComponent<Level>());
		Assert.InRange(PrimaryData._currentRunGold.toDouble(), 640, 670);
		// A clock behind the saved time credits nothing.
		PrimaryData.ProcessAwayTime(true, DateTime.UtcNow.AddHours(1), null);
		Assert.InRange(PrimaryData._currentRunGold.toDouble(), 640, 670);
	}

	[Fact]
	public void MegaBoostIsRefusedWhileRunningAndStagnationHalvesSpeed()
	{
		var data = new GameObject("Boost").AddComponent<PrimaryData>();
		// The boost state is static, so it is zeroed first to keep values from earlier tests out.
		PrimaryData.boostSecondsRemaining = PrimaryData.WheelBoost = 0f;
		Assert.True(data.StartMegaBoost(false));
		Assert.Equal(5f, PrimaryData.SpeedMultiplier);
		// The true argument is the running case, which is refused while the 5× boost stays in
		// place.
		Assert.False(data.StartMegaBoost(true));
		AlternateTimeline.currentTimelineA = AlternateTimeline.TIMELINE_STAGNATION;
		data.SetBoost();
		Assert.Equal(0.5f, PrimaryData.SpeedMultiplier);
		// Resetting the timeline and the mega boost, then recomputing, returns the statics to
		// normal for later tests.
		AlternateTimeline.currentTimelineA = -1;
		PrimaryData.megaBoostSecondsRemaining = 0f;
		data.SetBoost();
	}
}
