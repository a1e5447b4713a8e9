/*
 * Runs one upgrade window for a recruitment building. A location flag selects which static level
 * counters on RecruitmentBuildingScript (beds, stools, food, drinks) are read and raised, and each
 * level is paid from PrimaryData._gold at the price upgradeCost gives. Start marks the window open
 * and calls SetValues, which records the current level and fills the four buttons, through SetData
 * for a location or directly for the tavern. Each purchase checks gold, subtracts it, raises the
 * level, runs OverallTavernCheck and then SetValues, in that order. Closing animates, destroys the
 * window and spawns a fresh TavernPrefab for the same location.
 */
using UnityEngine;
using UnityEngine.UI;
public class TavernUpgradeScript : MonoBehaviour
{
    /// <summary>
    /// Static, so one flag is shared by every instance of this window. Start sets it true,
    /// ClickClose clears it, and ClickClose returns early while it is false.
    /// </summary>
    public static bool open = false;
    /// <summary>
    /// Location flags, one of which SetData sets from its name argument; with none set the window
    /// works on the tavern. The if/else chains test them in the order forest, graveyard, factory,
    /// nest, magic, so if several were true the earliest would win there, while the separate ifs in
    /// upgradeCost would let the last matching one set the multiplier.
    /// </summary>
    public bool inForest = false;
    public bool inGraveyard = false;
    public bool inFactory = false;
    public bool inNest = false;
    public bool inMagic = false;
    /// <summary>
    /// Overall level of the current location as last recorded by SetValues; it stays 0 until Start
    /// runs. OverallTavernCheck shows an unlock popup only when the level is greater than this
    /// value.
    /// </summary>
    private int previousLevel = 0;

    /// <summary>
    /// Closes the window and replaces it with a new TavernPrefab, passing the building id for the
    /// current location: 1 tavern, 2 forest, 3 graveyard, 4 factory, 5 nest, 6 magic. These are the
    /// same ids this class passes to MaxBeds and SecondsPerNewHeroUpdate for each location.
    /// </summary>
    public void ClickClose()
    {
        // Guards against closing twice. Update keeps calling this method on every Escape press
        // during the one-second destroy delay, and without this return each press would spawn
        // another TavernPrefab.
        if (!open) {
            return;
        }
        open = false;
        // The Animator on this object needs a trigger named Close; its animation plays during the
        // delay before the object is destroyed.
        transform.gameObject.GetComponent<Animator>().SetTrigger("Close");
        // Destroy is deferred by one second so the close animation can play; the replacement
        // window below is created immediately, not after the delay.
        Destroy(gameObject, 1f);
        if (inForest) {
            GameObject newtavern2 = (GameObject)Instantiate(Resources.Load("TavernPrefab"));
            // SetParent with worldPositionStays false keeps the prefab's local layout values
            // instead of adjusting them to preserve its world position, which suits UI elements
            // placed under a Canvas. GameObject.Find returns null when no active object named
            // Canvas exists, and the .transform access would then throw.
            newtavern2.transform.SetParent(GameObject.Find("Canvas").transform, false);
            newtavern2.GetComponent<RecruitmentBuildingScript>().SetData(2);
        }else if (inGraveyard) {
            GameObject newtavern2 = (GameObject)Instantiate(Resources.Load("TavernPrefab"));
            newtavern2.transform.SetParent(GameObject.Find("Canvas").transform, false);
            newtavern2.GetComponent<RecruitmentBuildingScript>().SetData(3);
        }else if (inFactory) {
            GameObject newtavern2 = (GameObject)Instantiate(Resources.Load("TavernPrefab"));
            newtavern2.transform.SetParent(GameObject.Find("Canvas").transform, false);
            newtavern2.GetComponent<RecruitmentBuildingScript>().SetData(4);
        }else if (inNest) {
            GameObject newtavern2 = (GameObject)Instantiate(Resources.Load("TavernPrefab"));
            newtavern2.transform.SetParent(GameObject.Find("Canvas").transform, false);
            newtavern2.GetComponent<RecruitmentBuildingScript>().SetData(5);
        }else if (inMagic) {
            GameObject newtavern2 = (GameObject)Instantiate(Resources.Load("TavernPrefab"));
            newtavern2.transform.SetParent(GameObject.Find("Canvas").transform, false);
            newtavern2.GetComponent<RecruitmentBuildingScript>().SetData(6);
        }else{
            // No location flag is set, so the tavern window is rebuilt with id 1.
            GameObject newtavern2 = (GameObject)Instantiate(Resources.Load("TavernPrefab"));
            newtavern2.transform.SetParent(GameObject.Find("Canvas").transform, false);
            newtavern2.GetComponent<RecruitmentBuildingScript>().SetData(1);
        }
    }

    /// <summary>
    /// Gold price of raising any of the four upgrades to targetLevel. The price depends only on the
    /// target level and the location, not on which upgrade is bought. Levels 2 to 10 come from a
    /// fixed table scaled by a location multiplier; any other level falls back to a power-of-ten
    /// formula without the multiplier.
    /// </summary>
    private IdleNumber upgradeCost(int targetLevel) {
        // Tavern windows keep multiplier 1; forest 5, graveyard 25, factory 125, nest 25000, magic
        // 10000.
        double multiplier = 1d;
        if (inForest) {
            multiplier = 5d;
        }
        if (inGraveyard) {
            multiplier = 25d;
        }
        if (inFactory) {
            multiplier = 125d;
        }
        if (inNest) {
            multiplier = 25000d;
        }
        if (inMagic) {
            multiplier = 10000d;
        }
        // Worked example: a forest window at bed level 1 asks for targetLevel 2, giving 500 × 5 =
        // 2500 gold; a graveyard window raising level 4 to 5 pays 50000000 × 25 = 1.25e9. Each
        // case returns at once, so the fallback below only runs for target levels outside 2 to 10.
        switch (targetLevel) {
            case 2: return new IdleNumber(500d * multiplier);
            case 3: return new IdleNumber(5000d * multiplier);
            case 4: return new IdleNumber(50000d * multiplier);
            // Ratios between consecutive rows are ×10, ×10, ×1000, ×150, about ×333, then ×1000
            // for each remaining step; changing one row changes only that level's price.
            case 5: return new IdleNumber(50000000d * multiplier);
            case 6: return new IdleNumber(7500000000d * multiplier);
            case 7: return new IdleNumber(2500000000000d * multiplier);
            case 8: return new IdleNumber(2500000000000000d * multiplier);
            case 9: return new IdleNumber(2500000000000000000d * multiplier);
            // Without the d suffix this literal would not fit any C# integer type, so every table
            // entry is written as a double.
            case 10: return new IdleNumber(2500000000000000000000d * multiplier);
        }
        // Fallback for target levels below 2 or above 10, ignoring the multiplier and computed in
        // float before being widened to double: targetLevel 11 gives 1000 × 10^9 = 1e12,
        // targetLevel 1 gives 1000 × 10^-1 = 100. Float keeps about seven significant digits, and
        // from targetLevel 38 on the product exceeds the float range and becomes infinity.
        return new IdleNumber((double)(1000f * Mathf.Pow(10f,targetLevel - 2)));
    }

    /// <summary>
    /// Buys one bed level for the current location. Each branch reads that location's bed level,
    /// prices level+1 through upgradeCost, and on success raises that static level by one. There is
    /// no level cap check here; the cap is applied only by SetValues and SetData hiding the button
    /// once the level reaches its maximum.
    /// </summary>
    public void UpgradeBeds()
    {
        if (inForest)
        {
            // IsGreaterThanOrEqualTo against the price means exact gold is enough: 2500 gold
            // passes a 2500 price. On failure nothing changes and the method returns after a short
            // label.
            if (!PrimaryData._gold.IsGreaterThanOrEqualTo(upgradeCost(RecruitmentBuildingScript.ForestBedQuantityLevel+1)))
            {
                TextScript.ShowTempLabel("Not enough gold!", 1.5f);
                return;
            }
            // upgradeCost is called again instead of reusing the checked value; both calls see the
            // same unchanged level, so they give the same price. The level must be raised only
            // after this line, otherwise the next, higher price would be subtracted.
            PrimaryData._gold.SubtractNumber(upgradeCost(RecruitmentBuildingScript.ForestBedQuantityLevel+1));
            // Runs right after the deduction so the shown resources reflect the lower gold at
            // once.
            TownScript.SetResourceTextGlobal();
            RecruitmentBuildingScript.ForestBedQuantityLevel += 1;
            TextScript.ShowTempLabel("Pens upgraded!", 2f);
            // OverallTavernCheck has to run before SetValues: it compares the new level with
            // previousLevel, and SetValues then overwrites previousLevel with that same level, so
            // swapping the two calls would make the comparison never succeed.
            OverallTavernCheck();
            // Redraws all four buttons, so the next price, the new level text and any MAX state
            // appear immediately.
            SetValues();
        }else if (inGraveyard) {
            if (!PrimaryData._gold.IsGreaterThanOrEqualTo(upgradeCost(RecruitmentBuildingScript.GraveyardBedQuantityLevel+1)))
            {
                TextScript.ShowTempLabel("Not enough gold!", 1.5f);
                return;
            }
            PrimaryData._gold.SubtractNumber(upgradeCost(RecruitmentBuildingScript.GraveyardBedQuantityLevel+1));
            TownScript.SetResourceTextGlobal();
            RecruitmentBuildingScript.GraveyardBedQuantityLevel += 1;
            TextScript.ShowTempLabel("Coffins upgraded!", 2f);
            OverallTavernCheck();
            SetValues();
        }else if (inFactory) {
            if (!PrimaryData._gold.IsGreaterThanOrEqualTo(upgradeCost(RecruitmentBuildingScript.FactoryBedQuantityLevel+1)))
            {
                TextScript.ShowTempLabel("Not enough gold!", 1.5f);
                return;
            }
            // Factory bed purchases use multiplier 125; at FactoryBedQuantityLevel 1 the price is
            // 500 × 125 = 62500.
            PrimaryData._gold.SubtractNumber(upgradeCost(RecruitmentBuildingScript.FactoryBedQuantityLevel+1));
            TownScript.SetResourceTextGlobal();
            RecruitmentBuildingScript.FactoryBedQuantityLevel += 1;
            TextScript.ShowTempLabel("Bays upgraded!", 2f);
            OverallTavernCheck();
            SetValues();
        }else if (inNest) {
            if (!PrimaryData._gold.IsGreaterThanOrEqualTo(upgradeCost(RecruitmentBuildingScript.NestBedQuantityLevel+1)))
            {
                TextScript.ShowTempLabel("Not enough gold!", 1.5f);
                return;
            }
            PrimaryData._gold.SubtractNumber(upgradeCost(RecruitmentBuildingScript.NestBedQuantityLevel+1));
            TownScript.SetResourceTextGlobal();
            RecruitmentBuildingScript.NestBedQuantityLevel += 1;
            TextScript.ShowTempLabel("Nests upgraded!", 2f);
            OverallTavernCheck();
            SetValues();
        }else if (inMagic) {
            if (!PrimaryData._gold.IsGreaterThanOrEqualTo(upgradeCost(RecruitmentBuildingScript.MagicBedQuantityLevel+1)))
            {
                TextScript.ShowTempLabel("Not enough gold!", 1.5f);
                return;
            }
            // Magic purchases use multiplier 10000, so raising a magic upgrade from 2 to 3 costs
            // 5000 × 10000 = 50000000.
            PrimaryData._gold.SubtractNumber(upgradeCost(RecruitmentBuildingScript.MagicBedQuantityLevel+1));
            TownScript.SetResourceTextGlobal();
            RecruitmentBuildingScript.MagicBedQuantityLevel += 1;
            TextScript.ShowTempLabel("Nexus upgraded!", 2f);
            OverallTavernCheck();
            SetValues();
        }else{
            if (!PrimaryData._gold.IsGreaterThanOrEqualTo(upgradeCost(RecruitmentBuildingScript.TavernBedQuantityLevel+1)))
            {
                TextScript.ShowTempLabel("Not enough gold!", 1.5f);
                return;
            }
            PrimaryData._gold.SubtractNumber(upgradeCost(RecruitmentBuildingScript.TavernBedQuantityLevel+1));
            TownScript.SetResourceTextGlobal();
            RecruitmentBuildingScript.TavernBedQuantityLevel += 1;
            TextScript.ShowTempLabel("Beds upgraded!", 2f);
            OverallTavernCheck();
            SetValues();
        }
    }
    /// <summary>
    /// Buys one food level for the current location, with the same check, pay, raise, popup and
    /// redraw sequence as UpgradeBeds. After the raise, SetValues redraws the food button, whose
    /// description shows the refresh time from SecondsPerNewHeroUpdate for the location's id.
    /// </summary>
    public void UpgradeFood()
    {
        if (inForest)
        {
            // The price ignores which upgrade is bought: with ForestFoodLevel 2 and
            // ForestBedQuantityLevel 2, both next purchases cost 5000 × 5 = 25000.
            if (!PrimaryData._gold.IsGreaterThanOrEqualTo(upgradeCost(RecruitmentBuildingScript.ForestFoodLevel+1)))
            {
                TextScript.ShowTempLabel("Not enough gold!", 1.5f);
                return;
            }
            PrimaryData._gold.SubtractNumber(upgradeCost(RecruitmentBuildingScript.ForestFoodLevel+1));
            TownScript.SetResourceTextGlobal();
            RecruitmentBuildingScript.ForestFoodLevel += 1;
            TextScript.ShowTempLabel("Food upgraded!", 2f);
            OverallTavernCheck();
            SetValues();
        }else if (inGraveyard) {
            if (!PrimaryData._gold.IsGreaterThanOrEqualTo(upgradeCost(RecruitmentBuildingScript.GraveyardFoodLevel+1)))
            {
                TextScript.ShowTempLabel("Not enough gold!", 1.5f);
                return;
            }
            PrimaryData._gold.SubtractNumber(upgradeCost(RecruitmentBuildingScript.GraveyardFoodLevel+1));
            TownScript.SetResourceTextGlobal();
            RecruitmentBuildingScript.GraveyardFoodLevel += 1;
            TextScript.ShowTempLabel("Food upgraded!", 2f);
            OverallTavernCheck();
            SetValues();
        }else if (inFactory) {
            if (!PrimaryData._gold.IsGreaterThanOrEqualTo(upgradeCost(RecruitmentBuildingScript.FactoryFoodLevel+1)))
            {
                TextScript.ShowTempLabel("Not enough gold!", 1.5f);
                return;
            }
            PrimaryData._gold.SubtractNumber(upgradeCost(RecruitmentBuildingScript.FactoryFoodLevel+1));
            TownScript.SetResourceTextGlobal();
            // Factory food raises FactoryFoodLevel priced with multiplier 125; between locations
            // only the counter, the multiplier and the confirmation text differ.
            RecruitmentBuildingScript.FactoryFoodLevel += 1;
            TextScript.ShowTempLabel("Batteries upgraded!", 2f);
            OverallTavernCheck();
            SetValues();
        }else if (inNest) {
            if (!PrimaryData._gold.IsGreaterThanOrEqualTo(upgradeCost(RecruitmentBuildingScript.NestFoodLevel+1)))
            {
                TextScript.ShowTempLabel("Not enough gold!", 1.5f);
                return;
            }
            PrimaryData._gold.SubtractNumber(upgradeCost(RecruitmentBuildingScript.NestFoodLevel+1));
            TownScript.SetResourceTextGlobal();
            RecruitmentBuildingScript.NestFoodLevel += 1;
            TextScript.ShowTempLabel("Food upgraded!", 2f);
            OverallTavernCheck();
            SetValues();
        }else if (inMagic) {
            if (!PrimaryData._gold.IsGreaterThanOrEqualTo(upgradeCost(RecruitmentBuildingScript.MagicFoodLevel+1)))
            {
                TextScript.ShowTempLabel("Not enough gold!", 1.5f);
                return;
            }
            PrimaryData._gold.SubtractNumber(upgradeCost(RecruitmentBuildingScript.MagicFoodLevel+1));
            TownScript.SetResourceTextGlobal();
            RecruitmentBuildingScript.MagicFoodLevel += 1;
            TextScript.ShowTempLabel("Food upgraded!", 2f);
            OverallTavernCheck();
            SetValues();
        }else{
            if (!PrimaryData._gold.IsGreaterThanOrEqualTo(upgradeCost(RecruitmentBuildingScript.TavernFoodLevel+1)))
            {
                TextScript.ShowTempLabel("Not enough gold!", 1.5f);
                return;
            }
            PrimaryData._gold.SubtractNumber(upgradeCost(RecruitmentBuildingScript.TavernFoodLevel+1));
            TownScript.SetResourceTextGlobal();
            RecruitmentBuildingScript.TavernFoodLevel += 1;
            TextScript.ShowTempLabel("Food upgraded!", 2f);
            OverallTavernCheck();
            SetValues();
        }
    }
    /// <summary>
    /// Buys one drink level. The drinks button's description is this level squared, so raising it
    /// from 3 to 4 changes the shown maximum visitor level from 9 to 16.
    /// </summary>
    public void UpgradeDrink()
    {
        if (inForest)
        {
            if (!PrimaryData._gold.IsGreaterThanOrEqualTo(upgradeCost(RecruitmentBuildingScript.ForestDrinkLevel+1)))
            {
                TextScript.ShowTempLabel("Not enough gold!", 1.5f);
                return;
            }
            PrimaryData._gold.SubtractNumber(upgradeCost(RecruitmentBuildingScript.ForestDrinkLevel+1));
            TownScript.SetResourceTextGlobal();
            RecruitmentBuildingScript.ForestDrinkLevel += 1;
            TextScript.ShowTempLabel("Drinks upgraded!", 2f);
            OverallTavernCheck();
            SetValues();
        }else if (inGraveyard) {
            if (!PrimaryData._gold.IsGreaterThanOrEqualTo(upgradeCost(RecruitmentBuildingScript.GraveyardDrinkLevel+1)))
            {
                TextScript.ShowTempLabel("Not enough gold!", 1.5f);
                return;
            }
            PrimaryData._gold.SubtractNumber(upgradeCost(RecruitmentBuildingScript.GraveyardDrinkLevel+1));
            TownScript.SetResourceTextGlobal();
            RecruitmentBuildingScript.GraveyardDrinkLevel += 1;
            TextScript.ShowTempLabel("Drinks upgraded!", 2f);
            OverallTavernCheck();
            SetValues();
        }else if (inFactory) {
            if (!PrimaryData._gold.IsGreaterThanOrEqualTo(upgradeCost(RecruitmentBuildingScript.FactoryDrinkLevel+1)))
            {
                TextScript.ShowTempLabel("Not enough gold!", 1.5f);
                return;
            }
            PrimaryData._gold.SubtractNumber(upgradeCost(RecruitmentBuildingScript.FactoryDrinkLevel+1));
            TownScript.SetResourceTextGlobal();
            RecruitmentBuildingScript.FactoryDrinkLevel += 1;
            TextScript.ShowTempLabel("Oil upgraded!", 2f);
            OverallTavernCheck();
            SetValues();
        }else if (inNest) {
            if (!PrimaryData._gold.IsGreaterThanOrEqualTo(upgradeCost(RecruitmentBuildingScript.NestDrinkLevel+1)))
            {
                TextScript.ShowTempLabel("Not enough gold!", 1.5f);
                return;
            }
            PrimaryData._gold.SubtractNumber(upgradeCost(RecruitmentBuildingScript.NestDrinkLevel+1));
            TownScript.SetResourceTextGlobal();
            RecruitmentBuildingScript.NestDrinkLevel += 1;
            TextScript.ShowTempLabel("Drink upgraded!", 2f);
            OverallTavernCheck();
            SetValues();
        }else if (inMagic) {
            if (!PrimaryData._gold.IsGreaterThanOrEqualTo(upgradeCost(RecruitmentBuildingScript.MagicDrinkLevel+1)))
            {
                TextScript.ShowTempLabel("Not enough gold!", 1.5f);
                return;
            }
            PrimaryData._gold.SubtractNumber(upgradeCost(RecruitmentBuildingScript.MagicDrinkLevel+1));
            TownScript.SetResourceTextGlobal();
            RecruitmentBuildingScript.MagicDrinkLevel += 1;
            TextScript.ShowTempLabel("Drink upgraded!", 2f);
            OverallTavernCheck();
            SetValues();
        }else{
            if (!PrimaryData._gold.IsGreaterThanOrEqualTo(upgradeCost(RecruitmentBuildingScript.TavernDrinkLevel+1)))
            {
                TextScript.ShowTempLabel("Not enough gold!", 1.5f);
                return;
            }
            PrimaryData._gold.SubtractNumber(upgradeCost(RecruitmentBuildingScript.TavernDrinkLevel+1));
            TownScript.SetResourceTextGlobal();
            RecruitmentBuildingScript.TavernDrinkLevel += 1;
            TextScript.ShowTempLabel("Drinks upgraded!", 2f);
            OverallTavernCheck();
            SetValues();
        }
    }
    /// <summary>
    /// Buys one stool level. Stools have the lowest cap in most windows: the button hides at level
    /// 6, while beds, food and drinks hide at 7; in the nest all four hide at 8.
    /// </summary>
    public void UpgradeStools()
    {
        if (inForest)
        {
            if (!PrimaryData._gold.IsGreaterThanOrEqualTo(upgradeCost(RecruitmentBuildingScript.ForestStoolLevel+1)))
            {
                TextScript.ShowTempLabel("Not enough gold!", 1.5f);
                return;
            }
            PrimaryData._gold.SubtractNumber(upgradeCost(RecruitmentBuildingScript.ForestStoolLevel+1));
            TownScript.SetResourceTextGlobal();
            RecruitmentBuildingScript.ForestStoolLevel += 1;
            TextScript.ShowTempLabel("Food Bowls upgraded!", 2f);
            OverallTavernCheck();
            SetValues();
        }else if (inGraveyard) {
            if (!PrimaryData._gold.IsGreaterThanOrEqualTo(upgradeCost(RecruitmentBuildingScript.GraveyardStoolLevel+1)))
            {
                TextScript.ShowTempLabel("Not enough gold!", 1.5f);
                return;
            }
            PrimaryData._gold.SubtractNumber(upgradeCost(RecruitmentBuildingScript.GraveyardStoolLevel+1));
            TownScript.SetResourceTextGlobal();
            RecruitmentBuildingScript.GraveyardStoolLevel += 1;
            TextScript.ShowTempLabel("Summoning Circle upgraded!", 2f);
            OverallTavernCheck();
            SetValues();
        }else if (inFactory) {
            if (!PrimaryData._gold.IsGreaterThanOrEqualTo(upgradeCost(RecruitmentBuildingScript.FactoryStoolLevel+1)))
            {
                TextScript.ShowTempLabel("Not enough gold!", 1.5f);
                return;
            }
            PrimaryData._gold.SubtractNumber(upgradeCost(RecruitmentBuildingScript.FactoryStoolLevel+1));
            TownScript.SetResourceTextGlobal();
            RecruitmentBuildingScript.FactoryStoolLevel += 1;
            TextScript.ShowTempLabel("Tools upgraded!", 2f);
            OverallTavernCheck();
            SetValues();
        }else if (inNest) {
            if (!PrimaryData._gold.IsGreaterThanOrEqualTo(upgradeCost(RecruitmentBuildingScript.NestStoolLevel+1)))
            {
                TextScript.ShowTempLabel("Not enough gold!", 1.5f);
                return;
            }
            PrimaryData._gold.SubtractNumber(upgradeCost(RecruitmentBuildingScript.NestStoolLevel+1));
            TownScript.SetResourceTextGlobal();
            RecruitmentBuildingScript.NestStoolLevel += 1;
            TextScript.ShowTempLabel("Perches upgraded!", 2f);
            OverallTavernCheck();
            SetValues();
        }else if (inMagic) {
            if (!PrimaryData._gold.IsGreaterThanOrEqualTo(upgradeCost(RecruitmentBuildingScript.MagicStoolLevel+1)))
            {
                TextScript.ShowTempLabel("Not enough gold!", 1.5f);
                return;
            }
            PrimaryData._gold.SubtractNumber(upgradeCost(RecruitmentBuildingScript.MagicStoolLevel+1));
            TownScript.SetResourceTextGlobal();
            RecruitmentBuildingScript.MagicStoolLevel += 1;
            TextScript.ShowTempLabel("Mushroom stools upgraded!", 2f);
            OverallTavernCheck();
            SetValues();
        }else{
            if (!PrimaryData._gold.IsGreaterThanOrEqualTo(upgradeCost(RecruitmentBuildingScript.TavernStoolLevel+1)))
            {
                TextScript.ShowTempLabel("Not enough gold!", 1.5f);
                return;
            }
            PrimaryData._gold.SubtractNumber(upgradeCost(RecruitmentBuildingScript.TavernStoolLevel+1));
            TownScript.SetResourceTextGlobal();
            RecruitmentBuildingScript.TavernStoolLevel += 1;
            TextScript.ShowTempLabel("Stools & Tables upgraded!", 2f);
            OverallTavernCheck();
            SetValues();
        }
    }

    /// <summary>
    /// Shows a one-time unlock popup when the location's overall level rises. The new level must be
    /// above previousLevel and no higher than the last level with a message: 4 forest, 2 graveyard,
    /// 3 factory, 2 magic, 5 tavern; the nest has no branch. Example: a forest window with
    /// previousLevel 1 whose maxForestLevel becomes 2 shows the level-2 list, while a later rise to
    /// 5 shows nothing.
    /// </summary>
    private void OverallTavernCheck() {
        // Called before any max*Level field is read, so the comparisons below use its result after
        // the counter has been raised.
        RecruitmentBuildingScript.SetTavernLevels();
        if (inForest) {
            // If one purchase moves the level up by more than one step, only the message for the
            // level reached is shown; the lists for skipped levels are not.
            if (RecruitmentBuildingScript.maxForestLevel > previousLevel && RecruitmentBuildingScript.maxForestLevel <= 4) {
                if (RecruitmentBuildingScript.maxForestLevel == 2) {
                    TextScript.ShowText("Forest Upgraded!", "New beasts possible:\nLion\nToad\nBear\nArctic Wolf\n\nOnce recruited, a hero may randomly appear, regardless of Forest Level.");
                }else if (RecruitmentBuildingScript.maxForestLevel == 3) {
                    TextScript.ShowText("Forest Upgraded!", "New beasts possible:\nShroomer\nCobra\nWerewolf\n\nOnce recruited, a hero may randomly appear, regardless of Forest Level.");
                }else if (RecruitmentBuildingScript.maxForestLevel == 4) {
                    TextScript.ShowText("Forest Upgraded!", "New beasts possible:\nUnicorn\nDruidess\n\nOnce recruited, a hero may randomly appear, regardless of Forest Level.");
                }
            }
        }else if (inGraveyard) {
            // The graveyard has a single message, for level 2, so the <= 2 bound and the == 2 test
            // select the same case.
            if (RecruitmentBuildingScript.maxGraveyardLevel > previousLevel && RecruitmentBuildingScript.maxGraveyardLevel <= 2) {
                if (RecruitmentBuildingScript.maxGraveyardLevel == 2) {
                    TextScript.ShowText("Graveyard Upgraded!", "New undead possible:\nVampire\nBeholder\nLich\n\nOnce recruited, a hero may randomly appear, regardless of Graveyard Level.");
                }
            }
        }else if (inFactory) {
            // Factory popups exist for levels 2 and 3; a level above 3 fails the bound and shows
            // nothing.
            if (RecruitmentBuildingScript.maxFactoryLevel > previousLevel && RecruitmentBuildingScript.maxFactoryLevel <= 3) {
                if (RecruitmentBuildingScript.maxFactoryLevel == 2) {
                    TextScript.ShowText("Factory Upgraded!", "New machines possible:\nGadgeteer\nSeeker\nTank\n\nOnce recruited, a hero may randomly appear, regardless of Factory Level.");
                }else if (RecruitmentBuildingScript.maxFactoryLevel == 3) {
                    TextScript.ShowText("Factory Upgraded!", "New machines possible:\nOvermind\nCyborg\nGolem\n\nOnce recruited, a hero may randomly appear, regardless of Factory Level.");
                }
            }
        }else if (inMagic) {
            // Magic has one popup, for level 2, titled for the portal.
            if (RecruitmentBuildingScript.maxMagicLevel > previousLevel && RecruitmentBuildingScript.maxMagicLevel <= 2) {
                if (RecruitmentBuildingScript.maxMagicLevel == 2) {
                    TextScript.ShowText("Portal Upgraded!", "New magic recruits possible:\nRune Mage\nCockatrice\nShadow\n\nOnce recruited, a hero may randomly appear, regardless of Factory Level.");
                }
            }
        }else if (!inNest) {
            // Tavern popups cover levels 2 through 5, one message each.
            if (RecruitmentBuildingScript.maxTavernLevel > previousLevel && RecruitmentBuildingScript.maxTavernLevel <= 5) {
                if (RecruitmentBuildingScript.maxTavernLevel == 2) {
                    TextScript.ShowText("Tavern Upgraded!", "New recruits possible:\nLieutenant\nMystic\nSamurai\nBard\nHunter\n\nOnce recruited, a hero may randomly appear, regardless of Tavern Level.");
                }else if (RecruitmentBuildingScript.maxTavernLevel == 3) {
                    TextScript.ShowText("Tavern Upgraded!", "New recruits possible:\nFire Dancer\nCharmer\nMonk\nBlood Knight\nScout\n\nOnce recruited, a hero may randomly appear, regardless of Tavern Level.");
                }else if (RecruitmentBuildingScript.maxTavernLevel == 4) {
                    TextScript.ShowText("Tavern Upgraded!", "New recruits possible:\nLegionnaire\nJester\nBerserker\n\nOnce recruited, a hero may randomly appear, regardless of Tavern Level.");
                }else if (RecruitmentBuildingScript.maxTavernLevel == 5) {
                    TextScript.ShowText("Tavern Upgraded!", "New recruits possible:\nAssassin\nTreasure Hunter\nBodybuilder\n\nOnce recruited, a hero may randomly appear, regardless of Tavern Level.");
                }
            }
        }
    }

    /// <summary>
    /// Records the current overall level as previousLevel and redraws the four upgrade buttons. For
    /// a location it delegates the redraw to SetData with the matching name, which also sets that
    /// flag again and rewrites the title; SetData has no tavern case, so the tavern labels are
    /// written by the block below.
    /// </summary>
    private void SetValues() {
        if (inForest) {
            previousLevel = RecruitmentBuildingScript.maxForestLevel;
            SetData("Forest");
        }else if (inGraveyard) {
            previousLevel = RecruitmentBuildingScript.maxGraveyardLevel;
            SetData("Graveyard");
        }else if (inFactory) {
            previousLevel = RecruitmentBuildingScript.maxFactoryLevel;
            SetData("Factory");
        }else if (inNest) {
            previousLevel = RecruitmentBuildingScript.maxNestLevel;
            SetData("Nest");
        }else if (inMagic) {
            previousLevel = RecruitmentBuildingScript.maxMagicLevel;
            SetData("Magic");
        }else{
            previousLevel = RecruitmentBuildingScript.maxTavernLevel;
        }
        // True only for the tavern window, the one case the chain above left without a SetData
        // call.
        if (!inForest && !inGraveyard && !inFactory && !inNest && !inMagic) {
            // Each button is filled the same way: the cost of level+1 first, replaced by MAX and
            // hidden once the cap is reached, then the level and effect text. The cost string
            // comes from IdleNumber.StringVersionC.
            transform.Find("Frame/Panel/UpgradeBedsButton/TextCost").transform.GetComponent<Text>().text = "Cost: " + (upgradeCost(RecruitmentBuildingScript.TavernBedQuantityLevel+1)).StringVersionC();
            // Tavern bed cap is 7. At the cap the cost label becomes MAX and the button object is
            // deactivated, which hides its child labels too; nothing in this class reactivates it.
            if (RecruitmentBuildingScript.TavernBedQuantityLevel >= 7) {
              transform.Find("Frame/Panel/UpgradeBedsButton/TextCost").transform.GetComponent<Text>().text = "MAX";
              // GetComponent<Button>().gameObject is the button's own object; if the Button
              // component were missing, the .gameObject access would throw instead of skipping.
              transform.Find("Frame/Panel/UpgradeBedsButton").transform.GetComponent<Button>().gameObject.SetActive(false);
              // The Text child is deactivated separately; with its parent already inactive this
              // only changes its own active flag, which matters if the parent is turned back on
              // elsewhere.
              transform.Find("Frame/Panel/UpgradeBedsButton/Text").gameObject.SetActive(false);
            }
            transform.Find("Frame/Panel/UpgradeBedsButton/TextTitle").transform.GetComponent<Text>().text = "Lv. " + RecruitmentBuildingScript.TavernBedQuantityLevel;
            // MaxBeds(1) is the tavern's bed capacity, read after the level change so the label
            // matches the new level.
            transform.Find("Frame/Panel/UpgradeBedsButton/TextDescription").transform.GetComponent<Text>().text = "Maximum Recruits: " + RecruitmentBuildingScript.MaxBeds(1);
            transform.Find("Frame/Panel/UpgradeStoolsButton/TextCost").transform.GetComponent<Text>().text = "Cost: " + (upgradeCost(RecruitmentBuildingScript.TavernStoolLevel+1)).StringVersionC();
            // Stool cap 6: tavern stool level 6 shows MAX and Maximum Visitors: 7.
            if (RecruitmentBuildingScript.TavernStoolLevel >= 6) {
              transform.Find("Frame/Panel/UpgradeStoolsButton/TextCost").transform.GetComponent<Text>().text = "MAX";
              transform.Find("Frame/Panel/UpgradeStoolsButton").transform.GetComponent<Button>().gameObject.SetActive(false);
              transform.Find("Frame/Panel/UpgradeStoolsButton/Text").gameObject.SetActive(false);
            }
            transform.Find("Frame/Panel/UpgradeStoolsButton/TextTitle").transform.GetComponent<Text>().text = "Lv. " + RecruitmentBuildingScript.TavernStoolLevel;
            // Visitor count is the stool level plus one, so level 0 shows 1 visitor and level 2
            // shows 3; the nest and magic windows show the bare level.
            transform.Find("Frame/Panel/UpgradeStoolsButton/TextDescription").transform.GetComponent<Text>().text = "Maximum Visitors: " + (1 + RecruitmentBuildingScript.TavernStoolLevel);
            transform.Find("Frame/Panel/UpgradeFoodButton/TextCost").transform.GetComponent<Text>().text = "Cost: " + (upgradeCost(RecruitmentBuildingScript.TavernFoodLevel+1)).StringVersionC();
            if (RecruitmentBuildingScript.TavernFoodLevel >= 7) {
              transform.Find("Frame/Panel/UpgradeFoodButton/TextCost").transform.GetComponent<Text>().text = "MAX";
              transform.Find("Frame/Panel/UpgradeFoodButton").transform.GetComponent<Button>().gameObject.SetActive(false);
              transform.Find("Frame/Panel/UpgradeFoodButton/Text").gameObject.SetActive(false);
            }
            transform.Find("Frame/Panel/UpgradeFoodButton/TextTitle").transform.GetComponent<Text>().text = "Lv. " + RecruitmentBuildingScript.TavernFoodLevel;
            // The refresh time comes from SecondsPerNewHeroUpdate for building id 1 and is
            // formatted by IdleNumber.FormatTimeB; the food level is not passed as an argument.
            transform.Find("Frame/Panel/UpgradeFoodButton/TextDescription").transform.GetComponent<Text>().text = "Visitor Refresh Time: " + IdleNumber.FormatTimeB(RecruitmentBuildingScript.SecondsPerNewHeroUpdate(1));;
            transform.Find("Frame/Panel/UpgradeDrinksButton/TextCost").transform.GetComponent<Text>().text = "Cost: " + (upgradeCost(RecruitmentBuildingScript.TavernDrinkLevel+1)).StringVersionC();
            if (RecruitmentBuildingScript.TavernDrinkLevel >= 7) {
              transform.Find("Frame/Panel/UpgradeDrinksButton/TextCost").transform.GetComponent<Text>().text = "MAX";
              transform.Find("Frame/Panel/UpgradeDrinksButton").transform.GetComponent<Button>().gameObject.SetActive(false);
              transform.Find("Frame/Panel/UpgradeDrinksButton/Text").gameObject.SetActive(false);
            }
            transform.Find("Frame/Panel/UpgradeDrinksButton/TextTitle").transform.GetComponent<Text>().text = "Lv. " + RecruitmentBuildingScript.TavernDrinkLevel;
            // Shown value is the drink level squared: level 1 gives 1, level 3 gives 9, the cap of
            // 7 gives 49. The product is computed before string concatenation because * binds
            // tighter than +.
            transform.Find("Frame/Panel/UpgradeDrinksButton/TextDescription").transform.GetComponent<Text>().text = "Maximum Visitor Level: " + RecruitmentBuildingScript.TavernDrinkLevel * RecruitmentBuildingScript.TavernDrinkLevel;
        }
    }

    /// <summary>
    /// Unity calls Start once, before this object's first Update. When the creator calls SetData
    /// right after Instantiate in the same frame, the location flag is already set here, so
    /// SetValues works on the right location.
    /// </summary>
    void Start()
    {
        // Sets the shared static flag that ClickClose checks.
        open = true;
        // Sets previousLevel to the current level before any purchase, so the first upgrade's
        // popup check compares against a real baseline instead of 0.
        SetValues();
    }

    /// <summary>
    /// Switches the window to a named location and fills its title and four buttons from that
    /// location's static counters. Any other name, including one for the tavern, sets no flag and
    /// changes no text. SetData can run twice per window, once from the creator and again through
    /// Start's SetValues, and the second call repeats the same flag and labels.
    /// </summary>
    public void SetData(string type)
    {
        // Exact, case-sensitive string comparison; the names match the ones SetValues passes.
        if (type == "Forest") {
            inForest = true;
            transform.Find("Frame/TitleText/Text").transform.GetComponent<Text>().text = "Forest Upgrades";
            // Price of the forest's next bed level, 2500 at level 1. upgradeCost applies the
            // forest multiplier only because inForest is assigned just above, before this first
            // price is computed.
            transform.Find("Frame/Panel/UpgradeBedsButton/TextCost").transform.GetComponent<Text>().text = "Cost: " + (upgradeCost(RecruitmentBuildingScript.ForestBedQuantityLevel+1)).StringVersionC();
            // Forest bed cap 7, as in the tavern; food and drinks also stop at 7 and stools at 6.
            if (RecruitmentBuildingScript.ForestBedQuantityLevel >= 7) {
              transform.Find("Frame/Panel/UpgradeBedsButton/TextCost").transform.GetComponent<Text>().text = "MAX";
              transform.Find("Frame/Panel/UpgradeBedsButton").transform.GetComponent<Button>().gameObject.SetActive(false);
              transform.Find("Frame/Panel/UpgradeBedsButton/Text").gameObject.SetActive(false);
            }
            transform.Find("Frame/Panel/UpgradeBedsButton/TextTitle").transform.GetComponent<Text>().text = "Lv. " + RecruitmentBuildingScript.ForestBedQuantityLevel;
            // MaxBeds and SecondsPerNewHeroUpdate take id 2 for the forest, the same id ClickClose
            // passes to the new TavernPrefab.
            transform.Find("Frame/Panel/UpgradeBedsButton/TextDescription").transform.GetComponent<Text>().text = "Maximum Recruits: " + RecruitmentBuildingScript.MaxBeds(2);
            transform.Find("Frame/Panel/UpgradeStoolsButton/TextCost").transform.GetComponent<Text>().text = "Cost: " + (upgradeCost(RecruitmentBuildingScript.ForestStoolLevel+1)).StringVersionC();
            if (RecruitmentBuildingScript.ForestStoolLevel >= 6) {
              transform.Find("Frame/Panel/UpgradeStoolsButton/TextCost").transform.GetComponent<Text>().text = "MAX";
              transform.Find("Frame/Panel/UpgradeStoolsButton").transform.GetComponent<Button>().gameObject.SetActive(false);
              transform.Find("Frame/Panel/UpgradeStoolsButton/Text").gameObject.SetActive(false);
            }
            transform.Find("Frame/Panel/UpgradeStoolsButton/TextTitle").transform.GetComponent<Text>().text = "Lv. " + RecruitmentBuildingScript.ForestStoolLevel;
            // Forest visitors are the stool level plus one, as in the tavern, graveyard and
            // factory.
            transform.Find("Frame/Panel/UpgradeStoolsButton/TextDescription").transform.GetComponent<Text>().text = "Maximum Visitors: " + (1 + RecruitmentBuildingScript.ForestStoolLevel);
            transform.Find("Frame/Panel/UpgradeFoodButton/TextCost").transform.GetComponent<Text>().text = "Cost: " + (upgradeCost(RecruitmentBuildingScript.ForestFoodLevel+1)).StringVersionC();
            if (RecruitmentBuildingScript.ForestFoodLevel >= 7) {
              transform.Find("Frame/Panel/UpgradeFoodButton/TextCost").transform.GetComponent<Text>().text = "MAX";
              transform.Find("Frame/Panel/UpgradeFoodButton").transform.GetComponent<Button>().gameObject.SetActive(false);
              transform.Find("Frame/Panel/UpgradeFoodButton/Text").gameObject.SetActive(false);
            }
            transform.Find("Frame/Panel/UpgradeFoodButton/TextTitle").transform.GetComponent<Text>().text = "Lv. " + RecruitmentBuildingScript.ForestFoodLevel;
            transform.Find("Frame/Panel/UpgradeFoodButton/TextDescription").transform.GetComponent<Text>().text = "Visitor Refresh Time: " + IdleNumber.FormatTimeB(RecruitmentBuildingScript.SecondsPerNewHeroUpdate(2));;
            transform.Find("Frame/Panel/UpgradeDrinksButton/TextCost").transform.GetComponent<Text>().text = "Cost: " + (upgradeCost(RecruitmentBuildingScript.ForestDrinkLevel+1)).StringVersionC();
            if (RecruitmentBuildingScript.ForestDrinkLevel >= 7) {
              transform.Find("Frame/Panel/UpgradeDrinksButton/TextCost").transform.GetComponent<Text>().text = "MAX";
              transform.Find("Frame/Panel/UpgradeDrinksButton").transform.GetComponent<Button>().gameObject.SetActive(false);
              transform.Find("Frame/Panel/UpgradeDrinksButton/Text").gameObject.SetActive(false);
            }
            transform.Find("Frame/Panel/UpgradeDrinksButton/TextTitle").transform.GetComponent<Text>().text = "Lv. " + RecruitmentBuildingScript.ForestDrinkLevel;
            transform.Find("Frame/Panel/UpgradeDrinksButton/TextDescription").transform.GetComponent<Text>().text = "Maximum Visitor Level: " + RecruitmentBuildingScript.ForestDrinkLevel * RecruitmentBuildingScript.ForestDrinkLevel;
        }else if (type == "Graveyard") {
            inGraveyard = true;
            transform.Find("Frame/TitleText/Text").transform.GetComponent<Text>().text = "Graveyard Upgrades";
            // Graveyard prices use multiplier 25: raising a graveyard upgrade from 2 to 3 costs
            // 5000 × 25 = 125000.
            transform.Find("Frame/Panel/UpgradeBedsButton/TextCost").transform.GetComponent<Text>().text = "Cost: " + (upgradeCost(RecruitmentBuildingScript.GraveyardBedQuantityLevel+1)).StringVersionC();
            if (RecruitmentBuildingScript.GraveyardBedQuantityLevel >= 7) {
              transform.Find("Frame/Panel/UpgradeBedsButton/TextCost").transform.GetComponent<Text>().text = "MAX";
              transform.Find("Frame/Panel/UpgradeBedsButton").transform.GetComponent<Button>().gameObject.SetActive(false);
              transform.Find("Frame/Panel/UpgradeBedsButton/Text").gameObject.SetActive(false);
            }
            transform.Find("Frame/Panel/UpgradeBedsButton/TextTitle").transform.GetComponent<Text>().text = "Lv. " + RecruitmentBuildingScript.GraveyardBedQuantityLevel;
            transform.Find("Frame/Panel/UpgradeBedsButton/TextDescription").transform.GetComponent<Text>().text = "Maximum Recruits: " + RecruitmentBuildingScript.MaxBeds(3);
            transform.Find("Frame/Panel/UpgradeStoolsButton/TextCost").transform.GetComponent<Text>().text = "Cost: " + (upgradeCost(RecruitmentBuildingScript.GraveyardStoolLevel+1)).StringVersionC();
            if (RecruitmentBuildingScript.GraveyardStoolLevel >= 6) {
              transform.Find("Frame/Panel/UpgradeStoolsButton/TextCost").transform.GetComponent<Text>().text = "MAX";
              transform.Find("Frame/Panel/UpgradeStoolsButton").transform.GetComponent<Button>().gameObject.SetActive(false);
              transform.Find("Frame/Panel/UpgradeStoolsButton/Text").gameObject.SetActive(false);
            }
            transform.Find("Frame/Panel/UpgradeStoolsButton/TextTitle").transform.GetComponent<Text>().text = "Lv. " + RecruitmentBuildingScript.GraveyardStoolLevel;
            transform.Find("Frame/Panel/UpgradeStoolsButton/TextDescription").transform.GetComponent<Text>().text = "Maximum Visitors: " + (1 + RecruitmentBuildingScript.GraveyardStoolLevel);
            transform.Find("Frame/Panel/UpgradeFoodButton/TextCost").transform.GetComponent<Text>().text = "Cost: " + (upgradeCost(RecruitmentBuildingScript.GraveyardFoodLevel+1)).StringVersionC();
            if (RecruitmentBuildingScript.GraveyardFoodLevel >= 7) {
              transform.Find("Frame/Panel/UpgradeFoodButton/TextCost").transform.GetComponent<Text>().text = "MAX";
              transform.Find("Frame/Panel/UpgradeFoodButton").transform.GetComponent<Button>().gameObject.SetActive(false);
              transform.Find("Frame/Panel/UpgradeFoodButton/Text").gameObject.SetActive(false);
            }
            transform.Find("Frame/Panel/UpgradeFoodButton/TextTitle").transform.GetComponent<Text>().text = "Lv. " + RecruitmentBuildingScript.GraveyardFoodLevel;
            transform.Find("Frame/Panel/UpgradeFoodButton/TextDescription").transform.GetComponent<Text>().text = "Visitor Refresh Time: " + IdleNumber.FormatTimeB(RecruitmentBuildingScript.SecondsPerNewHeroUpdate(3));;
            transform.Find("Frame/Panel/UpgradeDrinksButton/TextCost").transform.GetComponent<Text>().text = "Cost: " + (upgradeCost(RecruitmentBuildingScript.GraveyardDrinkLevel+1)).StringVersionC();
            if (RecruitmentBuildingScript.GraveyardDrinkLevel >= 7) {
              transform.Find("Frame/Panel/UpgradeDrinksButton/TextCost").transform.GetComponent<Text>().text = "MAX";
              transform.Find("Frame/Panel/UpgradeDrinksButton").transform.GetComponent<Button>().gameObject.SetActive(false);
              transform.Find("Frame/Panel/UpgradeDrinksButton/Text").gameObject.SetActive(false);
            }
            transform.Find("Frame/Panel/UpgradeDrinksButton/TextTitle").transform.GetComponent<Text>().text = "Lv. " + RecruitmentBuildingScript.GraveyardDrinkLevel;
            transform.Find("Frame/Panel/UpgradeDrinksButton/TextDescription").transform.GetComponent<Text>().text = "Maximum Visitor Level: " + RecruitmentBuildingScript.GraveyardDrinkLevel * RecruitmentBuildingScript.GraveyardDrinkLevel;
        }else if (type == "Factory") {
            inFactory = true;
            transform.Find("Frame/TitleText/Text").transform.GetComponent<Text>().text = "Factory Upgrades";
            transform.Find("Frame/Panel/UpgradeBedsButton/TextCost").transform.GetComponent<Text>().text = "Cost: " + (upgradeCost(RecruitmentBuildingScript.FactoryBedQuantityLevel+1)).StringVersionC();
            if (RecruitmentBuildingScript.FactoryBedQuantityLevel >= 7) {
              transform.Find("Frame/Panel/UpgradeBedsButton/TextCost").transform.GetComponent<Text>().text = "MAX";
              transform.Find("Frame/Panel/UpgradeBedsButton").transform.GetComponent<Button>().gameObject.SetActive(false);
              transform.Find("Frame/Panel/UpgradeBedsButton/Text").gameObject.SetActive(false);
            }
            transform.Find("Frame/Panel/UpgradeBedsButton/TextTitle").transform.GetComponent<Text>().text = "Lv. " + RecruitmentBuildingScript.FactoryBedQuantityLevel;
            transform.Find("Frame/Panel/UpgradeBedsButton/TextDescription").transform.GetComponent<Text>().text = "Maximum Recruits: " + RecruitmentBuildingScript.MaxBeds(4);
            transform.Find("Frame/Panel/UpgradeStoolsButton/TextCost").transform.GetComponent<Text>().text = "Cost: " + (upgradeCost(RecruitmentBuildingScript.FactoryStoolLevel+1)).StringVersionC();
            if (RecruitmentBuildingScript.FactoryStoolLevel >= 6) {
              transform.Find("Frame/Panel/UpgradeStoolsButton/TextCost").transform.GetComponent<Text>().text = "MAX";
              transform.Find("Frame/Panel/UpgradeStoolsButton").transform.GetComponent<Button>().gameObject.SetActive(false);
              transform.Find("Frame/Panel/UpgradeStoolsButton/Text").gameObject.SetActive(false);
            }
            transform.Find("Frame/Panel/UpgradeStoolsButton/TextTitle").transform.GetComponent<Text>().text = "Lv. " + RecruitmentBuildingScript.FactoryStoolLevel;
            transform.Find("Frame/Panel/UpgradeStoolsButton/TextDescription").transform.GetComponent<Text>().text = "Maximum Visitors: " + (1 + RecruitmentBuildingScript.FactoryStoolLevel);
            transform.Find("Frame/Panel/UpgradeFoodButton/TextCost").transform.GetComponent<Text>().text = "Cost: " + (upgradeCost(RecruitmentBuildingScript.FactoryFoodLevel+1)).StringVersionC();
            if (RecruitmentBuildingScript.FactoryFoodLevel >= 7) {
              transform.Find("Frame/Panel/UpgradeFoodButton/TextCost").transform.GetComponent<Text>().text = "MAX";
              transform.Find("Frame/Panel/UpgradeFoodButton").transform.GetComponent<Button>().gameObject.SetActive(false);
              transform.Find("Frame/Panel/UpgradeFoodButton/Text").gameObject.SetActive(false);
            }
            transform.Find("Frame/Panel/UpgradeFoodButton/TextTitle").transform.GetComponent<Text>().text = "Lv. " + RecruitmentBuildingScript.FactoryFoodLevel;
            // The factory, nest and magic windows relabel this field (machine, dragon, mushroom
            // refresh time); the value still comes from SecondsPerNewHeroUpdate with that
            // building's id.
            transform.Find("Frame/Panel/UpgradeFoodButton/TextDescription").transform.GetComponent<Text>().text = "Machine Refresh Time: " + IdleNumber.FormatTimeB(RecruitmentBuildingScript.SecondsPerNewHeroUpdate(4));;
            transform.Find("Frame/Panel/UpgradeDrinksButton/TextCost").transform.GetComponent<Text>().text = "Cost: " + (upgradeCost(RecruitmentBuildingScript.FactoryDrinkLevel+1)).StringVersionC();
            if (RecruitmentBuildingScript.FactoryDrinkLevel >= 7) {
              transform.Find("Frame/Panel/UpgradeDrinksButton/TextCost").transform.GetComponent<Text>().text = "MAX";
              transform.Find("Frame/Panel/UpgradeDrinksButton").transform.GetComponent<Button>().gameObject.SetActive(false);
              transform.Find("Frame/Panel/UpgradeDrinksButton/Text").gameObject.SetActive(false);
            }
            transform.Find("Frame/Panel/UpgradeDrinksButton/TextTitle").transform.GetComponent<Text>().text = "Lv. " + RecruitmentBuildingScript.FactoryDrinkLevel;
            transform.Find("Frame/Panel/UpgradeDrinksButton/TextDescription").transform.GetComponent<Text>().text = "Maximum Visitor Level: " + RecruitmentBuildingScript.FactoryDrinkLevel * RecruitmentBuildingScript.FactoryDrinkLevel;
        }else if (type == "Nest") {
            inNest = true;
            transform.Find("Frame/TitleText/Text").transform.GetComponent<Text>().text = "Nest Upgrades";
            transform.Find("Frame/Panel/UpgradeBedsButton/TextCost").transform.GetComponent<Text>().text = "Cost: " + (upgradeCost(RecruitmentBuildingScript.NestBedQuantityLevel+1)).StringVersionC();
            // The nest caps all four buttons at 8, one above the usual 7 for beds, food and
            // drinks; its last purchase is target level 8, priced 2.5e15 × 25000 = 6.25e19.
            if (RecruitmentBuildingScript.NestBedQuantityLevel >= 8) {
              transform.Find("Frame/Panel/UpgradeBedsButton/TextCost").transform.GetComponent<Text>().text = "MAX";
              transform.Find("Frame/Panel/UpgradeBedsButton").transform.GetComponent<Button>().gameObject.SetActive(false);
              transform.Find("Frame/Panel/UpgradeBedsButton/Text").gameObject.SetActive(false);
            }
            transform.Find("Frame/Panel/UpgradeBedsButton/TextTitle").transform.GetComponent<Text>().text = "Lv. " + RecruitmentBuildingScript.NestBedQuantityLevel;
            transform.Find("Frame/Panel/UpgradeBedsButton/TextDescription").transform.GetComponent<Text>().text = "Maximum Recruits: " + RecruitmentBuildingScript.MaxBeds(5);
            transform.Find("Frame/Panel/UpgradeStoolsButton/TextCost").transform.GetComponent<Text>().text = "Cost: " + (upgradeCost(RecruitmentBuildingScript.NestStoolLevel+1)).StringVersionC();
            if (RecruitmentBuildingScript.NestStoolLevel >= 8) {
              transform.Find("Frame/Panel/UpgradeStoolsButton/TextCost").transform.GetComponent<Text>().text = "MAX";
              transform.Find("Frame/Panel/UpgradeStoolsButton").transform.GetComponent<Button>().gameObject.SetActive(false);
              transform.Find("Frame/Panel/UpgradeStoolsButton/Text").gameObject.SetActive(false);
            }
            transform.Find("Frame/Panel/UpgradeStoolsButton/TextTitle").transform.GetComponent<Text>().text = "Lv. " + RecruitmentBuildingScript.NestStoolLevel;
            // Nest visitors equal the stool level with no +1, so stool level 0 shows 0 visitors
            // and the cap of 8 shows 8.
            transform.Find("Frame/Panel/UpgradeStoolsButton/TextDescription").transform.GetComponent<Text>().text = "Maximum Visitors: " + RecruitmentBuildingScript.NestStoolLevel;
            transform.Find("Frame/Panel/UpgradeFoodButton/TextCost").transform.GetComponent<Text>().text = "Cost: " + (upgradeCost(RecruitmentBuildingScript.NestFoodLevel+1)).StringVersionC();
            if (RecruitmentBuildingScript.NestFoodLevel >= 8) {
              transform.Find("Frame/Panel/UpgradeFoodButton/TextCost").transform.GetComponent<Text>().text = "MAX";
              transform.Find("Frame/Panel/UpgradeFoodButton").transform.GetComponent<Button>().gameObject.SetActive(false);
              transform.Find("Frame/Panel/UpgradeFoodButton/Text").gameObject.SetActive(false);
            }
            transform.Find("Frame/Panel/UpgradeFoodButton/TextTitle").transform.GetComponent<Text>().text = "Lv. " + RecruitmentBuildingScript.NestFoodLevel;
            transform.Find("Frame/Panel/UpgradeFoodButton/TextDescription").transform.GetComponent<Text>().text = "Dragon Refresh Time: " + IdleNumber.FormatTimeB(RecruitmentBuildingScript.SecondsPerNewHeroUpdate(5));;
            transform.Find("Frame/Panel/UpgradeDrinksButton/TextCost").transform.GetComponent<Text>().text = "Cost: " + (upgradeCost(RecruitmentBuildingScript.NestDrinkLevel+1)).StringVersionC();
            if (RecruitmentBuildingScript.NestDrinkLevel >= 8) {
              transform.Find("Frame/Panel/UpgradeDrinksButton/TextCost").transform.GetComponent<Text>().text = "MAX";
              transform.Find("Frame/Panel/UpgradeDrinksButton").transform.GetComponent<Button>().gameObject.SetActive(false);
              transform.Find("Frame/Panel/UpgradeDrinksButton/Text").gameObject.SetActive(false);
            }
            transform.Find("Frame/Panel/UpgradeDrinksButton/TextTitle").transform.GetComponent<Text>().text = "Lv. " + RecruitmentBuildingScript.NestDrinkLevel;
            transform.Find("Frame/Panel/UpgradeDrinksButton/TextDescription").transform.GetComponent<Text>().text = "Maximum Visitor Level: " + RecruitmentBuildingScript.NestDrinkLevel * RecruitmentBuildingScript.NestDrinkLevel;
        }else if (type == "Magic") {
            inMagic = true;
            // The magic location is titled Mushroom here, while its popup is titled Portal and its
            // bed confirmation names a nexus.
            transform.Find("Frame/TitleText/Text").transform.GetComponent<Text>().text = "Mushroom Upgrades";
            transform.Find("Frame/Panel/UpgradeBedsButton/TextCost").transform.GetComponent<Text>().text = "Cost: " + (upgradeCost(RecruitmentBuildingScript.MagicBedQuantityLevel+1)).StringVersionC();
            if (RecruitmentBuildingScript.MagicBedQuantityLevel >= 7) {
              transform.Find("Frame/Panel/UpgradeBedsButton/TextCost").transform.GetComponent<Text>().text = "MAX";
              transform.Find("Frame/Panel/UpgradeBedsButton").transform.GetComponent<Button>().gameObject.SetActive(false);
              transform.Find("Frame/Panel/UpgradeBedsButton/Text").gameObject.SetActive(false);
            }
            transform.Find("Frame/Panel/UpgradeBedsButton/TextTitle").transform.GetComponent<Text>().text = "Lv. " + RecruitmentBuildingScript.MagicBedQuantityLevel;
            transform.Find("Frame/Panel/UpgradeBedsButton/TextDescription").transform.GetComponent<Text>().text = "Maximum Recruits: " + RecruitmentBuildingScript.MaxBeds(6);
            transform.Find("Frame/Panel/UpgradeStoolsButton/TextCost").transform.GetComponent<Text>().text = "Cost: " + (upgradeCost(RecruitmentBuildingScript.MagicStoolLevel+1)).StringVersionC();
            if (RecruitmentBuildingScript.MagicStoolLevel >= 6) {
              transform.Find("Frame/Panel/UpgradeStoolsButton/TextCost").transform.GetComponent<Text>().text = "MAX";
              transform.Find("Frame/Panel/UpgradeStoolsButton").transform.GetComponent<Button>().gameObject.SetActive(false);
              transform.Find("Frame/Panel/UpgradeStoolsButton/Text").gameObject.SetActive(false);
            }
            transform.Find("Frame/Panel/UpgradeStoolsButton/TextTitle").transform.GetComponent<Text>().text = "Lv. " + RecruitmentBuildingScript.MagicStoolLevel;
            // Magic visitor count is also the bare stool level, unlike the +1 used for the tavern,
            // forest, graveyard and factory.
            transform.Find("Frame/Panel/UpgradeStoolsButton/TextDescription").transform.GetComponent<Text>().text = "Maximum Visitors: " + RecruitmentBuildingScript.MagicStoolLevel;
            transform.Find("Frame/Panel/UpgradeFoodButton/TextCost").transform.GetComponent<Text>().text = "Cost: " + (upgradeCost(RecruitmentBuildingScript.MagicFoodLevel+1)).StringVersionC();
            if (RecruitmentBuildingScript.MagicFoodLevel >= 7) {
              transform.Find("Frame/Panel/UpgradeFoodButton/TextCost").transform.GetComponent<Text>().text = "MAX";
              transform.Find("Frame/Panel/UpgradeFoodButton").transform.GetComponent<Button>().gameObject.SetActive(false);
              transform.Find("Frame/Panel/UpgradeFoodButton/Text").gameObject.SetActive(false);
            }
            transform.Find("Frame/Panel/UpgradeFoodButton/TextTitle").transform.GetComponent<Text>().text = "Lv. " + RecruitmentBuildingScript.MagicFoodLevel;
            transform.Find("Frame/Panel/UpgradeFoodButton/TextDescription").transform.GetComponent<Text>().text = "Mushroom Refresh Time: " + IdleNumber.FormatTimeB(RecruitmentBuildingScript.SecondsPerNewHeroUpdate(6));;
            transform.Find("Frame/Panel/UpgradeDrinksButton/TextCost").transform.GetComponent<Text>().text = "Cost: " + (upgradeCost(RecruitmentBuildingScript.MagicDrinkLevel+1)).StringVersionC();
            if (RecruitmentBuildingScript.MagicDrinkLevel >= 7) {
              transform.Find("Frame/Panel/UpgradeDrinksButton/TextCost").transform.GetComponent<Text>().text = "MAX";
              transform.Find("Frame/Panel/UpgradeDrinksButton").transform.GetComponent<Button>().gameObject.SetActive(false);
              transform.Find("Frame/Panel/UpgradeDrinksButton/Text").gameObject.SetActive(false);
            }
            transform.Find("Frame/Panel/UpgradeDrinksButton/TextTitle").transform.GetComponent<Text>().text = "Lv. " + RecruitmentBuildingScript.MagicDrinkLevel;
            transform.Find("Frame/Panel/UpgradeDrinksButton/TextDescription").transform.GetComponent<Text>().text = "Maximum Visitor Level: " + RecruitmentBuildingScript.MagicDrinkLevel * RecruitmentBuildingScript.MagicDrinkLevel;
        }
    }

    void Update()
    {
        // Escape calls ClickClose on each press; presses made during the closing animation do
        // nothing because ClickClose finds the open flag already cleared.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ClickClose();
        }
    }
}
