/*
 * Runs the endless dungeon menu: it tracks daily, weekly and all-time best levels, turns them into
 * prizes, and sends the party into the dungeon. Start gets server time, rolls over finished days
 * and weeks into prizes waiting to be claimed, and builds the labels. Update then either runs the
 * countdown to the dungeon scene after entry, or advances a local clock for the cooldown and
 * period timers. Static fields carry the highs and timestamps between scenes; SetLastAttemptData
 * writes them after a run. Entry is blocked until any pending prize is claimed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class EndlessDungeonScript : MonoBehaviour
{
	/// <summary>
	/// Best levels reached in the current day and week; both are reset to 0 when their period rolls
	/// over.
	/// </summary>
	public static int DailyHighLevel;
	public static int WeeklyHighLevel;
	/// <summary>
	/// Highs from an ended period that are waiting to be claimed; 0 means no prize is pending.
	/// </summary>
	public static int LastHighDaily;
	public static int LastHighWeekly;

	public static List<string> DailyDungeonItems;

	/// <summary>
	/// Raised from WeeklyHighLevel after each run; it sets the top level the level picker offers.
	/// </summary>
	public static int AllTimeHighLevel = 0;

	private float secondsSinceClick;
	/// <summary>
	/// Step of the entry countdown in Update: 0 to 3 show one, two and three dots, and 3 then waits
	/// until the scene loads.
	/// </summary>
	private int state;
	private GameObject travelPrefab;

	public static DateTime TimeLastAttemptFinished;
	public static DateTime TimeLastAttemptStarted;
	private bool clicked;

	private int currentTravelLevel = 1;

	/// <summary>
	/// Server time taken once in Start, then moved forward by frame time in Update instead of
	/// asking the server again.
	/// </summary>
	public static DateTime CurrentDateTime;
	private Text timeToAttemptText;
	private Text EnterButtonText;
	private Text dailyTimeRemainingText;
	private Text weeklyTimeRemainingText;
	private GameObject gemImageObject;

	private bool dailyPrizeReady;
	private bool weeklyPrizeReady;

	void Start()
	{
		// Without server time no timers or rollovers can be worked out, so the menu shows a
		// message and closes itself.
		if (IdleTime.SetTime())
		{
			CurrentDateTime = IdleTime.GetTime();
			currentTravelLevel = highestTravelLevel();
			SetTravelData();

			transform.Find("FrameDaily").transform.Find("Text").transform.GetComponent<Text>().text = DailyPrizeText();
		}
		else
		{
			TextScript.ShowText("Unable to Connect!", "There was difficulty connecting to retrieve server time.  Please ensure you have connectivity, and try again.  If the problem persists, please notify support@game-studio.example.");
			ClickClose();
			return;
		}

		// A day has rolled over if a prize is still pending or the last run finished before
		// today's midnight. A pending prize is kept. Otherwise the old daily high becomes the
		// prize, and the picker and prize text are rebuilt from the reset high.
		if (LastHighDaily > 0 || TimeLastAttemptFinished < new DateTime(CurrentDateTime.Year, CurrentDateTime.Month, CurrentDateTime.Day, 0, 0, 0))
		{
			if (LastHighDaily == 0)
			{
				LastHighDaily = DailyHighLevel;
			}
			if (LastHighDaily > 0)
			{
				dailyPrizeReady = true;
			}
			DailyHighLevel = 0;

			currentTravelLevel = highestTravelLevel();
			SetTravelData();

			transform.Find("FrameDaily").transform.Find("Text").transform.GetComponent<Text>().text = DailyPrizeText();
		}

		SetWeekly();

		if (!dailyPrizeReady)
		{
			transform.Find("ClaimDailyButton").gameObject.SetActive(false);
		}
		if (!weeklyPrizeReady)
		{
			transform.Find("ClaimWeeklyButton").gameObject.SetActive(false);
		}
	}

	private string DailyPrizeText()
	{
		// Example: with a high of 37 this shows the prize for 37, then names level 40 as the next
		// prize tier.
		string text = "High Lvl: " + DailyHighLevel + "\n\nCurrent Prize:\n" + DailyPrizeString(DailyHighLevel) + "\n\nNext Prize @ Lvl " + nextPrizeTierLevel() + ":\n" + DailyPrizeString(nextPrizeTierLevel());
		return text;
	}

	private double nextPrizeTierLevel()
	{
		// Rounds up to the next multiple of 10 above the high: 37 gives (3 + 1) * 10 = 40, and 40
		// gives 50.
		return (Math.Floor(DailyHighLevel / 10.0) + 1) * 10;
	}

	private string DailyPrizeString(double level)
	{
		// Levels below 10 earn nothing. At 10 and above, each reward with a positive amount is
		// added in a fixed order.
		if (level < 10)
		{
			return "None";
		}
		string result = string.Empty;
		if (DailyPrizeItems(level) > 0)
		{
			if (DailyPrizeItems(level) == 1)
			{
				result += DailyPrizeItems(level) + " Bonus Item, ";
			}
			else
			{
				result += DailyPrizeItems(level) + " Bonus Items, ";
			}
		}
		if (DailyPrizeTokens(level) > 0)
		{
			result += DailyPrizeTokens(level) + " Ascension Tokens, ";
		}
		if (DailyPrizeGems(level) > 0)
		{
			result += DailyPrizeGems(level) + " Gems, ";
		}
		if (DailyPrizeTimeMana(level) > 0)
		{
			result += DailyPrizeTimeMana(level) + " Time Mana";
		}
		return result;
	}

	public static void SetLastAttemptData()
	{
		// Runs that beat no enemy group do not count toward the daily high, but they still count
		// toward the weekly high.
		if (PrimaryData.currentLevel > DailyHighLevel && PrimaryData.beatAtLeastOneEnemyGroup)
		{
			DailyHighLevel = PrimaryData.currentLevel;
		}
		if (PrimaryData.currentLevel > WeeklyHighLevel)
		{
			WeeklyHighLevel = PrimaryData.currentLevel;
		}
		AllTimeHighLevel = Math.Max(AllTimeHighLevel, WeeklyHighLevel);
		TimeLastAttemptFinished = PrimaryData.dateTimeAtSceneLoad;
		// If a run ends after midnight, its finish time is set back to its start time. The run
		// then counts for the day it began, and the next Start sees that day as ended.
		if (TimeLastAttemptFinished.Date > TimeLastAttemptStarted.Date)
		{
			TimeLastAttemptFinished = TimeLastAttemptStarted;
		}
	}

	void Update()
	{
		if (clicked)
		{
			secondsSinceClick += Time.deltaTime;

			if (TravelScript.clicked)
			{
				// While TravelScript.clicked is set, the timer runs four times as fast.
				secondsSinceClick += Time.deltaTime * 3;
			}

			if (state == 0)
			{
				if (secondsSinceClick >= 1.50f)
				{

					travelPrefab.transform.Find("Text (1)").transform.GetComponent<Text>().text = ".";
					state++;
				}
			}
			else if (state == 1)
			{
				if (secondsSinceClick >= 2.50f)
				{
					travelPrefab.transform.Find("Text (1)").transform.GetComponent<Text>().text = "..";
					state++;
				}
			}
			else if (state == 2)
			{
				if (secondsSinceClick >= 3.50f)
				{
					travelPrefab.transform.Find("Text (1)").transform.GetComponent<Text>().text = "...";
					state++;
				}
			}
			else if (state == 3)
			{
				if (secondsSinceClick >= 6.00)
				{
					// Adds the time spent in this scene to the stored load time, so the next scene
					// starts from an estimate of the current time.
					PrimaryData.dateTimeAtSceneLoad = PrimaryData.dateTimeAtSceneLoad.AddSeconds(Time.timeSinceLevelLoad);

					SceneManager.LoadScene(2);
				}
			}
		}
		else
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				ClickClose();
				return;
			}

			// Holding an arrow repeats it every 0.17 s, and every 0.03 s once it has been held for
			// more than 2.5 s. Button 1 is left; any other number is right.
			if (buttonDown)
			{
				secondsSincePointerDown += Time.deltaTime;
				totalSecondsPointerDown += Time.deltaTime;
				float timeThreshold = .17f;
				if (totalSecondsPointerDown > 2.50)
				{
					timeThreshold = .03f;
				}
				if (secondsSincePointerDown > timeThreshold)
				{

					if (buttonnumber == 1)
					{
						ClickLeft();
					}
					else
					{
						ClickRight();
					}
					secondsSincePointerDown = 0f;
				}
			}
			else
			{
				secondsSincePointerDown = 0f;
			}

			CurrentDateTime = CurrentDateTime.AddSeconds(Time.deltaTime);
			// The UI lookups are done once, on the first frame that is not a close or entry
			// countdown.
			if (timeToAttemptText == null)
			{
				timeToAttemptText = transform.Find("TimeText").transform.GetComponent<Text>();
				EnterButtonText = transform.Find("EnterButton").transform.Find("Text").transform.GetComponent<Text>();
				gemImageObject = transform.Find("EnterButton").transform.Find("GemImage").gameObject;
				dailyTimeRemainingText = transform.Find("FrameDaily").transform.Find("TimeLeftText").transform.GetComponent<Text>();
				weeklyTimeRemainingText = transform.Find("FrameWeekly").transform.Find("TimeLeftText").transform.GetComponent<Text>();
			}
			// Within 30 minutes (1800 s) of the last finished run, entry costs 10 gems and the
			// remaining wait is shown. After that, entry is free.
			if ((CurrentDateTime - TimeLastAttemptFinished).TotalSeconds > 1800)
			{
				timeToAttemptText.text = string.Empty;
				gemImageObject.SetActive(false);
				EnterButtonText.text = "ENTER";
				transform.Find("TimeText (1)").gameObject.SetActive(false);
			}
			else
			{
				timeToAttemptText.text = IdleNumber.FormatTime(1800 - (CurrentDateTime - TimeLastAttemptFinished).TotalSeconds);
				gemImageObject.SetActive(true);
				EnterButtonText.text = "Enter:10     ";
				transform.Find("EnterButton").transform.GetComponent<Image>().color = Color.red;
			}
			dailyTimeRemainingText.text = IdleNumber.FormatTime((timeDailyClosed() - CurrentDateTime).TotalSeconds);
			weeklyTimeRemainingText.text = IdleNumber.FormatTime((timeWeeklyClosed() - CurrentDateTime).TotalSeconds);
		}
	}

	public void ClickLeft()
	{
		// The level moves in steps of 10. Going below 1 wraps around to the picker's highest
		// level.
		currentTravelLevel -= 10;
		if (currentTravelLevel < 1)
		{
			currentTravelLevel = pickerHighLevel();
		}
		SetTravelData();
	}

	public void ClickRight()
	{
		currentTravelLevel += 10;
		// Going past the picker's highest level stops at that level.
		if (currentTravelLevel > pickerHighLevel())
		{
			currentTravelLevel = pickerHighLevel();
		}
		SetTravelData();
	}

	private void SetTravelData()
	{
		transform.Find("LevelText").transform.GetComponent<Text>().text = "Lvl " + currentTravelLevel;
		// Each arrow is hidden once the level reaches its end of the range.
		if (currentTravelLevel <= 1)
		{
			transform.Find("LeftButton").gameObject.SetActive(false);
		}
		else
		{
			transform.Find("LeftButton").gameObject.SetActive(true);
		}

		if (currentTravelLevel < pickerHighLevel())
		{
			transform.Find("RightButton").gameObject.SetActive(true);
		}
		else
		{
			transform.Find("RightButton").gameObject.SetActive(false);
		}
	}

	private bool buttonDown;
	private int buttonnumber = -1;
	private float secondsSincePointerDown = 0f;
	private float totalSecondsPointerDown = 0f;

	public void onPointerDownButton(int button)
	{
		buttonDown = true;
		buttonnumber = button;
		totalSecondsPointerDown = 0f;
	}

	public void onPointerUpButton(int button)
	{
		buttonDown = false;
		buttonnumber = button;
		totalSecondsPointerDown = 0f;
	}

	private int highestTravelLevel()
	{
		// Integer division rounds the level down to one above a multiple of 10: 37 gives 36 / 10 =
		// 3, so 31; a high of 0 gives 1.
		int highestTravel = (System.Convert.ToInt32((DailyHighLevel - 1) / 10)) * 10 + 1;
		return highestTravel;
	}

	private int alltimeHighestTravelLevel()
	{
		return System.Convert.ToInt32((AllTimeHighLevel - 1) / 10) * 10 + 1;
	}

	private int pickerHighLevel()
	{
		// The picker offers only 70% of the all-time start level, cut to an int. An all-time high
		// of 37 gives 31, and 31 * 0.7 = 21.7 becomes 21.
		return (int)(alltimeHighestTravelLevel() * .7);
	}

	public void ClickClose()
	{
		SoundEffectScript.PlayClose();
		// The clicked guard stops a second close from firing the animation and Destroy again. The
		// sound still plays on every call.
		if (!clicked)
		{
			clicked = true;
			TownScript.objectClicked = false;
			GetComponent<Animator>().SetTrigger("Close");
			// The 1 s delay lets the Close animation play before the object is removed.
			Destroy(gameObject, 1f);
		}
	}

	private double DailyPrizeItems(double highlevel)
	{
		// Example: level 100 gives 100^0.57 ≈ 13.8, then 1.38, then 1 item. Level 10 gives 0
		// items. The count never goes above 10.
		return Math.Min((int)(Math.Pow(highlevel, .57) / 10), 10);
	}

	private double DailyPrizeGems(double highlevel)
	{
		// Example: level 10 gives 10^0.42 ≈ 2.63, so 2 gems; level 40 gives 4.
		return Math.Floor(Math.Pow(highlevel, .42));
	}

	private double DailyPrizeTimeMana(double highlevel)
	{
		double total = 0;
		// Sums i^1.33 for i = 0, 10, 20 and so on while i is below the level. Level 30 gives 0 +
		// 21.4 + 53.7, floored to 75.
		for (double i = 0; i < highlevel; i += 10)
		{
			total += Math.Pow(i, 1.33);
		}
		return Math.Floor(total);
	}

	private double DailyPrizeTokens(double highlevel)
	{
		// Tokens stay at 0 below level 500. Level 1000 gives 2^0.84 ≈ 1.79, so 1 token. There are
		// never more than 5.
		return Math.Min(5, Math.Floor(Math.Pow(highlevel / 500, .84)));
	}

	private DateTime timeDailyClosed()
	{
		// The next local midnight, which is when the daily period closes.
		return (new DateTime(CurrentDateTime.Year, CurrentDateTime.Month, CurrentDateTime.Day, 0, 0, 0)).AddDays(1);
	}

	private DateTime timeWeeklyClosed()
	{
		// The weekly period ends at the midnight that starts the next Monday.
		return CurrentDateTime.Date.AddDays(7 - ((int)CurrentDateTime.DayOfWeek + 6) % 7);
	}

	public static void SetNextDaily()
	{
		// Builds 20 candidate prize items; the prize never asks for more than 10. Each slot has a
		// 25% chance of a Mega-Boost Jewel, and otherwise gets a tablet rolled from LastHighDaily.
		DailyDungeonItems = new List<string>();
		for (int i = 0; i < 20; i++)
		{
			if (PrimaryData.Rand.NextDouble() < .25)
			{
				DailyDungeonItems.Add("Mega-Boost Jewel");
			}
			else
			{
				Item item = Item.RandomTablet(LastHighDaily, 1);
				if (item._name == "Class Tablet")
				{
					// A class tablet's bonus level is stored as the third word of its name, such
					// as "Class Tablet 5", and ClickDailyPrize parses it back from there.
					DailyDungeonItems.Add("Class Tablet " + item.bonusLevel);
				}
				else
				{
					DailyDungeonItems.Add(item._name);
				}
			}
		}
	}

	public void ClickDailyPrize()
	{
		double tokens = DailyPrizeTokens(LastHighDaily);
		double timeMana = DailyPrizeTimeMana(LastHighDaily);
		double gems = DailyPrizeGems(LastHighDaily);

		PrimaryData._ascensionTokens += tokens;
		PrimaryData._timeMana.AddNumber(timeMana);
		PrimaryData._gems.AddNumber(gems);

		string text = "Congratulations on your Inter-Dimensional Training!\n\n";
		text += "High Level: " + new IdleNumber(LastHighDaily).StringVersionC() + "\n";
		text += "Time Mana Gained: " + new IdleNumber(timeMana).StringVersionC() + "\n";
		text += "Ascension Tokens Gained: " + new IdleNumber(tokens).StringVersionC() + "\n";
		text += "Gems Gained: " + new IdleNumber(gems).StringVersionC() + "\n";
		text += "Bonus Items Gained: ";

		// The item list is rebuilt if it is missing or too short for the number of items this
		// level pays.
		if (DailyDungeonItems == null || DailyDungeonItems.Count < DailyPrizeItems(LastHighDaily))
		{
			SetNextDaily();
		}

		List<Item> items = new List<Item>();
		for (int i = 0; i < DailyPrizeItems(LastHighDaily); i++)
		{
			string name = DailyDungeonItems[i];
			string nameForText = name;
			if (name == "Mega-Boost Jewel")
			{
				items.Add(new Item("Mega-Boost Jewel", string.Empty, string.Empty, Color.white, Item.CONSUMABLE, 0, 1));
			}
			else if (name.Contains("Class Tablet"))
			{
				// name.Split(' ')[2] reads back the bonus level stored by SetNextDaily: "Class
				// Tablet 5" gives 5.
				Item classTablet = new Item("Class Tablet", string.Empty, string.Empty, Color.white, Item.TABLET, int.Parse(name.Split(' ')[2]), 1);
				items.Add(classTablet);
				nameForText = classTablet.Name();
			}
			else
			{
				items.Add(new Item(name, string.Empty, string.Empty, Color.white, Item.TABLET, 0, 1));
			}
			if (i != 0)
			{
				text += ", ";
			}
			text += nameForText;

			// Each item goes into the inventory as soon as it is built; items[i] is the one just
			// added.
			InventoryScript.AddItem(items[i], false);
		}
		TextScript.ShowText("Daily Dungeon Prize!", text);
		transform.Find("ClaimDailyButton").gameObject.SetActive(false);
		// Setting the pending high to 0 marks the prize as claimed, so the next Start will not
		// offer it again.
		LastHighDaily = 0;
		dailyPrizeReady = false;

		TownScript.SetResourceTextGlobal();
		// The next day's item list is rolled right away and saved with the rest of the data.
		SetNextDaily();

		(new SaveData()).Save();
	}

	/// <summary>
	/// Last week's high pays the daily prize's tokens, Time Mana and gems for that level.
	/// </summary>
	public void ClickWeeklyPrize()
	{
		double tokens = DailyPrizeTokens(LastHighWeekly);
		double timeMana = DailyPrizeTimeMana(LastHighWeekly);
		double gems = DailyPrizeGems(LastHighWeekly);

		PrimaryData._ascensionTokens += tokens;
		PrimaryData._timeMana.AddNumber(timeMana);
		PrimaryData._gems.AddNumber(gems);

		TextScript.ShowText("Weekly Dungeon Prize!", "High Level: " + new IdleNumber(LastHighWeekly).StringVersionC() + "\nTime Mana Gained: " + new IdleNumber(timeMana).StringVersionC()
			+ "\nAscension Tokens Gained: " + new IdleNumber(tokens).StringVersionC() + "\nGems Gained: " + new IdleNumber(gems).StringVersionC());
		transform.Find("ClaimWeeklyButton").gameObject.SetActive(false);
		// As with the daily prize, 0 means nothing is pending, so this prize cannot be claimed
		// twice.
		LastHighWeekly = 0;
		weeklyPrizeReady = false;

		TownScript.SetResourceTextGlobal();
		(new SaveData()).Save();
	}

	private void SetDaily()
	{
	}

	/// <summary>
	/// As with the day: once a new week has begun, last week's high waits as a prize to claim, and
	/// the week's high starts again from 0.
	/// </summary>
	private void SetWeekly()
	{
		// timeWeeklyClosed().AddDays(-7) is the midnight that began this Monday. A run finished
		// before it belongs to an ended week, unless a prize from that week is still waiting.
		if (LastHighWeekly > 0 || TimeLastAttemptFinished < timeWeeklyClosed().AddDays(-7))
		{
			if (LastHighWeekly == 0)
			{
				LastHighWeekly = WeeklyHighLevel;
			}
			weeklyPrizeReady = LastHighWeekly > 0;
			WeeklyHighLevel = 0;
		}
		// The weekly frame shows only the current week's high and the prize it would earn by the
		// shared formulas.
		transform.Find("FrameWeekly").transform.Find("Text").transform.GetComponent<Text>().text = "High Lvl: " + WeeklyHighLevel + "\n\nCurrent Prize:\n" + DailyPrizeString(WeeklyHighLevel);
	}

	public void ClickEnter()
	{
		// Entry waits until pending prizes are claimed, because entering changes the highs that
		// later become prizes.
		if (dailyPrizeReady || weeklyPrizeReady)
		{
			TextScript.ShowTempLabel("First, collect your prize!", 2f);
			return;
		}
		if (!clicked)
		{
			// The gem charge applies only during the 30-minute cooldown, and only when a hero can
			// actually enter. Without gems the method returns before anything else changes.
			if (PrimaryData.HeroList().Count >= 1 && (CurrentDateTime - TimeLastAttemptFinished).TotalSeconds < 1800)
			{
				if (PrimaryData._gems.IsGreaterThanOrEqualTo(10))
				{
					PrimaryData._gems.SubtractNumber(new IdleNumber(10));
				}
				else
				{
					TextScript.ShowTempLabel("Not enough gems!  You must wait for the gate to open.", 2f);
					return;
				}
			}

			if (PrimaryData.HeroList().Count >= 1)
			{
				TownScript.objectClicked = false;

				foreach (HeroData hero in PrimaryData.HeroList())
				{
					// Every hero is refreshed before the run starts.
					hero.Refresh();
				}

				TownScript.mapClicked = false;

				// Setting clicked hands control to Update's countdown, which loads scene 2 after 6
				// seconds. It also makes later clicks on this menu do nothing.
				clicked = true;
				MapScript.target = "Endless";
				// The run starts from the level chosen in the picker.
				MapScript.targetLevel = (int)currentTravelLevel;

				Level.level = Level.ENDLESSDUNGEON;
				
				travelPrefab = Instantiate(Resources.Load("travelingPrefab")) as GameObject;
				travelPrefab.transform.SetParent(GameObject.Find("Canvas").transform, false);

				SoundEffectScript.PlayMusic("galloping journey sound");
						
				travelPrefab.transform.Find("Text").transform.GetComponent<Text>().text = "Entering the Inter-Dimensional Dungeon";				
				
				MapScript.SetTravelingAnimation(travelPrefab);
			}
			else
			{
				TextScript.ShowTempLabel("You must bring at least one hero!", 1.25f);
			}
		}
	}
}
