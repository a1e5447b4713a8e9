/*
 * Runs the town screen. On the first entry of the process it loads the save; on every entry it
 * does post-run bookkeeping, then refreshes hero slots, the pet, resource counters and the
 * timeline-dependent decorations. Clicks on buildings and buttons pass through shared static flags
 * (objectClicked, invClicked, mapClicked, clickBlocked and per-panel flags), so a repeated tap
 * cannot open another copy of a panel that is still open, and tutorials can limit input to one
 * target. An accepted click loads a prefab from Resources and parents it under the object named
 * Canvas. Static wrappers let other scripts reach the TownScript on Canvas. Start does setup and
 * calls PostStart, Update advances every countdown by frame time, and pause and resume turn
 * elapsed wall time into away-time processing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using GooglePlayGames;
using TapjoyUnity;

//Handles town interaction.

public class TownScript : MonoBehaviour
{

    /// <summary>
    /// Static, so it survives scene reloads. It is true only until the first Start of the process
    /// loads the save and clears it, and OnApplicationPause ignores pauses while it is still true.
    /// </summary>
    public static bool firstLoad = true;
    private GameObject SnowflakeObject;
    private Transform SnowflakeLayer;
    private float secondsSinceSnowflake = 0f;
    public float musicVolume = 0.8f;
    /// <summary>
    /// Start passes LoadTime to away-time processing only when LoadTimeSynced is true, and passes
    /// it to the time-sync prompt when IdleTime has no time. This class only reads both values.
    /// </summary>
    public static DateTime LoadTime;
    public static bool LoadTimeSynced;
    private bool inEndless = false;
    /// <summary>
    /// The moment the app was paused, estimated in OnApplicationPause as the scene-load time plus
    /// secondsSinceStarted. On resume it is the start point given to away-time processing or to the
    /// sync prompt.
    /// </summary>
    public static DateTime pauseTime;
    /// <summary>
    /// invClicked, mapClicked and objectClicked guard against re-entry. A handler sets its flag
    /// before opening a panel and returns early while the flag is set, so repeated taps cannot
    /// stack copies. In this class objectClicked is cleared only by the Storage branch of
    /// ClickBuilding and by the exit-to-title path in Update.
    /// </summary>
    public static bool invClicked = false;
    public static bool mapClicked = false;
    public static bool objectClicked = false;
    /// <summary>
    /// When set, PostStart shows the resting notice if no story or message took priority, and then
    /// clears it.
    /// </summary>
    public static bool vetsResting = false;
    /// <summary>
    /// PostStart consumes this by calling ShowAchievementExclam, which plays the sound, lights the
    /// marker and resets the flag.
    /// </summary>
    public static bool showAchievementExclam = false;
    /// <summary>
    /// Start opens the rating prompt only while this is false. This class reads it and never sets
    /// it.
    /// </summary>
    public static bool ratingShownThisSession = false;
    /// <summary>
    /// Static zoom step that ClickZoomIn and ClickZoomOut keep within 1..3, so the chosen level
    /// survives a scene reload. SetZoom turns it into a scale and a scroll offset.
    /// </summary>
    private static int CurrentZoomLevel = 2;
    /// <summary>
    /// Seconds of Update time since the scene started or since the last successful resume. It is
    /// added to the scene-load time to estimate when a pause happened.
    /// </summary>
    private float secondsSinceStarted = 0f;
    /// <summary>
    /// ClickHero sets this before opening the character panel and refuses further hero clicks while
    /// it is set.
    /// </summary>
    public static bool heroClicked = false;

    Vector2 touchToWorldA;
    Vector2 touchToWorldB;

    /// <summary>
    /// Current uniform scale of the town background, kept between minScale and maxScale by Zoom and
    /// SetZoom.
    /// </summary>
    private float currentZoomScale = 1f;
    private float maxScale = 3.75f;
    private float minScale = 0.8f;

    /// <summary>
    /// Number of the boss most recently beaten, which PostStart reads to pick a story. -1 means
    /// none, and PostStart sets it back to -1 after every use.
    /// </summary>
    public static int BossNumBeaten = -1;
    /// <summary>
    /// Both images are fetched in PostStart, and Update toggles map2Image to animate the map. Start
    /// calls PostStart, so both are set before the first Update.
    /// </summary>
    private Image map1Image;
    private Image map2Image;
    private bool map2ImageOn = false;
    /// <summary>
    /// Countdown to the next map flip. The first flip comes after 4 seconds and each later one
    /// after 3.
    /// </summary>
    private float secondsToToggleMapImage = 4f;

    /// <summary>
    /// One-shot flags that PostStart consumes. justRebirthed and justDimensionWarped pick a story
    /// and are cleared, and justRebirthed also skips SetTimelineData. justUnlockedDragon shows its
    /// message and is cleared in that branch. wentDownDimension is only cleared here.
    /// </summary>
    public static bool justRebirthed = false;
    public static bool justDimensionWarped = false;
    public static bool justUnlockedDragon = false;
    public static bool wentDownDimension = false;
    /// <summary>
    /// When set and RebirthStoryShown is false, PostStart explains Time Mana once and marks the
    /// story as shown.
    /// </summary>
    public static bool firstRebirthPoints = false;

    /// <summary>
    /// When true, Start lights the collection notice after PostStart has run.
    /// </summary>
    public static bool CollectionNoticeOn = false;

    public static List<string> NewCollectionItems;

    /// <summary>
    /// Tutorial gate. While true, ClickBuilding accepts only the building named in
    /// clickBlockBuilding and lifts the gate when it is clicked, and ClickLeaveTown accepts the
    /// click only when that name is "Map". ClickWizardPowers, ClickInventory, ClickStats,
    /// ClickAchievements, ClickHero and ClickEndless ignore the click.
    /// </summary>
    public static bool clickBlocked = false;
    public static string clickBlockBuilding = string.Empty;
    /// <summary>
    /// State for the double press of the back key. backButtonPressed opens a 3-second window, and
    /// secondsSinceBackButton measures it.
    /// </summary>
    private float secondsSinceBackButton;
    private bool backButtonPressed;

    /// <summary>
    /// Collects the filled party slots in slot order 1 to 4 and skips empty ones, so the list holds
    /// 0 to 4 heroes. With only slots 1 and 3 filled, the result is [hero1, hero3].
    /// </summary>
    public static List<HeroData> HeroesInParty()
    {
        List<HeroData> list = new List<HeroData>();
        if (PrimaryData.hero1 != null)
        {
            list.Add(PrimaryData.hero1);
        }
        if (PrimaryData.hero2 != null)
        {
            list.Add(PrimaryData.hero2);
        }
        if (PrimaryData.hero3 != null)
        {
            list.Add(PrimaryData.hero3);
        }
        if (PrimaryData.hero4 != null)
        {
            list.Add(PrimaryData.hero4);
        }
        return list;
    }

    /// <summary>
    /// Opens a building panel after a fixed series of gates. An open inventory rejects everything
    /// before the sound plays. The tutorial gate is then checked and lifted, and timeline and
    /// unlock rules reject some buildings with or without a message. Only after all of these is
    /// objectClicked claimed, so a rejected click never leaves the flag set. The open sound plays
    /// as soon as the inventory check passes, even if a later gate rejects the click.
    /// </summary>
    public void ClickBuilding(string prefabName) //click a building from the world map
    {
        if (invClicked)
        {
            return;
        }
        SoundEffectScript.PlayOpen();
        // During a tutorial only the highlighted building gets through. Passing removes both the
        // gate and its on-screen target.
        if (clickBlocked)
        {
            if (prefabName != clickBlockBuilding)
            {
                return;
            }
            else
            {
                clickBlocked = false;
                clickBlockBuilding = string.Empty;
                TextScript.RemoveTutorialTarget();
            }
        }
        // prefabToLoad may be remapped below, while prefabName keeps the clicked name for the
        // shop-type dispatch at the end.
        string prefabToLoad = prefabName;
        // Under TIMELINE_HEROES_DESTINY all six recruitment buildings refuse with the same
        // message.
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_HEROES_DESTINY) && (prefabToLoad == "TavernPrefab" || prefabToLoad == "ForestPrefab" || prefabToLoad == "GraveyardPrefab" || prefabToLoad == "FactoryPrefab" || prefabToLoad == "NestPrefab" || prefabToLoad == "MagicPrefab"))
        {
            TextScript.ShowTempLabel("Your Heroes of Destiny have been determined.  You have no need for such buildings.", 2f);
            return;
        }
        if (prefabToLoad == "ForestPrefab" && !RecruitmentBuildingScript.ForestUnlocked)
        {
            return;
        }
        if (prefabToLoad == "GraveyardPrefab" && !RecruitmentBuildingScript.GraveyardUnlocked)
        {
            return;
        }
        // The Temple stays closed only for a player who has never rebirthed and whose pending,
        // claimed and spent Time Mana are each below 1. Any one of them reaching 1 opens it.
        if (prefabToLoad == "RebirthPrefab" && PrimaryData.timesRebirthed == 0.0 && PrimaryData._timeManaWaiting.toDouble() < 1.0 && PrimaryData._timeMana.toDouble() < 1.0 && Stats.totalTimeManaSpent < 1.0)
        {
            TextScript.ShowTempLabel("You have not yet gained the Time Mana needed to access the Temple...", 2f);
            return;
        }
        // Under TIMELINE_FULL_MOON every shop-type building is closed, including the crafting
        // ones.
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_FULL_MOON) && (prefabToLoad == "BlacksmithPrefab" || prefabToLoad == "WeaponShop" || prefabToLoad == "ArmorShop" || prefabToLoad == "PotionShop" || prefabToLoad == "AccessoryShop" || prefabToLoad == "EnchanterPrefab" || prefabToLoad == "AlchemistPrefab" || prefabToLoad == "ManasmithPrefab" || prefabToLoad == "JewelerPrefab"))
        {
            TextScript.ShowTempLabel("Shop is closed.", 1.5f);
            return;
        }
        if (prefabToLoad == "BlacksmithPrefab" && BuilderScript.BlacksmithLevel < 1)
        {
            return;
        }
        // A locked nest and the nest under TIMELINE_ANIMAL_KINGDOM both show the same abandonment
        // message. The magic building below works the same way.
        if (prefabToLoad == "NestPrefab" && (!RecruitmentBuildingScript.NestUnlocked || AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_ANIMAL_KINGDOM)))
        {
            TextScript.ShowTempLabel("Dragons have abandoned this realm.", 1f);
            return;
        }
        if (prefabToLoad == "MagicPrefab" && (!RecruitmentBuildingScript.MagicUnlocked || AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_ANIMAL_KINGDOM)))
        {
            TextScript.ShowTempLabel("Magical creatures have abandoned this realm.", 1f);
            return;
        }
        if (prefabToLoad == "TavernPrefab" && AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_ANIMAL_KINGDOM))
        {
            TextScript.ShowTempLabel("Humans have abandoned this realm.", 1f);
            return;
        }
        if (prefabToLoad == "GraveyardPrefab" && AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_ANIMAL_KINGDOM))
        {
            TextScript.ShowTempLabel("Undead have abandoned this realm.", 1f);
            return;
        }
        if (prefabToLoad == "FactoryPrefab" && AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_ANIMAL_KINGDOM))
        {
            TextScript.ShowTempLabel("Machines have abandoned this realm.", 1f);
            return;
        }
        if (prefabToLoad == "TrainingGroundsPrefab" && AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_FASTER_STRONGER))
        {
            TextScript.ShowTempLabel("The Training Grounds are currently closed.", 1.5f);
            return;
        }
        // Under TIMELINE_DRAGONS every recruitment building except the nest is refused.
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_DRAGONS) && (prefabToLoad == "TavernPrefab" || prefabToLoad == "MagicPrefab" || prefabToLoad == "GraveyardPrefab" || prefabToLoad == "FactoryPrefab" || prefabToLoad == "ForestPrefab"))
        {
            TextScript.ShowTempLabel("Only dragons exist live this realm.", 1.5f);
            return;
        }
        // objectClicked is claimed here, after every rejection, so none of the gates above can
        // leave it stuck.
        if (objectClicked)
        {
            return;
        }
        objectClicked = true;
        // Storage opens through ClickInventory, which returns at once while objectClicked is true,
        // so the flag must be released before the call.
        if (prefabToLoad == "Storage")
        {
            objectClicked = false;
            ClickInventory(true);
            return;
        }
        // The four shops share one prefab. The init value at the end tells it which one it is: 1
        // weapon, 2 armor, 3 potion, 4 accessory.
        if (prefabName == "WeaponShop" || prefabName == "ArmorShop" || prefabName == "PotionShop" || prefabName == "AccessoryShop")
        {
            prefabToLoad = "ShopPrefab";
        }
        // The seasonal building maps to a prefab chosen by the active timeline. With neither of
        // these two timelines active, the name "SeasonalShop" is loaded unchanged.
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_WINTER) && prefabName == "SeasonalShop")
        {
            prefabToLoad = "WinterShop";
        }
        else if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_EASTER) && prefabName == "SeasonalShop")
        {
            prefabToLoad = "EasterShop";
        }
        // All six recruitment buildings load the same TavernPrefab, and SetData selects which one
        // it shows: 1 Tavern, 2 Forest, 3 Graveyard, 4 Factory, 5 Nest, 6 Magic.
        if (prefabToLoad == "TavernPrefab" || prefabToLoad == "ForestPrefab" || prefabToLoad == "GraveyardPrefab" || prefabToLoad == "FactoryPrefab" || prefabToLoad == "NestPrefab" || prefabToLoad == "MagicPrefab")
        {
            GameObject gameObject = (GameObject)Instantiate(Resources.Load("TavernPrefab"));
            gameObject.transform.SetParent(GameObject.Find("Canvas").transform, false);
            switch (prefabToLoad)
            {
                case "TavernPrefab":
                    gameObject.GetComponent<RecruitmentBuildingScript>().SetData(1);
                    return;
                case "ForestPrefab":
                    gameObject.GetComponent<RecruitmentBuildingScript>().SetData(2);
                    return;
                case "GraveyardPrefab":
                    gameObject.GetComponent<RecruitmentBuildingScript>().SetData(3);
                    return;
                case "FactoryPrefab":
                    gameObject.GetComponent<RecruitmentBuildingScript>().SetData(4);
                    return;
                case "NestPrefab":
                    gameObject.GetComponent<RecruitmentBuildingScript>().SetData(5);
                    return;
                case "MagicPrefab":
                    gameObject.GetComponent<RecruitmentBuildingScript>().SetData(6);
                    break;
                default:
                    return;
            }
        }
        else
        {
            // Any other name is loaded from Resources unchanged, so building names passed in must
            // match resource paths.
            GameObject gameObject2 = (GameObject)Instantiate(Resources.Load(prefabToLoad));
            gameObject2.transform.SetParent(GameObject.Find("Canvas").transform, false);
            if (prefabName == "WeaponShop")
            {
                gameObject2.transform.GetComponent<ShopScript>().init(1);
                return;
            }
            if (prefabName == "ArmorShop")
            {
                gameObject2.transform.GetComponent<ShopScript>().init(2);
                return;
            }
            if (prefabName == "PotionShop")
            {
                gameObject2.transform.GetComponent<ShopScript>().init(3);
                return;
            }
            if (prefabName == "AccessoryShop")
            {
                gameObject2.transform.GetComponent<ShopScript>().init(4);
            }
        }
    }

    /// <summary>
    /// Builds the timeline popup text. A dimension header comes first, only after at least one
    /// warp; two warps show "~ Dimension 3 ~". The descriptions of timeline A and then B follow. If
    /// only B exists, the text starts with two newlines.
    /// </summary>
    public void ClickTimelineButton()
    {
        string text = string.Empty;
        if (PrimaryData.timesDimensionWarped > 0.0)
        {
            text += "~ Dimension " + (PrimaryData.timesDimensionWarped + 1.0) + " ~\n\n";
        }
        if (AlternateTimeline.timelineA != null)
        {
            text += AlternateTimeline.timelineA.TimelineDescription();
        }
        if (AlternateTimeline.timelineB != null)
        {
            text = text + "\n\n" + AlternateTimeline.timelineB.TimelineDescription();
        }
        TextScript.ShowText("Timeline", text);
    }

    /// <summary>
    /// During a tutorial only the map target gets through, and using it lifts the gate. mapClicked
    /// then stops a second map from opening.
    /// </summary>
    public void ClickLeaveTown()
    {
        SoundEffectScript.PlayOpen();
        if (clickBlocked && clickBlockBuilding != "Map")
        {
            return;
        }
        if (clickBlocked)
        {
            clickBlocked = false;
            TextScript.RemoveTutorialTarget();
        }
        if (mapClicked)
        {
            return;
        }
        mapClicked = true;
        GameObject gameObject = (GameObject)Instantiate(Resources.Load("MapItems/MapPrefab"));
        gameObject.transform.SetParent(GameObject.Find("Canvas").transform, false);
    }

    /// <summary>
    /// Unlike ClickBuilding, this checks objectClicked before the sound, so a click blocked that
    /// way is silent. The panel's own static open flag prevents duplicate panels.
    /// </summary>
    public void ClickWizardPowers()
    {
        if (objectClicked)
        {
            return;
        }
        SoundEffectScript.PlayOpen();
        if (clickBlocked)
        {
            return;
        }
        if (WizardPowerPanelScript.open)
        {
            return;
        }
        WizardPowerPanelScript.open = true;
        GameObject gameObject = (GameObject)Instantiate(Resources.Load("WizardPowerPrefab"));
        gameObject.transform.SetParent(GameObject.Find("Canvas").transform, false);
    }

    /// <summary>
    /// Opens storage when inStorage is true and the inventory otherwise. Both share invClicked, so
    /// while either one is open neither can open again, and ClickBuilding ignores all buildings.
    /// </summary>
    public void ClickInventory(bool inStorage)
    {
        if (objectClicked)
        {
            return;
        }
        SoundEffectScript.PlayOpen();
        if (clickBlocked)
        {
            return;
        }
        if (invClicked)
        {
            return;
        }
        invClicked = true;
        if (inStorage)
        {
            GameObject gameObject = (GameObject)Instantiate(Resources.Load("StoragePrefab"));
            gameObject.transform.SetParent(GameObject.Find("Canvas").transform, false);
            return;
        }
        GameObject gameObject2 = (GameObject)Instantiate(Resources.Load("InventoryPrefab"));
        gameObject2.transform.SetParent(GameObject.Find("Canvas").transform, false);
    }

    /// <summary>
    /// The collection notice is cleared before the objectClicked guard, so even a click that is
    /// then ignored clears the icon.
    /// </summary>
    public void ClickCollection()
    {
        SetNoticeIcon(false);
        if (objectClicked)
        {
            return;
        }
        SoundEffectScript.PlayOpen();
        if (!objectClicked)
        {
            objectClicked = true;
        }
        GameObject gameObject = (GameObject)Instantiate(Resources.Load("CollectionPrefab"));
        gameObject.transform.SetParent(GameObject.Find("Canvas").transform, false);
    }

    /// <summary>
    /// Claims objectClicked and opens the store. The tutorial gate is not checked here.
    /// </summary>
    public void ClickIAPStore()
    {
        if (objectClicked)
        {
            return;
        }
        SoundEffectScript.PlayOpen();
        if (!objectClicked)
        {
            objectClicked = true;
        }
        GameObject gameObject = (GameObject)Instantiate(Resources.Load("IAPStorePrefab"));
        gameObject.transform.SetParent(GameObject.Find("Canvas").transform, false);
    }

    /// <summary>
    /// Uses AccoladesScript.Clicked instead of objectClicked, so it can open while a building panel
    /// holds that flag. Opening it hides the notice that GlobalSetAchievementNotice lights.
    /// </summary>
    public void ClickStats()
    {
        SoundEffectScript.PlayOpen();
        if (clickBlocked)
        {
            return;
        }
        if (AccoladesScript.Clicked)
        {
            return;
        }
        AccoladesScript.Clicked = true;
        GameObject gameObject = (GameObject)Instantiate(Resources.Load("NewAchievementsPrefab"));
        gameObject.transform.SetParent(GameObject.Find("Canvas").transform, false);
        base.transform.Find("StatsButton").transform.Find("Notice").gameObject.SetActive(false);
    }

    /// <summary>
    /// Same objectClicked pattern as ClickIAPStore. The tutorial gate is not consulted.
    /// </summary>
    public void ClickSettings()
    {
        if (objectClicked)
        {
            return;
        }
        SoundEffectScript.PlayOpen();
        if (!objectClicked)
        {
            objectClicked = true;
        }
        GameObject gameObject = (GameObject)Instantiate(Resources.Load("SettingsPrefab"));
        gameObject.transform.SetParent(GameObject.Find("Canvas").transform, false);
    }

    /// <summary>
    /// Guarded by the tutorial gate and AchievementsScript.Clicked. Opening it hides the Exclam
    /// marker that ShowAchievementExclam lights.
    /// </summary>
    public void ClickAchievements()
    {
        SoundEffectScript.PlayOpen();
        if (clickBlocked)
        {
            return;
        }
        if (AchievementsScript.Clicked)
        {
            return;
        }
        AchievementsScript.Clicked = true;
        GameObject gameObject = (GameObject)Instantiate(Resources.Load("AchievementsPrefab"));
        gameObject.transform.SetParent(GameObject.Find("Canvas").transform, false);
        base.transform.Find("AchievementsButton").transform.Find("Exclam").gameObject.SetActive(false);
    }

    /// <summary>
    /// Adds increment to the scale and clamps it to [minScale, maxScale]. From 3.5, an increment of
    /// 0.5 gives 4.0, which is clamped to 3.75. Unlike SetZoom, it does not move the background or
    /// change the zoom buttons.
    /// </summary>
    private void Zoom(float increment)
    {
        currentZoomScale += increment;
        if (currentZoomScale >= maxScale)
        {
            currentZoomScale = maxScale;
        }
        else if (currentZoomScale <= minScale)
        {
            currentZoomScale = minScale;
        }
        base.gameObject.transform.Find("ScrollRect").transform.Find("Background").transform.GetComponent<Image>().rectTransform.localScale = new Vector2(currentZoomScale, currentZoomScale);
    }

    /// <summary>
    /// Static entry point for other scripts. It needs a TownScript on the object named Canvas.
    /// </summary>
    public static void GlobalClickBuilding(string bname)
    {
        GameObject.Find("Canvas").transform.GetComponent<TownScript>().ClickBuilding(bname);
    }

    /// <summary>
    /// Steps up one level, clamps at 3, then applies the new level.
    /// </summary>
    public void ClickZoomIn()
    {
        CurrentZoomLevel++;
        if (CurrentZoomLevel > 3)
        {
            CurrentZoomLevel = 3;
        }
        SetZoom();
    }

    /// <summary>
    /// Steps down one level, clamps at 1, then applies the new level.
    /// </summary>
    public void ClickZoomOut()
    {
        CurrentZoomLevel--;
        if (CurrentZoomLevel < 1)
        {
            CurrentZoomLevel = 1;
        }
        SetZoom();
    }

    /// <summary>
    /// The scale is minScale plus (level - 1) steps of (maxScale - minScale) / 5 = 0.59. Level 1
    /// gives 0.8, level 2 gives 1.39 and level 3 gives 1.98, so SetZoom never reaches maxScale.
    /// Each level also sets a fixed vertical offset and hides the zoom button that would step past
    /// either end.
    /// </summary>
    private void SetZoom()
    {
        currentZoomScale = minScale + (float)(CurrentZoomLevel - 1) * ((maxScale - minScale) / 5f);
        base.gameObject.transform.Find("ScrollRect").transform.Find("Background").transform.GetComponent<Image>().rectTransform.localScale = new Vector2(currentZoomScale, currentZoomScale);
        // This default offset is replaced for levels 1 to 3, the only levels the clamping in the
        // click handlers produces.
        Vector2 anchoredPosition = new Vector2(0f, -1100f);
        switch (CurrentZoomLevel)
        {
            case 1:
                anchoredPosition = new Vector2(0f, -440f);
                base.transform.Find("ZoomInButton").gameObject.SetActive(true);
                base.transform.Find("ZoomOutButton").gameObject.SetActive(false);
                break;
            case 2:
                anchoredPosition = new Vector2(0f, -950f);
                base.transform.Find("ZoomInButton").gameObject.SetActive(true);
                base.transform.Find("ZoomOutButton").gameObject.SetActive(true);
                break;
            case 3:
                anchoredPosition = new Vector2(0f, -1350f);
                base.transform.Find("ZoomInButton").gameObject.SetActive(false);
                base.transform.Find("ZoomOutButton").gameObject.SetActive(true);
                break;
        }
        base.gameObject.transform.Find("ScrollRect").transform.Find("Background").transform.GetComponent<Image>().rectTransform.anchoredPosition = anchoredPosition;
    }

    /// <summary>
    /// An empty slot sends the player to the tavern through ClickBuilding, so all of that method's
    /// gates apply, instead of opening a panel. SourceIsTavern is set false on every click that
    /// passes the tutorial gate, including the tavern redirect.
    /// </summary>
    public void ClickHero(int index)
    {
        if (clickBlocked)
        {
            return;
        }
        HeroPanelScript.SourceIsTavern = false;
        if (index == 1 && PrimaryData.hero1 == null)
        {
            ClickBuilding("TavernPrefab");
            return;
        }
        if (index == 2 && PrimaryData.hero2 == null)
        {
            ClickBuilding("TavernPrefab");
            return;
        }
        if (index == 3 && PrimaryData.hero3 == null)
        {
            ClickBuilding("TavernPrefab");
            return;
        }
        if (index == 4 && PrimaryData.hero4 == null)
        {
            ClickBuilding("TavernPrefab");
            return;
        }
        // heroClicked is claimed only for a filled slot. The panel receives the hero and its slot
        // number.
        if (heroClicked)
        {
            return;
        }
        heroClicked = true;
        GameObject gameObject = (GameObject)Instantiate(Resources.Load("Characters/CharacterPanelPrefab"));
        gameObject.transform.SetParent(GameObject.Find("Canvas").transform, false);
        if (index == 1)
        {
            gameObject.transform.GetComponent<HeroPanelScript>().SetData(PrimaryData.hero1, 1);
            return;
        }
        if (index == 2)
        {
            gameObject.transform.GetComponent<HeroPanelScript>().SetData(PrimaryData.hero2, 2);
            return;
        }
        if (index == 3)
        {
            gameObject.transform.GetComponent<HeroPanelScript>().SetData(PrimaryData.hero3, 3);
            return;
        }
        if (index == 4)
        {
            gameObject.transform.GetComponent<HeroPanelScript>().SetData(PrimaryData.hero4, 4);
        }
    }

    /// <summary>
    /// Re-applies each slot through SetHero, which recalculates stats and redraws that slot. Stats
    /// are therefore recalculated up to four times per call. It then clears the pulsing mark on
    /// every filled slot.
    /// </summary>
    public static void SetHeros()
    {
        SetHero(PrimaryData.hero1, 1);
        SetHero(PrimaryData.hero2, 2);
        SetHero(PrimaryData.hero3, 3);
        SetHero(PrimaryData.hero4, 4);
        if (PrimaryData.hero1 != null)
        {
            PrimaryData.hero1.pulsing = false;
        }
        if (PrimaryData.hero2 != null)
        {
            PrimaryData.hero2.pulsing = false;
        }
        if (PrimaryData.hero3 != null)
        {
            PrimaryData.hero3.pulsing = false;
        }
        if (PrimaryData.hero4 != null)
        {
            PrimaryData.hero4.pulsing = false;
        }
    }

    /// <summary>
    /// Stores the hero in slot index, recalculates all hero stats and redraws the slot. With
    /// TIMELINE_ONLY_ONE, slots 2 to 4 return at once and leave the slot, the stats and the display
    /// untouched. An index outside 1 to 4 stores nothing but still recalculates and looks for a
    /// matching "Hero" object.
    /// </summary>
    public static void SetHero(HeroData hero, int index)
    {
        switch (index)
        {
            case 1:
                PrimaryData.hero1 = hero;
                break;
            case 2:
                if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_ONLY_ONE))
                {
                    return;
                }
                PrimaryData.hero2 = hero;
                break;
            case 3:
                if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_ONLY_ONE))
                {
                    return;
                }
                PrimaryData.hero3 = hero;
                break;
            case 4:
                if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_ONLY_ONE))
                {
                    return;
                }
                PrimaryData.hero4 = hero;
                break;
        }
        PrimaryData.CalculateAllHeroStats();
        // GameObject.Find only returns active objects. If the slot object is missing or hidden,
        // only the data and stats change.
        if (GameObject.Find("Hero" + index.ToString()) == null)
        {
            return;
        }
        GameObject gameObject = GameObject.Find("Hero" + index.ToString()).gameObject;
        // An empty slot shows a transparent portrait, an opaque add button and a black backdrop. A
        // filled slot swaps the two transparencies.
        if (hero == null)
        {
            gameObject.transform.Find("Panel/Image").transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
            gameObject.transform.Find("Button").transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            gameObject.transform.GetComponent<Image>().color = Color.black;
            return;
        }
        // Sprite 1 of the hero's sheet is used as the portrait, so the sheet needs at least two
        // sprites. The backdrop is the element colour at 30%: (1, 0.5, 0) becomes (0.3, 0.15, 0).
        Sprite[] array = Resources.LoadAll<Sprite>("Characters/PrimarySheets/" + hero.spriteSheetName);
        gameObject.transform.Find("Panel/Image").transform.GetComponent<Image>().sprite = array[1];
        gameObject.transform.Find("Panel/Image").transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        gameObject.transform.Find("Button").transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        gameObject.transform.GetComponent<Image>().color = new Color(hero.element.color().r * 0.3f, hero.element.color().g * 0.3f, hero.element.color().b * 0.3f);
    }

    /// <summary>
    /// Does nothing without a pet. Otherwise it opens the pet panel for the current pet.
    /// </summary>
    public void ClickPet()
    {
        if (PrimaryData.currentPet == null)
        {
            return;
        }
        GameObject gameObject = (GameObject)Instantiate(Resources.Load("PetPanelPrefab"));
        gameObject.transform.SetParent(GameObject.Find("Canvas").transform, false);
        gameObject.transform.GetComponent<PetPanelScript>().SetData(PrimaryData.currentPet);
    }

    /// <summary>
    /// With no pet, hides the pet widget's own image and three of its children. With a pet, shows
    /// them, sets the pet's sprite and makes the button overlay transparent. The "Pet" object must
    /// be active, because GameObject.Find skips inactive objects.
    /// </summary>
    public static void SetPet()
    {
        GameObject gameObject = GameObject.Find("Pet");
        if (PrimaryData.currentPet == null)
        {
            gameObject.transform.GetComponent<Image>().enabled = false;
            gameObject.transform.Find("Image (1)").transform.GetComponent<Image>().gameObject.SetActive(false);
            gameObject.transform.Find("Panel").transform.GetComponent<Image>().gameObject.SetActive(false);
            gameObject.transform.Find("Button").transform.GetComponent<Image>().gameObject.SetActive(false);
            return;
        }
        gameObject.transform.GetComponent<Image>().enabled = true;
        gameObject.transform.Find("Image (1)").transform.GetComponent<Image>().gameObject.SetActive(true);
        gameObject.transform.Find("Panel").transform.GetComponent<Image>().gameObject.SetActive(true);
        gameObject.transform.Find("Button").transform.GetComponent<Image>().gameObject.SetActive(true);
        gameObject.transform.Find("Panel/Image").transform.GetComponent<Image>().sprite = PrimaryData.currentPet.image();
        gameObject.transform.Find("Button").transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
    }

    /// <summary>
    /// Static wrapper that skips the refresh when Canvas has no TownScript.
    /// </summary>
    public static void SetResourceTextGlobal()
    {
        TownScript component = GameObject.Find("Canvas").GetComponent<TownScript>();
        if (component != null)
        {
            GameObject.Find("Canvas").transform.GetComponent<TownScript>().SetResourceText();
        }
    }

    /// <summary>
    /// Redraws the top bar from PrimaryData. Any amount below 1 shows "0" instead of the formatted
    /// value, so 0.4 gold reads 0. Time Mana reads as claimed followed by pending in parentheses.
    /// Potion icons follow their flags.
    /// </summary>
    public void SetResourceText()
    {
        if (PrimaryData.GoldPotion)
        {
            GameObject.Find("Canvas").transform.Find("GoldPotion").gameObject.SetActive(true);
        }
        else
        {
            GameObject.Find("Canvas").transform.Find("GoldPotion").gameObject.SetActive(false);
        }
        if (PrimaryData.XPPotion)
        {
            GameObject.Find("Canvas").transform.Find("XPPotion").gameObject.SetActive(true);
        }
        else
        {
            GameObject.Find("Canvas").transform.Find("XPPotion").gameObject.SetActive(false);
        }
        Text goldText = GameObject.Find("Gold").transform.Find("Text").transform.GetComponent<Text>();
        Text gemsText = GameObject.Find("Gems").transform.Find("Text").transform.GetComponent<Text>();
        Text timeManaText = GameObject.Find("TimeMana").transform.Find("Text").transform.GetComponent<Text>();
        // The seasonal counter, held by the object named "Pumpkins", is only updated under the
        // three seasonal timelines. SetTimelineData decides whether it is visible.
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_HALLOWEEN) || AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_WINTER) || AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_EASTER))
        {
            Text seasonalText = GameObject.Find("Pumpkins").transform.Find("Text").transform.GetComponent<Text>();
            seasonalText.text = PrimaryData.seasonalCurrency.StringVersionC();
            if (!PrimaryData.seasonalCurrency.IsGreaterThanOrEqualTo(1.0))
            {
                seasonalText.text = "0";
            }
        }
        goldText.text = PrimaryData._gold.StringVersionC();
        gemsText.text = PrimaryData._gems.StringVersionC();
        string timeMana = PrimaryData._timeMana.StringVersionC();
        string pendingTimeMana = PrimaryData._timeManaWaiting.StringVersionC();
        if (!PrimaryData._gold.IsGreaterThanOrEqualTo(1.0))
        {
            goldText.text = "0";
        }
        if (!PrimaryData._gems.IsGreaterThanOrEqualTo(1.0))
        {
            gemsText.text = "0";
        }
        if (!PrimaryData._timeMana.IsGreaterThanOrEqualTo(1.0))
        {
            timeMana = "0";
        }
        if (!PrimaryData._timeManaWaiting.IsGreaterThanOrEqualTo(1.0))
        {
            pendingTimeMana = "0";
        }
        timeManaText.text = timeMana + " (" + pendingTimeMana + ")";
        // Ascension tokens are hidden when both claimed and pending are zero or less. Hiding uses
        // GameObject.Find, which returns null once the object is inactive, hence the null check.
        // Showing goes through Canvas's Transform.Find, which also reaches inactive children.
        if (PrimaryData._ascensionTokensPending <= 0.0 && PrimaryData._ascensionTokens <= 0.0)
        {
            if (GameObject.Find("AscensionTokens") != null)
            {
                GameObject.Find("AscensionTokens").gameObject.SetActive(false);
            }
        }
        else
        {
            GameObject.Find("Canvas").transform.Find("AscensionTokens").gameObject.SetActive(true);
            Text tokensText = GameObject.Find("Canvas").transform.Find("AscensionTokens").transform.Find("Text").transform.GetComponent<Text>();
            tokensText.text = string.Concat(new object[]
            {
                PrimaryData._ascensionTokens,
                " (",
                PrimaryData._ascensionTokensPending,
                ")"
            });
        }
        // Dimension orbs are hidden when there are none and the highest dimension is below 2.
        // Otherwise the raw count is shown.
        if (PrimaryData.DimensionOrbs <= 0 && PrimaryData.highestDimension < 2.0)
        {
            if (GameObject.Find("DimensionOrbs") != null)
            {
                GameObject.Find("DimensionOrbs").gameObject.SetActive(false);
                return;
            }
        }
        else
        {
            GameObject.Find("Canvas").transform.Find("DimensionOrbs").gameObject.SetActive(true);
            GameObject.Find("Canvas").transform.Find("DimensionOrbs").transform.Find("Text").transform.GetComponent<Text>().text = PrimaryData.DimensionOrbs.ToString();
        }
    }

    private void Awake()
    {
    }

    /// <summary>
    /// Counts all four shop restock timers down by the same seconds, with no floor. Update calls it
    /// with frame time, and PostStart calls it once with the run's elapsed seconds.
    /// </summary>
    private void UpdateShopTimers(float seconds)
    {
        ShopScript.secondsToWeaponShopUpdate -= seconds;
        ShopScript.secondsToArmorShopUpdate -= seconds;
        ShopScript.secondsToPotionShopUpdate -= seconds;
        ShopScript.secondsToAccessoryShopUpdate -= seconds;
    }

    private void ProcessCheats()
    {
        if (PrimaryData.CHEAT_RESOURCES)
        {
            foreach (HeroData heroData in PrimaryData.HeroList())
            {
            }
        }
    }

    /// <summary>
    /// Brings the town up to date after a load or a run. It fills missing currencies with defaults,
    /// shows unlocked buildings, applies some timeline rules, drops heroes who may not stay in the
    /// party and advances timers by the run's length. It then shows at most one story or message
    /// and resets the one-shot flags. Start calls it after any loading, so it reads the loaded
    /// data.
    /// </summary>
    public void PostStart()
    {
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_HALLOWEEN))
        {
            SoundEffectScript.PlayMusic("Crypt");
        }
        Settings.SetVolume();
        // A null currency has no stored value yet. A new game gets 500 gold and zero gems, Time
        // Mana and seasonal currency, and negative ascension token counts are clamped to 0.
        if (PrimaryData.seasonalCurrency == null)
        {
            PrimaryData.seasonalCurrency = new IdleNumber(0);
        }
        if (PrimaryData._gold == null)
        {
            PrimaryData._gold = new IdleNumber(500);
        }
        if (PrimaryData._gems == null)
        {
            PrimaryData._gems = new IdleNumber(0);
        }
        if (PrimaryData._timeMana == null)
        {
            PrimaryData._timeMana = new IdleNumber(0);
        }
        if (PrimaryData._timeManaWaiting == null)
        {
            PrimaryData._timeManaWaiting = new IdleNumber(0);
        }
        if (PrimaryData._ascensionTokens < 0.0)
        {
            PrimaryData._ascensionTokens = 0.0;
        }
        if (PrimaryData._ascensionTokensPending < 0.0)
        {
            PrimaryData._ascensionTokensPending = 0.0;
        }
        // Cached here before Update starts toggling map2Image.
        map1Image = base.transform.Find("ScrollRect").transform.Find("Background").transform.GetComponent<Image>();
        map2Image = base.transform.Find("ScrollRect").transform.Find("Background").transform.Find("Background2").transform.GetComponent<Image>();
        // Recruitment building buttons are shown or hidden to match their unlock state. The shop
        // buttons below are only ever switched on, so a level of 0 leaves them as the scene has
        // them.
        if (RecruitmentBuildingScript.ForestUnlocked)
        {
            base.gameObject.transform.Find("ScrollRect").transform.Find("Background").transform.Find("ForestButton").gameObject.SetActive(true);
        }
        else
        {
            base.gameObject.transform.Find("ScrollRect").transform.Find("Background").transform.Find("ForestButton").gameObject.SetActive(false);
        }
        if (RecruitmentBuildingScript.GraveyardUnlocked)
        {
            base.gameObject.transform.Find("ScrollRect").transform.Find("Background").transform.Find("GraveyardButton").gameObject.SetActive(true);
        }
        else
        {
            base.gameObject.transform.Find("ScrollRect").transform.Find("Background").transform.Find("GraveyardButton").gameObject.SetActive(false);
        }
        if (RecruitmentBuildingScript.MagicUnlocked)
        {
            base.gameObject.transform.Find("ScrollRect").transform.Find("Background").transform.Find("MagicButton").gameObject.SetActive(true);
        }
        else
        {
            base.gameObject.transform.Find("ScrollRect").transform.Find("Background").transform.Find("MagicButton").gameObject.SetActive(false);
        }
        if (RecruitmentBuildingScript.FactoryUnlocked)
        {
            base.gameObject.transform.Find("ScrollRect").transform.Find("Background").transform.Find("FactoryButton").gameObject.SetActive(true);
        }
        else
        {
            base.gameObject.transform.Find("ScrollRect").transform.Find("Background").transform.Find("FactoryButton").gameObject.SetActive(false);
        }
        if (RecruitmentBuildingScript.NestUnlocked)
        {
            base.gameObject.transform.Find("ScrollRect").transform.Find("Background").transform.Find("NestButton").gameObject.SetActive(true);
        }
        else
        {
            base.gameObject.transform.Find("ScrollRect").transform.Find("Background").transform.Find("NestButton").gameObject.SetActive(false);
        }
        if (BuilderScript.WeaponShopLevel > 0)
        {
            base.transform.Find("ScrollRect").transform.Find("Background").transform.Find("WeaponShopButton").gameObject.SetActive(true);
        }
        if (BuilderScript.ArmorShopLevel > 0)
        {
            base.transform.Find("ScrollRect").transform.Find("Background").transform.Find("ArmorShopButton").gameObject.SetActive(true);
        }
        if (BuilderScript.PotionShopLevel > 0)
        {
            base.transform.Find("ScrollRect").transform.Find("Background").transform.Find("ApothecaryButton").gameObject.SetActive(true);
        }
        if (BuilderScript.AccessoryShopLevel > 0)
        {
            base.transform.Find("ScrollRect").transform.Find("Background").transform.Find("AccessoryShopButton").gameObject.SetActive(true);
        }
        if (BuilderScript.BlacksmithLevel > 0)
        {
            base.transform.Find("ScrollRect").transform.Find("Background").transform.Find("BlacksmithButton").gameObject.SetActive(true);
        }
        if (BuilderScript.JewelerLevel > 0)
        {
            base.transform.Find("ScrollRect").transform.Find("Background").transform.Find("JewelerButton").gameObject.SetActive(true);
        }
        // A built training ground also initialises TrainingScript.
        if (BuilderScript.TrainingLevel > 0)
        {
            base.transform.Find("ScrollRect").transform.Find("Background").transform.Find("TrainingGroundsButton").gameObject.SetActive(true);
            TrainingScript.Init();
        }
        // The label adds 1 to the warp count, so a player who has warped once sees Dimension 2.
        if (PrimaryData.timesDimensionWarped > 0.0 || PrimaryData.highestDimension > 1.0)
        {
            base.transform.Find("TimelineButton").gameObject.SetActive(true);
            base.transform.Find("TimelineButton/TextDimension").gameObject.SetActive(true);
            base.transform.Find("TimelineButton/TextDimension").transform.GetComponent<Text>().text = "~ Dimension " + (PrimaryData.timesDimensionWarped + 1.0) + " ~";
        }
        // Under TIMELINE_KUNG_FU, the equipment of type 1 is removed from every hero that has a
        // weapon.
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_KUNG_FU))
        {
            foreach (HeroData heroData in PrimaryData.AllHeroesList())
            {
                if (heroData.weapon != null)
                {
                    EquipPopupScript.RemoveEquipment(heroData, 1, false);
                }
            }
        }
        ProcessCheats();
        BuilderScript.setTownMap();
        // Returning from a run clears that run's loot lists and gold. When the save was loaded
        // mid-battle they are kept.
        if (!PrimaryData.loadedInBattle)
        {
            PrimaryData.currentRunCommon = new List<Item>();
            PrimaryData.currentRunRare = new List<Item>();
            PrimaryData.CurrentRunLegendary = new List<Item>();
            PrimaryData.CurrentRunEpic = new List<Item>();
            PrimaryData._currentRunGold = new IdleNumber(0);
        }
        if (InventoryScript.inventory == null)
        {
            InventoryScript.inventory = new List<Item>();
        }
        if (StorageScript.inventory == null)
        {
            StorageScript.inventory = new List<Item>();
        }
        // DimensionOrbsCheck recomputes the orb count from dimension progress. Under
        // CHEAT_RESOURCES it is skipped and the stored count stays.
        if (!PrimaryData.CHEAT_RESOURCES)
        {
            DimensionOrbsCheck();
        }
        SetResourceText();
        // A hero leaves its slot if it is a one-time hire, or if it is level 10 or above and still
        // recovering. A level-12 hero with 30 seconds of recovery left is removed; a level-9 hero
        // in the same state stays. SetHeros below redraws the emptied slots.
        if (PrimaryData.hero1 != null && ((PrimaryData.hero1.Level >= 10.0 && PrimaryData.hero1.secondsToRecover > 0.0) || PrimaryData.hero1.OneTimeHire))
        {
            PrimaryData.hero1 = null;
        }
        if (PrimaryData.hero2 != null && ((PrimaryData.hero2.Level >= 10.0 && PrimaryData.hero2.secondsToRecover > 0.0) || PrimaryData.hero2.OneTimeHire))
        {
            PrimaryData.hero2 = null;
        }
        if (PrimaryData.hero3 != null && ((PrimaryData.hero3.Level >= 10.0 && PrimaryData.hero3.secondsToRecover > 0.0) || PrimaryData.hero3.OneTimeHire))
        {
            PrimaryData.hero3 = null;
        }
        if (PrimaryData.hero4 != null && ((PrimaryData.hero4.Level >= 10.0 && PrimaryData.hero4.secondsToRecover > 0.0) || PrimaryData.hero4.OneTimeHire))
        {
            PrimaryData.hero4 = null;
        }
        SetHeros();
        SetPet();
        // Every countdown is advanced by the seconds the last run took, so timers progress while
        // the player is in battle. Recruitment timers can drop below zero here, since only Update
        // stops them at zero. secondsInRun is zeroed at the end of PostStart so the same time is
        // never applied twice.
        GraphicFunctions.FadeIn();
        RecruitmentBuildingScript.secondsToNewFactoryHeroes -= PrimaryData.secondsInRun;
        RecruitmentBuildingScript.secondsToNewForestHeroes -= PrimaryData.secondsInRun;
        RecruitmentBuildingScript.secondsToNewGraveyardHeroes -= PrimaryData.secondsInRun;
        RecruitmentBuildingScript.secondsToNewNestHeroes -= PrimaryData.secondsInRun;
        RecruitmentBuildingScript.secondsToNewTavernHeroes -= PrimaryData.secondsInRun;
        RecruitmentBuildingScript.secondsToNewMagicHeroes -= PrimaryData.secondsInRun;
        TrainingScript.UpdateTime(PrimaryData.secondsInRun);
        HatcheryScript.UpdateTime(PrimaryData.secondsInRun);
        UpdateShopTimers(PrimaryData.secondsInRun);
        // The resource bar is drawn again after the timer updates.
        SetResourceText();
        // Both unlock lists are created together whenever the class list is missing.
        if (PrimaryData.unlockedHeroClasses == null)
        {
            PrimaryData.unlockedHeroClasses = new List<int>();
            PrimaryData.unlockedHeroLevels = new List<int>();
        }
        AchievementsScript.SetMultipliers();
        // On the very first visit, a tutorial points at the tavern and the click gate limits
        // building clicks to TavernPrefab until it is tapped. Later visits mark the early
        // tutorials as seen.
        if (!StoryScript.TutorialsShown[StoryScript.FIRST_TUTORIAL])
        {
            GameObject gameObject = (GameObject)Instantiate(Resources.Load("SpeakerTextPrefab"));
            gameObject.transform.SetParent(GameObject.Find("Canvas").transform, false);
            gameObject.transform.GetComponent<TextScript>().SetTutorialText("This is Figaro's Tavern.  Tap here to find some Heroes to get you started.", GameObject.Find("Canvas").transform.Find("ScrollRect").transform.Find("Background").transform.Find("TavernButton").gameObject);
            clickBlocked = true;
            clickBlockBuilding = "TavernPrefab";
            StoryScript.TutorialsShown[StoryScript.FIRST_TUTORIAL] = true;
        }
        else
        {
            StoryScript.SetFirstTutorialsTrue();
        }
        if (firstRebirthPoints && !StoryScript.RebirthStoryShown)
        {
            TextScript.ShowText("Time Mana", "This is where your power as a Time Wizard comes in!  You've earned your first Time Mana, but it is still pending (as indicated by the parenthesis).  The Temple of Time is now open, to the South.  Once you defeat your first Area Boss, you may Time Warp, claim your Time Mana, and grow in power, permanently.  Defeat Area Bosses and Time Bosses to earn more!  ");
            StoryScript.RebirthStoryShown = true;
        }
        // bossStoriesSeen counts how many of the six boss stories have been seen. The final-boss message needs
        // all six.
        int bossStoriesSeen = 0;
        if (StoryScript.Boss1StoryShown)
        {
            bossStoriesSeen++;
        }
        if (StoryScript.Boss2StoryShown)
        {
            bossStoriesSeen++;
        }
        if (StoryScript.Boss3StoryShown)
        {
            bossStoriesSeen++;
        }
        if (StoryScript.Boss4StoryShown)
        {
            bossStoriesSeen++;
        }
        if (StoryScript.Boss5StoryShown)
        {
            bossStoriesSeen++;
        }
        if (StoryScript.Boss6StoryShown)
        {
            bossStoriesSeen++;
        }
        // At most one story or message appears per visit, in this priority order. The intro comes
        // first. Next is the final-boss-ready story, after a boss win with all six boss stories
        // seen. Then comes the story for the boss just beaten, only while the warp count is below
        // 2. After that: rebirth, dimension warp, dragon unlock, resting veterans, and finally the
        // news message.
        if (!StoryScript.IntroStoryShown)
        {
            GameObject gameObject2 = (GameObject)Instantiate(Resources.Load("NewStoryPrefab"));
            gameObject2.transform.SetParent(GameObject.Find("Canvas").transform, false);
            gameObject2.transform.GetComponent<StoryScript>().InitText(StoryScript.INTRO_STORY);
        }
        else if (BossNumBeaten > 0 && !StoryScript.FinalBossReadyShown && bossStoriesSeen == 6)
        {
            GameObject gameObject3 = (GameObject)Instantiate(Resources.Load("StoryPrefab"));
            gameObject3.transform.SetParent(GameObject.Find("Canvas").transform, false);
            gameObject3.transform.GetComponent<StoryScript>().InitText(StoryScript.BOSS_STORY_CASTLE_READY);
        }
        else if (BossNumBeaten == 1 && !StoryScript.Boss1StoryShown && PrimaryData.timesDimensionWarped < 2.0)
        {
            GameObject gameObject4 = (GameObject)Instantiate(Resources.Load("NewStoryPrefab"));
            gameObject4.transform.SetParent(GameObject.Find("Canvas").transform, false);
            gameObject4.transform.GetComponent<StoryScript>().InitText(StoryScript.FOREST_BOSS);
        }
        else if (BossNumBeaten == 2 && !StoryScript.Boss2StoryShown && PrimaryData.timesDimensionWarped < 2.0)
        {
            GameObject gameObject5 = (GameObject)Instantiate(Resources.Load("NewStoryPrefab"));
            gameObject5.transform.SetParent(GameObject.Find("Canvas").transform, false);
            gameObject5.transform.GetComponent<StoryScript>().InitText(StoryScript.GRAVEYARD_BOSS);
        }
        else if (BossNumBeaten == 3 && !StoryScript.Boss3StoryShown && PrimaryData.timesDimensionWarped < 2.0)
        {
            GameObject gameObject6 = (GameObject)Instantiate(Resources.Load("StoryPrefab"));
            gameObject6.transform.SetParent(GameObject.Find("Canvas").transform, false);
            gameObject6.transform.GetComponent<StoryScript>().InitText(StoryScript.CAVE_BOSS);
        }
        else if (BossNumBeaten == 4 && !StoryScript.Boss4StoryShown && PrimaryData.timesDimensionWarped < 2.0)
        {
            GameObject gameObject7 = (GameObject)Instantiate(Resources.Load("NewStoryPrefab"));
            gameObject7.transform.SetParent(GameObject.Find("Canvas").transform, false);
            gameObject7.transform.GetComponent<StoryScript>().InitText(StoryScript.MUSHROOM_BOSS);
        }
        else if (BossNumBeaten == 5 && !StoryScript.Boss5StoryShown && PrimaryData.timesDimensionWarped < 2.0)
        {
            GameObject gameObject8 = (GameObject)Instantiate(Resources.Load("NewStoryPrefab"));
            gameObject8.transform.SetParent(GameObject.Find("Canvas").transform, false);
            gameObject8.transform.GetComponent<StoryScript>().InitText(StoryScript.VOLCANO_BOSS);
        }
        else if (BossNumBeaten == 6 && !StoryScript.Boss6StoryShown && PrimaryData.timesDimensionWarped < 2.0)
        {
            GameObject gameObject9 = (GameObject)Instantiate(Resources.Load("NewStoryPrefab"));
            gameObject9.transform.SetParent(GameObject.Find("Canvas").transform, false);
            gameObject9.transform.GetComponent<StoryScript>().InitText(StoryScript.LAKE_BOSS);
        }
        else if (BossNumBeaten == 7 && !StoryScript.Boss7StoryShown && PrimaryData.timesDimensionWarped < 2.0)
        {
            GameObject gameObject10 = (GameObject)Instantiate(Resources.Load("StoryPrefab"));
            gameObject10.transform.SetParent(GameObject.Find("Canvas").transform, false);
            gameObject10.transform.GetComponent<StoryScript>().InitText(StoryScript.BOSS_STORY_CASTLE_BEATEN);
        }
        else if (justRebirthed)
        {
            GameObject gameObject11 = (GameObject)Instantiate(Resources.Load("StoryPrefab"));
            gameObject11.transform.SetParent(GameObject.Find("Canvas").transform, false);
            gameObject11.transform.GetComponent<StoryScript>().InitText(StoryScript.RANDOM_REBIRTH);
        }
        else if (justDimensionWarped)
        {
            GameObject gameObject12 = (GameObject)Instantiate(Resources.Load("StoryPrefab"));
            gameObject12.transform.SetParent(GameObject.Find("Canvas").transform, false);
            gameObject12.transform.GetComponent<StoryScript>().InitText(StoryScript.RANDOM_DIMENSION);
        }
        else if (justUnlockedDragon)
        {
            TextScript.ShowText("Dragon Tamed", "You've just unlocked the power of a dragon!\n\nThe nests are in the mountains to the South West of your village.  Go forth, and vanquish your enemies with their might!");
            justUnlockedDragon = false;
        }
        else if (vetsResting)
        {
            TextScript.ShowTempLabel("Your veteran Heroes have returned to rest and recover.", 3f);
        }
        else
        {
            WhatsNew.ShowMessage(false);
        }
        // After a rebirth the timeline visuals are not refreshed here.
        if (!justRebirthed)
        {
            SetTimelineData();
        }
        // Run seconds and the one-shot flags are cleared so a later PostStart cannot apply them
        // again. BossNumBeaten returns to -1, meaning no boss is pending.
        PrimaryData.secondsInRun = 0f;
        justRebirthed = false;
        justDimensionWarped = false;
        wentDownDimension = false;
        vetsResting = false;
        BossNumBeaten = -1;
        if (showAchievementExclam)
        {
            ShowAchievementExclam();
        }
        AchievementsScript.OtherAchievementCheck();
        // Diagnostic run, only when ANALYSIS_MODE is on.
        if (PrimaryData.ANALYSIS_MODE)
        {
            new StatAnalysis("Bear", false).GetEnemyStats(4000, 4200, 75);
        }
        // The terms prompt is moved to the last sibling so it draws above every other child of the
        // town transform.
        if (!PrimaryData.TermsAgreed)
        {
            GameObject gameObject13 = BasicFunctions.MakePrefab("GDPR", base.transform);
            gameObject13.transform.SetAsLastSibling();
        }
    }

    /// <summary>
    /// If the Stats notice exists, it is switched directly; Transform.Find also finds it while
    /// inactive. Otherwise a true value is remembered in AchievementPending, which Start reads to
    /// light the notice later. A false value with no notice does nothing.
    /// </summary>
    public static void GlobalSetAchievementNotice(bool on)
    {
        if (GameObject.Find("Canvas").transform.Find("StatsButton/Notice") != null)
        {
            GameObject.Find("Canvas").transform.Find("StatsButton/Notice").gameObject.SetActive(on);
            return;
        }
        if (on)
        {
            AccoladesScript.AchievementPending = true;
        }
    }

    /// <summary>
    /// Static wrapper that needs the TownScript on the object named Canvas.
    /// </summary>
    public static void GlobalSetNotice(bool on)
    {
        GameObject.Find("Canvas").transform.GetComponent<TownScript>().SetNoticeIcon(on);
    }

    public void SetNoticeIcon(bool on)
    {
        base.transform.Find("CollectionButton/Notice").gameObject.SetActive(on);
    }

    /// <summary>
    /// Orbs available are the highest dimension reached, minus 1, minus the orbs spent in the
    /// temple, truncated to int. Reaching dimension 5 and spending 2 orbs leaves 2.
    /// </summary>
    private void DimensionOrbsCheck()
    {
        PrimaryData.DimensionOrbs = (int)(PrimaryData.highestDimension - 1.0 - TempleTimeScript.TotalOrbsSpent());
    }

    /// <summary>
    /// Clears the open flags of the eight panel types that PanelIsOpen reads. Start calls this
    /// because the flags are static and would otherwise carry over from the previous scene.
    /// </summary>
    public static void SetAllOpenFalse()
    {
        HeroPanelScript.Open = false;
        InventoryScript.Open = false;
        StorageScript.Open = false;
        WizardPowerPanelScript.open = false;
        MapScript.Open = false;
        TextScript.Open = false;
        AccoladesScript.Open = false;
        TavernUpgradeScript.open = false;
    }

    /// <summary>
    /// True if any of the same eight open flags is set. Update uses it to ignore the back key while
    /// a panel is showing.
    /// </summary>
    public static bool PanelIsOpen()
    {
        return HeroPanelScript.Open || InventoryScript.Open || StorageScript.Open || WizardPowerPanelScript.open || MapScript.Open || TextScript.Open || AccoladesScript.Open || TavernUpgradeScript.open;
    }

    /// <summary>
    /// Resets panel flags and per-run counters, makes sure the recruitment lists exist and reseeds
    /// Rand. It then either loads the save on the first entry or handles post-run messages and
    /// saves. Achievement checks and the notice come next, then PostStart, which must follow
    /// loading because it reads the loaded data. Away time is processed last, and only on the first
    /// entry.
    /// </summary>
    private void Start()
    {
        SetAllOpenFalse();
        // Asks for the Tapjoy balance; the answer arrives in HandleGetCurrencyBalanceResponse.
        Tapjoy.GetCurrencyBalance();
        AdScript.SetAdRewardCount();
        // A player with no wizard powers gets one, built from (1, 1) and equipped.
        if (PrimaryData.WizardPowers == null)
        {
            PrimaryData.WizardPowers = new List<WizardPower>
            {
                new WizardPower(1, 1)
                {
                    Equipped = true
                }
            };
        }
        // These per-run totals and the wheel boost are zeroed on every town entry.
        PrimaryData.idleGP = 0.0;
        PrimaryData.idleTM = 0.0;
        PrimaryData.RunStagesCompleted = 0.0;
        PrimaryData.RunXPGained = 0.0;
        PrimaryData.totalRunTime = 0.0;
        PrimaryData.RunGPGained = 0.0;
        PrimaryData.RunTMGained = 0.0;
        PrimaryData.RunEnemiesKilled = 0.0;
        PrimaryData.dataMode = false;
        PrimaryData.WheelBoost = 0f;
        PrimaryData.secondsAtCurrentWheelBoost = 0f;
        PrimaryData.inBattle = false;
        // Each recruitment building's hero list is created empty if it is missing.
        if (RecruitmentBuildingScript.TavernHeroes == null)
        {
            RecruitmentBuildingScript.TavernHeroes = new List<HeroData>();
        }
        if (RecruitmentBuildingScript.ForestHeroes == null)
        {
            RecruitmentBuildingScript.ForestHeroes = new List<HeroData>();
        }
        if (RecruitmentBuildingScript.GraveyardHeroes == null)
        {
            RecruitmentBuildingScript.GraveyardHeroes = new List<HeroData>();
        }
        if (RecruitmentBuildingScript.FactoryHeroes == null)
        {
            RecruitmentBuildingScript.FactoryHeroes = new List<HeroData>();
        }
        if (RecruitmentBuildingScript.NestHeroes == null)
        {
            RecruitmentBuildingScript.NestHeroes = new List<HeroData>();
        }
        if (RecruitmentBuildingScript.MagicHeroes == null)
        {
            RecruitmentBuildingScript.MagicHeroes = new List<HeroData>();
        }
        // Seeded from the hash of a new GUID, so each town entry gets a different random sequence.
        PrimaryData.Rand = new System.Random(Guid.NewGuid().GetHashCode());
        bool processAwayTime = false;
        // firstLoad is static, so this branch runs once per app process. processAwayTime marks that away time
        // must be processed after PostStart. It is cleared when the save was made mid-battle.
        if (firstLoad)
        {
            processAwayTime = true;
            firstLoad = false;
            StoryScript.InitTutorials();
            new SaveData().LoadData(null, 1);
            if (PrimaryData.loadedInBattle)
            {
                processAwayTime = false;
            }
            RecruitmentBuildingScript.SetTavernLevels();
        }
        else
        {
            if (!StoryScript.TutorialsShown[StoryScript.POST_RUN_TUTORIAL])
            {
                // The first-run message grants 10 gems once. TutorialsShown[StoryScript.POST_RUN_TUTORIAL] is what stops the
                // grant from repeating.
                TextScript.ShowText("Congrats On Your First Run!", "Well done, Time Wizard!  As you adventure, you'll earn more resources.  Spend them as you wish for Buildings, new Heroes and Upgrades. Later, you'll earn Time Mana and the ability to Time Warp!\nThis realm counts on you!  Good luck!");
                PrimaryData._gems.AddNumber(10);
                StoryScript.TutorialsShown[StoryScript.POST_RUN_TUTORIAL] = true;
            }
            else if (!Stats.RatingClicked && Stats.TotalSecondsPlayed > 3600.0 && !ratingShownThisSession)
            {
                GameObject gameObject = (GameObject)Instantiate(Resources.Load("RatingPrefab"));
                gameObject.transform.SetParent(GameObject.Find("Canvas").transform, false);
            }
            // Every return from a run saves locally. The cloud save counter is incremented first,
            // and a cloud save runs only when the incremented value is exactly 0.
            new SaveData().Save();
            if (PlayGamesPlatform.Instance.localUser.authenticated && Settings.AutoCloudSave)
            {
                Settings.SavesSinceAutoSave++;
                if (Settings.SavesSinceAutoSave == 0)
                {
                    new CloudSave().Save();
                }
            }
        }
        // After both checks, the Stats notice is switched to match AchievementPending.
        AccoladesScript.AchievementCheck(30);
        AccoladesScript.AchievementCheck(60);
        if (AccoladesScript.AchievementPending)
        {
            GlobalSetAchievementNotice(true);
        }
        else
        {
            GlobalSetAchievementNotice(false);
        }
        PostStart();
        if (CollectionNoticeOn)
        {
            SetNoticeIcon(true);
        }
        // IdleTime.SetTime is called first. If a time is then available, the scene-load time is
        // taken from it, and when LoadTimeSynced is true, away time since LoadTime is processed.
        // If no time is available, the sync prompt receives LoadTime instead.
        if (processAwayTime)
        {
            processAwayTime = false;
            IdleTime.SetTime();
            if (IdleTime.TimeSet())
            {
                PrimaryData.dateTimeAtSceneLoad = IdleTime.GetTime();
                if (LoadTimeSynced)
                {
                    PrimaryData.ProcessAwayTime(false, LoadTime, base.gameObject);
                    return;
                }
            }
            else
            {
                TextScript.ShowTimeSyncPrefab(LoadTime, false, false, base.gameObject);
            }
        }
    }

    public void UpdateEndless()
    {
    }

    /// <summary>
    /// Plays no sound. The click is ignored while objectClicked is set or the tutorial gate is
    /// active; otherwise it claims objectClicked and opens the endless panel.
    /// </summary>
    public void ClickEndless()
    {
        if (objectClicked)
        {
            return;
        }
        if (!clickBlocked)
        {
            objectClicked = true;
            GameObject gameObject = (GameObject)Instantiate(Resources.Load("EndlessPrefab"));
            gameObject.transform.SetParent(GameObject.Find("Canvas").transform, false);
        }
    }

    /// <summary>
    /// Static wrapper that needs the TownScript on the object named Canvas.
    /// </summary>
    public static void GlobalSetTimelineData()
    {
        GameObject.Find("Canvas").transform.GetComponent<TownScript>().SetTimelineData();
    }

    /// <summary>
    /// Applies the active timelines to the town: overlay tint, seasonal counter and shop, timeline
    /// button text, visible hero slots, and the class or level changes some timelines force. It
    /// ends by recalculating stats and redrawing resources. PostStart calls it unless the player
    /// just rebirthed, and other scripts reach it through GlobalSetTimelineData.
    /// </summary>
    public void SetTimelineData()
    {
        string timelineText = AlternateTimeline.TimelineComboDescription();
        // Timeline A sets the overlay tint. Three specific IDs show the seasonal counter and shop
        // button; the second and third also swap their sprites, and the third resizes the button
        // to 177 by 186. Any other ID hides both.
        if (AlternateTimeline.timelineA != null)
        {
            base.transform.Find("TimelineOverlay").transform.GetComponent<Image>().color = AlternateTimeline.timelineA.TownOverlayColor();
            if (AlternateTimeline.timelineA.timelineID == 1000)
            {
                base.transform.Find("Pumpkins").gameObject.SetActive(true);
                base.transform.Find("ScrollRect").transform.Find("Background").transform.Find("SeasonalShopButton").gameObject.SetActive(true);
            }
            else if (AlternateTimeline.timelineA.timelineID == 1001)
            {
                base.transform.Find("Pumpkins").gameObject.SetActive(true);
                base.transform.Find("Pumpkins").transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Present");
                base.transform.Find("ScrollRect").transform.Find("Background").transform.Find("SeasonalShopButton").gameObject.SetActive(true);
                base.transform.Find("ScrollRect").transform.Find("Background").transform.Find("SeasonalShopButton").transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("MapItems/Igloo Building");
            }
            else if (AlternateTimeline.timelineA.timelineID == 1002)
            {
                base.transform.Find("Pumpkins").gameObject.SetActive(true);
                base.transform.Find("Pumpkins").transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/EasterEgg");
                base.transform.Find("ScrollRect").transform.Find("Background").transform.Find("SeasonalShopButton").gameObject.SetActive(true);
                base.transform.Find("ScrollRect").transform.Find("Background").transform.Find("SeasonalShopButton").transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("MapItems/Hatchery Building with Eggs");
                base.transform.Find("ScrollRect").transform.Find("Background").transform.Find("SeasonalShopButton").transform.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(177f, 186f);
            }
            else
            {
                base.transform.Find("Pumpkins").gameObject.SetActive(false);
                base.transform.Find("ScrollRect").transform.Find("Background").transform.Find("SeasonalShopButton").gameObject.SetActive(false);
            }
        }
        else
        {
            // With no timeline A, the tint is cleared and the counter hidden, but the seasonal
            // shop button is left as it is.
            base.transform.Find("TimelineOverlay").transform.GetComponent<Image>().color = Color.clear;
            base.transform.Find("Pumpkins").gameObject.SetActive(false);
        }
        // B's tint replaces A's unless B's tint is clear.
        if (AlternateTimeline.timelineB != null && AlternateTimeline.timelineB.TownOverlayColor() != Color.clear)
        {
            base.transform.Find("TimelineOverlay").transform.GetComponent<Image>().color = AlternateTimeline.timelineB.TownOverlayColor();
        }
        // The button's visibility is decided in steps, and later steps win. It is hidden when
        // there is no timeline text and no warp, or when the highest dimension is below 1. It is
        // shown with the dimension label after any warp or beyond dimension 1. It is also shown
        // whenever there is timeline text.
        if ((timelineText == string.Empty && PrimaryData.timesDimensionWarped <= 0.0) || PrimaryData.highestDimension < 1.0)
        {
            base.transform.Find("TimelineButton").gameObject.SetActive(false);
        }
        if (PrimaryData.timesDimensionWarped > 0.0 || PrimaryData.highestDimension > 1.0)
        {
            base.transform.Find("TimelineButton").gameObject.SetActive(true);
            base.transform.Find("TimelineButton/TextDimension").gameObject.SetActive(true);
            base.transform.Find("TimelineButton/TextDimension").transform.GetComponent<Text>().text = "~ Dimension " + (PrimaryData.timesDimensionWarped + 1.0) + " ~";
        }
        if (timelineText != string.Empty)
        {
            base.transform.Find("TimelineButton").gameObject.SetActive(true);
            base.transform.Find("TimelineButton/TextTimelines").gameObject.SetActive(true);
            base.transform.Find("TimelineButton/TextTimelines").transform.GetComponent<Text>().text = timelineText;
        }
        else
        {
            base.transform.Find("TimelineButton/TextTimelines").transform.GetComponent<Text>().text = string.Empty;
            base.transform.Find("TimelineButton/TextTimelines").gameObject.SetActive(false);
        }
        // TIMELINE_ONLY_ONE hides slots 2 to 4, matching SetHero's refusal to fill them.
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_ONLY_ONE))
        {
            base.transform.Find("Hero2").gameObject.SetActive(false);
            base.transform.Find("Hero3").gameObject.SetActive(false);
            base.transform.Find("Hero4").gameObject.SetActive(false);
        }
        else
        {
            base.transform.Find("Hero2").gameObject.SetActive(true);
            base.transform.Find("Hero3").gameObject.SetActive(true);
            base.transform.Find("Hero4").gameObject.SetActive(true);
        }
        // TIMELINE_TRAINING resets every hero above level 1 to its class defaults at level 1.
        // Weapon and armor are saved before SetClass and put back afterwards, so only those two
        // pieces survive the reset.
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_TRAINING))
        {
            foreach (HeroData heroData in PrimaryData.AllHeroesList())
            {
                if (heroData.Level > 1.0)
                {
                    Item weapon = heroData.weapon;
                    Item armor = heroData.armor;
                    heroData.SetClass(heroData.classNum, true);
                    heroData.weapon = weapon;
                    heroData.armor = armor;
                    heroData.LevelToLevel(1.0);
                }
            }
        }
        // TIMELINE_CHICKEN, or else TIMELINE_BUTTERFLY, strips all equipment from each hero not
        // yet of that class, converts it and re-levels it to its truncated level, so 7.6 becomes
        // 7. Chicken wins if both are active. SetHeros then redraws the portraits.
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_CHICKEN))
        {
            foreach (HeroData heroData2 in PrimaryData.AllHeroesList())
            {
                if (heroData2.classNum != HeroData.CLASS_CHICKEN)
                {
                    foreach (Item item in heroData2.AllEquipment())
                    {
                        EquipPopupScript.RemoveEquipment(heroData2, item.type, false);
                    }
                    heroData2.SetClass(HeroData.CLASS_CHICKEN, false);
                    heroData2.LevelToLevel((int)heroData2.Level);
                }
            }
            SetHeros();
        }
        else if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_BUTTERFLY))
        {
            foreach (HeroData heroData3 in PrimaryData.AllHeroesList())
            {
                if (heroData3.classNum != HeroData.CLASS_BUTTERFLY)
                {
                    foreach (Item item2 in heroData3.AllEquipment())
                    {
                        EquipPopupScript.RemoveEquipment(heroData3, item2.type, false);
                    }
                    heroData3.SetClass(HeroData.CLASS_BUTTERFLY, false);
                    heroData3.LevelToLevel((int)heroData3.Level);
                }
            }
            SetHeros();
        }
        PrimaryData.CalculateAllHeroStats();
        SetResourceText();
    }

    /// <summary>
    /// The sound plays on every call and the flag is cleared on every call, but the marker is lit
    /// only if the AchievementsButton exists.
    /// </summary>
    public static void ShowAchievementExclam()
    {
        SoundEffectScript.PlayAchievement();
        if (GameObject.Find("Canvas").transform.Find("AchievementsButton") != null)
        {
            GameObject.Find("Canvas").transform.Find("AchievementsButton").transform.Find("Exclam").gameObject.SetActive(true);
        }
        showAchievementExclam = false;
    }

    /// <summary>
    /// The two handlers are added here and removed in OnDisable, so a disabled or destroyed town
    /// stops receiving balance callbacks.
    /// </summary>
    private void OnEnable()
    {
        Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;
        Tapjoy.OnSpendCurrencyResponse += HandleSpendCurrency;
    }

    private void OnDisable()
    {
        Tapjoy.OnGetCurrencyBalanceResponse -= HandleGetCurrencyBalanceResponse;
        Tapjoy.OnSpendCurrencyResponse -= HandleSpendCurrency;
    }

    /// <summary>
    /// Turns the whole positive Tapjoy balance into gems. It then spends the same amount so the
    /// balance drops to zero and the next query cannot grant it again, and saves at once. A balance
    /// of zero or less does nothing.
    /// </summary>
    private void HandleGetCurrencyBalanceResponse(string currencyName, int amount)
    {
        if (amount > 0)
        {
            Debug.Log("Currency awarded.");
            PrimaryData._gems.AddNumber(amount);
            TextScript.ShowText("Thank you!", "Thank you for your support.  " + amount + " Gems awarded!");
            SetResourceTextGlobal();
            Tapjoy.SpendCurrency(amount);
            new SaveData().Save();
        }
    }

    private void HandleSpendCurrency(string currencyName, int amount)
    {
    }

    /// <summary>
    /// Ignored until the first Start has cleared firstLoad. On pause with a known time, pauseTime
    /// becomes the scene-load time plus secondsSinceStarted, so a pause 90 seconds after load is
    /// recorded 90 seconds past it. On resume the balance is queried again. If the time can be read
    /// again, away time since pauseTime is processed and secondsSinceStarted restarts; if not, the
    /// sync prompt opens with pauseTime.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (firstLoad)
        {
            return;
        }
        if (pause)
        {
            if (IdleTime.TimeSet())
            {
                Debug.Log(PrimaryData.dateTimeAtSceneLoad);
                pauseTime = PrimaryData.dateTimeAtSceneLoad.AddSeconds((double)secondsSinceStarted);
                return;
            }
        }
        else
        {
            Tapjoy.GetCurrencyBalance();
            if (IdleTime.TimeSet())
            {
                if (IdleTime.SetTime())
                {
                    PrimaryData.dateTimeAtSceneLoad = IdleTime.GetTime();
                    PrimaryData.ProcessAwayTime(false, pauseTime, base.gameObject);
                    secondsSinceStarted = 0f;
                    Debug.Log("ACTIVATED");
                    return;
                }
                else
                {
                    TextScript.ShowTimeSyncPrefab(pauseTime, false, true, base.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Each frame this handles the double press of the back key, advances play time and every
    /// countdown by frame time, animates the map and, in winter, spawns snow.
    /// </summary>
    private void Update()
    {
        if (backButtonPressed)
        {
            secondsSinceBackButton += Time.deltaTime;
            if (secondsSinceBackButton > 3f)
            {
                backButtonPressed = false;
            }
        }
        // Escape only counts when no object panel or open panel is active. A second press within 3
        // seconds clears the static objectClicked, saves and loads scene 0. A first press shows
        // the hint and starts the 3-second window.
        if (!objectClicked && !PanelIsOpen() && Input.GetKeyDown(KeyCode.Escape))
        {
            if (backButtonPressed && secondsSinceBackButton <= 3f)
            {
                objectClicked = false;
                new SaveData().Save();
                SceneManager.LoadScene(0);
                return;
            }
            TextScript.ShowTempLabel("Press back again to exit to title!", 3f);
            backButtonPressed = true;
            secondsSinceBackButton = 0f;
        }
        secondsSinceStarted += Time.deltaTime;
        Stats.TotalSecondsPlayed += Time.deltaTime;
        // Recruitment timers tick only while positive, so here they stop at or just below zero.
        if (RecruitmentBuildingScript.secondsToNewFactoryHeroes > 0f)
        {
            RecruitmentBuildingScript.secondsToNewFactoryHeroes -= Time.deltaTime;
        }
        if (RecruitmentBuildingScript.secondsToNewForestHeroes > 0f)
        {
            RecruitmentBuildingScript.secondsToNewForestHeroes -= Time.deltaTime;
        }
        if (RecruitmentBuildingScript.secondsToNewGraveyardHeroes > 0f)
        {
            RecruitmentBuildingScript.secondsToNewGraveyardHeroes -= Time.deltaTime;
        }
        if (RecruitmentBuildingScript.secondsToNewNestHeroes > 0f)
        {
            RecruitmentBuildingScript.secondsToNewNestHeroes -= Time.deltaTime;
        }
        if (RecruitmentBuildingScript.secondsToNewTavernHeroes > 0f)
        {
            RecruitmentBuildingScript.secondsToNewTavernHeroes -= Time.deltaTime;
        }
        if (RecruitmentBuildingScript.secondsToNewMagicHeroes > 0f)
        {
            RecruitmentBuildingScript.secondsToNewMagicHeroes -= Time.deltaTime;
        }
        TrainingScript.UpdateTime(Time.deltaTime);
        HatcheryScript.UpdateTime(Time.deltaTime);
        // Under CHEAT_RESOURCES the hatchery advances 301 times faster: the normal step plus 300
        // times the frame time.
        if (PrimaryData.CHEAT_RESOURCES)
        {
            HatcheryScript.UpdateTime(Time.deltaTime * 300f);
        }
        UpdateShopTimers(Time.deltaTime);
        AdScript.UpdateAdTimer(Time.deltaTime);
        // When the countdown passes zero, map2Image is flipped and the countdown restarts at 3
        // seconds.
        secondsToToggleMapImage -= Time.deltaTime;
        if (secondsToToggleMapImage < 0f)
        {
            map2ImageOn = !map2ImageOn;
            if (map2ImageOn)
            {
                map2Image.enabled = true;
            }
            else
            {
                map2Image.enabled = false;
            }
            secondsToToggleMapImage = 3f;
        }
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_WINTER))
        {
            secondsSinceSnowflake += Time.deltaTime;
            // After each flake the counter restarts at a random value in [0, 1), so the next flake
            // comes 0.4 to 1.4 seconds later. The prefab and the panel are looked up on first use.
            // Flakes land at x from -200 to 799 and y from 0 to 199, and each is destroyed 8
            // seconds after it is created.
            if (secondsSinceSnowflake >= 1.4f)
            {
                secondsSinceSnowflake = (float)PrimaryData.Rand.NextDouble();
                if (SnowflakeObject == null)
                {
                    SnowflakeObject = Resources.Load<GameObject>("SnowflakePrefab");
                    SnowflakeLayer = GameObject.Find("SnowflakePanel").transform;
                }
                GameObject gameObject = Instantiate<GameObject>(SnowflakeObject);
                gameObject.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2((float)(-200 + PrimaryData.Rand.Next(1000)), (float)PrimaryData.Rand.Next(200));
                Destroy(gameObject, 8f);
                gameObject.transform.SetParent(SnowflakeLayer, false);
            }
        }
    }
}
