/*
 * Runs the end-of-run results panel. Start settles the finished run once: it strips battle-only
 * hero effects, takes a fee off run gold for one-time hires, grants hero XP and level-ups,
 * auto-sells loot, moves every run reward into the lasting PrimaryData totals, saves, and fills
 * the panel labels. CompleteRun then steps the panel, first to a chest screen that can offer an ad
 * or apply a gold boost, then on the next click to scene 1. SetNextAreaButton turns the finished
 * level and progress flags into nextAreaTarget, which ClickNextArea uses to start a travel
 * overlay. Update drives the travel countdown that loads scene 2, the ten-second auto-advance and
 * the delay after an ad click.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The traveling flag set by ClickNextArea gates the other actions. While it is set, both click
/// handlers return early and Update runs nothing but the travel timer.
/// </summary>
public class CompleteRunScript : MonoBehaviour
{
    /// <summary>
    /// Starts above the 3-second limit checked in Update, so the complete-button restore stays idle
    /// until ClickAd resets this to 0.
    /// </summary>
    float secondsSinceAdClick = 4;

    /// <summary>
    /// Set by ClickNextArea and never cleared in this class; the scene load at the end of travel
    /// ends its use.
    /// </summary>
    bool traveling = false;
    /// <summary>
    /// Grows every frame during travel, four times as fast while TravelScript.clicked is set.
    /// </summary>
    float secondsTraveled = 0;
    /// <summary>
    /// Counts up toward the 10-second auto-advance in Update, only while auto-advance applies.
    /// </summary>
    float secondsForAuto = 0;
    /// <summary>
    /// Set by ClickCancelAuto. Once set, it stops the auto-advance countdown for the rest of this
    /// panel.
    /// </summary>
    bool autoCanceled = false;
    /// <summary>
    /// Created in ClickNextArea. Update writes the dot text into its "Text (1)" child, so it is
    /// only read once travel has begun.
    /// </summary>
    GameObject travelPrefab;
    /// <summary>
    /// Travel dot stage from 0 to 3. Update enters each stage once its time mark has passed.
    /// </summary>
    int state = 0;
    /// <summary>
    /// Start shows screen 1. CompleteRun moves it to 2 for the chest screen, and when it reaches 3
    /// the scene is left.
    /// </summary>
    public int screenNumber = 1;
    /// <summary>
    /// Set by SetNextAreaButton when a destination was chosen, and cleared by its default branch.
    /// It gates both the next-area button in CompleteRun and the auto-advance in Update.
    /// </summary>
    bool nextAreaActive = false;
    /// <summary>
    /// Field initializers run when the component instance is created, before Start applies the
    /// guest fee to PrimaryData._currentRunGold. SetGoldText compares against this pre-fee amount
    /// to show the fee line.
    /// </summary>
    IdleNumber originalGold = new IdleNumber(PrimaryData._currentRunGold);
    /// <summary>
    /// Stays at 1 if SetNextAreaButton never assigns a target.
    /// </summary>
    int nextAreaTarget = 1; // area you go to when clicking next area button;

    /// <summary>
    /// Starts travel to nextAreaTarget. It refreshes heroes, plays revive animations, shows the
    /// travel overlay with a destination line, and sends the target map to MapScript. Update loads
    /// scene 2 later, once the travel timer finishes.
    /// </summary>
    public void ClickNextArea()
    {
        // Stops a second click, or the auto-advance, from spawning another overlay while travel is
        // running.
        if (traveling)
        {
            return;
        }

        // Refresh runs on every hero in PrimaryData.HeroList, not only on those present in
        // Battle.heroes.
        foreach (HeroData h1 in PrimaryData.HeroList())
        {
            h1.Refresh();
        }

        // Only battle heroes whose data reports IsAlive false get the Revive animator trigger.
        foreach (HeroScript h2 in Battle.heroes)
        {
            if (!h2.heroData.IsAlive())
            {
                h2.transform.GetComponent<Animator>().SetTrigger("Revive");
            }
        }

        // Set before the overlay is built, so that from here on CompleteRun and repeated calls
        // return at once.
        traveling = true;
        // The cast with as gives null if the loaded resource is not a GameObject.
        travelPrefab = Instantiate(Resources.Load("travelingPrefab")) as GameObject;
        // Passing false as worldPositionStays keeps the prefab's own local layout under the Canvas
        // instead of holding its world position.
        travelPrefab.transform.SetParent(GameObject.Find("Canvas").transform, false);
        SoundEffectScript.PlayMusic("galloping journey sound");


        // Each sub-boss pair shares one line: 2 and 3, 5 and 6, 8 and 9, 11 and 12, 14 and 15, and
        // 21 and 22. Targets without a case, such as 17 or 19, keep the prefab's default text.
        switch (nextAreaTarget)
        {
            case 1:
                travelPrefab.transform.Find("Text").transform.GetComponent<Text>().text = "Traveling to Figaro Forest";
                break;
            case 2:
                travelPrefab.transform.Find("Text").transform.GetComponent<Text>().text = "Traveling to face the Beast";
                break;
            case 3:
                travelPrefab.transform.Find("Text").transform.GetComponent<Text>().text = "Traveling to face the Beast";
                break;
            case 4:
                travelPrefab.transform.Find("Text").transform.GetComponent<Text>().text = "Traveling to the Graveyards";
                break;
            case 5:
                travelPrefab.transform.Find("Text").transform.GetComponent<Text>().text = "Traveling to face the Undead";
                break;
            case 6:
                travelPrefab.transform.Find("Text").transform.GetComponent<Text>().text = "Traveling to face the Undead";
                break;
            case 7:
                travelPrefab.transform.Find("Text").transform.GetComponent<Text>().text = "Traveling to the Factory Caves";
                break;
            case 8:
                travelPrefab.transform.Find("Text").transform.GetComponent<Text>().text = "Traveling to face the Machine";
                break;
            case 9:
                travelPrefab.transform.Find("Text").transform.GetComponent<Text>().text = "Traveling to face the Machine";
                break;
            case 10:
                travelPrefab.transform.Find("Text").transform.GetComponent<Text>().text = "Traveling to the Magic Realm";
                break;
            case 11:
                travelPrefab.transform.Find("Text").transform.GetComponent<Text>().text = "Traveling to face the Magical Being";
                break;
            case 12:
                travelPrefab.transform.Find("Text").transform.GetComponent<Text>().text = "Traveling to face the Magical Being";
                break;
            case 13:
                travelPrefab.transform.Find("Text").transform.GetComponent<Text>().text = "Traveling to Mount Firax";
                break;
            case 14:
                travelPrefab.transform.Find("Text").transform.GetComponent<Text>().text = "Traveling to face the Demon";
                break;
            case 15:
                travelPrefab.transform.Find("Text").transform.GetComponent<Text>().text = "Traveling to face the Demon";
                break;
            case 18:
                travelPrefab.transform.Find("Text").transform.GetComponent<Text>().text = "Traveling to the Depths";
                break;
            case 21:
                travelPrefab.transform.Find("Text").transform.GetComponent<Text>().text = "Traveling to face the Sea Monster";
                break;
            case 22:
                travelPrefab.transform.Find("Text").transform.GetComponent<Text>().text = "Traveling to face the Sea Monster";
                break;
            case 16:
                travelPrefab.transform.Find("Text").transform.GetComponent<Text>().text = "Traveling to hunt the Dragon";
                break;
            case 20:
                travelPrefab.transform.Find("Text").transform.GetComponent<Text>().text = "Traveling to Storm the Castle";
                break;

        }

        // The map name comes from StableScript.AreaMapName for the chosen target. Travel always
        // starts at level 1 of that area.
        MapScript.target = StableScript.AreaMapName(nextAreaTarget);
        MapScript.targetLevel = 1;

        MapScript.SetTravelingAnimation(travelPrefab);
    }

    /// <summary>
    /// Each call moves screenNumber one step. Going from 1 to 2 reveals the chest screen, and going
    /// from 2 to 3 leaves for scene 1. The call is ignored while traveling.
    /// </summary>
    public void CompleteRun()
    {
        if (traveling)
        {
            return;
        }

        // The ad button is hidden on every call. The chest-screen branch below may turn it back
        // on.
        transform.Find("AdButton").gameObject.SetActive(false);
        screenNumber++;

        // No third screen is drawn. Reaching 3 means the player is done with the panel.
        if (screenNumber == 3)
        {
            // When the player is signed in to Google Play Games and AutoCloudSave is on, the save
            // counter is set to -1 before leaving.
            if (GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated && Settings.AutoCloudSave)
            {
                Settings.SavesSinceAutoSave = -1;
            }
            // Moves the stored scene-load time forward by the seconds spent in this scene before
            // the switch, so that time counts as passed.
            PrimaryData.dateTimeAtSceneLoad = PrimaryData.dateTimeAtSceneLoad.AddSeconds(Time.timeSinceLevelLoad);
            SceneManager.LoadScene(1);
        }
        else
        {
            // Shows the complete button's label for the chest screen.
            transform.Find("CompleteRunButton").transform.Find("Text").gameObject.SetActive(true);
            // The button needs both a chosen target and highestDimension above 1. A target alone
            // does not show it.
            if (nextAreaActive && PrimaryData.highestDimension > 1)
            {
                transform.Find("NextAreaButton").gameObject.SetActive(true);
            }

            // The ad is offered only when an ad is ready, the run earned at least 2 gold and the
            // boost was not bought. The else-if gives boost owners the same bonus with no ad.
            if (AdScript.AdReady() && PrimaryData._currentRunGold != null && PrimaryData._currentRunGold.IsGreaterThanOrEqualTo(2) && !Settings.GoldBoostPurchased)
            {
                transform.Find("AdButton").gameObject.SetActive(true);
            } else if (Settings.GoldBoostPurchased && PrimaryData._currentRunGold != null && PrimaryData._currentRunGold.IsGreaterThanOrEqualTo(2)) {
                // Start already added the run gold to PrimaryData._gold once. This adds the same
                // amount again and then doubles the run figure for the label. Example: with 500
                // run gold, _gold gets a further 500, and SetGoldText then shows +1000 GP.
                TextScript.ShowTempLabel("GOLD BOOST!  +100% GP Rewarded!", 3.0f);
                PrimaryData._gold.AddNumber(new IdleNumber(PrimaryData._currentRunGold.toDouble()));
                Stats.totalGPEarned += PrimaryData._currentRunGold.toDouble();
                // The achievement check follows the totalGPEarned update, the same order Start
                // uses.
                AccoladesScript.AchievementCheck(0);
                PrimaryData._currentRunGold.MultiplyBy(2.0f);
                SetGoldText();
            }

            // The four hero result rows are hidden to make room for the chest lists.
            transform.Find("PRH1").gameObject.SetActive(false);
            transform.Find("PRH2").gameObject.SetActive(false);
            transform.Find("PRH3").gameObject.SetActive(false);
            transform.Find("PRH4").gameObject.SetActive(false);

            // Each chest block appears only for a non-empty list, with its count as text such as
            // x3. The lists were already trimmed by Start's auto-sell, so only kept items show.
            if (PrimaryData.currentRunCommon != null && PrimaryData.currentRunCommon.Count > 0)
            {
                transform.Find("ChestCommon").gameObject.SetActive(true);
                transform.Find("ChestCommon").transform.Find("Text").transform.GetComponent<Text>().text = "x" + PrimaryData.currentRunCommon.Count;
                ItemListScript items = transform.Find("ChestCommon").transform.Find("ItemListPrefab").transform.GetComponent<ItemListScript>();
                // Copies into a new list, so the chest view is given a separate List instance
                // rather than the PrimaryData list itself.
                List<Item> gear = new List<Item>();
                foreach (Item i in PrimaryData.currentRunCommon)
                {
                    gear.Add(i);
                }
                items.SetInventory(gear, (int)ListItemScript.Status.CHEST, null);
            }

            // Same steps as the common chest, using the rare list and the ChestRare object.
            if (PrimaryData.currentRunRare != null && PrimaryData.currentRunRare.Count > 0)
            {
                transform.Find("ChestRare").gameObject.SetActive(true);
                transform.Find("ChestRare").transform.Find("Text").transform.GetComponent<Text>().text = "x" + PrimaryData.currentRunRare.Count;
                ItemListScript items = transform.Find("ChestRare").transform.Find("ItemListPrefab").transform.GetComponent<ItemListScript>();
                List<Item> gear = new List<Item>();
                foreach (Item i in PrimaryData.currentRunRare)
                {
                    gear.Add(i);
                }
                items.SetInventory(gear, (int)ListItemScript.Status.CHEST, null);
            }

            // Same steps, using the legendary list and the ChestLegendary object.
            if (PrimaryData.CurrentRunLegendary != null && PrimaryData.CurrentRunLegendary.Count > 0)
            {
                transform.Find("ChestLegendary").gameObject.SetActive(true);
                transform.Find("ChestLegendary").transform.Find("Text").transform.GetComponent<Text>().text = "x" + PrimaryData.CurrentRunLegendary.Count;
                ItemListScript items = transform.Find("ChestLegendary").transform.Find("ItemListPrefab").transform.GetComponent<ItemListScript>();
                List<Item> gear = new List<Item>();
                foreach (Item i in PrimaryData.CurrentRunLegendary)
                {
                    gear.Add(i);
                }
                items.SetInventory(gear, (int)ListItemScript.Status.CHEST, null);
            }

            // Same steps, using the epic list and the ChestEpic object.
            if (PrimaryData.CurrentRunEpic != null && PrimaryData.CurrentRunEpic.Count > 0)
            {
                transform.Find("ChestEpic").gameObject.SetActive(true);
                transform.Find("ChestEpic").transform.Find("Text").transform.GetComponent<Text>().text = "x" + PrimaryData.CurrentRunEpic.Count;
                ItemListScript items = transform.Find("ChestEpic").transform.Find("ItemListPrefab").transform.GetComponent<ItemListScript>();
                List<Item> gear = new List<Item>();
                foreach (Item i in PrimaryData.CurrentRunEpic)
                {
                    gear.Add(i);
                }
                items.SetInventory(gear, (int)ListItemScript.Status.CHEST, null);
            }

            // The Screen2 animator trigger plays the switch to the chest screen after all its
            // contents are set.
            transform.GetComponent<Animator>().SetTrigger("Screen2");
        }
     }

    /// <summary>
    /// Shows run gold. When the guest fee left it below originalGold, it shows a three-line
    /// breakdown instead. Example: originalGold 1000 and run gold 800 give "1000 GP", "-200 (FEE)"
    /// and "+800 GP", each number formatted by StringVersionC. Once auto-sale income or the gold
    /// boost lifts run gold back to originalGold or above, the single "+amount GP" form is used.
    /// </summary>
    public void SetGoldText()
    {
        transform.Find("Image").gameObject.SetActive(true);
        transform.Find("TextGold").gameObject.SetActive(true);
        // Run gold is read without a null check, so this method expects
        // PrimaryData._currentRunGold to be set.
        String theText = "+" + PrimaryData._currentRunGold.StringVersionC() +  " GP";
        if (originalGold.toDouble() > PrimaryData._currentRunGold.toDouble())
        {
            theText = originalGold.StringVersionC() + " GP\n-" + new IdleNumber(originalGold.toDouble() - PrimaryData._currentRunGold.toDouble()).StringVersionC() + " (FEE)\n+" + PrimaryData._currentRunGold.StringVersionC() + " GP";
        }
        transform.Find("TextGold").gameObject.transform.GetComponent<Text>().text = theText;
    }


    /// <summary>
    /// On a ready ad, it hides the complete button and resets secondsSinceAdClick, so Update shows
    /// the button again 3 seconds later. ShowAd is given the placement name and this game object.
    /// </summary>
    public void ClickAd()
    {
        if (AdScript.AdReady())
        {
            transform.Find("CompleteRunButton").gameObject.SetActive(false);
            secondsSinceAdClick = 0;

            transform.GetComponent<AdScript>().ShowAd("BattleGold", this.gameObject);
        }
        else
        {
            TextScript.ShowTempLabel("Sorry, but no ad is available!", 1.25f);
        }
        // Hidden whether or not an ad was shown, so the offer can only be taken once per panel.
        transform.Find("AdButton").gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets nextAreaTarget and the button label from the level just finished, and marks a route as
    /// available. From an area's entrance, unbeaten sub-bosses come first, in order, and then the
    /// next area. From a sub-boss level, the other sub-boss comes first if still unbeaten; next is
    /// the following area once the area's highest level reaches its threshold; otherwise the route
    /// goes back to the area entrance.
    /// </summary>
    public void SetNextAreaButton(int level, bool allDead)
    {
        // AutoText is shown first. The early return and the default branch hide it again when no
        // route applies.
        if (Settings.AutoNextArea)
        {
            transform.Find("AutoText").gameObject.SetActive(true);
        }
        // Both this lookup and the AutoText lookup happen before the early return, so those
        // children must exist even for levels with no route.
        UnityEngine.UI.Text nextAreaText = transform.Find("NextAreaButton").transform.Find("Text").transform.GetComponent<UnityEngine.UI.Text>();
        // When all heroes are dead, or the level is 16 or 17, no route is offered. The method
        // returns before nextAreaActive is set.
        if (allDead || level == 17 || level == 16)
        {
            transform.Find("AutoText").gameObject.SetActive(false);
            return;
        }
        // Set before the switch. The default branch clears it again for levels with no route.
        nextAreaActive = true;
        switch (level)
        {
            // From forest level 1 the route is sub-boss 2 until beaten, then sub-boss 3 until
            // beaten, then area 4.
            case 1:
                if (!PrimaryData.forestSubBossBeaten)
                {
                    nextAreaText.text = "Sub-Boss";
                    nextAreaTarget = 2;
                }
                else if (!PrimaryData.forestSubBossBeaten2)
                {
                    nextAreaText.text = "Sub-Boss";
                    nextAreaTarget = 3;
                }
                else
                {
                    nextAreaText.text = "Next Area";
                    nextAreaTarget = 4;
                }
                break;
            case 2:
                // The second sub-boss, 3, needs highestForestLevel of at least 7. Area 4 needs 11
                // plus DimensionLevelCountAddition. Example: with an addition of 0, both
                // sub-bosses beaten and highestForestLevel 9, neither test passes and the route
                // returns to area 1.
                if (!PrimaryData.forestSubBossBeaten2 && PrimaryData.highestForestLevel >= 7)
                {
                    nextAreaText.text = "Sub-Boss";
                    nextAreaTarget = 3;
                }
                else if (PrimaryData.highestForestLevel >= 11 + Level.DimensionLevelCountAddition())
                {
                    nextAreaText.text = "Next Area";
                    nextAreaTarget = 4;
                }
                else
                {
                    nextAreaText.text = "Next Area";
                    nextAreaTarget = 1;
                }
                break;
            case 3:
                // From sub-boss 3, an unbeaten first sub-boss 2 comes before any move onward.
                if (!PrimaryData.forestSubBossBeaten)
                {
                    nextAreaText.text = "Sub-Boss";
                    nextAreaTarget = 2;
                }
                else if (PrimaryData.highestForestLevel >= 11 + Level.DimensionLevelCountAddition())
                {
                    nextAreaText.text = "Next Area";
                    nextAreaTarget = 4;
                }
                else
                {
                    nextAreaText.text = "Next Area";
                    nextAreaTarget = 1;
                }             
                break;
            // The graveyard follows the forest pattern, with sub-bosses 5 and 6 and next area 7.
            case 4:
                if (!PrimaryData.graveyardSubBossBeaten)
                {
                    nextAreaText.text = "Sub-Boss";
                    nextAreaTarget = 5;
                }
                else if (!PrimaryData.graveyardSubBossBeaten2)
                {
                    nextAreaText.text = "Sub-Boss";
                    nextAreaTarget = 6;
                }
                else
                {
                    nextAreaText.text = "Next Area";
                    nextAreaTarget = 7;
                }
                break;
            case 5:
                // Sub-boss 6 needs highestGraveyardLevel of at least 7. The exit needs 11 plus the
                // dimension addition.
                if (!PrimaryData.graveyardSubBossBeaten2 && PrimaryData.highestGraveyardLevel >= 7)
                {
                    nextAreaText.text = "Sub-Boss";
                    nextAreaTarget = 6;
                }
                else if (PrimaryData.highestGraveyardLevel >= 11 + Level.DimensionLevelCountAddition())
                {
                    // Going on to area 7 also needs highestForestLevel to reach
                    // Level.TotalLevels(1). Otherwise the route sends the player back to forest
                    // area 1, not to the graveyard entrance.
                    if (PrimaryData.highestForestLevel >= Level.TotalLevels(1))
                    {
                        nextAreaText.text = "Next Area";
                        nextAreaTarget = 7;
                    } else
                    {
                        nextAreaText.text = "Next Area";
                        nextAreaTarget = 1;
                    }
                }
                else
                {
                    nextAreaText.text = "Next Area";
                    nextAreaTarget = 4;
                }
                break;
            case 6:
                if (!PrimaryData.graveyardSubBossBeaten)
                {
                    nextAreaText.text = "Sub-Boss";
                    nextAreaTarget = 5;
                }
                else if (PrimaryData.highestGraveyardLevel >= 11 + Level.DimensionLevelCountAddition())
                {
                    if (PrimaryData.highestForestLevel >= Level.TotalLevels(1))
                    {
                        nextAreaText.text = "Next Area";
                        nextAreaTarget = 7;
                    }
                    else
                    {
                        nextAreaText.text = "Next Area";
                        nextAreaTarget = 1;
                    }
                }
                else
                {
                    nextAreaText.text = "Next Area";
                    nextAreaTarget = 4;
                }
                break;
            case 7:
                // The factory follows the same pattern, with sub-bosses 8 and 9 and next area 10.
                if (!PrimaryData.factorySubBossBeaten)
                {
                    nextAreaText.text = "Sub-Boss";
                    nextAreaTarget = 8;
                }
                else if (!PrimaryData.factorySubBossBeaten2)
                {
                    nextAreaText.text = "Sub-Boss";
                    nextAreaTarget = 9;
                }
                else
                {
                    nextAreaText.text = "Next Area";
                    nextAreaTarget = 10;
                }
                break;
            case 8:
                // The factory thresholds are 8 for the second sub-boss and 16 plus the dimension
                // addition for area 10.
                if (!PrimaryData.factorySubBossBeaten2 && PrimaryData.highestFactoryLevel >= 8)
                {
                    nextAreaText.text = "Sub-Boss";
                    nextAreaTarget = 9;
                }
                else if (PrimaryData.highestFactoryLevel >= 16 + Level.DimensionLevelCountAddition())
                {
                    nextAreaText.text = "Next Area";
                    nextAreaTarget = 10;
                }
                else
                {
                    nextAreaText.text = "Next Area";
                    nextAreaTarget = 7;
                }
                break;
            case 9:
                if (!PrimaryData.factorySubBossBeaten)
                {
                    nextAreaText.text = "Sub-Boss";
                    nextAreaTarget = 8;
                }
                else if (PrimaryData.highestFactoryLevel >= 16 + Level.DimensionLevelCountAddition())
                {
                    nextAreaText.text = "Next Area";
                    nextAreaTarget = 10;
                }
                else
                {
                    nextAreaText.text = "Next Area";
                    nextAreaTarget = 7;
                }                
                break;
            case 10:
                // Area 10 routes to sub-bosses 11 and 12, then to area 13.
                if (!PrimaryData.mushroomSubBossBeaten)
                {
                    nextAreaText.text = "Sub-Boss";
                    nextAreaTarget = 11;
                }
                else if (!PrimaryData.mushroomSubBossBeaten2)
                {
                    nextAreaText.text = "Sub-Boss";
                    nextAreaTarget = 12;
                }
                else
                {
                    nextAreaText.text = "Next Area";
                    nextAreaTarget = 13;
                }
                break;
            case 11:
                // The thresholds here are 11 for sub-boss 12 and 21 plus the dimension addition
                // for area 13.
                if (!PrimaryData.mushroomSubBossBeaten2 && PrimaryData.highestMushroomLevel >= 11)
                {
                    nextAreaText.text = "Sub-Boss";
                    nextAreaTarget = 12;
                }
                else if(PrimaryData.highestMushroomLevel >= 21 + Level.DimensionLevelCountAddition())
                {
                    nextAreaText.text = "Next Area";
                    nextAreaTarget = 13;
                }
                else
                {
                    nextAreaText.text = "Next Area";
                    nextAreaTarget = 10;
                }
                break;
            case 12:
                if (!PrimaryData.mushroomSubBossBeaten)
                {
                    nextAreaText.text = "Sub-Boss";
                    nextAreaTarget = 11;
                }
                else if(PrimaryData.highestMushroomLevel >= 21 + Level.DimensionLevelCountAddition())
                {
                    nextAreaText.text = "Next Area";
                    nextAreaTarget = 13;
                }
                else
                {
                    nextAreaText.text = "Next Area";
                    nextAreaTarget = 10;
                }
                break;
            case 13:
                // Area 13 routes to sub-bosses 14 and 15, then on to area 18.
                if (!PrimaryData.volcanoSubBossBeaten)
                {
                    nextAreaText.text = "Sub-Boss";
                    nextAreaTarget = 14;
                }
                else if (!PrimaryData.volcanoSubBossBeaten2)
                {
                    nextAreaText.text = "Sub-Boss";
                    nextAreaTarget = 15;
                }
                else
                {
                    // The volcano's next area is 18. Areas 16 and 17 are never chosen as targets
                    // here.
                    nextAreaText.text = "Next Area";
                    nextAreaTarget = 18;
                }
                break;
            case 14:
                // The thresholds here are 11 for sub-boss 15 and 26 plus the dimension addition
                // for area 18.
                if (!PrimaryData.volcanoSubBossBeaten2 && PrimaryData.highestVolcanoLevel >= 11)
                {
                    nextAreaText.text = "Sub-Boss";
                    nextAreaTarget = 15;
                }
                else if (PrimaryData.highestVolcanoLevel >= 26 + Level.DimensionLevelCountAddition())
                {
                    nextAreaText.text = "Next Area";
                    nextAreaTarget = 18;
                }
                else
                {
                    nextAreaText.text = "Next Area";
                    nextAreaTarget = 13;
                }
                break;
            case 15:
                if (!PrimaryData.volcanoSubBossBeaten)
                {
                    nextAreaText.text = "Sub-Boss";
                    nextAreaTarget = 14;
                }
                else if (PrimaryData.highestVolcanoLevel >= 26 + Level.DimensionLevelCountAddition())
                {
                    nextAreaText.text = "Next Area";
                    nextAreaTarget = 18;
                }
                else
                {
                    nextAreaText.text = "Next Area";
                    nextAreaTarget = 13;
                }
                break;
            case 18:
                // Area 18 routes to sub-bosses 21 and 22, then to area 20.
                if (!PrimaryData.lakeSubBossBeaten)
                {
                    nextAreaText.text = "Sub-Boss";
                    nextAreaTarget = 21;
                }
                else if (!PrimaryData.lakeSubBossBeaten2)
                {
                    nextAreaText.text = "Sub-Boss";
                    nextAreaTarget = 22;
                }
                else
                {
                    nextAreaText.text = "Next Area";
                    nextAreaTarget = 20;
                }
                break;
            // Area 20 needs highestLakeLevel of at least 26 plus the dimension addition, and each
            // earlier area's highest level strictly above its Level.TotalLevels value. If any test
            // fails, the route returns to area 18. Sub-boss 22 still needs highestLakeLevel of at
            // least 11.
            case 21:
                if (!PrimaryData.lakeSubBossBeaten2 && PrimaryData.highestLakeLevel >= 11)
                {
                    nextAreaText.text = "Sub-Boss";
                    nextAreaTarget = 22;
                }
                else if (PrimaryData.highestLakeLevel >= 26 + Level.DimensionLevelCountAddition() && PrimaryData.lakeSubBossBeaten2 && PrimaryData.highestGraveyardLevel > Level.TotalLevels(4) && PrimaryData.highestFactoryLevel > Level.TotalLevels(7) && PrimaryData.highestMushroomLevel > Level.TotalLevels(10) && PrimaryData.highestVolcanoLevel > Level.TotalLevels(13) && PrimaryData.highestForestLevel > Level.TotalLevels(1))
                {
                    nextAreaText.text = "Next Area";
                    nextAreaTarget = 20;
                }
                else
                {
                    nextAreaText.text = "Next Area";
                    nextAreaTarget = 18;
                }
                break;
            // From sub-boss 22, an unbeaten sub-boss 21 comes first. Area 20 then needs the same
            // highest-level tests across every earlier area.
            case 22:
                if (!PrimaryData.lakeSubBossBeaten)
                {
                    nextAreaText.text = "Sub-Boss";
                    nextAreaTarget = 21;
                }
                else if (PrimaryData.highestLakeLevel >= 26 + Level.DimensionLevelCountAddition() && PrimaryData.highestGraveyardLevel > Level.TotalLevels(4) && PrimaryData.highestFactoryLevel > Level.TotalLevels(7) && PrimaryData.highestMushroomLevel > Level.TotalLevels(10) && PrimaryData.highestVolcanoLevel > Level.TotalLevels(13) && PrimaryData.highestForestLevel > Level.TotalLevels(1))
                {
                    nextAreaText.text = "Next Area";
                    nextAreaTarget = 20;
                }
                else
                {
                    nextAreaText.text = "Next Area";
                    nextAreaTarget = 18;
                }
                break;
            // Any level without a case, such as 19 or 20, clears nextAreaActive and hides
            // AutoText. Neither the button nor the auto-advance appears.
            default:
                nextAreaActive = false;
                transform.Find("AutoText").gameObject.SetActive(false);
                break;
        }

    }


    /// <summary>
    /// Settles the run once, when the panel appears. The order matters: collection entries are
    /// recorded before auto-sell removes items; sale income joins run gold before the gold
    /// transfer; loot is added after auto-sell; the save comes after all of that; the gold label is
    /// drawn last.
    /// </summary>
    void Start()
    {
        // The potion flags are cleared when the run ends.
        PrimaryData.GoldPotion = false;
        PrimaryData.XPPotion = false;
        // The endless dungeon also records its last attempt data.
        if (Level.level == Level.ENDLESSDUNGEON)
        {
            EndlessDungeonScript.SetLastAttemptData();
        }

        // A hero morphed during battle, shown by turnsmorphed above -1, gets back its original
        // sprite, both skills, its weapon display and its stats. The change does not carry past
        // the run. Null entries in Battle.heroes are skipped.
        foreach (HeroScript h in Battle.heroes)
        {
            if (h != null)
            {
                h.RemoveStatusSymbol();
                // Resetting turnsmorphed to -1 marks the hero as no longer morphed.
                if (h.turnsmorphed > -1)
                {
                    h.turnsmorphed = -1;
                    h.SetSprite(h.originalSprite);
                    h.heroData.Skill = h.morphSkillA;
                    h.heroData.SkillB = h.morphSkillB;
                    if (h.heroData.weapon != null)
                    {
                        h.SetWeapon(h.heroData.weapon.BattleImageName(), h.heroData.weapon.ImageName(), h.heroData.weapon.SpriteColor());
                    }
                    // The restored primary skill is bound to this hero object again before stats
                    // are recomputed.
                    h.heroData.Skill.setHeroObject(h);
                    h.heroData.CalculateStats();
                }
            }
        }

        SoundEffectScript.PlayMusic("RunComplete");
        // The ad button starts hidden when no ad is ready. CompleteRun checks again later.
        if (!AdScript.AdReady()) {
            transform.Find("AdButton").gameObject.SetActive(false);
        }

        RecruitmentBuildingScript.CompletedRun = true;

        // Each one-time hire in PrimaryData.HeroList takes 10% off run gold. Example: two guests
        // give a penalty of 0.2, so 1000 run gold becomes 800. originalGold still holds 1000 for
        // the fee line.
        double penalty = 0;
        foreach (HeroData h in PrimaryData.HeroList())
        {
            if (h.OneTimeHire)
            {
                penalty += 0.1;
            }
        }
        // This replaces the run gold object with a new IdleNumber built from the reduced double.
        // It is read without a null check here.
        PrimaryData._currentRunGold = new IdleNumber(PrimaryData._currentRunGold.toDouble() * (1.0 - penalty));
        // Each of the four party slots fills its row the same way, and an empty slot hides its
        // row. The three frame images need at least three entries in sprites.
        if (PrimaryData.hero1 == null)
        {
            transform.Find("PRH1").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("PRH1").transform.Find("Frame1").transform.GetComponent<Image>().sprite = PrimaryData.hero1.sprites[0];
            transform.Find("PRH1").transform.Find("Frame2").transform.GetComponent<Image>().sprite = PrimaryData.hero1.sprites[1];
            transform.Find("PRH1").transform.Find("Frame3").transform.GetComponent<Image>().sprite = PrimaryData.hero1.sprites[2];
            // A guest gets the GUEST label and no XP.
            if (PrimaryData.hero1.OneTimeHire)
            {
                transform.Find("PRH1").transform.Find("TextXP").transform.GetComponent<Text>().text = "GUEST";
            }
            else
            {
                transform.Find("PRH1").transform.Find("TextXP").transform.GetComponent<Text>().text = "+" + PrimaryData.hero1.currentRunXP.StringVersionC() + " XP";
                // Run XP is added to currentXP first. NewLevelPossible then gives the level that
                // total reaches. When that is above the current level, LevelToLevel moves the hero
                // there and currentXP is replaced with the leftover in xpRemaningAfterNewLevel.
                PrimaryData.hero1.currentXP.AddNumber(PrimaryData.hero1.currentRunXP);
                // The level is captured before leveling, so the label can show old and new levels.
                double startLevel = PrimaryData.hero1.Level;
                double newLevelPossible = PrimaryData.hero1.NewLevelPossible();
                if (newLevelPossible > PrimaryData.hero1.Level)
                {
                    PrimaryData.hero1.LevelToLevel(newLevelPossible);
                    PrimaryData.hero1.currentXP = new IdleNumber(PrimaryData.hero1.xpRemaningAfterNewLevel);

                    // HighLevelCheck runs right after the level changes, before the row labels are
                    // set.
                    HeroData.HighLevelCheck(PrimaryData.hero1);

                    transform.Find("PRH1").transform.Find("LevelUpImage").gameObject.SetActive(true);
                    transform.Find("PRH1").transform.Find("TextLvlUp").gameObject.SetActive(true);
                    // Labels in order of priority: a level of 100000 or more shows PRESTIGE READY.
                    // With AutoPrestige on, a level below 2 after leveling shows PRESTIGE UP.
                    // Anything else shows LVL UP with both levels, such as Lv. 12 -> 15.
                    if (PrimaryData.hero1.Level >= 100000) {
                        transform.Find("PRH1").transform.Find("TextLvlUp").transform.GetComponent<Text>().text = "PRESTIGE READY!";
                    } else if (Settings.AutoPrestige && PrimaryData.hero1.Level < 2)
                    {
                        transform.Find("PRH1").transform.Find("TextLvlUp").transform.GetComponent<Text>().text = "PRESTIGE UP!";
                    }
                    else {
                        transform.Find("PRH1").transform.Find("TextLvlUp").transform.GetComponent<Text>().text = "LVL UP!\nLv. " + startLevel.ToString() + " -> " + PrimaryData.hero1.Level;
                    }
                    // Stats are recomputed only when the level actually changed.
                    PrimaryData.hero1.CalculateStats();
                }
            }
        }

        // Second slot, with the same steps as the first.
        if (PrimaryData.hero2 == null)
        {
            transform.Find("PRH2").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("PRH2").transform.Find("Frame1").transform.GetComponent<Image>().sprite = PrimaryData.hero2.sprites[0];
            transform.Find("PRH2").transform.Find("Frame2").transform.GetComponent<Image>().sprite = PrimaryData.hero2.sprites[1];
            transform.Find("PRH2").transform.Find("Frame3").transform.GetComponent<Image>().sprite = PrimaryData.hero2.sprites[2];
            if (PrimaryData.hero2.OneTimeHire)
            {
                transform.Find("PRH2").transform.Find("TextXP").transform.GetComponent<Text>().text = "GUEST";
            }
            else
            {
                transform.Find("PRH2").transform.Find("TextXP").transform.GetComponent<Text>().text = "+" + PrimaryData.hero2.currentRunXP.StringVersionC() + " XP";
                // Same XP add, level-up and leftover-XP order as the first slot.
                PrimaryData.hero2.currentXP.AddNumber(PrimaryData.hero2.currentRunXP);
                double startLevel = PrimaryData.hero2.Level;
                double newLevelPossible = PrimaryData.hero2.NewLevelPossible();
                if (newLevelPossible > PrimaryData.hero2.Level)
                {
                    PrimaryData.hero2.LevelToLevel(newLevelPossible);
                    PrimaryData.hero2.currentXP = new IdleNumber(PrimaryData.hero2.xpRemaningAfterNewLevel);
                    HeroData.HighLevelCheck(PrimaryData.hero2);
                    transform.Find("PRH2").transform.Find("LevelUpImage").gameObject.SetActive(true);
                    transform.Find("PRH2").transform.Find("TextLvlUp").gameObject.SetActive(true);
                    if (PrimaryData.hero2.Level >= 100000) {
                        transform.Find("PRH2").transform.Find("TextLvlUp").transform.GetComponent<Text>().text = "PRESTIGE READY!";
                    } else if (Settings.AutoPrestige && PrimaryData.hero2.Level < 2)
                    {
                        transform.Find("PRH2").transform.Find("TextLvlUp").transform.GetComponent<Text>().text = "PRESTIGE UP!";
                    }
                    else {
                        transform.Find("PRH2").transform.Find("TextLvlUp").transform.GetComponent<Text>().text = "LVL UP!\nLv. " + startLevel.ToString() + " -> " + PrimaryData.hero2.Level;
                    }
                    PrimaryData.hero2.CalculateStats();
                }
            }
        }

        // Third slot, with the same steps.
        if (PrimaryData.hero3 == null)
        {
            transform.Find("PRH3").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("PRH3").transform.Find("Frame1").transform.GetComponent<Image>().sprite = PrimaryData.hero3.sprites[0];
            transform.Find("PRH3").transform.Find("Frame2").transform.GetComponent<Image>().sprite = PrimaryData.hero3.sprites[1];
            transform.Find("PRH3").transform.Find("Frame3").transform.GetComponent<Image>().sprite = PrimaryData.hero3.sprites[2];
            if (PrimaryData.hero3.OneTimeHire)
            {
                transform.Find("PRH3").transform.Find("TextXP").transform.GetComponent<Text>().text = "GUEST";
            }
            else
            {
                transform.Find("PRH3").transform.Find("TextXP").transform.GetComponent<Text>().text = "+" + PrimaryData.hero3.currentRunXP.StringVersionC() + " XP";
                PrimaryData.hero3.currentXP.AddNumber(PrimaryData.hero3.currentRunXP);
                double startLevel = PrimaryData.hero3.Level;
                double newLevelPossible = PrimaryData.hero3.NewLevelPossible();
                if (newLevelPossible > PrimaryData.hero3.Level)
                {
                    PrimaryData.hero3.LevelToLevel(newLevelPossible);
                    PrimaryData.hero3.currentXP = new IdleNumber(PrimaryData.hero3.xpRemaningAfterNewLevel);
                    HeroData.HighLevelCheck(PrimaryData.hero3);
                    transform.Find("PRH3").transform.Find("LevelUpImage").gameObject.SetActive(true);
                    transform.Find("PRH3").transform.Find("TextLvlUp").gameObject.SetActive(true);
                    if (PrimaryData.hero3.Level >= 100000) {
                        transform.Find("PRH3").transform.Find("TextLvlUp").transform.GetComponent<Text>().text = "PRESTIGE READY!";
                    } else if (Settings.AutoPrestige && PrimaryData.hero3.Level < 2)
                    {
                        transform.Find("PRH3").transform.Find("TextLvlUp").transform.GetComponent<Text>().text = "PRESTIGE UP!";
                    }
                    else {
                        transform.Find("PRH3").transform.Find("TextLvlUp").transform.GetComponent<Text>().text = "LVL UP!\nLv. " + startLevel.ToString() + " -> " + PrimaryData.hero3.Level;
                    }
                    PrimaryData.hero3.CalculateStats();
                }
            }
        }

        // Fourth slot, with the same steps.
        if (PrimaryData.hero4 == null)
        {
            transform.Find("PRH4").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("PRH4").transform.Find("Frame1").transform.GetComponent<Image>().sprite = PrimaryData.hero4.sprites[0];
            transform.Find("PRH4").transform.Find("Frame2").transform.GetComponent<Image>().sprite = PrimaryData.hero4.sprites[1];
            transform.Find("PRH4").transform.Find("Frame3").transform.GetComponent<Image>().sprite = PrimaryData.hero4.sprites[2];
            if (PrimaryData.hero4.OneTimeHire)
            {
                transform.Find("PRH4").transform.Find("TextXP").transform.GetComponent<Text>().text = "GUEST";
            }
            else
            {
                transform.Find("PRH4").transform.Find("TextXP").transform.GetComponent<Text>().text = "+" + PrimaryData.hero4.currentRunXP.StringVersionC() + " XP";
                PrimaryData.hero4.currentXP.AddNumber(PrimaryData.hero4.currentRunXP);
                double startLevel = PrimaryData.hero4.Level;
                double newLevelPossible = PrimaryData.hero4.NewLevelPossible();
                if (newLevelPossible > PrimaryData.hero4.Level)
                {
                    PrimaryData.hero4.LevelToLevel(newLevelPossible);
                    PrimaryData.hero4.currentXP = new IdleNumber(PrimaryData.hero4.xpRemaningAfterNewLevel);
                    HeroData.HighLevelCheck(PrimaryData.hero4);
                    transform.Find("PRH4").transform.Find("LevelUpImage").gameObject.SetActive(true);
                    transform.Find("PRH4").transform.Find("TextLvlUp").gameObject.SetActive(true);
                    if (PrimaryData.hero4.Level >= 100000) {
                        transform.Find("PRH4").transform.Find("TextLvlUp").transform.GetComponent<Text>().text = "PRESTIGE READY!";
                    } else if (Settings.AutoPrestige && PrimaryData.hero4.Level < 2)
                    {
                        transform.Find("PRH4").transform.Find("TextLvlUp").transform.GetComponent<Text>().text = "PRESTIGE UP!";
                    }
                    else {
                        transform.Find("PRH4").transform.Find("TextLvlUp").transform.GetComponent<Text>().text = "LVL UP!\nLv. " + startLevel.ToString() + " -> " + PrimaryData.hero4.Level;
                    }
                    PrimaryData.hero4.CalculateStats();
                }
            }
        }

        // Runs only when both tavern collections exist and there are at least two visiting slots.
        // Each empty visiting slot, 0 or 1, gets a RandomHero at maxTavernLevel while TavernHeroes
        // holds two or fewer.
        if (RecruitmentBuildingScript.visitingTavernHeroes != null && RecruitmentBuildingScript.TavernHeroes != null && RecruitmentBuildingScript.visitingTavernHeroes.Length >= 2)
        {
            if (RecruitmentBuildingScript.visitingTavernHeroes[0] == null && RecruitmentBuildingScript.TavernHeroes.Count <= 2)
            {
                RecruitmentBuildingScript.visitingTavernHeroes[0] = HeroData.RandomHero(RecruitmentBuildingScript.maxTavernLevel, true);
            }
            if (RecruitmentBuildingScript.visitingTavernHeroes[1] == null && RecruitmentBuildingScript.TavernHeroes.Count <= 2)
            {
                RecruitmentBuildingScript.visitingTavernHeroes[1] = HeroData.RandomHero(RecruitmentBuildingScript.maxTavernLevel, true);
            }
        }

        // Collects half the value of every auto-sold item. It is added to run gold further down.
        IdleNumber autoSellIncome = new IdleNumber(0);
        int totalSoldInRun = 0;
        // Every looted item, from all four lists, is recorded under collection category 5. This
        // happens before auto-sell, so sold items still count.
        foreach (Item i in PrimaryData.currentRunCommon)
        {
            CollectionData.AddCollectionObject(5, i._name);
        }
        foreach (Item i in PrimaryData.currentRunRare)
        {
            CollectionData.AddCollectionObject(5, i._name);
        }
        foreach (Item i in PrimaryData.CurrentRunLegendary)
        {
            CollectionData.AddCollectionObject(5, i._name);
        }
        foreach (Item i in PrimaryData.CurrentRunEpic)
        {
            CollectionData.AddCollectionObject(5, i._name);
        }
        // Common auto-sell walks the list by index and removes sold items in place. The i-- after
        // RemoveAt checks the same index again, which now holds the next item. Example: in [A, B,
        // C], selling A at i=0 shifts B to index 0, and i-- then i++ tests index 0 again.
        if (Settings.AutoSell)
        {
            for (int i = 0; i < PrimaryData.currentRunCommon.Count; i++)
            {
                Item item = PrimaryData.currentRunCommon[i];
                // With KeepSocketed on, items with any sockets are kept. With KeepPotions on,
                // basic consumables are kept.
                if (!Settings.KeepSocketed || item.numSockets <= 0)
                {
                    if (!Settings.KeepPotions || !item.IsBasicConsumable())
                    {
                        // Non-basic consumables and tablets are never sold.
                        if ((item.type != Item.CONSUMABLE || item.IsBasicConsumable()) && item.type != Item.TABLET)
                        {
                            // An AutoSellNumber below 1 sells whatever the bonusLevel. Otherwise
                            // only items below it are sold. Example: AutoSellNumber 3 sells bonus
                            // levels 0 to 2 and keeps 3.
                            if (item.bonusLevel < Settings.AutoSellNumber || Settings.AutoSellNumber < 1)
                            {
                                // Items matching a loot keyword are kept.
                                if (!Settings.ItemMatchesLootKeyword(item))
                                {
                                    // Each sale adds half of Value, taken through a double.
                                    autoSellIncome.AddNumber(new IdleNumber(item.Value().toDouble() / 2.0));
                                    PrimaryData.currentRunCommon.RemoveAt(i);
                                    totalSoldInRun++;
                                    i--;
                               }
                            }
                        }
                    }
                }
            }
        }
        // Rare auto-sell uses the same filters and index walk, with AutoSellRareNumber as the
        // bonus limit.
        if (Settings.AutoSellRare)
        {
            for (int i = 0; i < PrimaryData.currentRunRare.Count; i++)
            {
                Item item = PrimaryData.currentRunRare[i];
                if (!Settings.KeepSocketed || item.numSockets <= 0)
                {
                    if (!Settings.KeepPotions || !item.IsBasicConsumable())
                    {
                        if ((item.type != Item.CONSUMABLE || item.IsBasicConsumable()) && item.type != Item.TABLET)
                        {
                            if (item.bonusLevel < Settings.AutoSellRareNumber || Settings.AutoSellRareNumber < 1)
                            {
                                if (!Settings.ItemMatchesLootKeyword(item))
                                {
                                    autoSellIncome.AddNumber(new IdleNumber(item.Value().toDouble() / 2.0));
                                    PrimaryData.currentRunRare.RemoveAt(i);
                                    totalSoldInRun++;
                                    i--;
                                }
                            }
                        }
                    }
                }
            }
        }
        // Legendary auto-sell uses the same steps with AutoSellLegendaryNumber. It also keeps
        // items of EPIC rarity and gemstones. The CurrentRunEpic list has no auto-sell pass.
        if (Settings.AutoSellLegendary)
        {
            for (int i = 0; i < PrimaryData.CurrentRunLegendary.Count; i++)
            {
                Item item = PrimaryData.CurrentRunLegendary[i];
                if (!Settings.KeepSocketed || item.numSockets <= 0)
                {
                    if (item.rarity != Item.EPIC)
                    {
                        if (!Settings.KeepPotions || !item.IsBasicConsumable())
                        {
                            if ((item.type != Item.CONSUMABLE || item.IsBasicConsumable()) && item.type != Item.TABLET && item.type != Item.GEMSTONE)
                            {
                                if (item.bonusLevel < Settings.AutoSellLegendaryNumber || Settings.AutoSellLegendaryNumber < 1)
                                {
                                    if (!Settings.ItemMatchesLootKeyword(item)) {
                                        autoSellIncome.AddNumber(new IdleNumber(item.Value().toDouble() / 2.0));
                                        PrimaryData.CurrentRunLegendary.RemoveAt(i);
                                        totalSoldInRun++;
                                        i--;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // Income below 1 adds nothing and shows no label. Otherwise it joins run gold before the
        // transfer below, so it reaches _gold, totalGPEarned and the gold label.
        if (autoSellIncome.IsGreaterThanOrEqualTo(1))
        {
            TextScript.ShowTempLabel("Auto-sold " + totalSoldInRun + " items for " + autoSellIncome.StringVersionC() + " GP!", 3.5f);
            // A missing run gold value is created from the sale income instead.
            if (PrimaryData._currentRunGold != null)
            {
                PrimaryData._currentRunGold.AddNumber(autoSellIncome);
            }
            else
            {
                PrimaryData._currentRunGold = new IdleNumber(autoSellIncome);
            }
        }

        // Run gold goes into the lasting gold total and the lifetime stat, and the achievement
        // check follows.
        if (PrimaryData._currentRunGold != null)
        {
            PrimaryData._gold.AddNumber(PrimaryData._currentRunGold);
            Stats.totalGPEarned += PrimaryData._currentRunGold.toDouble();
            AccoladesScript.AchievementCheck(0);
        }
        // Each run currency is added to its lasting counterpart. Null run values are skipped.
        if (PrimaryData._currentRunGems != null)
        {
            PrimaryData._gems.AddNumber(PrimaryData._currentRunGems);
        }
        if (PrimaryData._currentRunTimeMana != null)
        {
            PrimaryData._timeManaWaiting.AddNumber(PrimaryData._currentRunTimeMana);
        }
        // Wizard power XP is added only when positive.
        if (PrimaryData.currentRunWizardPowerXP > 0)
        {
            WizardPowerPanelScript.WizardPowerXP += PrimaryData.currentRunWizardPowerXP;
        }
        // The seasonal currency total is created at 0 the first time it is needed.
        if (PrimaryData._currentRunSeasonal != null)
        {
            if (PrimaryData.seasonalCurrency == null)
            {
                PrimaryData.seasonalCurrency = new IdleNumber(0);
            }
            PrimaryData.seasonalCurrency.AddNumber(PrimaryData._currentRunSeasonal);
        }
        // Tokens are added to the pending ascension count as a double.
        if (PrimaryData._currentRunAscensionTokens != null)
        {
            PrimaryData._ascensionTokensPending += PrimaryData._currentRunAscensionTokens.toDouble();
            // One token or more marks the dimension as beaten.
            if (PrimaryData._currentRunAscensionTokens.IsGreaterThanOrEqualTo(1))
            {
                PrimaryData.dimensionBeaten = true;
            }
        }
        // The items left after auto-sell go to storage or inventory, depending on LootToStorage.
        foreach (Item i in PrimaryData.currentRunCommon)
        {
            if (Settings.LootToStorage)
            {
                StorageScript.AddItem(i);
            } else
            {
                InventoryScript.AddItem(i, false);
            }
            // Each delivered item is flagged isNew after it is added.
            i.isNew = true;
        }
        foreach (Item i in PrimaryData.currentRunRare)
        {
            if (Settings.LootToStorage)
            {
                StorageScript.AddItem(i);
            }
            else
            {
                InventoryScript.AddItem(i, false);
            }
            i.isNew = true;
        }
        foreach (Item i in PrimaryData.CurrentRunLegendary)
        {
            if (Settings.LootToStorage)
            {
                StorageScript.AddItem(i);
            }
            else
            {
                InventoryScript.AddItem(i, false);
            }
            i.isNew = true;
        }
        foreach (Item i in PrimaryData.CurrentRunEpic)
        {
            if (Settings.LootToStorage)
            {
                StorageScript.AddItem(i);
            }
            else
            {
                InventoryScript.AddItem(i, false);
            }
            i.isNew = true;
        }

        // Cleared before the save, so the save runs with inBattle already false.
        PrimaryData.inBattle = false;
        new SaveData().Save();
        // Drawn after auto-sale income and the transfers, so the label shows the final run gold.
        SetGoldText();
        // The gem line shows only for one gem or more.
        if (PrimaryData._currentRunGems != null && PrimaryData._currentRunGems.IsGreaterThanOrEqualTo(1))
        {
            transform.Find("Image (1)").gameObject.SetActive(true);
            transform.Find("TextGems").gameObject.SetActive(true);
            transform.Find("TextGems").gameObject.transform.GetComponent<Text>().text = "+" + PrimaryData._currentRunGems.StringVersionC() + " Gems";
        }
        if (PrimaryData._currentRunTimeMana != null && PrimaryData._currentRunTimeMana.IsGreaterThanOrEqualTo(1))
        {
            transform.Find("Image (2)").gameObject.SetActive(true);
            transform.Find("TextTimeMana").gameObject.SetActive(true);
            transform.Find("TextTimeMana").gameObject.transform.GetComponent<Text>().text = "+" + PrimaryData._currentRunTimeMana.StringVersionC() + " Time Mana";
        }
        // Wizard power XP uses the same "Image (2)" icon object as the time mana line.
        if (PrimaryData.currentRunWizardPowerXP > 0)
        {
            transform.Find("Image (2)").gameObject.SetActive(true);
            transform.Find("TextWizardPowerXP").gameObject.SetActive(true);
            transform.Find("TextWizardPowerXP").gameObject.transform.GetComponent<Text>().text = "+" + PrimaryData.currentRunWizardPowerXP + " Wizard Power XP";
        }
    }

    /// <summary>
    /// Stops the auto-advance for this panel and hides its countdown.
    /// </summary>
    public void ClickCancelAuto()
    {
        autoCanceled = true;
        transform.Find("AutoText").gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs one of two modes each frame: the travel timer while traveling, or else the auto-advance
    /// countdown and the ad-delay timer.
    /// </summary>
    void Update()
    {
        if (traveling)
        {
            // Time always builds from deltaTime, so travel keeps a fixed length in seconds
            // whatever the frame rate.
            secondsTraveled += Time.deltaTime;
            if (TravelScript.clicked)
            {
                // While clicked, each frame adds four times deltaTime. The 6-second trip then
                // takes 1.5 seconds.
                secondsTraveled += Time.deltaTime * 3.0f;
            }
            // At most one stage advances per frame. The dots appear at 1.5, 2.5 and 3.5 seconds,
            // and scene 2 loads at 6. When sped up, a frame can pass several marks, and the later
            // stages catch up on following frames.
            if (state == 0)
            {
                if (secondsTraveled >= 1.5f)
                {
                    travelPrefab.transform.Find("Text (1)").transform.GetComponent<Text>().text = ".";
                    state++;
                }
            }
            else if (state == 1)
            {
                if (secondsTraveled >= 2.5f)
                {
                    travelPrefab.transform.Find("Text (1)").transform.GetComponent<Text>().text = "..";
                    state++;
                }
            }
            else if (state == 2)
            {
                if (secondsTraveled >= 3.5f)
                {
                    travelPrefab.transform.Find("Text (1)").transform.GetComponent<Text>().text = "...";
                    state++;
                }
            }
            else if (state == 3)
            {
                if (secondsTraveled >= 6)
                {
                    // As in CompleteRun, the stored load time is moved forward before the scene
                    // switch.
                    PrimaryData.dateTimeAtSceneLoad = PrimaryData.dateTimeAtSceneLoad.AddSeconds(Time.timeSinceLevelLoad);
                    SceneManager.LoadScene(2);
                }
            }
            // Returning here skips the auto-advance and ad timer for the whole trip.
            return;
        }
        // Auto-advance needs the setting on, no cancel, and a route chosen by SetNextAreaButton.
        if (Settings.AutoNextArea && !autoCanceled && nextAreaActive)
        {
            secondsForAuto += Time.deltaTime;
            // The countdown shows the whole seconds left, truncated. Example: secondsForAuto 3.4
            // gives (int)6.6 = 6, shown as "Next in 6...".
            transform.Find("AutoText").transform.GetComponent<Text>().text = "Next in " + ((int)(10.0f - secondsForAuto)).ToString() + "...";
            if (secondsForAuto >= 10.0f)
            {
                transform.Find("AutoText").gameObject.SetActive(false);
                // ClickNextArea sets traveling, so from the next frame the early return above
                // stops this block from running again.
                ClickNextArea();
            }
        }
        // This is active only after ClickAd resets the counter. It stops counting once 3 seconds
        // are reached.
        if (secondsSinceAdClick < 3)
        {
            secondsSinceAdClick += Time.deltaTime;
            if (secondsSinceAdClick >= 3)
            {
                // Shows the complete button again, which ClickAd hid while the ad played.
                transform.Find("CompleteRunButton").gameObject.SetActive(true);
            }
        }
    }
}
