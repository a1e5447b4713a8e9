/*
 * Runs the dimension gate window: arrow buttons cycle a private index through four sub-panels, and
 * it shows warp and revert controls plus actions that spend tokens or gems. The same component
 * also sits on the confirmation dialog that ClickYes and ClickRevert create. They hand it a
 * targetDimension, and ClickYesYes on that dialog performs the warp. The warp resets most global
 * state in PrimaryData, BuilderScript, RecruitmentBuildingScript and the inventories, carries over
 * kept heroes and items, saves, then reloads scene 1. The static clicked flag makes Close act once
 * per opened window, and Start clears it for each new instance.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class DimensionalGateScript : MonoBehaviour
{

    /// <summary>
    /// Selected sub-panel, 1 to 4 as handled by SetPanel; 2 is the skill gem panel, which Start
    /// also selects on open.
    /// </summary>
    int index = 2;
    /// <summary>
    /// Set only by setRespectPanel and cleared by ResetOrbs; both respec buttons do nothing while
    /// it is false, so they stay dead until the respec panel has been shown with orbs spent.
    /// </summary>
    bool respecEnabled = false;

    /// <summary>
    /// Static, so it is shared by every instance, including the confirmation dialog; Close sets it
    /// and each instance's Start clears it again.
    /// </summary>
    public static bool clicked = false;

    /// <summary>
    /// Dimension number to warp to, as one plus the zero-based PrimaryData.timesDimensionWarped; it
    /// is only read by ClickYesYes on the confirmation dialog.
    /// </summary>
    public int targetDimension = 1;

    /// <summary>
    /// Moves to the next panel and wraps from 4 back to 1, then rebuilds that panel.
    /// </summary>
    public void ClickRight()
    {
        index++;
        if (index>4)
        {
            index = 1;
        }

        SetPanel();
    }

    /// <summary>
    /// Moves to the previous panel and wraps from 1 back to 4, then rebuilds that panel.
    /// </summary>
    public void ClickLeft()
    {
        index--;
        if (index < 1)
        {
            index = 4;
        }

        SetPanel();
    }

    /// <summary>
    /// Refunds every level of the four statues the respec panel checks, one level at a time, so
    /// each step adds one OrbCost for that statue. Example: a TreasureFind level of 3 runs three
    /// passes and ends at 0. Each decrement comes before the OrbCost call of its step.
    /// </summary>
    void ResetOrbs ()
    {
        // The loop counter only sets how many passes run; the statue level itself is decremented
        // in the body.
        for (int i = PrimaryData.StatueLevelSkip - 1; i >= 0; i--)
        {
            PrimaryData.StatueLevelSkip--;
            PrimaryData.DimensionOrbs += TempleTimeScript.OrbCost("Preemption");
        }
        for (int i = PrimaryData.StatueLevelTimelinePicker - 1; i >= 0; i--)
        {
            PrimaryData.StatueLevelTimelinePicker--;
            PrimaryData.DimensionOrbs += TempleTimeScript.OrbCost("Worlds");
        }
        for (int i = PrimaryData.StatueLevelTreasureFind - 1; i >= 0; i--)
        {
            PrimaryData.StatueLevelTreasureFind--;
            PrimaryData.DimensionOrbs += TempleTimeScript.OrbCost("Treasure");
        }
        for (int i = PrimaryData.StatueLevelHeroKeeper - 1; i >= 0; i--)
        {
            PrimaryData.StatueLevelHeroKeeper--;
            PrimaryData.DimensionOrbs += TempleTimeScript.OrbCost("Reincarnation");
        }

        // Refreshes the resource display so the returned orbs show at once; then the window
        // closes, so reopening rebuilds the respec panel with the levels now at zero.
        TownScript.SetResourceTextGlobal();
        TextScript.ShowTempLabel("Dimension Orbs have been returned!", 2);

        respecEnabled = false;
        Close();
    }

    /// <summary>
    /// Token respec: the price is read from TimesRespeced before the increment, so price and
    /// counter stay consistent.
    /// </summary>
    public void ClickRespecAT()
    {
        if (!respecEnabled)
        {
            return;
        }

        // The token price grows with every respec: 100 AT the first time and 200 after one respec.
        // Each token respec raises TimesRespeced by one.
        if (PrimaryData._ascensionTokens < (1 + PrimaryData.TimesRespeced) * 100)
        {
            TextScript.ShowTempLabel("Not enough tokens!", 1);
            return;
        }
        PrimaryData._ascensionTokens -= (1 + PrimaryData.TimesRespeced) * 100;
        PrimaryData.TimesRespeced++;
        ResetOrbs();
    }

    /// <summary>
    /// Gem respec: a flat 500 gems that leaves TimesRespeced unchanged, so it does not raise the
    /// token price.
    /// </summary>
    public void ClickRespecGems()
    {
        if (!respecEnabled)
        {
            return;
        }

        // Gems are an IdleNumber, so the check and the cost use its own comparison and subtraction
        // rather than plain arithmetic.
        if (!PrimaryData._gems.IsGreaterThanOrEqualTo(500))
        {
            TextScript.ShowTempLabel("Not enough gems!", 1);
            return;
        }
        PrimaryData._gems.SubtractNumber(500);
        ResetOrbs();
    }

    /// <summary>
    /// Enables the respec buttons only when at least one of the four statues has a level of 1 or
    /// more, and writes the current prices into the button labels.
    /// </summary>
    void setRespectPanel()
    {
        if (PrimaryData.StatueLevelSkip < 1 && PrimaryData.StatueLevelHeroKeeper < 1 && PrimaryData.StatueLevelTimelinePicker < 1 && PrimaryData.StatueLevelTreasureFind < 1)
        {
            respecEnabled = false;
            transform.Find("SubFrame").transform.Find("RespecPanel").transform.Find("RespecOrbs").transform.Find("Text").transform.GetComponent<Text>().text = "No Orbs Spent!";
            transform.Find("SubFrame").transform.Find("RespecPanel").transform.Find("RespecGems").transform.Find("Text").transform.GetComponent<Text>().text = "No Orbs Spent!";
            return;
        }
        respecEnabled = true;
        // Same formula as the charge in ClickRespecAT: with TimesRespeced at 2 the label reads 300
        // AT.
        transform.Find("SubFrame").transform.Find("RespecPanel").transform.Find("RespecOrbs").transform.Find("Text").transform.GetComponent<Text>().text = "Reset Orbs\n"+ ((1+PrimaryData.TimesRespeced) *100) + " AT";
        transform.Find("SubFrame").transform.Find("RespecPanel").transform.Find("RespecGems").transform.Find("Text").transform.GetComponent<Text>().text = "Reset Orbs\n500 Gems";
    }

    /// <summary>
    /// Shows exactly one of the four sub-panels for index 1 to 4 and refills the content of panels
    /// 2, 3 and 4 each time they are shown; any other index changes nothing.
    /// </summary>
    void SetPanel()
    {
        if (index == 1)
        {
            transform.Find("SubFrame").transform.Find("CharacterPanel").gameObject.SetActive(true);
            transform.Find("SubFrame").transform.Find("SkillGemPanel").gameObject.SetActive(false);
            transform.Find("SubFrame").transform.Find("ItemImbuePanel").gameObject.SetActive(false);
            transform.Find("SubFrame").transform.Find("RespecPanel").gameObject.SetActive(false);
        }
        if (index == 2)
        {
            transform.Find("SubFrame").transform.Find("CharacterPanel").gameObject.SetActive(false);
            transform.Find("SubFrame").transform.Find("SkillGemPanel").gameObject.SetActive(true);
            transform.Find("SubFrame").transform.Find("ItemImbuePanel").gameObject.SetActive(false);
            transform.Find("SubFrame").transform.Find("RespecPanel").gameObject.SetActive(false);
            SetSkillGemPanel();
        }
        if (index == 3)
        {
            transform.Find("SubFrame").transform.Find("CharacterPanel").gameObject.SetActive(false);
            transform.Find("SubFrame").transform.Find("SkillGemPanel").gameObject.SetActive(false);
            transform.Find("SubFrame").transform.Find("ItemImbuePanel").gameObject.SetActive(true);
            transform.Find("SubFrame").transform.Find("RespecPanel").gameObject.SetActive(false);
            SetImbuePanel();
        }
        if (index == 4)
        {
            transform.Find("SubFrame").transform.Find("CharacterPanel").gameObject.SetActive(false);
            transform.Find("SubFrame").transform.Find("SkillGemPanel").gameObject.SetActive(false);
            transform.Find("SubFrame").transform.Find("ItemImbuePanel").gameObject.SetActive(false);
            transform.Find("SubFrame").transform.Find("RespecPanel").gameObject.SetActive(true);
            setRespectPanel();
        }
        
    }

    /// <summary>
    /// Sold once, for 10 tokens: the checks run in order for already owned, enough tokens, then a
    /// free tavern bed, and nothing is spent until all three pass.
    /// </summary>
    public void ClickBuyWizard()
    {
        // The value 18 is appended to unlockedHeroClasses below, so a second purchase returns here
        // silently.
        if (PrimaryData.unlockedHeroClasses.Contains(18))
        {
            return;
        }

        if (PrimaryData._ascensionTokens < 10)
        {
            TextScript.ShowTempLabel("Not enough Ascension Tokens!", 1.25f);
            return;
        }

        // The new hero is added straight to TavernHeroes, so the purchase is refused while that
        // list is already at MaxBeds(1).
        if (RecruitmentBuildingScript.TavernHeroes.Count >= RecruitmentBuildingScript.MaxBeds(1))
        {
            TextScript.ShowTempLabel("You should make sure the Wizard has a bed at the tavern, first!", 2f);
            return;
        }

        PrimaryData._ascensionTokens -= 10;

        // The hero's stats are computed before it enters the tavern list.
        HeroData hd = new HeroData();
        hd.SetClass(HeroData.CLASS_DIMENSION_WIZARD, false);
        hd.CalculateStats();

        // Both lists get an entry in the same call.
        PrimaryData.unlockedHeroClasses.Add(18);
        PrimaryData.unlockedHeroLevels.Add(1);

        AccoladesScript.AchievementCheck(10);
        AccoladesScript.AchievementCheck(40);

        RecruitmentBuildingScript.TavernHeroes.Add(hd);
        TextScript.ShowText("Dimensional Wizard Unlocked!", "Congratulations!  You've unlocked the Wizard of Dimension!  Unlike most Heroes, this character's passive skill is in effect, even while not in the party!  Check his details for more information.");
        TownScript.SetResourceTextGlobal();


        Close();
    }

    /// <summary>
    /// Runs once per open window: clicked blocks repeats, for example Escape pressed while a button
    /// also closes. The object is destroyed one second later so the Close animation can play.
    /// </summary>
    public void Close()
    {
        if (!clicked)
        {
            clicked = true;
            transform.gameObject.GetComponent<Animator>().SetTrigger("Close");
            Destroy(gameObject, 1);
            TownScript.objectClicked = false;
        }   
    }

    /// <summary>
    /// Finds the open gate window by its instantiated name and closes it, for callers that hold no
    /// reference to the component.
    /// </summary>
    public static void GlobalClose()
    {
        GameObject.Find("DimensionPrefab(Clone)").transform.GetComponent<DimensionalGateScript>().Close();
        TownScript.objectClicked = false;
    }

    /// <summary>
    /// The gate opens when tokens are pending or the castle boss is beaten, the same test Start
    /// uses for the Gate Inactive label. It closes this window and opens a confirmation dialog
    /// aimed at the next dimension.
    /// </summary>
    public void ClickYes()
    {
        
        if (PrimaryData._ascensionTokensPending >= 1 || Level.BossBeaten(Level.CASTLE))
        {
            Close();
            GameObject obj = Instantiate(Resources.Load("DimensionConfirmPrefab")) as GameObject;
            obj.transform.SetParent(GameObject.Find("Canvas").transform, false);
            // Next dimension: with timesDimensionWarped at 0, targetDimension is 2, and
            // ClickYesYes later stores 2 - 1 = 1.
            obj.transform.GetComponent<DimensionalGateScript>().targetDimension = (int)PrimaryData.timesDimensionWarped + 2;

        }
        else
        {
            TextScript.ShowTempLabel("You must have conquered this Dimension's villains to activate the Gate!", 3f);
        }
    }

    /// <summary>
    /// Reverts to a dimension chosen in the dropdown. Options are "1" up to highestDimension, so
    /// dropdown value v means dimension v + 1 and equals timesDimensionWarped when it is the
    /// current dimension.
    /// </summary>
    public void ClickRevert()
    {
        // Choosing the current dimension is refused.
        if (PrimaryData.timesDimensionWarped == transform.Find("SubFrame").transform.Find("RevertButton").transform.Find("Dropdown").transform.GetComponent<Dropdown>().value)
        {
            TextScript.ShowTempLabel("What - are you crazy?!", 2f);
            return;
        }
        if (PrimaryData.highestDimension>= 2)
        {
            Close();
            GameObject obj = Instantiate(Resources.Load("DimensionConfirmPrefab")) as GameObject;
            obj.transform.SetParent(GameObject.Find("Canvas").transform, false);
            // Dropdown value 2 (the option "3") gives targetDimension 3.
            obj.transform.GetComponent<DimensionalGateScript>().targetDimension = transform.Find("SubFrame").transform.Find("RevertButton").transform.Find("Dropdown").transform.GetComponent<Dropdown>().value+1;

            string label = string.Empty;
            label += "You are returning to a previously visited dimension.  You will retain all that you would normally retain by executing a Time Warp.\n\nAre you ready to step into the Gate???";
            // Replaces the dialog's default text with the revert wording, shown in yellow.
            obj.transform.Find("Frame").transform.Find("TextBody").transform.GetComponent<Text>().text = label;

            obj.transform.Find("Frame").transform.Find("TextBody").transform.GetComponent<Text>().color = Color.yellow;
        }
        else
        {
            TextScript.ShowTempLabel("You must be beyond the first dimension!", 3f);
        }
        
    }

    /// <summary>
    /// Rebuilds the imbue list: it removes the previously spawned rows from both grids, then adds a
    /// row for each inventory item that is not imbued and not of an excluded type.
    /// </summary>
    public void SetImbuePanel()
    {
        Transform content1 = transform.Find("SubFrame").transform.Find("ItemImbuePanel").transform.Find("Scroll View").transform.Find("Grid1").transform;
        Transform content2 = transform.Find("SubFrame").transform.Find("ItemImbuePanel").transform.Find("Scroll View2").transform.Find("Grid1").transform;

        // Spawned rows carry the prefab name in theirs, so the match removes only them and leaves
        // other children of the grid.
        foreach (Transform child in content1)
        {
            if (child.name.Contains("ListItemPrefab"))
            {
                Destroy(child.gameObject);
            }
        }
        foreach (Transform child in content2)
        {
            if (child.name.Contains("ListItemPrefab"))
            {
                Destroy(child.gameObject);
            }
        }


        // Flips before each qualifying item, so the first row goes to the first grid, the second
        // to the second, and so on; with an odd count the first grid holds one more.
        bool alternate = false;


        foreach (Item i in InventoryScript.inventory)
        {
            if (!i.Imbued && i.type != Item.SKILL_GEM && i.type != Item.CONSUMABLE && i.type != Item.TABLET && i.type != Item.GEMSTONE && i.type != Item.EGG)
            {
                alternate = !alternate;

                Transform content = content1;
                if (!alternate) content = content2;

                GameObject obj = Instantiate(ItemListScript.ListItemObject()) as GameObject;
                obj.transform.SetParent(content, false);
                // Rows are marked with the IMBUE status, so selecting one goes to the imbue action
                // rather than to another list mode.
                obj.transform.GetComponent<ListItemScript>().SetItem(i, (int)ListItemScript.Status.IMBUE);

                obj.transform.Find("Text").transform.GetComponent<TextMeshProUGUI>().text = i.ListFormattedName();
                obj.transform.Find("Image").transform.GetComponent<Image>().sprite = i.Image();
                obj.transform.Find("Image").transform.GetComponent<Image>().color = i.SpriteColor();
            }
        }
    }

    /// <summary>
    /// Rebuilds the skill gem list with one row for each unlocked hero class, after removing rows
    /// spawned by earlier calls.
    /// </summary>
    public void SetSkillGemPanel()
    {
        Transform content = transform.Find("SubFrame").transform.Find("SkillGemPanel").transform.Find("Scroll View").transform.Find("Viewport/Grid").transform;

        foreach (Transform child in content)
        {
            if (child.name.Contains("SkillGemCharacterPrefab"))
            {
                Destroy(child.gameObject);
            }
        }

        foreach (int i in PrimaryData.unlockedHeroClasses)
        {
            GameObject obj = Instantiate(Resources.Load("SkillGemCharacterPrefab")) as GameObject;

            obj.transform.SetParent(content, false);
            // Each row receives the class value from unlockedHeroClasses.
            obj.transform.GetComponent<SkillGemCharacterPrefabScript>().SetCharacter(i);
        }
    }


    /// <summary>
    /// Performs the warp to targetDimension. When dwBossBeaten is false and the target is at or
    /// beyond highestDimension, it only shows the boss story and changes nothing else. Otherwise it
    /// resets run state, keeps eternal items, extracted gems and (with the HeroKeeper statue) the
    /// party, saves and reloads scene 1.
    /// </summary>
    public void ClickYesYes()
    {
        if (PrimaryData.dwBossBeaten == false && targetDimension >= PrimaryData.highestDimension)
        {
            GameObject go = Instantiate(Resources.Load("NewStoryPrefab")) as GameObject;
            go.transform.SetParent(GameObject.Find("Canvas").transform, false);
            go.transform.GetComponent<StoryScript>().InitText(StoryScript.DIMENSION_WIZARD_BOSS);
            return;
        }

        // Clearing every boss story flag lets those stories play again in the new run.
        StoryScript.Boss5StoryShown = false;
        StoryScript.Boss4StoryShown = false;
        StoryScript.Boss3StoryShown = false;
        StoryScript.Boss2StoryShown = false;
        StoryScript.Boss1StoryShown = false;
        StoryScript.Boss6StoryShown = false;
        StoryScript.Boss7StoryShown = false;
        StoryScript.DimensionWizardBossShown = false;

        // old stays true for a revert or a return to the highest dimension already reached, and
        // becomes false only for a new highest dimension.
        bool old = true;

        
        if (targetDimension > PrimaryData.highestDimension)
        {
            old = false;
            PrimaryData.highestDimension = targetDimension;
        }

        // Going to a lower-numbered dimension is flagged for TownScript.
        if (targetDimension-1 < PrimaryData.timesDimensionWarped)
        {
            TownScript.wentDownDimension = true;
        }

        // Stored zero-based: dimension 3 is saved as 2.
        PrimaryData.timesDimensionWarped = targetDimension-1;


        // A new dimension gives 500 plus the full statue bonus, while an old one gives 100 plus a
        // fifth. If StatueStartingGold returns 1000, that is 1500 against 300.
        if (old)
        {
            PrimaryData._gold = new IdleNumber(100 + TempleTimeScript.StatueStartingGold(PrimaryData.StatueLevelStartingGold) / 5.0);
        }
        else
        {
            PrimaryData._gold = new IdleNumber(500 + TempleTimeScript.StatueStartingGold(PrimaryData.StatueLevelStartingGold));
        }

        // Pending tokens and waiting time mana are banked into the real totals and their holders
        // reset, so nothing is counted twice.
        PrimaryData._ascensionTokens += PrimaryData._ascensionTokensPending;
        PrimaryData._ascensionTokensPending = 0;

		PrimaryData.dimensionBeaten = false;


        PrimaryData._timeMana.AddNumber(PrimaryData._timeManaWaiting);
        PrimaryData._timeManaWaiting = new IdleNumber(0);

        BuilderScript.AccessoryShopLevel = TempleTimeScript.StartingBuildingLevel();
        BuilderScript.WeaponShopLevel = TempleTimeScript.StartingBuildingLevel();
        BuilderScript.ArmorShopLevel = TempleTimeScript.StartingBuildingLevel();
        BuilderScript.PotionShopLevel = TempleTimeScript.StartingBuildingLevel();

        BuilderScript.StableLevel = TempleTimeScript.StartingBuildingLevel();
        BuilderScript.BlacksmithLevel = TempleTimeScript.StartingBuildingLevel();
        BuilderScript.EnchanterLevel = TempleTimeScript.StartingBuildingLevel();
        BuilderScript.JewelerLevel = TempleTimeScript.StartingBuildingLevel();

        // Half the starting level; the construction checks below can replace this value.
        BuilderScript.ManasmithLevel = TempleTimeScript.StartingBuildingLevel() / 2;


        PrimaryData.timesRebirthed++;

        // Construction level 2 or more sets the Manasmith to 1, and level 3 or more also unlocks
        // the Alchemist at 1; otherwise the Alchemist starts at 0.
        if (PrimaryData.StatueLevelConstruction > 1)
        {
            BuilderScript.ManasmithLevel = 1;
        }

        if (PrimaryData.StatueLevelConstruction > 2)
        {
            BuilderScript.AlchemistLevel = 1;
        }
        else
        {
            BuilderScript.AlchemistLevel = 0;
        }

        BuilderScript.TrainingLevel = TempleTimeScript.StartingBuildingLevel();
        // Zero timers, so the shops restock on their next update.
        ShopScript.secondsToAccessoryShopUpdate = 0f;
        ShopScript.secondsToArmorShopUpdate = 0f;
        ShopScript.secondsToPotionShopUpdate = 0f;
        ShopScript.secondsToWeaponShopUpdate = 0f;

        List<Item> SavedItems = new List<Item>();
        List<HeroData> SavedHeroes = new List<HeroData>();

        // With the HeroKeeper statue, all four party slots are kept as they are, including empty
        // ones; null entries are skipped wherever SavedHeroes is used.
        if (PrimaryData.StatueLevelHeroKeeper > 0)
        {
            SavedHeroes.Add(PrimaryData.hero1);
            SavedHeroes.Add(PrimaryData.hero2);
            SavedHeroes.Add(PrimaryData.hero3);
            SavedHeroes.Add(PrimaryData.hero4);

            foreach (HeroData hero in SavedHeroes)
            {
                if (hero != null)
                {
                    hero.SlimeMult = 1.0f;
                }
            }
        }

        // Heroes not kept lose their gear: an attached skill gem becomes a loose skill gem item,
        // gemstones are removed from each piece, and eternal pieces are kept as items.
        foreach (HeroData hero in PrimaryData.AllHeroesList())
        {

            if (!SavedHeroes.Contains(hero))
            {
                if (hero.weapon != null && hero.weapon.AttachedSkillGem != string.Empty)
                {
                    Item tempItem = new Item("Active Skill Gem", string.Empty, hero.weapon.AttachedSkillGem, Color.white, Item.SKILL_GEM, 0, 1);
                    SavedItems.Add(tempItem);
                    hero.weapon.AttachedSkillGem = string.Empty;
                }

                // Gemstones are removed from every piece before the eternal pieces are collected,
                // so kept eternals leave without them.
                foreach (Item i in hero.AllEquipment())
                {
                    RebirthScript.RemoveGemstone(i);
                }

                foreach (Item i in hero.AllEquipment())
                {
                    if (i.isEternal())
                    {
                        SavedItems.Add(i);
                    }
                }
            }
        }

        // For each inventory item, either its attached skill gem or its socketed gemstone becomes
        // a separate kept item, skill gem first; loose gemstone items are not split.
        for (int i = 0; i < InventoryScript.inventory.Count; i++)
        {
            

            if (InventoryScript.inventory[i].AttachedSkillGem != string.Empty)
            {
                Item tempItem = new Item("Active Skill Gem", string.Empty, InventoryScript.inventory[i].AttachedSkillGem, Color.white, Item.SKILL_GEM, 0, 1);
                SavedItems.Add(tempItem);
                InventoryScript.inventory[i].AttachedSkillGem = string.Empty;
            }
            else if (InventoryScript.inventory[i].gemstone != null && InventoryScript.inventory[i].type != Item.GEMSTONE)
            {
                Item tempItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, InventoryScript.inventory[i].gemstone.Family, InventoryScript.inventory[i].gemstone.Quality);
                SavedItems.Add(tempItem);
                InventoryScript.inventory[i].gemstone = null;
            }
        }

        // Same extraction for the storage items.
        for (int i = 0; i < StorageScript.inventory.Count; i++)
        {
            if (StorageScript.inventory[i].AttachedSkillGem != string.Empty)
            {
                Item tempItem = new Item("Active Skill Gem", string.Empty, StorageScript.inventory[i].AttachedSkillGem, Color.white, Item.SKILL_GEM, 0, 1);
                SavedItems.Add(tempItem);
                StorageScript.inventory[i].AttachedSkillGem = string.Empty;
            }
            else if (StorageScript.inventory[i].gemstone != null && StorageScript.inventory[i].type != Item.GEMSTONE)
            {
                Item tempItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, StorageScript.inventory[i].gemstone.Family, StorageScript.inventory[i].gemstone.Quality);
                SavedItems.Add(tempItem);
                StorageScript.inventory[i].gemstone = null;
            }
        }

        // Eternal items from the inventory are kept and also recorded here, so they can go back
        // into the new inventory instead of storage.
        List<Item> BackupEternals = new List<Item>();

        foreach (Item i in InventoryScript.inventory)
        {
            if (i.isEternal())
            {
                SavedItems.Add(i);
                BackupEternals.Add(i);
            }
        }
        foreach (Item i in StorageScript.inventory)
        {
            if (i.isEternal())
            {
                SavedItems.Add(i);
            }
        }

        // Every kept item gets location 2. On a new highest dimension, items whose prefix is
        // "Eternal" and suffix is "Time" gain a bonus level and have their values recomputed.
        foreach (Item i in SavedItems)
        {
            i.location = 2;
            if (!old)
            {
                if (i._prefix == "Eternal" && i._suffix == "Time")
                {
                    i.bonusLevel++;
                    i.SetEquipmentValues();
                }
            }
        }

        // All recruitment lists are replaced and visitor and timer state cleared before kept
        // heroes are placed back below.
        RecruitmentBuildingScript.TavernHeroes = new List<HeroData>();
        RecruitmentBuildingScript.GraveyardHeroes = new List<HeroData>();
        RecruitmentBuildingScript.FactoryHeroes = new List<HeroData>();
        RecruitmentBuildingScript.ForestHeroes = new List<HeroData>();
        RecruitmentBuildingScript.NestHeroes = new List<HeroData>();
        RecruitmentBuildingScript.MagicHeroes = new List<HeroData>();

        RecruitmentBuildingScript.visitingTavernHeroes = null;
        RecruitmentBuildingScript.visitingForestHeroes = null;
        RecruitmentBuildingScript.visitingGraveyardHeroes = null;
        RecruitmentBuildingScript.visitingFactoryHeroes = null;
        RecruitmentBuildingScript.visitingNestHeroes = null;
        RecruitmentBuildingScript.visitingMagicHeroes = null;

        RecruitmentBuildingScript.secondsToNewFactoryHeroes = 0f;
        RecruitmentBuildingScript.secondsToNewForestHeroes = 0f;
        RecruitmentBuildingScript.secondsToNewGraveyardHeroes = 0f;
        RecruitmentBuildingScript.secondsToNewNestHeroes = 0f;
        RecruitmentBuildingScript.secondsToNewTavernHeroes = 0f;
        RecruitmentBuildingScript.secondsToNewMagicHeroes = 0f;

        // Every kept item starts in storage; the inventory is new and empty.
        StorageScript.inventory = SavedItems;

        InventoryScript.inventory = new List<Item>();

        // Moves the eternals that were in the inventory back into it. RemoveAt shifts later items
        // down, so i-- keeps the next item from being skipped, and the loop stops once the
        // inventory is full, leaving the rest in storage.
        for (int i = 0; i < StorageScript.inventory.Count; i++)
        {
            if (BackupEternals.Contains(StorageScript.inventory[i]))
            {
                InventoryScript.AddItem(StorageScript.inventory[i], false);
                StorageScript.inventory.RemoveAt(i);
                i--;
            }

            if (InventoryScript.inventory.Count >= InventoryScript.maxInventorySize) break;
        }
        
        // Bed, drink, food and stool levels drop to 1 in every recruitment building.
        RecruitmentBuildingScript.TavernBedQuantityLevel = 1;
        RecruitmentBuildingScript.TavernDrinkLevel = 1;
        RecruitmentBuildingScript.TavernFoodLevel = 1;
        RecruitmentBuildingScript.TavernStoolLevel = 1;

        RecruitmentBuildingScript.ForestBedQuantityLevel = 1;
        RecruitmentBuildingScript.ForestDrinkLevel = 1;
        RecruitmentBuildingScript.ForestFoodLevel = 1;
        RecruitmentBuildingScript.ForestStoolLevel = 1;

        RecruitmentBuildingScript.GraveyardBedQuantityLevel = 1;
        RecruitmentBuildingScript.GraveyardDrinkLevel = 1;
        RecruitmentBuildingScript.GraveyardFoodLevel = 1;
        RecruitmentBuildingScript.GraveyardStoolLevel = 1;

        RecruitmentBuildingScript.FactoryBedQuantityLevel = 1;
        RecruitmentBuildingScript.FactoryDrinkLevel = 1;
        RecruitmentBuildingScript.FactoryFoodLevel = 1;
        RecruitmentBuildingScript.FactoryStoolLevel = 1;

        RecruitmentBuildingScript.NestBedQuantityLevel = 1;
        RecruitmentBuildingScript.NestDrinkLevel = 1;
        RecruitmentBuildingScript.NestFoodLevel = 1;
        RecruitmentBuildingScript.NestStoolLevel = 1;

        RecruitmentBuildingScript.MagicBedQuantityLevel = 1;
        RecruitmentBuildingScript.MagicDrinkLevel = 1;
        RecruitmentBuildingScript.MagicFoodLevel = 1;
        RecruitmentBuildingScript.MagicStoolLevel = 1;

        // All sub-boss and boss flags are cleared and every area's highest level drops to 1, so
        // the new run starts from the beginning of each area.
        PrimaryData.forestSubBossBeaten = false;
        PrimaryData.forestSubBossBeaten2 = false;
        PrimaryData.graveyardSubBossBeaten = false;
        PrimaryData.graveyardSubBossBeaten2 = false;
        PrimaryData.factorySubBossBeaten = false;
        PrimaryData.factorySubBossBeaten2 = false;
        PrimaryData.mushroomSubBossBeaten = false;
        PrimaryData.mushroomSubBossBeaten2 = false;
        PrimaryData.volcanoSubBossBeaten = false;
        PrimaryData.volcanoSubBossBeaten2 = false;
        PrimaryData.lakeBossBeaten = false;
        PrimaryData.lakeSubBossBeaten = false;
        PrimaryData.lakeSubBossBeaten2 = false;
        PrimaryData.dwBossBeaten = false;

        PrimaryData.highestForestLevel = 1;
        PrimaryData.highestGraveyardLevel = 1;
        PrimaryData.highestFactoryLevel = 1;
        PrimaryData.highestMushroomLevel = 1;
        PrimaryData.highestVolcanoLevel = 1;
        PrimaryData.highestDragonLevel = 1;
        PrimaryData.highestCastleLevel = 1;
        PrimaryData.highestLakeLevel = 1;
        PrimaryData.highestSpaceLevel = 1;

        // The party is emptied here and refilled only from the kept heroes below.
        PrimaryData.hero1 = null; PrimaryData.hero2 = null; PrimaryData.hero3 = null; PrimaryData.hero4 = null;

        // Clears both alternate timelines and both training slots.
        TownScript.justDimensionWarped = true;
        AlternateTimeline.currentTimelineA = -1;
        AlternateTimeline.currentTimelineB = -1;
        AlternateTimeline.timelineA = null;
        AlternateTimeline.timelineB = null;

        TrainingScript.hero1 = null; TrainingScript.hero2 = null;

        int playerNumber = 0;

        // Each kept hero goes back to the building matching its class type; if that building is
        // already full, its bed level is raised by one first. Heroes also fill party slots in
        // order, skipping nulls: if only hero2 and hero4 were kept they become slots 1 and 2.
        foreach (HeroData hero in SavedHeroes)
        {
            if (hero != null)
            {
                if (HeroData.ClassType(hero.classNum) == HeroData.HUMAN)
                {
                    if (RecruitmentBuildingScript.TavernHeroes.Count + 1 > RecruitmentBuildingScript.MaxBeds(1))
                    {
                        RecruitmentBuildingScript.TavernBedQuantityLevel++;
                    }
                    RecruitmentBuildingScript.TavernHeroes.Add(hero);
                }
                else if (HeroData.ClassType(hero.classNum) == HeroData.NATURE)
                {
                    if (RecruitmentBuildingScript.ForestHeroes.Count + 1 > RecruitmentBuildingScript.MaxBeds(2))
                    {
                        RecruitmentBuildingScript.ForestBedQuantityLevel++;
                    }
                    RecruitmentBuildingScript.ForestHeroes.Add(hero);
                }
                else if (HeroData.ClassType(hero.classNum) == HeroData.UNDEAD)
                {
                    if (RecruitmentBuildingScript.GraveyardHeroes.Count + 1 > RecruitmentBuildingScript.MaxBeds(3))
                    {
                        RecruitmentBuildingScript.GraveyardBedQuantityLevel++;
                    }
                    RecruitmentBuildingScript.GraveyardHeroes.Add(hero);
                }
                else if (HeroData.ClassType(hero.classNum) == HeroData.MACHINE)
                {
                    if (RecruitmentBuildingScript.FactoryHeroes.Count + 1 > RecruitmentBuildingScript.MaxBeds(4))
                    {
                        RecruitmentBuildingScript.FactoryBedQuantityLevel++;
                    }
                    RecruitmentBuildingScript.FactoryHeroes.Add(hero);
                }
                else if (HeroData.ClassType(hero.classNum) == HeroData.DRAGON)
                {
                    if (RecruitmentBuildingScript.NestHeroes.Count + 1 > RecruitmentBuildingScript.MaxBeds(5))
                    {
                        RecruitmentBuildingScript.NestBedQuantityLevel++;
                    }
                    RecruitmentBuildingScript.NestHeroes.Add(hero);
                }
                else if (HeroData.ClassType(hero.classNum) == HeroData.MAGIC)
                {
                    if (RecruitmentBuildingScript.MagicHeroes.Count + 1 > RecruitmentBuildingScript.MaxBeds(6))
                    {
                        RecruitmentBuildingScript.MagicBedQuantityLevel++;
                    }
                    RecruitmentBuildingScript.MagicHeroes.Add(hero);
                }

                playerNumber++;
                TownScript.SetHero(hero, playerNumber);
            }
        }

        // The reset state is saved before the scene reloads.
        new SaveData().Save();

        // Moves the stored load time forward by the time spent in this scene, so it lines up with
        // the reload.
        PrimaryData.dateTimeAtSceneLoad = PrimaryData.dateTimeAtSceneLoad.AddSeconds(Time.timeSinceLevelLoad);
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// Shows the help text for the skill gem panel.
    /// </summary>
    public void ClickSkillGemHelp()
    {
        string label = "Creates an equippable item from the soul of a recruited character.\n\n";
        label += "Select either the Active or Passive skill of a previously recruited character.  ";
        label += "The resulting Skill Gem will be equippable by any future character, and will grant the ";
        label += "equipped character access to the chosen ability.";

        TextScript.ShowText("Character Status", label);
    }

    /// <summary>
    /// Shows the help text for the imbue panel.
    /// </summary>
    public void ClickItemImbueHelp()
    {
        string label = "Imbues a piece of equipment with extraordinary power.\n\n";
        label += "Select a piece of equipment to render it Eternal, to withstand the effects of Time.  ";
        label += "In addition, grant the item a bonus to all character statistics.";

        TextScript.ShowText("Character Status", label);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Clears the shared flag so this window can close even if a previous window's Close set
        // it. An object without a SubFrame child does nothing more here.
        clicked = false;
        if (transform.Find("SubFrame") != null)
        {
            // Uses the same condition as ClickYes, so the label reads Gate Inactive exactly when
            // that button would refuse.
            if (PrimaryData._ascensionTokensPending <= 0 && !Level.BossBeaten(Level.CASTLE))
            {
                transform.Find("SubFrame").transform.Find("TimeWarpButton").transform.Find("Text").transform.GetComponent<Text>().text = "Gate Inactive";
            }


            // Revert is offered only from the second dimension on. The options are "1" to
            // highestDimension, so each option's index is its dimension minus one, as ClickRevert
            // expects.
            if (PrimaryData.highestDimension < 2)
            {
                transform.Find("SubFrame").transform.Find("RevertButton").gameObject.SetActive(false);
            }
            else
            {
                Dropdown d = transform.Find("SubFrame").transform.Find("RevertButton").transform.Find("Dropdown").transform.GetComponent<Dropdown>();
                List<string> options = new List<string>();

                for (int i = 1; i <= PrimaryData.highestDimension; i++)
                {
                    options.Add(i.ToString());
                }
                d.AddOptions(options);
            }

            if (PrimaryData.unlockedHeroClasses.Contains(18))
            {
                transform.Find("SubFrame").transform.Find("CharacterPanel").transform.Find("Buy").transform.Find("Text").transform.GetComponent<Text>().text = "Already Unlocked!";
            }
            // Every window opens on the skill gem panel, whatever panel was last shown.
            index = 2;
            SetPanel();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Escape closes the window through the same once-only Close path.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Close();
        }
    }
}
