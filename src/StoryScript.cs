/*
 * Runs one story or rebirth screen. InitText fills parallel lists of lines, colours and speaker
 * sides for a story number, ShowText puts the current line into a narrator frame or a left or
 * right speaker frame, and Update fades it in and then reveals the Next button. From the second
 * rebirth on, the screen also offers alternate timelines. These are taken from a three-deep queue
 * of timeline numbers held in AlternateTimeline static fields, can be rerolled for gems, and are
 * settled by ClickNormal, ClickAlternateTimeline or the seasonal ClickAlternateTimeline2, each of
 * which saves. Leaving goes through FadeOut, which either destroys the object or, after the evil
 * wizard story, lets Update count down into the duel scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Every child path passed to transform.Find below must exist under this object. Find returns null
/// for a missing name, and the chained GetComponent or gameObject call then throws.
/// </summary>
public class StoryScript : MonoBehaviour {
	/// <summary>
	/// Story numbers that InitText switches on. A number with no matching case adds no lines, so
	/// InitText shows nothing for it.
	/// </summary>
	public const int INTRO_STORY = 0;
	public const int FOREST_BOSS = 1;
	public const int GRAVEYARD_BOSS = 3;
	public const int CAVE_BOSS = 4;
	public const int MUSHROOM_BOSS = 5;
	public const int LAKE_BOSS = 6;
	public const int VOLCANO_BOSS = 7;
	public const int BOSS_STORY_CASTLE_READY = 10;
	public const int BOSS_STORY_CASTLE_BEATEN = 11;
	public const int RANDOM_DIMENSION = 8;
	public const int RANDOM_REBIRTH = 12;
	public const int DIMENSION_WIZARD_BOSS = 13;

	/// <summary>
	/// Holds one flag per tutorial index below. It stays null until InitTutorials runs, so
	/// SetFirstTutorialsTrue or any indexed read before that throws.
	/// </summary>
	public static bool[] TutorialsShown;
	/// <summary>
	/// Indexes into TutorialsShown. NUM_TUTORIALS is the array length, so a new tutorial index has
	/// to stay below it and the count must be raised with it.
	/// </summary>
	public const int FIRST_TUTORIAL = 0;
	public const int TAVERN_TUTORIAL = 1;
	public const int HERO_RECRUIT_TUTORIAL = 2;
	public const int MAP_TUTORIAL = 3;
	public const int POST_RUN_TUTORIAL = 4;
	public const int NUM_TUTORIALS = 5;

	/// <summary>
	/// InitText sets each of these except RebirthStoryShown when it builds the matching story,
	/// before any line is read, and nothing here clears them. Flag numbers do not follow the
	/// constants: LAKE_BOSS sets Boss6, VOLCANO_BOSS sets Boss5, CAVE_BOSS sets Boss3 and the
	/// castle-beaten story sets Boss7.
	/// </summary>
	public static bool RebirthStoryShown = false;
	public static bool IntroStoryShown = false;
	public static bool Boss1StoryShown = false;
	public static bool Boss2StoryShown = false;
	public static bool Boss3StoryShown = false;
	public static bool Boss4StoryShown = false;
	public static bool Boss5StoryShown = false;
	public static bool Boss6StoryShown = false;
	public static bool Boss7StoryShown = false;
	public static bool FinalBossReadyShown = false;
	public static bool DimensionWizardBossShown = false;
	/// <summary>
	/// Speaker tints passed to AddText. ShowText and Update reapply only their RGB and supply their
	/// own alpha.
	/// </summary>
	private static Color DWColor = new Color(1f, 0.1f, 1f);
	private static Color ScoutColor = new Color(0.1f, 1f, 0.1f);
	private static Color IllusionistColor = new Color(1f, 0.5f, 0.5f);
	private static Color DragoonColor = Color.cyan;

	/// <summary>
	/// These are parallel lists: entry i of texts is drawn in colors[i] on the side that
	/// isRights[i] picks. AddText keeps all three the same length. The timeline methods replace
	/// texts on its own, though, and then the old colour and side entries are still read by index.
	/// </summary>
	private List<string> texts = new List<string>();
	private List<Color> colors = new List<Color>();
	private List<bool> isRights = new List<bool>();

	/// <summary>
	/// currentTextIndex indexes all three lists. secondsSinceText drives the fade and the Next
	/// button, and ClickNext resets it. It starts at 0, so the first line fades in without a reset.
	/// </summary>
	private int currentTextIndex = 0;
	private float secondsSinceText = 0f;
	private Color currentTextColor = Color.white;
	/// <summary>
	/// Looked up lazily by ShowText and Update. Only the single frame or the left and right pair
	/// gets filled, depending on isSingleStory.
	/// </summary>
	private Text textObject;
	private Text textObjectLeft;
	private Text textObjectRight;

	/// <summary>
	/// The offered alternate pair. atla stays null for stories with no timeline offer, and Update
	/// uses that to decide whether to show Next. A null atlb means the offer has only one timeline.
	/// </summary>
	AlternateTimeline atla;
	AlternateTimeline atlb;
	/// <summary>
	/// Static, so the cap is shared by every instance. timesRefreshed counts SetNewRandomTimeline
	/// calls, including the one InitText makes to build the first offer.
	/// </summary>
	public static int maxTimelineRefreshes = 5;
	public int timesRefreshed = 0;
	/// <summary>
	/// Set only by the DIMENSION_WIZARD_BOSS story. It switches class 18 to the evil portraits, and
	/// it makes FadeOut start the duel countdown instead of destroying the object.
	/// </summary>
	private bool evilWizard = false;
	/// <summary>
	/// Seconds left in the duel countdown. Any value of 0 or below, such as this starting -1, makes
	/// Update skip the countdown block.
	/// </summary>
	float secondsToDWBoss = -1f;
	GameObject travelPrefab;
	/// <summary>
	/// dwbossupdated lets the one-time duel setup run only once. state counts how many loading dots
	/// have been shown, from 0 up to 3, before the scene loads.
	/// </summary>
	bool dwbossupdated = false;
	int state = 0;
	/// <summary>
	/// True for narrator stories that use the single TextFrame, false for two-speaker stories.
	/// ShowText, Start, Update and ClickNext all read it, so InitText must set it first.
	/// </summary>
	bool isSingleStory;
	/// <summary>
	/// Static, so one open confirm dialog blocks the gem refresh on any instance until something
	/// clears the flag.
	/// </summary>
	public static bool gemClicked = false;

	public static void InitTutorials() {
		// Allocates a fresh array of all-false flags, so calling this again wipes every tutorial
		// flag.
		TutorialsShown = new bool[NUM_TUTORIALS];
	}

	public static void SetFirstTutorialsTrue() {
		// Marks the first four tutorials and leaves POST_RUN_TUTORIAL as it was. InitTutorials has
		// to run first.
		TutorialsShown[FIRST_TUTORIAL] = true;
		TutorialsShown[TAVERN_TUTORIAL] = true;
		TutorialsShown[HERO_RECRUIT_TUTORIAL] = true;
		TutorialsShown[MAP_TUTORIAL] = true;
	}

	public void SetSeasonalTimeline(int number) {
		// Builds the seasonal button label from a new AlternateTimeline for that number: its
		// description, the remaining time formatted by IdleNumber.FormatTimeB, and its TM
		// multiplier. Only the label is set here. Choosing this timeline happens in
		// ClickAlternateTimeline2, and the queue is not touched.
		AlternateTimeline seasonalTimeline = new AlternateTimeline(number);
		string timelineText = "Seasonal Timeline\n\n";
		timelineText += "* " + seasonalTimeline.TimelineDescription() + "\n";
		timelineText += "Time Remaining: " + IdleNumber.FormatTimeB(IdleTime.SeasonalTimeRemaining(number).TotalSeconds);
		float timeModsA = seasonalTimeline.TMModifier();
		timelineText += "\nRewards: " + timeModsA + "x TM, Unique Equipment and/or Modifiers";
		transform.Find("ButtonAlternateOption2").transform.Find("Text").transform.GetComponent<Text>().text = timelineText;
	}

	public void SetNewRandomTimeline() {
		// The count includes the call InitText makes, so the first offer already leaves
		// timesRefreshed at 1.
		timesRefreshed++;
		// Replaces every story line with one choice prompt, while colors and isRights keep their
		// earlier entries.
		texts = AlternatePathText();
		// The queue head becomes the current offer, and each slot then moves up one. For example,
		// A slots holding 7, 3 and 12 give an offer of 7 and leave the queue at 3, 12 and a new
		// roll.
		atla = new AlternateTimeline(AlternateTimeline.nextTimelineA);
		AlternateTimeline.currentTimelineA = AlternateTimeline.nextTimelineA;
		// Only a positive B number builds a second timeline. Both -1 and 0 give a single-timeline
		// offer, which is stored as -1.
		if(AlternateTimeline.nextTimelineB > 0) {
			atlb = new AlternateTimeline(AlternateTimeline.nextTimelineB);
			AlternateTimeline.currentTimelineB = AlternateTimeline.nextTimelineB;
		}
		else {
			atlb = null;
			AlternateTimeline.currentTimelineB = -1;
		}
		AlternateTimeline.nextTimelineA = AlternateTimeline.nextTimelineA2;
		AlternateTimeline.nextTimelineB = AlternateTimeline.nextTimelineB2;
		AlternateTimeline.nextTimelineA2 = AlternateTimeline.nextTimelineA3;
		AlternateTimeline.nextTimelineB2 = AlternateTimeline.nextTimelineB3;

		AlternateTimeline.nextTimelineA3 = RandomTimelineNumber();
		// The new slot-3 pair gets a second timeline half the time.
		if(PrimaryData.Rand.NextDouble() < 0.5) {
			AlternateTimeline.nextTimelineB3 = RandomTimelineNumber();
		}
		else {
			AlternateTimeline.nextTimelineB3 = -1;
		}
		// Slot 3 has no built timelines yet, so the check clears blank ones, not the current pair's.
		AlternateTimeline atla3 = null, atlb3 = null;
		// A ref argument needs a variable, hence the locals. The check can only clear B3 and never
		// changes A3.
		IncompatibleTLCheck(ref AlternateTimeline.nextTimelineA3, ref AlternateTimeline.nextTimelineB3, ref atla3, ref atlb3);

		string timelineText = "Alternate Timeline\n\n";
		timelineText += "* " + atla.TimelineDescription() + "\n";
		if(atlb != null) {
			timelineText += "* " + atlb.TimelineDescription();
		}
		// Multipliers combine by product, so timelines worth 1.5x and 2x are shown together as 3x
		// TM.
		float timeMods = atla.TMModifier();
		if(atlb != null) {
			timeMods *= atlb.TMModifier();
		}
		timelineText += "\n\nRewards: " + timeMods + "x TM, Unique Equipment and/or Modifiers";
		transform.Find("ButtonAlternateOption").transform.Find("Text").transform.GetComponent<Text>().text = timelineText;

		// With the cap at 5, InitText's call makes the count 1 and five refreshes bring it to 6.
		// Since 6 > 5, both refresh buttons are then hidden.
		if(timesRefreshed > maxTimelineRefreshes) {
			transform.Find("RefreshAd").gameObject.SetActive(false);
			transform.Find("RefreshGem").gameObject.SetActive(false);
		}

		// The shifted queue is written to save data at once, after every offer or refresh.
		new SaveData().Save();
	}

	//logic: if two are same or incompatible, set b to -1
	private void IncompatibleTLCheck(ref int tl1, ref int tl2, ref AlternateTimeline atla, ref AlternateTimeline atlb) {
		// Only tl2 and the atlb reference ever change, and only to -1 and null; tl1 is never
		// altered. The pairs cleared are 6 with 15 or 2001, 15 with 6 or 2001, 2000 with 21, 2001
		// with 15, 2 or 6, and 2 with 15, 2001 or 6. Each test is keyed on tl1's value.
		if(tl1 == tl2) {
			tl2 = -1;
			atlb = null;
		}
		else if(tl1 == 6) {
			if(tl2 == 15 || tl2 == 2001) {
				tl2 = -1;
				atlb = null;
			}
		}
		else if(tl1 == 15) {
			if(tl2 == 6 || tl2 == 2001) {
				tl2 = -1;
				atlb = null;
			}
		}
		else if(tl1 == 2000) {
			if(tl2 == 21) {
				tl2 = -1;
				atlb = null;
			}
		}
		else if(tl1 == 2001) {
			if(tl2 == 15 || tl2 == 2 || tl2 == 6) {
				tl2 = -1;
				atlb = null;
			}
		}
		else if(tl1 == 2) {
			if(tl2 == 15 || tl2 == 2001 || tl2 == 6) {
				tl2 = -1;
				atlb = null;
			}
		}
	}

	public void ClickAdRefresh() {
		// AdScript gets the tag "Timeline" and this object. What happens after the ad finishes is
		// decided in AdScript.
		transform.GetComponent<AdScript>().ShowAd("Timeline", this.gameObject);
	}

	/// <summary>
	/// The static flag stops a second confirm dialog from opening while one is already up. TryGem,
	/// a declined confirm and Start clear it again.
	/// </summary>
	public void ClickGemRefresh() {
		if(gemClicked == false) {
			// The confirm dialog gets the same "Timeline" tag and this object.
			GemConfirmScript.ShowConfirm("Timeline", this.gameObject);
			gemClicked = true;
		}
	}

	public void TryGem() {
		// Clears the flag before checking gems, so a failed purchase still lets the player open
		// the dialog again.
		gemClicked = false;
		// A refresh costs 5 gems. The remaining count in the message is computed before
		// SetNewRandomTimeline raises timesRefreshed. For example, at 1 it reads 4; the count
		// becomes 2, and four more refreshes reach 6, where the buttons hide.
		if(PrimaryData._gems.IsGreaterThanOrEqualTo(5d)) {
			PrimaryData._gems.SubtractNumber(new IdleNumber(5));
			TextScript.ShowTempLabelOnBottom("Thank you!  " + (maxTimelineRefreshes - timesRefreshed) + " refreshes remaining!", 3f);
			SetNewRandomTimeline();
			// Refreshes the town's resource display so it shows the lower gem count.
			TownScript.SetResourceTextGlobal();
		}
		else {
			TextScript.ShowTempLabel("Not enough gems!", 1.5f);
		}
	}

	private void AddText(string text, Color c, bool isRight) {
		// This is the only place that appends to all three lists together, which keeps them
		// index-aligned.
		texts.Add(text);
		colors.Add(c);
		isRights.Add(isRight);
	}

	private void SetNewStoryCharacters(int classnum1, int classnum2) {
		// classnum1 is the left speaker and classnum2 the right. Body sprites come from fixed
		// indexes of HeroData.GetSprites. Portraits are set only for classes 18, 603, 608 and 605;
		// any other class leaves that frame's portrait as it was. evilWizard is read here, so it
		// has to be set before this call.
		transform.Find("SpeakerImage").GetComponent<Image>().sprite = HeroData.GetSprites(classnum1)[8];
		transform.Find("SpeakerBImage").GetComponent<Image>().sprite = HeroData.GetSprites(classnum2)[5];
		switch(classnum1) {
			case 18:
				if(evilWizard) {
					transform.Find("TextFrameLeft/Portrait").GetComponent<Image>().sprite = Resources.Load<Sprite>("Characters/Portraits/Evil Dimensional Wizard Portrait");
				}
				else {
					transform.Find("TextFrameLeft/Portrait").GetComponent<Image>().sprite = Resources.Load<Sprite>("Characters/Portraits/Dimensional Wizard Portrait");
				}
				break;
			case 603:
				transform.Find("TextFrameLeft/Portrait").GetComponent<Image>().sprite = Resources.Load<Sprite>("Characters/Portraits/Dragoon Portrait");
				break;
			case 608:
				transform.Find("TextFrameLeft/Portrait").GetComponent<Image>().sprite = Resources.Load<Sprite>("Characters/Portraits/Scout Portrait");
				break;
			case 605:
				transform.Find("TextFrameLeft/Portrait").GetComponent<Image>().sprite = Resources.Load<Sprite>("Characters/Portraits/Illusionist Portrait");
				break;
		}
		switch(classnum2) {
			case 18:
				if(evilWizard) {
					transform.Find("TextFrameRight/Portrait").GetComponent<Image>().sprite = Resources.Load<Sprite>("Characters/Portraits/Evil Dimensional Wizard Portrait");
				}
				else {
					transform.Find("TextFrameRight/Portrait").GetComponent<Image>().sprite = Resources.Load<Sprite>("Characters/Portraits/Dimensional Wizard Portrait");
				}
				break;
			case 603:
				transform.Find("TextFrameRight/Portrait").GetComponent<Image>().sprite = Resources.Load<Sprite>("Characters/Portraits/Dragoon Portrait");
				break;
			case 608:
				transform.Find("TextFrameRight/Portrait").GetComponent<Image>().sprite = Resources.Load<Sprite>("Characters/Portraits/Scout Portrait");
				break;
			case 605:
				transform.Find("TextFrameRight/Portrait").GetComponent<Image>().sprite = Resources.Load<Sprite>("Characters/Portraits/Illusionist Portrait");
				break;
		}
	}

	#region Init()
	public void InitText(int storyNumber) {
		// Call this once, before the first frame. It appends lines, marks the narrator stories
		// (cave, castle ready, castle beaten, rebirth, dimension) with isSingleStory, sets
		// portraits for two-speaker stories and shows the first line. Because it only appends, a
		// second call doubles the lines.
		switch(storyNumber) {
			case INTRO_STORY:
				SetNewStoryCharacters(18, 608);
				AddText("Elthara, my most trusted scout.  What have you found...?", DWColor, false);
				AddText("At last, I believe there is new light, Dimension Wizard.  There may yet be hope.  I have found another!", ScoutColor, true);
				AddText("Another?  Surely there is only one in the Realm that commands the flow of time...", DWColor, false);
				AddText("They are but a child in the ways of war, but whispers say they have this power.  They reside far from Figaro, away from the gaze of the Fallen One.", ScoutColor, true);
				AddText("Then we must wait, and observe, until their power grows... Until, at long last, we see the return of the Wizard's Wheel!", DWColor, false);
				IntroStoryShown = true;
				break;
			case FOREST_BOSS:
				SetNewStoryCharacters(18, 608);
				AddText("I KNEW that the one-eyed giant would be no match for the next Wizard of Time.  He was felled within the blink of an eye!", ScoutColor, true);
				AddText("...  You may just be right.  Let's continue to observe, for now, before we interfere with their progress.", DWColor, false);
				AddText("You're just angry that I found the new Time Wizard, and YOU didn't!", ScoutColor, true);
				AddText("Perhaps, Elthara!  Let's see what they do now that this wizard-to-be commands the Beasts of the forest...", DWColor, false);
				Boss1StoryShown = true;
				break;
			case GRAVEYARD_BOSS:
				SetNewStoryCharacters(18, 605);
				AddText("Mastery over the Undead is no small feat...  The question is, will this power lead them toward the Fallen One's path, or toward a better one?", DWColor, false);
				AddText("Have faith, Wizard of Dimensions.  This is the next Time Wizard.  I have seen great things in them.", IllusionistColor, true);
				AddText("I do hope you're right.  The Fallen One's strength grows in the Castle of Eons, and it's only a matter of Time before he returns to claim the rest of this realm's energy.", DWColor, false);
				Boss2StoryShown = true;
				break;
			case CAVE_BOSS:
				// Narrator stories skip SetNewStoryCharacters and draw every line in the single
				// TextFrame, so their isRight values are not used.
				isSingleStory = true;
				AddText("The time has come for me to reveal myself.  I am the Wizard of Dimension.  Whether you know it, or not, you may be the next Wizard of Time.", DWColor, false);
				AddText("I have seen you command the Wizard's Wheel.  I have seen you slay creatures of great strength in this Realm.  However, your work has only just begun...", DWColor, false);
				AddText("There was another, like yourself.  He grew great strength by conquering Realm upon Realm, gathering precious Time Mana to do his bidding.", DWColor, false);
				AddText("However, his thirst was never quenched, and soon no living thing which contained the essence of Time was safe from his wrath.", DWColor, false);
				AddText("You may be the only hope that this Realm, and many others like it, have.  You must gain more strength, unlock the gates to the Castle of Eons, and slay the Fallen Time Wizard!", DWColor, false);
				Boss3StoryShown = true;
				break;
			case MUSHROOM_BOSS:
				SetNewStoryCharacters(18, 605);
				AddText("The potential of this Wizard is growing by the day.  Perhaps you could lend your magical forces to render aid?", DWColor, false);
				AddText("If they've conquered my Realm of Magic, I have no doubt that they can face the Fallen One.  My forces are their's.", IllusionistColor, true);
				Boss4StoryShown = true;
				break;

			case VOLCANO_BOSS:
				// In this story and the next the wizard stands on the right, so the wizard's lines
				// carry isRight true while the other speaker's carry false.
				SetNewStoryCharacters(603, 18);
				AddText("I saw it with mine own eyes, Elthara!  This IS the next Wizard of Time, and the one which will save us from the Fallen One!", DragoonColor, false);
				AddText("I feel it, too.  This is no mere mortal, but a true Wizard of Time if ever one has existed.  The reign of terror will soon be at an end.", DWColor, true);
				AddText("If only the Dragons weren't still slumbering, and were their's to command...", DragoonColor, false);
				Boss5StoryShown = true;
				break;

			case LAKE_BOSS:
				SetNewStoryCharacters(608, 18);
				AddText("... and there it was.  The most enormous, monsterous, ferocious, MASSIVE BEAST OF A FISH THAT EVER I SAW!", ScoutColor, false);
				AddText(".... uh huh...?", DWColor, true);
				AddText("The battle was epic!  The Wizard of Time and the mega-fish traded blow for blow, parry for parry.  It must have lasted for 3 days!", ScoutColor, false);
				AddText("... ok, and then?", DWColor, true);
				AddText("Then, at the last, when the gaping maws of the fish were about to consume the Time Wizard whole, the Time Wizard unleashed a final, mighty spell which slew the 20-ton animal, once and for all!", ScoutColor, false);
				AddText("Sure... don't you just love fish stories?", DWColor, true);
				Boss6StoryShown = true;
				break;

			case DIMENSION_WIZARD_BOSS:
				// Set before SetNewStoryCharacters so that class 18 gets the evil portraits. It
				// also turns FadeOut into the start of the duel countdown.
				evilWizard = true;
				SetNewStoryCharacters(18, 608);
				AddText("... How could this be?  But, you've aided the Wizard of Time throughout this journey!", ScoutColor, true);
				AddText("Nay - the other Dimension Wizards have lost their way.  Dimension is to rule over all - Time among it!", DWColor, false);
				AddText("Now, I've been locked in this filthy dimensional loop since the days of the first Time Wizard...  No longer.", DWColor, false);
				AddText("What then will you do?!", ScoutColor, true);
				AddText("I shall put a stop to this greedy Time Wizard's plans, and his traitor Dimension Wizard friend.  This Dimension is MINE!", DWColor, false);
				DimensionWizardBossShown = true;
				break;

			case BOSS_STORY_CASTLE_READY:
				isSingleStory = true;
				AddText("The time has come at last!  YOU are the Wizard of Time, and the gates of the Castle of Eons are open!", DWColor, false);
				AddText("Ready your mightiest warriors, and free us from the cycle of despair, once and for all!", DWColor, false);
				FinalBossReadyShown = true;
				break;
			case BOSS_STORY_CASTLE_BEATEN:
				isSingleStory = true;
				AddText("You've done it!!!  You've vanquished the evil that was looming over this dimension!", DWColor, false);
				AddText("However...  You've seen the Wheel turn.  And so, you know that evil does not truly die - it merely slumbers.", ScoutColor, true);
				AddText("There is another Dimension - one controlled by another instance of the Fallen One, only more terrible, and more powerful...", DWColor, false);
				AddText("If you truly possess the valor and good that it seems, will you not do battle, and the next realm, oh master of Time???", ScoutColor, true);
				Boss7StoryShown = true;
				break;
			case RANDOM_REBIRTH:
				isSingleStory = true;
				List<string> rebirthtexts = RandomRebirthText();
				foreach(string s in rebirthtexts) {
					AddText(s, DWColor, false);
				}

				// From the second rebirth on, the choice buttons replace Next. SetPickerData runs
				// before SetNewRandomTimeline. SetNewRandomTimeline then replaces texts, so
				// ShowText below shows the choice prompt, drawn in DWColor from colors[0], instead
				// of a rebirth line.
				if(PrimaryData.timesRebirthed > 1) {
					transform.Find("ButtonAlternateOption").gameObject.SetActive(true);
					transform.Find("ButtonNormalOption").gameObject.SetActive(true);
					// Statue level 1 opens picker A, and level 2 or higher also opens picker B.
					// Both get their options here, once.
					if(PrimaryData.StatueLevelTimelinePicker > 0) {
						transform.Find("DropdownA").gameObject.SetActive(true);
						SetPickerData();
					}
					if(PrimaryData.StatueLevelTimelinePicker > 1) {
						transform.Find("DropdownB").gameObject.SetActive(true);
					}
					// A new object starts with timesRefreshed at 0, so the refresh buttons show
					// unless that public count was raised beforehand.
					if(timesRefreshed < maxTimelineRefreshes) {
						transform.Find("RefreshAd").gameObject.SetActive(true);
						transform.Find("RefreshGem").gameObject.SetActive(true);
					}
					transform.Find("TextFrame").transform.Find("NextButton").gameObject.SetActive(false);
					SetNewRandomTimeline();

					// A positive seasonal number opens the second offer button. Otherwise, the
					// leftover seasonal currency is converted.
					if(IdleTime.SeasonalTimelineNumber() > 0) {
						transform.Find("ButtonAlternateOption2").gameObject.SetActive(true);
						SetSeasonalTimeline(IdleTime.SeasonalTimelineNumber());
					}
					else {
						// Runs only when the game clock's year is past 2000. Each unit becomes 25
						// Time Mana, so 4 units give 100. The currency is reset even when it is
						// below 1, so a balance of 0.5 is dropped without any Time Mana.
						if(IdleTime.GetTime().Year > 2000) {
							if(PrimaryData.seasonalCurrency.IsGreaterThanOrEqualTo(1d)) {
								TextScript.ShowText("Seasonal Currency Converted", "Seasonal Currency Converted: " + new IdleNumber(PrimaryData.seasonalCurrency.toDouble() * 25d).StringVersionC() + " Time Mana acquired!");
								PrimaryData._timeMana.AddNumber(PrimaryData.seasonalCurrency.toDouble() * 25d);
							}
							PrimaryData.seasonalCurrency = new IdleNumber(0);
						}
					}
				}
				// The first rebirth rolls the queue that the second one offers and refreshes from.
				else {
					// Only the A slots are filled here. The B slots keep whatever values they
					// already hold.
					AlternateTimeline.nextTimelineA = RandomTimelineNumber();
					AlternateTimeline.nextTimelineA2 = RandomTimelineNumber();
					AlternateTimeline.nextTimelineA3 = RandomTimelineNumber();
					new SaveData().Save();
				}
				break;

			case RANDOM_DIMENSION:
				isSingleStory = true;
				List<string> dimensiontexts = RandomDimensionText();
				foreach(string s in dimensiontexts) {
					AddText(s, DWColor, false);
				}
				break;
		}
		// Unknown story numbers leave texts empty, and this guard keeps ShowText from indexing the
		// empty lists.
		if(texts.Count > 0) {
			ShowText(0);
		}
		// Two-speaker stories stop the SpeakerImage animator, while narrator stories leave it
		// running.
		if(!isSingleStory) {
			transform.Find("SpeakerImage").GetComponent<Animator>().enabled = false;
		}
	}
	#endregion Init()

	private void SetPickerData() {
		// Option i, counted from 0, names timeline i + 1, and SetTimelinePickers reverses this by
		// adding 1. Picker B starts at index 1, which is timeline 2, so its default differs from
		// picker A's index 0.
		Dropdown pickerA = transform.Find("DropdownA").transform.GetComponent<Dropdown>();
		Dropdown pickerB = transform.Find("DropdownB").transform.GetComponent<Dropdown>();
		List<string> options = new List<string>();
		for(int i = 1; i < AlternateTimeline.numTimelines+1; i++) {
			options.Add(AlternateTimeline.TimelineName(i));
		}
		pickerA.AddOptions(options);
		if(PrimaryData.StatueLevelTimelinePicker > 1) {
			pickerB.AddOptions(options);
			pickerB.value = 1;
		}
	}

	#region RandomTimeline()
	private float ChanceForAlternate() {
		return 0.5f;
	}

	public static int RandomTimelineNumber() {
		// Rolls are tried in order, and each is independent. There is a 2% chance of 2000 once
		// highestDimension reaches NextOmniline, then 2% for 21 from dimension 3, then 5% for 2001
		// when ReadyForDragons. Otherwise the result is uniform over 1..numTimelines. A call
		// consumes up to four draws from the shared Rand.
		if(PrimaryData.highestDimension >= AlternateTimeline.NextOmniline() && PrimaryData.Rand.NextDouble() < 0.02) {
			return 2000;
		}
		if(PrimaryData.highestDimension >= 3 && PrimaryData.Rand.NextDouble() < 0.02) {
			return 21;
		}
		if(AlternateTimeline.ReadyForDragons() && PrimaryData.Rand.NextDouble() < 0.05) {
			return 2001;
		}
		// Next(numTimelines) gives 0..numTimelines-1, and the +1 shifts it to 1-based ids. With 20
		// timelines, for example, the result is 1..20.
		int num = PrimaryData.Rand.Next(AlternateTimeline.numTimelines) + 1;
		return num;
	}
	#endregion

	#region Texts
	private List<string> AlternatePathText() {
		List<string> texts = new List<string>();
		// Next(2) gives 0 or 1, so each prompt appears half the time.
		switch(PrimaryData.Rand.Next(2)) {
			case 0:
				texts.Add("Before you lay two parallel timelines.  Which will you choose?");
				break;
			default:
				texts.Add("You must make a choice, Time Wizard!");
				break;
		}
		return texts;
	}

	private List<string> RandomRebirthText() {
		List<string> texts = new List<string>();
		// Next(6) gives 0..5, each equally likely. Case 4 reads the current Time Mana plus the
		// Time Mana waiting at the moment the text is built.
		switch(PrimaryData.Rand.Next(6)) {
			case 0:
				texts.Add("Your powers over time grow!  You'll no doubt rid this land of evil, soon...");
				break;
			case 1:
				texts.Add("Every Time Warp you perform, the powers of evil in this Dimension grow weaker!");
				break;
			case 2:
				texts.Add("Congratulations, Time Wizard!  Safe travels, until we meet again...");
				break;
			case 3:
				texts.Add("The Wheel is ever spinning.  Fantastic work!");
				break;
			case 4:
				texts.Add(new IdleNumber(PrimaryData._timeMana.toDouble() + PrimaryData._timeManaWaiting.toDouble()).StringVersionC() + " Time Mana to spend...  What powers will you gain, now?");
				break;
			case 5:
				texts.Add("The enemies of this dimension are crushed beneath your wheel!");
				break;
		}
		return texts;
	}

	private List<string> RandomDimensionText() {
		List<string> texts = new List<string>();
		// TownScript.wentDownDimension chooses the pair of lines. Next(1) always returns 0, so
		// each branch has exactly one outcome.
		if(TownScript.wentDownDimension) {
			switch(PrimaryData.Rand.Next(1)) {
				case 0:
					texts.Add("Retracing thy steps, on order to gain more power for the challenges ahead?");
					texts.Add("A wise strategy, mighty Wizard.  Grow in power, until the Time is right!");
					break;
			}
		}
		else {
			switch(PrimaryData.Rand.Next(1)) {
				case 0:
					texts.Add("Brave and noble, indeed...  Of the Universe's wizards, you are undoubtedly one of import.");
					texts.Add("The enemies in this dimension may be stronger than the last.  But do not fret!  Your powers are staggering!");
					break;
			}
		}
		return texts;
	}
	#endregion

	public void ClickAlternateTimeline2() {
		// A negative number means no season is running any more, so the method stops before
		// changing any state. Note that B is stored as 0 here rather than -1, and the queue is not
		// consumed.
		int seasonalNum = IdleTime.SeasonalTimelineNumber();
		if(seasonalNum < 0) {
			TextScript.ShowTempLabel("Timeline is no longer available!", 1f);
			return;
		}
		transform.Find("ButtonNormalOption").gameObject.SetActive(false);
		transform.Find("ButtonAlternateOption").gameObject.SetActive(false);
		transform.Find("ButtonAlternateOption2").gameObject.SetActive(false);
		transform.Find("DropdownA").gameObject.SetActive(false);
		transform.Find("DropdownB").gameObject.SetActive(false);
		AlternateTimeline.timelineA = new AlternateTimeline(seasonalNum);
		AlternateTimeline.timelineB = null;
		AlternateTimeline.currentTimelineA = seasonalNum;
		AlternateTimeline.currentTimelineB = 0;
		new SaveData().Save();
		// Data is saved before the town reads the new timeline settings.
		TownScript.GlobalSetTimelineData();
		if(AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_HALLOWEEN)) {
			SoundEffectScript.PlayMusic("Crypt");
		}
		else {
			SoundEffectScript.PlayMusic("The Wheel Returns");
		}
		FadeOut();
	}

	public void SetTimelinePickers() {
		if(PrimaryData.StatueLevelTimelinePicker > 0) {
			// A dropdown index plus 1 gives the timeline id. If it matches the current B, picker
			// A's value is moved to a different index.
			AlternateTimeline.currentTimelineA = transform.Find("DropdownA").transform.GetComponent<Dropdown>().value + 1;
			if(AlternateTimeline.currentTimelineB == AlternateTimeline.currentTimelineA) {
				if(AlternateTimeline.currentTimelineB == 0) {
					transform.Find("DropdownA").transform.GetComponent<Dropdown>().value = 1;
				}
				else {
					transform.Find("DropdownA").transform.GetComponent<Dropdown>().value = 0;
				}
			}
		}
		if(PrimaryData.StatueLevelTimelinePicker > 1) {
			AlternateTimeline.currentTimelineB = transform.Find("DropdownB").transform.GetComponent<Dropdown>().value + 1;
			// On a clash, B is moved to a different timeline and read back. With A = 1, B goes to
			// index 1, which is timeline 2. With A = 5, B goes to index 0, which is timeline 1.
			if(AlternateTimeline.currentTimelineB == AlternateTimeline.currentTimelineA) {
				if(AlternateTimeline.currentTimelineA > 1) {
					transform.Find("DropdownB").transform.GetComponent<Dropdown>().value = 0;
				}
				else {
					transform.Find("DropdownB").transform.GetComponent<Dropdown>().value = 1;
				}
				AlternateTimeline.currentTimelineB = transform.Find("DropdownB").transform.GetComponent<Dropdown>().value + 1;
			}
		}
		// The offer text is rebuilt the same way SetNewRandomTimeline builds it, but without
		// shifting the queue or counting a refresh.
		texts = AlternatePathText();
		atla = new AlternateTimeline(AlternateTimeline.currentTimelineA);
		// With only one picker, atlb is not rebuilt and keeps the second timeline from the last
		// random offer, if there was one.
		if(PrimaryData.StatueLevelTimelinePicker > 1) {
			atlb = new AlternateTimeline(AlternateTimeline.currentTimelineB);
		}
		string timelineText = "Alternate Timeline\n\n";
		timelineText += "* " + atla.TimelineDescription() + "\n";
		if(atlb != null) {
			timelineText += "* " + atlb.TimelineDescription();
		}
		float timeMods = atla.TMModifier();
		if(atlb != null) {
			timeMods *= atlb.TMModifier();
		}
		timelineText += "\n\nRewards: " + timeMods + "x TM, Unique Equipment and/or Modifiers";
		transform.Find("ButtonAlternateOption").transform.Find("Text").transform.GetComponent<Text>().text = timelineText;
	}

	public void ClickAlternateTimeline() {
		// This needs atla to be set, which SetNewRandomTimeline does at rebirth. It commits the
		// offered pair to AlternateTimeline.timelineA and timelineB and to the current ids.
		transform.Find("ButtonNormalOption").gameObject.SetActive(false);
		transform.Find("ButtonAlternateOption").gameObject.SetActive(false);
		transform.Find("ButtonAlternateOption2").gameObject.SetActive(false);
		AlternateTimeline.timelineA = atla;
		AlternateTimeline.timelineB = atlb;
		AlternateTimeline.currentTimelineA = atla.timelineID;
		if(atlb != null) {
			AlternateTimeline.currentTimelineB = atlb.timelineID;
		}
		else {
			AlternateTimeline.currentTimelineB = -1;
		}
		// For these timelines, the warp count is set to one below the next such dimension. For
		// example, a NextOmniline of 10 stores 9.
		if(AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_OMNI)) {
			PrimaryData.timesDimensionWarped = AlternateTimeline.NextOmniline()-1;
		}
		else if(AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_PRISMATIC)) {
			PrimaryData.timesDimensionWarped = AlternateTimeline.NextPrismaticTimeline()-1;
		}
		TownScript.GlobalSetTimelineData();
		// Every current hero's equipment is added to storage and the six recruitment lists are
		// emptied. Then up to four new level-1 heroes fill slots 1 to 4, and each is also added to
		// the list of its kind.
		if(AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_HEROES_DESTINY)) {
			foreach(HeroData h in PrimaryData.HeroList()) {
				foreach(Item i in h.AllEquipment()) {
					StorageScript.AddItem(i);
				}
			}
			RecruitmentBuildingScript.TavernHeroes = new List<HeroData>();
			RecruitmentBuildingScript.ForestHeroes = new List<HeroData>();
			RecruitmentBuildingScript.FactoryHeroes = new List<HeroData>();
			RecruitmentBuildingScript.GraveyardHeroes = new List<HeroData>();
			RecruitmentBuildingScript.NestHeroes = new List<HeroData>();
			RecruitmentBuildingScript.MagicHeroes = new List<HeroData>();
			// offset counts the unlocked buildings, from 0 to 4. n = Rand.Next(offset + 1) then
			// picks among the first offset + 1 switch cases; with two unlocked, n is 0, 1 or 2,
			// which gives tavern, beast or undead.
			int offset = 0;
			if(RecruitmentBuildingScript.ForestUnlocked) { offset++; }
			if(RecruitmentBuildingScript.GraveyardUnlocked) { offset++; }
			if(RecruitmentBuildingScript.FactoryUnlocked) { offset++; }
			if(RecruitmentBuildingScript.NestUnlocked) { offset++; }

			for(int i = 1; i < 5; i++) {
				HeroData h = HeroData.RandomHero(1, true);
				int n = PrimaryData.Rand.Next(offset + 1);
				// Forced kinds override the roll. The dragon check comes after the animal check,
				// so it wins when both timelines are active.
				if(AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_ANIMAL_KINGDOM)) {
					n = 1;
				}
				if(AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_DRAGONS)) {
					n = 4;
				}
				switch(n) {
					case 0:
						h = HeroData.RandomHero(1, true);
						TownScript.SetHero(h, i);
						RecruitmentBuildingScript.TavernHeroes.Add(h);
						break;
					case 1:
						h = HeroData.RandomBeast(1, true);
						TownScript.SetHero(h, i);
						RecruitmentBuildingScript.ForestHeroes.Add(h);
						break;
					case 2:
						h = HeroData.RandomUndead(1, true);
						TownScript.SetHero(h, i);
						RecruitmentBuildingScript.GraveyardHeroes.Add(h);
						break;
					case 3:
						h = HeroData.RandomMachine(1, true);
						TownScript.SetHero(h, i);
						RecruitmentBuildingScript.FactoryHeroes.Add(h);
						break;
					case 4:
						h = HeroData.RandomDragon(1, true);
						TownScript.SetHero(h, i);
						RecruitmentBuildingScript.NestHeroes.Add(h);
						break;
				}
				switch(i) {
					case 1:
						PrimaryData.hero1 = h;
						break;
					case 2:
						PrimaryData.hero2 = h;
						break;
					case 3:
						PrimaryData.hero3 = h;
						break;
					case 4:
						PrimaryData.hero4 = h;
						break;
				}
				// Setting i to 5 ends the loop after slot 1, and slots 2 to 4 are left empty.
				if(AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_ONLY_ONE)) {
					i = 5;
					PrimaryData.hero2 = null;
					PrimaryData.hero3 = null;
					PrimaryData.hero4 = null;
				}
			}
			new SaveData().Save();
			if(AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_HALLOWEEN)) {
				SoundEffectScript.PlayMusic("Crypt");
			}
			else {
				SoundEffectScript.PlayMusic("The Wheel Returns");
			}
		}
		else if(AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_ONLY_ONE)) {
			if(PrimaryData.hero2 != null) {
				foreach(Item i in PrimaryData.hero2.AllEquipment()) {
					EquipPopupScript.RemoveEquipment(PrimaryData.hero2, i.type, true);
				}
			}
			if(PrimaryData.hero3 != null) {
				foreach(Item i in PrimaryData.hero3.AllEquipment()) {
					EquipPopupScript.RemoveEquipment(PrimaryData.hero3, i.type, true);
				}
			}
			if(PrimaryData.hero4 != null) {
				foreach(Item i in PrimaryData.hero4.AllEquipment()) {
					EquipPopupScript.RemoveEquipment(PrimaryData.hero4, i.type, true);
				}
			}
			PrimaryData.hero2 = null;
			PrimaryData.hero3 = null;
			PrimaryData.hero4 = null;
		}
		new SaveData().Save();
		FadeOut();
	}

	public void ClickNormal() {
		// Clears the current timelines and writes a fresh pair straight into the next slot,
		// leaving next2 and next3 untouched. B is rolled half the time, and only an equal pair is
		// cleared here. ClickNext then finds the single choice prompt is the last line and ends
		// the screen.
		transform.Find("DropdownA").gameObject.SetActive(false);
		transform.Find("DropdownB").gameObject.SetActive(false);
		AlternateTimeline.timelineA = null;
		AlternateTimeline.timelineB = null;
		AlternateTimeline.currentTimelineA = -1;
		AlternateTimeline.currentTimelineB = -1;
		AlternateTimeline.nextTimelineA = RandomTimelineNumber();
		if(PrimaryData.Rand.NextDouble() < 0.5) {
			AlternateTimeline.nextTimelineB = RandomTimelineNumber();
		}
		else {
			AlternateTimeline.nextTimelineB = -1;
		}
		if(AlternateTimeline.nextTimelineB == AlternateTimeline.nextTimelineA) {
			AlternateTimeline.nextTimelineB = -1;
		}
		new SaveData().Save();
		if(AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_HALLOWEEN)) {
			SoundEffectScript.PlayMusic("Crypt");
		}
		else {
			SoundEffectScript.PlayMusic("The Wheel Returns");
		}
		ClickNext();
	}

	public void ClickNext() {
		// Hides Next until Update shows it again after secondsSinceText has been reset below.
		if(isSingleStory) {
			transform.Find("TextFrame").transform.Find("NextButton").gameObject.SetActive(false);
		}
		else {
			transform.Find("TextFrameLeft").transform.Find("NextButton").gameObject.SetActive(false);
			transform.Find("TextFrameRight").transform.Find("NextButton").gameObject.SetActive(false);
		}
		if(currentTextIndex < texts.Count - 1) {
			secondsSinceText = 0f;
			currentTextIndex++;
			ShowText(currentTextIndex);
		}
		else {
			// On the last line, the town applies the timeline settings and the screen fades out.
			TownScript.GlobalSetTimelineData();
			FadeOut();
		}
	}

	public void FadeOut() {
		// The ordinary path destroys the object 1.5 seconds after the fade starts. The evil wizard
		// path keeps the object alive so that Update can run the 8-second countdown.
		GraphicFunctions.FadeOutIn();
		if(!evilWizard) {
			Destroy(this.gameObject, 1.5f);
		}
		if(evilWizard) {
			secondsToDWBoss = 8f;
		}
	}

	public void ShowText(int index) {
		// The line shown is the one at currentTextIndex, and every caller passes that same value.
		// Alpha starts at 0 so that Update fades it in. In two-speaker stories only the frame for
		// this line's side stays active.
		if(textObject == null && isSingleStory) {
			textObject = transform.Find("TextFrame").transform.Find("Text").transform.GetComponent<Text>();
		}
		else if(textObjectLeft == null && !isSingleStory) {
			textObjectLeft = transform.Find("TextFrameLeft").transform.Find("Text").transform.GetComponent<Text>();
			textObjectRight = transform.Find("TextFrameRight").transform.Find("Text").transform.GetComponent<Text>();
		}
		currentTextColor = colors[currentTextIndex];
		if(isSingleStory) {
			textObject.color = new Color(currentTextColor.r, currentTextColor.g, currentTextColor.b, 0f);
			textObject.text = texts[currentTextIndex];
		}
		else {
			if(isRights[currentTextIndex]) {
				textObjectRight.color = new Color(currentTextColor.r, currentTextColor.g, currentTextColor.b, 0f);
				textObjectRight.text = texts[currentTextIndex];

				transform.Find("TextFrameLeft").gameObject.SetActive(false);
				transform.Find("TextFrameRight").gameObject.SetActive(true);
			}
			else {
				textObjectLeft.color = new Color(currentTextColor.r, currentTextColor.g, currentTextColor.b, 0f);
				textObjectLeft.text = texts[currentTextIndex];

				transform.Find("TextFrameLeft").gameObject.SetActive(true);
				transform.Find("TextFrameRight").gameObject.SetActive(false);
			}
		}
	}

	void Start() {
		// Clears gemClicked so that a flag left set by an earlier screen does not block
		// ClickGemRefresh. This method reads isSingleStory, so InitText has to run before Start to
		// hide the right buttons.
		gemClicked = false;
		if(isSingleStory) {
			transform.Find("TextFrame").transform.Find("NextButton").gameObject.SetActive(false);
		}
		else {
			transform.Find("TextFrameLeft").transform.Find("NextButton").gameObject.SetActive(false);
			transform.Find("TextFrameRight").transform.Find("NextButton").gameObject.SetActive(false);
		}
	}

	void Update() {
		// The countdown starts at 8. Setup runs once 1.5 seconds have passed, and t is the time
		// since that mark. Dots appear at t = 1.5, 2.5 and 3.5, and scene 2 loads at t = 6, while
		// 0.5 seconds still remain. The state checks read travelPrefab only when t is at least
		// 1.5, which is after setup has created it.
		if(secondsToDWBoss > 0) {
			secondsToDWBoss -= Time.deltaTime;
			if(dwbossupdated == false && secondsToDWBoss <= 8f-1.5f) {
				dwbossupdated = true;
				// The one-time setup clears the town click flags, refreshes every hero, targets
				// DWBoss at level 1, sets Level.level, and puts the traveling overlay under
				// Canvas.
				TownScript.objectClicked = false;
				foreach(HeroData h in PrimaryData.HeroList()) {
					h.Refresh();
				}
				TownScript.mapClicked = false;
				MapScript.target = "DWBoss";
				MapScript.targetLevel = 1;
				Level.level = Level.DW_BOSS;
				travelPrefab = (GameObject)Instantiate(Resources.Load("travelingPrefab") as GameObject);
				travelPrefab.transform.SetParent(GameObject.Find("Canvas").transform, false);
				travelPrefab.transform.Find("Text").transform.GetComponent<Text>().text = "Preparing to Duel the Wizard";
				MapScript.SetTravelingAnimation(travelPrefab);
			}
			float t = (8f-1.5f) - secondsToDWBoss;
			if(state == 0) {
				if(t >= 1.5f) {
					travelPrefab.transform.Find("Text (1)").transform.GetComponent<Text>().text = ".";
					state++;
				}
			}
			else if(state == 1) {
				if(t >= 2.5f) {
					travelPrefab.transform.Find("Text (1)").transform.GetComponent<Text>().text = "..";
					state++;
				}
			}
			else if(state == 2) {
				if(t >= 3.5f) {
					travelPrefab.transform.Find("Text (1)").transform.GetComponent<Text>().text = "...";
					state++;
				}
			}
			else if(state == 3) {
				if(t >= 6f) {
					// Adds the time spent in this scene to the stored load time before the scene
					// changes.
					PrimaryData.dateTimeAtSceneLoad = PrimaryData.dateTimeAtSceneLoad.AddSeconds(Time.timeSinceLevelLoad);
					SceneManager.LoadScene(2);
				}
			}
		}

		// Update can run before any ShowText call, for example when the story number added no
		// lines, so the lookup is repeated here.
		if(textObject == null && isSingleStory) {
			textObject = transform.Find("TextFrame").transform.Find("Text").transform.GetComponent<Text>();
		}
		else if(textObjectLeft == null && !isSingleStory) {
			textObjectLeft = transform.Find("TextFrameLeft").transform.Find("Text").transform.GetComponent<Text>();
			textObjectRight = transform.Find("TextFrameRight").transform.Find("Text").transform.GetComponent<Text>();
		}
		// Alpha rises as secondsSinceText / 2, so one second in it is 0.5. In two-speaker mode
		// both texts are faded even though one frame is hidden.
		if(secondsSinceText < 3f) {
			secondsSinceText += Time.deltaTime;
			if(secondsSinceText < 2f) {
				if(isSingleStory) {
					textObject.color = new Color(currentTextColor.r, currentTextColor.g, currentTextColor.b, secondsSinceText / 2f);
				}
				else {
					textObjectLeft.color = new Color(currentTextColor.r, currentTextColor.g, currentTextColor.b, secondsSinceText / 2f);
					textObjectRight.color = new Color(currentTextColor.r, currentTextColor.g, currentTextColor.b, secondsSinceText / 2f);
				}
			}
			// Next appears after 3 seconds, or on the first frame once highestDimension is above
			// 2. It never appears while atla is set, because a timeline offer is answered with the
			// choice buttons.
			if(secondsSinceText >= 3f || PrimaryData.highestDimension > 2) {
				if(atla == null) {
					if(isSingleStory) {
						transform.Find("TextFrame").transform.Find("NextButton").gameObject.SetActive(true);
					}
					else {
						transform.Find("TextFrameLeft").transform.Find("NextButton").gameObject.SetActive(true);
						transform.Find("TextFrameRight").transform.Find("NextButton").gameObject.SetActive(true);
					}
				}
			}
		}
	}
}
