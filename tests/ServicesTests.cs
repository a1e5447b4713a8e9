/*
 * Checks the game's links to outside services by booting it, driving it with Host.Run and reading
 * static state. The services covered are sign-in, offerwall currency, promo codes, ad rewards,
 * accolades and achievements, item collections and cloud saves. PlayGamesPlatform, Tapjoy and
 * SavedGameStore are called directly to set sign-in state, queue a balance, or find where a cloud
 * save is written.
 */
using System;
using System.IO;
using GooglePlayGames;
using TapjoyUnity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ServicesTests
{
	[Fact]
	public void TitleSignsInAtStartAndOutOnClick()
	{
		// Boot alone stays at the title screen, where sign-in has already happened. A two-second
		// wait comes before ClickGoogle signs out.
		Host.Boot();
		Assert.Contains("Signed in as: Player", Host.Run("show Canvas"));
		Host.Run("wait 2");
		Host.Run("click Canvas ClickGoogle");
		Assert.False(PlayGamesPlatform.Instance.localUser.authenticated);
		Assert.Contains("Successfully signed out.", Host.Run("show Canvas"));
	}

	[Fact]
	public void OfferwallBalanceIsPaidAsGemsOnceAtTheTown()
	{
		// The balance is queued before the town loads. Entering the town pays 7 gems and brings
		// the balance to 0.
		Play.Town(null, () => Tapjoy.AwardCurrency(7));
		Assert.Contains("7 Gems awarded!", Host.Run("show Canvas/StaticTextPrefab(Clone)"));
		Assert.Equal(7, PrimaryData._gems.toDouble());
		Assert.Equal(0, Tapjoy.balance);
	}

	[Fact]
	public void TypedPromoCodesPayOnceEach()
	{
		Play.Town();
		Host.Run("click Canvas ClickSettings");
		Host.Run("type Canvas/SettingsPrefab(Clone)/PromoCodeField Tis the Season");
		Host.Run("click Canvas/SettingsPrefab(Clone) ClickRedeemCode");
		Assert.Equal(50, PrimaryData._gems.toDouble());
		// The second code pays items rather than gems: eight Gem Stones.
		Host.Run("type Canvas/SettingsPrefab(Clone)/PromoCodeField a color wheel");
		Host.Run("click Canvas/SettingsPrefab(Clone) ClickRedeemCode");
		Assert.Equal(8, InventoryScript.inventory.FindAll(i => i._name == "Gem Stone").Count);
		// This entry differs from the first only in case, yet it is refused and gems stay at 50,
		// so code matching ignores case.
		Host.Run("type Canvas/SettingsPrefab(Clone)/PromoCodeField tis the season");
		Host.Run("click Canvas/SettingsPrefab(Clone) ClickRedeemCode");
		Assert.Contains("That code has been redeemed, already!", Host.Run("show Canvas"));
		Assert.Equal(50, PrimaryData._gems.toDouble());
	}

	[Fact]
	public void AdOfferedByTheDimensionalWizardPaysItsGems()
	{
		Play.Town();
		// Run gems are zeroed, so the ad's reward reads as exactly 5.
		PrimaryData._currentRunGems = new IdleNumber(0);
		AdConfirmScript.AddPrefab("DWGems", PrimaryData.instance.transform);
		Host.Run("click Canvas/AdConfirmPrefab(Clone) ClickShowAd");
		Assert.Equal(5, PrimaryData._currentRunGems.toDouble());
		Assert.Contains("5 Gems rewarded!", Host.Run("show Canvas/AdTextPrefab(Clone)"));
	}

	[Fact]
	public void AccoladeAndAchievementAreEarnedAndListed()
	{
		// 3600 seconds played before the town is one hour, which the stats page lists.
		Play.Town(null, () => Stats.TotalSecondsPlayed = 3600);
		Host.Run("click Canvas ClickBuilding TavernPrefab");
		HeroData hero = new HeroData { classNum = HeroData.CLASS_THIEF, Level = 100 };
		// A level 100 thief earns +5% luck, making the multiplier 1.05.
		HeroData.HighLevelCheck(hero);
		Assert.Equal(1.05f, AchievementsScript.LuckMultiplier, 3);

		Host.Run("click Canvas ClickAchievements");
		Assert.Contains("Lv. 100  Rank III  Achievement: +5% Luck", Host.Run("show Canvas/AchievementsPrefab(Clone)"));
		Host.Run("click Canvas ClickStats");
		Assert.Contains("Hours Played: 1  (earned: 1)", Host.Run("show Canvas/NewAchievementsPrefab(Clone)"));
		Assert.False(AccoladesScript.AchievementPending);
	}

	[Fact]
	public void CollectionRankRaisesAnItemsDamage()
	{
		// Counts are cleared and the notice is turned off, so the first AddCollectionObject must
		// turn it on. Fifty adds in all reach rank 3, where the sword's offense is 1.2 times its
		// plain value, compared to whole numbers.
		CollectionData.Counts.Clear();
		TownScript.CollectionNoticeOn = false;
		Item sword = new Item("Shortsword", string.Empty, string.Empty, Color.white, Item.WEAPON, 0, 1);
		double plain = sword.Offense().toDouble();
		CollectionData.AddCollectionObject(5, "Shortsword");
		Assert.True(TownScript.CollectionNoticeOn);
		for (int i = 1; i < 50; i++)
			CollectionData.AddCollectionObject(5, "Shortsword");
		Assert.Equal(3, CollectionData.Rank((int)CollectionData.QUEST_ID.ITEMS, "Shortsword"));
		Assert.Equal(plain * 1.2, sword.Offense().toDouble(), 0);
	}

	[Fact]
	public void CloudSaveIsWrittenOnlyWhenSignedInWithAutoCloudSave()
	{
		Play.Town();
		StoryScript.TutorialsShown[4] = true;
		Host.Run("click Canvas ClickSettings");
		Host.Run("type Canvas/SettingsPrefab(Clone)/AutoCloudSaveToggle true");
		Host.Run("click Canvas/SettingsPrefab(Clone) ClickClose");
		string cloud = SavedGameStore.PathOf(CloudSave.SavedGameName);

		PlayGamesPlatform.Instance.SignOut();
		// SavesSinceAutoSave is reset to -1 before each reload of scene 1. While signed out, no
		// cloud file may appear.
		Settings.SavesSinceAutoSave = -1;
		SceneManager.LoadScene(1);
		Host.Run("wait 0.1");
		Assert.False(File.Exists(cloud));

		PlayGamesPlatform.Instance.Authenticate(null, false);
		Settings.SavesSinceAutoSave = -1;
		PrimaryData._gold = new IdleNumber(1234);
		SceneManager.LoadScene(1);
		Host.Run("wait 0.1");
		// Gold is nulled, so that 1234 can only come from loading the cloud save.
		PrimaryData._gold = null;
		new SaveData().LoadData(PlayGamesPlatform.Instance.SavedGame.Read(CloudSave.SavedGameName), 1);
		Assert.Equal(1234, PrimaryData._gold.toDouble());
	}
}
