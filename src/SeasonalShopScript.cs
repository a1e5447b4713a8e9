/*
 * Runs a seasonal shop window that spends PrimaryData.seasonalCurrency. Its stock, prices and
 * messages depend on whether the Halloween, Winter or Easter AlternateTimeline timeline is active.
 * ClickButton maps a button index to an equipment purchase, to the Easter Monster Egg, or to a
 * hero unlock handed to BuyCharacter. Equipment purchases end by showing a purchase label and
 * refreshing both the town's currency text and this window's. BuyCharacter checks ownership, funds
 * and a recruitment building's free places before charging, then records the hero and destroys the
 * window. Start shows the balance and hides hero offers already unlocked, and Escape closes the
 * window through its CloseButtonScript.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeasonalShopScript : MonoBehaviour
{
    /// <summary>
    /// Takes the button index wired in the UI: 1, 2, 4 and 5 buy equipment, 3 buys the Monster Egg
    /// under Easter and otherwise the first hero, and 6 buys the second hero. Paths that leave the
    /// switch with break reach the shared label and refresh at the end. Paths that return skip
    /// them, either on a shortfall or because BuyCharacter does its own refresh and closes the
    /// window.
    /// </summary>
    public void ClickButton(int index)
    {
        // Socket count for any equipment made below. NextDouble is in [0, 1), so about one roll in
        // four gives 1 socket and the rest give 0. It is drawn on every click, including clicks
        // that fail or buy a hero.
        int num = 0;
        if (PrimaryData.Rand.NextDouble() < 0.25)
        {
            num = 1;
        }
        // The item is chosen by testing Halloween, then Winter, then Easter, while the price only
        // asks whether Easter is active. If more than one timeline were active at once, the
        // earlier one in that order decides the item.
        switch (index)
        {
            case 1:
                // Case 1 costs 1000 under Easter and 500 otherwise. Easter is checked on its own
                // first so that its own shortfall message is shown before the 500 test.
                if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_EASTER))
                {
                    if (!PrimaryData.seasonalCurrency.IsGreaterThanOrEqualTo(1000))
                    {
                        TextScript.ShowTempLabel("Not enough rabbit eggs!", 1f);
                        return;
                    }
                }
                else if (!PrimaryData.seasonalCurrency.IsGreaterThanOrEqualTo(500))
                {
                    // When the balance is short and neither Halloween nor Winter applies, the
                    // method returns without any message.
                    if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_HALLOWEEN))
                    {
                        TextScript.ShowTempLabel("Not enough pumpkins!", 1f);
                        return;
                    }
                    if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_WINTER))
                    {
                        TextScript.ShowTempLabel("Not enough presents!", 1f);
                        return;
                    }
                    return;
                }
                // Charging happens only after the balance check has passed. For example, 1200 eggs
                // under Easter pass the 1000 check and leave 200.
                if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_EASTER))
                {
                    PrimaryData.seasonalCurrency.SubtractNumber(1000);
                }
                else
                {
                    PrimaryData.seasonalCurrency.SubtractNumber(500);
                }
                if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_HALLOWEEN))
                {
                    // The last constructor argument is NextDouble() + 1.0, a value in [1.0, 2.0)
                    // rolled separately for each item. The object initializer then applies the
                    // socket count rolled at the top.
                    Item item = new Item("Pumpkin Helm", string.Empty, string.Empty, Color.white, Item.HELMET, 0, PrimaryData.Rand.NextDouble() + 1.0)
                    {
                        numSockets = num
                    };
                    // The item goes into the inventory and its name is registered with
                    // CollectionData, using the same first argument, 5, as every other equipment
                    // purchase here.
                    InventoryScript.AddItem(item, false);
                    CollectionData.AddCollectionObject(5, "Pumpkin Helm");
                    break;
                }
                if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_WINTER))
                {
                    Item item2 = new Item("Elven Greaves", string.Empty, string.Empty, Color.white, Item.BOOTS, 0, PrimaryData.Rand.NextDouble() + 1.0)
                    {
                        numSockets = num
                    };
                    InventoryScript.AddItem(item2, false);
                    CollectionData.AddCollectionObject(5, "Elven Greaves");
                    break;
                }
                if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_EASTER))
                {
                    Item item3 = new Item("Shell Sandals", string.Empty, string.Empty, Color.white, Item.BOOTS, 0, PrimaryData.Rand.NextDouble() + 1.0)
                    {
                        numSockets = num
                    };
                    InventoryScript.AddItem(item3, false);
                    CollectionData.AddCollectionObject(5, "Shell Sandals");
                    break;
                }
                break;
            // The check uses the same amount as the charge: 2500 under timeline 1002, 1000
            // otherwise.
            case 4:
                if (!PrimaryData.seasonalCurrency.IsGreaterThanOrEqualTo(AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_EASTER) ? 2500 : 1000))
                {
                    // Shortfall messages follow the same Halloween, Winter, Easter order as the
                    // items. With no timeline active, the click simply returns.
                    if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_HALLOWEEN))
                    {
                        TextScript.ShowTempLabel("Not enough pumpkins!", 1f);
                        return;
                    }
                    if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_WINTER))
                    {
                        TextScript.ShowTempLabel("Not enough presents!", 1f);
                        return;
                    }
                    if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_EASTER))
                    {
                        TextScript.ShowTempLabel("Not enough rabbit eggs!", 1f);
                        return;
                    }
                    return;
                }
                else
                {
                    // Case 4 gives a shield under Halloween or Easter and a helm under Winter.
                    // Each branch breaks out so that the shared label and refresh run.
                    if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_EASTER))
                    {
                        PrimaryData.seasonalCurrency.SubtractNumber(2500.0);
                    }
                    else
                    {
                        PrimaryData.seasonalCurrency.SubtractNumber(1000);
                    }
                    if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_HALLOWEEN))
                    {
                        Item item4 = new Item("Pumpkin Shield", string.Empty, string.Empty, Color.white, Item.SHIELD, 0, PrimaryData.Rand.NextDouble() + 1.0)
                        {
                            numSockets = num
                        };
                        InventoryScript.AddItem(item4, false);
                        CollectionData.AddCollectionObject(5, "Pumpkin Shield");
                        break;
                    }
                    // Winter is reached only when Halloween is not active, following the
                    // precedence order above.
                    if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_WINTER))
                    {
                        Item item5 = new Item("Elven Helm", string.Empty, string.Empty, Color.white, Item.HELMET, 0, PrimaryData.Rand.NextDouble() + 1.0)
                        {
                            numSockets = num
                        };
                        InventoryScript.AddItem(item5, false);
                        CollectionData.AddCollectionObject(5, "Elven Helm");
                        break;
                    }
                    // The Easter item is tested last, so it is given only when neither of the
                    // other two timelines matched.
                    if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_EASTER))
                    {
                        Item item6 = new Item("Yolken Shield", string.Empty, string.Empty, Color.white, Item.SHIELD, 0, PrimaryData.Rand.NextDouble() + 1.0)
                        {
                            numSockets = num
                        };
                        InventoryScript.AddItem(item6, false);
                        CollectionData.AddCollectionObject(5, "Yolken Shield");
                        break;
                    }
                    break;
                }
            case 2:
                // The check uses 15000 under timeline 1002 and 5000 otherwise, matching the charge.
                if (!PrimaryData.seasonalCurrency.IsGreaterThanOrEqualTo(AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_EASTER) ? 15000 : 5000))
                {
                    if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_HALLOWEEN))
                    {
                        TextScript.ShowTempLabel("Not enough pumpkins!", 1f);
                        return;
                    }
                    if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_WINTER))
                    {
                        TextScript.ShowTempLabel("Not enough presents!", 1f);
                        return;
                    }
                    if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_EASTER))
                    {
                        TextScript.ShowTempLabel("Not enough rabbit eggs!", 1f);
                        return;
                    }
                    return;
                }
                else
                {
                    // For example, under Winter with 7000 presents, 7000 ≥ 5000, so 5000 is
                    // charged, 2000 remain and an Elven Chestplate is added.
                    if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_EASTER))
                    {
                        PrimaryData.seasonalCurrency.SubtractNumber(15000.0);
                    }
                    else
                    {
                        PrimaryData.seasonalCurrency.SubtractNumber(5000);
                    }
                    // Unlike cases 1 and 4, this case picks the item with an else-if chain and one
                    // break at the end. The effect is the same: at most one of the three items is
                    // added.
                    if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_HALLOWEEN))
                    {
                        Item item7 = new Item("Pumpkin Boots", string.Empty, string.Empty, Color.white, Item.BOOTS, 0, PrimaryData.Rand.NextDouble() + 1.0)
                        {
                            numSockets = num
                        };
                        InventoryScript.AddItem(item7, false);
                        CollectionData.AddCollectionObject(5, "Pumpkin Boots");
                    }
                    else if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_WINTER))
                    {
                        // Under Winter, case 2 gives body armour, while under Halloween it gives
                        // boots and under Easter a helmet.
                        Item item8 = new Item("Elven Chestplate", string.Empty, string.Empty, Color.white, Item.ARMOUR, 0, PrimaryData.Rand.NextDouble() + 1.0)
                        {
                            numSockets = num
                        };
                        InventoryScript.AddItem(item8, false);
                        CollectionData.AddCollectionObject(5, "Elven Chestplate");
                    }
                    else if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_EASTER))
                    {
                        Item item9 = new Item("Egg Head", string.Empty, string.Empty, Color.white, Item.HELMET, 0, PrimaryData.Rand.NextDouble() + 1.0)
                        {
                            numSockets = num
                        };
                        InventoryScript.AddItem(item9, false);
                        CollectionData.AddCollectionObject(5, "Egg Head");
                    }
                    break;
                }
            case 5:
                // The check uses 30000 under timeline 1002 and 10000 otherwise, matching the charge.
                if (!PrimaryData.seasonalCurrency.IsGreaterThanOrEqualTo(AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_EASTER) ? 30000 : 10000))
                {
                    if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_HALLOWEEN))
                    {
                        TextScript.ShowTempLabel("Not enough pumpkins!", 1f);
                        return;
                    }
                    if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_WINTER))
                    {
                        TextScript.ShowTempLabel("Not enough presents!", 1f);
                        return;
                    }
                    if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_EASTER))
                    {
                        TextScript.ShowTempLabel("Not enough rabbit eggs!", 1f);
                        return;
                    }
                    return;
                }
                else
                {
                    // Case 5 is the dearest equipment button: 30000 under Easter and 10000
                    // otherwise. For example, 25000 eggs under Easter fail the 30000 check and
                    // show the rabbit-egg label.
                    if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_EASTER))
                    {
                        PrimaryData.seasonalCurrency.SubtractNumber(30000.0);
                    }
                    else
                    {
                        PrimaryData.seasonalCurrency.SubtractNumber(10000);
                    }
                    if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_HALLOWEEN))
                    {
                        Item item11 = new Item("Pumpkin Armor", string.Empty, string.Empty, Color.white, Item.ARMOUR, 0, PrimaryData.Rand.NextDouble() + 1.0)
                        {
                            numSockets = num
                        };
                        InventoryScript.AddItem(item11, false);
                        CollectionData.AddCollectionObject(5, "Pumpkin Armor");
                    }
                    else if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_WINTER))
                    {
                        // This is the only branch in the shop that makes an Item.WEAPON; every
                        // other equipment item here is a helmet, boots, shield or armour.
                        Item item12 = new Item("Candy Cane", string.Empty, string.Empty, Color.white, Item.WEAPON, 0, PrimaryData.Rand.NextDouble() + 1.0)
                        {
                            numSockets = num
                        };
                        InventoryScript.AddItem(item12, false);
                        CollectionData.AddCollectionObject(5, "Candy Cane");
                    }
                    else if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_EASTER))
                    {
                        // Like the other equipment, the Easter armour gets the shared socket roll
                        // and its own [1.0, 2.0) roll.
                        Item item13 = new Item("Egg Armor", string.Empty, string.Empty, Color.white, Item.ARMOUR, 0, PrimaryData.Rand.NextDouble() + 1.0)
                        {
                            numSockets = num
                        };
                        InventoryScript.AddItem(item13, false);
                        CollectionData.AddCollectionObject(5, "Egg Armor");
                    }
                    break;
                }
            case 3:
                // Under Easter, index 3 sells a Monster Egg for 50000. Under any other timeline it
                // buys the first hero through BuyCharacter(1) and returns.
                if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_EASTER))
                {
                    if (!PrimaryData.seasonalCurrency.IsGreaterThanOrEqualTo(50000))
                    {
                        TextScript.ShowTempLabel("Not enough rabbit eggs!", 1f);
                        return;
                    }
                    PrimaryData.seasonalCurrency.SubtractNumber(50000);
                    // The egg's second constructor argument carries the data string of a pet made
                    // by Pet.RandomPet("Shellvira", 1), and its last argument is a fixed 2.0
                    // instead of a roll. Unlike equipment, it gets no sockets and is not
                    // registered with CollectionData.
                    Item item10 = new Item("Monster Egg", Pet.RandomPet("Shellvira", 1).GetDataString(), string.Empty, Color.white, Item.EGG, 0, 2.0);
                    InventoryScript.AddItem(item10, false);
                    // This breaks instead of returning, so the "Easter Equipment Purchased!" label
                    // below is also shown for the egg.
                    break;
                }
                // BuyCharacter refreshes the town text and destroys this window itself, so the
                // shared ending must be skipped.
                BuyCharacter(1);
                return;
            // Index 6 always buys the second hero; this button has no Easter-only item.
            case 6:
                BuyCharacter(2);
                return;
        }
        // Shared ending for every purchase that broke out of the switch: a label naming the active
        // timeline, then the currency text in the town view and in this window. An index outside 1
        // to 6 also arrives here without buying anything.
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_HALLOWEEN))
        {
            TextScript.ShowTempLabel("Halloween Equipment Purchased!", 2f);
        }
        else if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_WINTER))
        {
            TextScript.ShowTempLabel("Winter Equipment Purchased!", 2f);
        }
        else if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_EASTER))
        {
            TextScript.ShowTempLabel("Easter Equipment Purchased!", 2f);
        }
        // The town's text is updated through a static call, while this window's own label needs
        // the instance method.
        TownScript.SetResourceTextGlobal();
        this.SetResourceText();
    }

    /// <summary>
    /// Writes the seasonal balance, formatted by StringVersionC, into the GoldText/Text child. The
    /// path must match the prefab hierarchy, because Transform.Find returns null when nothing
    /// matches and the GetComponent call would then throw.
    /// </summary>
    private void SetResourceText()
    {
        this.transform.Find("GoldText/Text").GetComponent<Text>().text = PrimaryData.seasonalCurrency.StringVersionC();
    }

    /// <summary>
    /// Hides each hero offer that is already unlocked. Button3 with label "Text1 (2)" matches the
    /// id that BuyCharacter(1) records, and Button6 with "Text1 (5)" matches the id that
    /// BuyCharacter(2) records, for each timeline.
    /// </summary>
    private void Start()
    {
        SetResourceText();
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_HALLOWEEN))
        {
            // Id 2000 is the one recorded when the Jack O' Lantern is bought, and 2001 is recorded
            // for the Pumpkin Head.
            if (PrimaryData.unlockedHeroClasses.Contains(2000))
            {
                this.transform.Find("Frame").transform.Find("Button3").gameObject.SetActive(false);
                this.transform.Find("Frame").transform.Find("Text1 (2)").gameObject.SetActive(false);
            }
            if (PrimaryData.unlockedHeroClasses.Contains(2001))
            {
                this.transform.Find("Frame").transform.Find("Button6").gameObject.SetActive(false);
                this.transform.Find("Frame").transform.Find("Text1 (5)").gameObject.SetActive(false);
                // This return, like the one in the Winter branch, is the last statement reached in
                // its branch, so it ends the method without skipping anything.
                return;
            }
        }
        else
        {
            if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_WINTER))
            {
                // Under Winter, 2002 is recorded for the Holiday Teddy and 2003 for Sinterklaas.
                if (PrimaryData.unlockedHeroClasses.Contains(2002))
                {
                    this.transform.Find("Frame").transform.Find("Button3").gameObject.SetActive(false);
                    this.transform.Find("Frame").transform.Find("Text1 (2)").gameObject.SetActive(false);
                }
                if (PrimaryData.unlockedHeroClasses.Contains(2003))
                {
                    this.transform.Find("Frame").transform.Find("Button6").gameObject.SetActive(false);
                    this.transform.Find("Frame").transform.Find("Text1 (5)").gameObject.SetActive(false);
                    return;
                }
            }
            else if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_EASTER) && PrimaryData.unlockedHeroClasses.Contains(2004))
            {
                // Under Easter only Button6 is hidden, for id 2004. Button3 stays visible because
                // under Easter it sells the Monster Egg, which has no unlock id, instead of a
                // hero.
                this.transform.Find("Frame").transform.Find("Button6").gameObject.SetActive(false);
                this.transform.Find("Frame").transform.Find("Text1 (5)").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// x = 1 unlocks the first seasonal hero and x = 2 the second. Each timeline branch returns
    /// without a message if its hero id is already in unlockedHeroClasses, and returns with a label
    /// when funds or building space are short. Only after both checks pass does it charge, build
    /// the hero, record the unlock and place the hero in a recruitment building list.
    /// </summary>
    private void BuyCharacter(int x)
    {
        if (x == 1)
        {
            if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_HALLOWEEN))
            {
                if (PrimaryData.unlockedHeroClasses.Contains(2000))
                {
                    return;
                }
                if (PrimaryData.seasonalCurrency.toDouble() < 10000.0)
                {
                    TextScript.ShowTempLabel("Not enough pumpkins!", 1f);
                    return;
                }
                // The hero is sold only when the graveyard list holds fewer heroes than
                // MaxBeds(3). Because this check comes after the funds check, a full list shows
                // its own message even when there are enough pumpkins.
                if (RecruitmentBuildingScript.GraveyardHeroes.Count >= RecruitmentBuildingScript.MaxBeds(3))
                {
                    TextScript.ShowTempLabel("You should make sure the Jack O' Lantern has a grave at the cemetery, first!", 2f);
                    return;
                }
                PrimaryData.seasonalCurrency.SubtractNumber(10000.0);
                // Builds a new HeroData, sets its seasonal class and computes its stats before it
                // is added to the building list below.
                HeroData heroData = new HeroData();
                heroData.SetClass(HeroData.CLASS_JACKOLANTERN, false);
                heroData.CalculateStats();
                // The class id and a starting level of 1 are appended together, so for each unlock
                // here both lists grow by one.
                PrimaryData.unlockedHeroClasses.Add(2000);
                PrimaryData.unlockedHeroLevels.Add(1);
                // Achievement checks 10 and 40 run in every unlock branch, after the new id has
                // been added.
                AccoladesScript.AchievementCheck(10);
                AccoladesScript.AchievementCheck(40);
                RecruitmentBuildingScript.GraveyardHeroes.Add(heroData);
                TextScript.ShowTempLabel("Jack O' Lantern Unlocked!", 5f);
            }
            else if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_WINTER))
            {
                if (PrimaryData.unlockedHeroClasses.Contains(2002))
                {
                    return;
                }
                if (PrimaryData.seasonalCurrency.toDouble() < 10000.0)
                {
                    TextScript.ShowTempLabel("Not enough presents!", 1f);
                    return;
                }
                // The Winter first hero goes to the forest list, which must be unlocked and must
                // hold fewer heroes than MaxBeds(2). The Easter branch further down checks only
                // the count.
                if (RecruitmentBuildingScript.ForestHeroes.Count >= RecruitmentBuildingScript.MaxBeds(2) || !RecruitmentBuildingScript.ForestUnlocked)
                {
                    TextScript.ShowTempLabel("You should make sure the Holiday Teddy has a place at the Forest, first!", 2f);
                    return;
                }
                // No currency is taken until every check above has passed, so a refused purchase
                // leaves the balance untouched.
                PrimaryData.seasonalCurrency.SubtractNumber(10000.0);
                HeroData heroData2 = new HeroData();
                heroData2.SetClass(HeroData.CLASS_TEDDY, false);
                heroData2.CalculateStats();
                PrimaryData.unlockedHeroClasses.Add(2002);
                PrimaryData.unlockedHeroLevels.Add(1);
                AccoladesScript.AchievementCheck(10);
                AccoladesScript.AchievementCheck(40);
                RecruitmentBuildingScript.ForestHeroes.Add(heroData2);
                TextScript.ShowTempLabel("Holiday Teddy Unlocked!", 5f);
            }
            // This runs after any branch that did not return early, including the case where no
            // timeline matched. Because the window is destroyed here, ClickButton returns right
            // after its BuyCharacter call.
            TownScript.SetResourceTextGlobal();
            TownScript.objectClicked = false;
            Destroy(this.gameObject);
        }
        else if (x == 2)
        {
            if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_HALLOWEEN))
            {
                if (PrimaryData.unlockedHeroClasses.Contains(2001))
                {
                    return;
                }
                // The second hero costs 50000 under Halloween and Winter and 250000 under Easter.
                if (PrimaryData.seasonalCurrency.toDouble() < 50000.0)
                {
                    TextScript.ShowTempLabel("Not enough pumpkins!", 1f);
                    return;
                }
                // The Pumpkin Head shares the graveyard list and its MaxBeds(3) limit with the
                // Jack O' Lantern.
                if (RecruitmentBuildingScript.GraveyardHeroes.Count >= RecruitmentBuildingScript.MaxBeds(3))
                {
                    TextScript.ShowTempLabel("You should make sure the Pumpkin-Head has a grave at the cemetery, first!", 2f);
                    return;
                }
                PrimaryData.seasonalCurrency.SubtractNumber(50000.0);
                HeroData heroData3 = new HeroData();
                heroData3.SetClass(HeroData.CLASS_PUMPKINHEAD, false);
                heroData3.CalculateStats();
                PrimaryData.unlockedHeroClasses.Add(2001);
                PrimaryData.unlockedHeroLevels.Add(1);
                AccoladesScript.AchievementCheck(10);
                AccoladesScript.AchievementCheck(40);
                RecruitmentBuildingScript.GraveyardHeroes.Add(heroData3);
                TextScript.ShowTempLabel("Pumpkin Head Unlocked!", 5f);
            }
            else if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_WINTER))
            {
                if (PrimaryData.unlockedHeroClasses.Contains(2003))
                {
                    return;
                }
                if (PrimaryData.seasonalCurrency.toDouble() < 50000.0)
                {
                    TextScript.ShowTempLabel("Not enough presents!", 1f);
                    return;
                }
                // Sinterklaas goes to the tavern list, whose limit is MaxBeds(1).
                if (RecruitmentBuildingScript.TavernHeroes.Count >= RecruitmentBuildingScript.MaxBeds(1))
                {
                    TextScript.ShowTempLabel("You should make sure the Sinterklaas has a bed at the tavern, first!", 2f);
                    return;
                }
                PrimaryData.seasonalCurrency.SubtractNumber(50000.0);
                HeroData heroData4 = new HeroData();
                heroData4.SetClass(HeroData.CLASS_SANTA, false);
                heroData4.CalculateStats();
                PrimaryData.unlockedHeroClasses.Add(2003);
                PrimaryData.unlockedHeroLevels.Add(1);
                AccoladesScript.AchievementCheck(10);
                AccoladesScript.AchievementCheck(40);
                RecruitmentBuildingScript.TavernHeroes.Add(heroData4);
                TextScript.ShowTempLabel("Sinterklaas Unlocked!", 5f);
            }
            else if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_EASTER))
            {
                if (PrimaryData.unlockedHeroClasses.Contains(2004))
                {
                    return;
                }
                // For example, 200000 eggs fail this 250000 check, while 260000 pass and leave
                // 10000 after the charge.
                if (PrimaryData.seasonalCurrency.toDouble() < 250000.0)
                {
                    TextScript.ShowTempLabel("Not enough eggs!", 1f);
                    return;
                }
                if (RecruitmentBuildingScript.ForestHeroes.Count >= RecruitmentBuildingScript.MaxBeds(2))
                {
                    TextScript.ShowTempLabel("You should make sure the bunny has a bed in the forest, first!", 2f);
                    return;
                }
                PrimaryData.seasonalCurrency.SubtractNumber(250000.0);
                HeroData heroData5 = new HeroData();
                heroData5.SetClass(HeroData.CLASS_BUNNY, false);
                heroData5.CalculateStats();
                PrimaryData.unlockedHeroClasses.Add(2004);
                PrimaryData.unlockedHeroLevels.Add(1);
                AccoladesScript.AchievementCheck(10);
                AccoladesScript.AchievementCheck(40);
                // The bunny goes to the same forest list as the Winter teddy, subject to the same
                // MaxBeds(2) count.
                RecruitmentBuildingScript.ForestHeroes.Add(heroData5);
                TextScript.ShowTempLabel("Bunny Unlocked!", 5f);
            }
            // Same ending as the x = 1 branch: refresh the town text, clear
            // TownScript.objectClicked and destroy this shop window.
            TownScript.SetResourceTextGlobal();
            TownScript.objectClicked = false;
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Escape is handled by the CloseButtonScript on this same object. That component must be
    /// present, because GetComponent returns null when it is missing and the call would then throw.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            this.transform.GetComponent<CloseButtonScript>().ClickClose();
        }
    }
}
