/*
 * Walks the rebirth story, the gold earned while away and the rating prompt through the host's
 * commands. Rebirth sets 100 time mana, confirms a time warp from the rebirth building and waits
 * for the story panel. The idle test saves to a fresh temporary directory and boots again from it.
 */
using System;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StoryTests
{
	static void Rebirth()
	{
		PrimaryData._timeManaWaiting = new IdleNumber(100);
		Host.Run("click Canvas ClickBuilding RebirthPrefab");
		Host.Run("click Canvas/RebirthPrefab(Clone) ClickTimeWarp");
		Host.Run("click Canvas/RebirthConfirmPrefab(Clone) ClickYes");
		Host.Run("wait 4");
	}

	[Fact]
	public void TheSecondRebirthOffersARolledTimelineThatTheAdRefreshesAndTheTownShows()
	{
		Play.Town();
		StoryScript.IntroStoryShown = true;
		TownScript.clickBlocked = false;
		Rebirth();
		Host.Run("click Canvas/StoryPrefab(Clone) ClickNext");
		Host.Run("wait 2");
		Rebirth();
		string offer = Host.Run("show Canvas/StoryPrefab(Clone)/ButtonAlternateOption");
		Assert.DoesNotContain("Timeline Description", offer);
		// The refresh must offer the timeline that was queued before it.
		int queued = AlternateTimeline.nextTimelineA;
		Host.Run("click Canvas/StoryPrefab(Clone) ClickAdRefresh");
		Host.Run("wait 1");
		Assert.Contains(AlternateTimeline.TimelineDescription(queued), Host.Run("show Canvas/StoryPrefab(Clone)/ButtonAlternateOption"));
		// A new slot-3 roll whose two timelines clash (this seed) leaves the offered pair whole.
		AlternateTimeline.nextTimelineA = queued = 1;
		AlternateTimeline.nextTimelineB = 3;
		PrimaryData.Rand = new System.Random(9);
		Host.Run("click Canvas/StoryPrefab(Clone) ClickAdRefresh");
		Host.Run("wait 1");
		// -1 in nextTimelineB3 shows that the clashing roll was dropped.
		Assert.Equal(-1, AlternateTimeline.nextTimelineB3);
		Assert.Contains(AlternateTimeline.TimelineDescription(3), Host.Run("show Canvas/StoryPrefab(Clone)/ButtonAlternateOption"));
		// Choosing the offer makes the queued pair current, and the town's timeline button names
		// it.
		Host.Run("click Canvas/StoryPrefab(Clone) ClickAlternateTimeline");
		Assert.Equal(queued, AlternateTimeline.currentTimelineA);
		Assert.Equal(3, AlternateTimeline.currentTimelineB);
		Assert.Contains(AlternateTimeline.TimelineName(queued), Host.Run("show Canvas/TimelineButton"));
	}

	[Fact]
	public void TheIdleBoostAdPaysHalfTheAwayGoldAgain()
	{
		string dir = Path.Combine(Path.GetTempPath(), "story-" + Guid.NewGuid().ToString("N"));
		Play.Town(dir);
		PrimaryData.RunGPGained = 100;
		PrimaryData.totalRunTime = 10;
		// Taking timeLostSinceLevelLoad into account sets the scene load 100 s before now. The
		// reload must then pay 1490 to 1530 gold, and the boost must add roughly 500 more.
		PrimaryData.dateTimeAtSceneLoad = IdleTime.GetTime().AddSeconds(-100 - Time.timeSinceLevelLoad);
		new SaveData().Save();

		Play.Town(dir);
		Assert.InRange(PrimaryData._gold.toDouble(), 1490, 1530);
		Host.Run("click Canvas/IdleTextPrefab(Clone) ClickIdleBoost");
		Assert.InRange(PrimaryData._gold.toDouble(), 1990, 2040);
	}

	[Fact]
	public void TheRatingPromptPaysOnceAndLeaderboardsNeedSignIn()
	{
		Play.Town();
		// With this tutorial marked shown and over an hour played, the reloaded town offers the
		// rating prompt, and yes leaves 25 gems.
		StoryScript.TutorialsShown[4] = true;
		Stats.TotalSecondsPlayed = 3601;
		SceneManager.LoadScene(1);
		Host.Run("wait 0.1");
		Host.Run("click Canvas/RatingPrefab(Clone) ClickRatingYes");
		Assert.Equal(25, PrimaryData._gems.toDouble());
		Assert.True(Stats.RatingClicked);
		PlayGamesPlatform.Instance.SignOut();
		Host.Run("click Canvas/StaticTextPrefab(Clone) ClickLeaderboards");
		Assert.Contains("Not signed in!", Host.Run("show Canvas"));

		// With the session flag cleared, the prompt could show again. It must still stay away once
		// a rating was clicked.
		TownScript.ratingShownThisSession = false;
		SceneManager.LoadScene(1);
		Host.Run("wait 0.1");
		Assert.Null(GameObject.Find("RatingPrefab(Clone)"));
	}
}
