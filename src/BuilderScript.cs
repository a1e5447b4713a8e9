/*
 * Runs the town builder panel. It shows building costs across three tier pages, spends gold to
 * raise the static building levels, and updates the town map once construction finishes. A build
 * first goes through ClickBuild or ClickBuildAll, then startBuilding, and then SetButtons to
 * refresh the panel. With skip-build off, a build also starts a timed animation, and Update later
 * calls setTownMap, resets the music and releases the click latch. The static level fields are the
 * shared state that SetButtons, setTownMap and costAllAffordable read. In all of them a level
 * above zero means the building exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuilderScript : MonoBehaviour
{
    /// <summary>
    /// Building levels are static, so every instance and the static setTownMap share them. Zero
    /// means not built. This class only ever raises a level by one, and any value above zero counts
    /// as built and shows as MAX.
    /// </summary>
    public static int WeaponShopLevel = 0;
    public static int ArmorShopLevel;

    public static int PotionShopLevel;
    public static int AccessoryShopLevel;
    public static int StableLevel;
    public static int BlacksmithLevel;
    public static int EnchanterLevel;
    public static int JewelerLevel;
    public static int ManasmithLevel;
    public static int TrainingLevel;
    public static int AlchemistLevel;
    /// <summary>
    /// Countdown in seconds until the town map is refreshed after an animated build. Update only
    /// counts it down while currentlyBuilding is non-empty, so the initial -1 is never acted on.
    /// </summary>
    float secondsUntliModeChange = -1;
    /// <summary>
    /// Name of the building whose animation is running. An empty string means no animated build is
    /// in progress, and that is the only time Escape can close the panel.
    /// </summary>
    string currentlyBuilding = string.Empty;
    /// <summary>
    /// Latch that blocks a second build while an animated one is playing. It is set only when
    /// skip-build is off, and Update clears it when the mode-change countdown ends.
    /// </summary>
    bool clicked = false;
    /// <summary>
    /// Index of the tier page being shown, expected to run from 1 to 3. SetTierButtons only shows
    /// the arrow buttons that keep it in that range.
    /// </summary>
    int currentTier = 1;

    /// <summary>
    /// Separate countdown for removing the animation object. It runs alongside the Destroy delay
    /// set in startBuilding.
    /// </summary>
    float secondsuntilanimationdestroy = 0;

    /// <summary>
    /// Moves to the next tier page. SetButtons then redraws the buttons and switches which SubFrame
    /// is visible.
    /// </summary>
    public void ClickRight()
    {
        currentTier++;
        // The right arrow is only visible once the current tier's buildings are all built, so this
        // cannot pass tier 3 through the UI.
        SetButtons();
    }

    public void ClickLeft()
    {
        currentTier--;
        SetButtons();
    }

    /// <summary>
    /// Decides which tier arrows to show. The right arrow appears on tier 1 only when the weapon,
    /// armor and potion shops are built, and on tier 2 only when the stable, accessory shop and
    /// blacksmith are built. Tier 1 never shows a left arrow. Tier 3 always shows left and never
    /// shows right.
    /// </summary>
    void SetTierButtons()
    {
        this.transform.Find("LeftButton").gameObject.SetActive(false);

        if (currentTier == 1 && WeaponShopLevel > 0 && ArmorShopLevel > 0 && PotionShopLevel > 0)
        {
            this.transform.Find("RightButton").gameObject.SetActive(true);
        }
        else
        {
            this.transform.Find("RightButton").gameObject.SetActive(false);
        }

        // Tier 2 is the only page where the right arrow depends on tier 2 buildings, and it always
        // shows the left arrow.
        if (currentTier == 2)
        {
            this.transform.Find("LeftButton").gameObject.SetActive(true);

            if (StableLevel > 0 && AccessoryShopLevel > 0 && BlacksmithLevel > 0)
            {
                this.transform.Find("RightButton").gameObject.SetActive(true);
            }
            else
            {
                this.transform.Find("RightButton").gameObject.SetActive(false);
            }
        }
        else
        {
            this.transform.Find("LeftButton").gameObject.SetActive(false);
        }

        // This runs last, so it overrides the earlier branches for tier 3.
        if (currentTier == 3)
        {
            this.transform.Find("RightButton").gameObject.SetActive(false);
            this.transform.Find("LeftButton").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Gives the fixed gold price for a building name. The price does not depend on the current
    /// level. Any name not listed costs 500. ClickBuild, ClickBuildAll and costAllAffordable all
    /// use this table, so changing a price here changes the label, the affordability checks and the
    /// amount spent together.
    /// </summary>
    IdleNumber BuildCost(string name)
    {
        switch (name)
        {
            case "WeaponShop":
                return new IdleNumber(250);
            case "ArmorShop":
                return new IdleNumber(250);
            case "PotionShop":
                return new IdleNumber(200);
            case "AccessoryShop":
                return new IdleNumber(3000);
            case "Stables":
                return new IdleNumber(5000);
            case "Blacksmith":
                return new IdleNumber(10000);
            case "EnchanterShop":
                return new IdleNumber(75000);
            case "JewelerShop":
                return new IdleNumber(75000);
            case "Manasmith":
                return new IdleNumber(1000000);
            case "Training":
                return new IdleNumber(10000);
            case "Alchemist":
                return new IdleNumber(1000000);
            default:
                return new IdleNumber(500);
        }
    }

    /// <summary>
    /// Builds one building when the player can afford it. The gold check comes before the latch
    /// check, so a player who cannot afford the build still sees the message during another build's
    /// animation.
    /// </summary>
    public void ClickBuild(string name)
    {
        if (!PrimaryData._gold.IsGreaterThanOrEqualTo(BuildCost(name)))
        {
            TextScript.ShowTempLabel("Not enough gold!", 1.25f);
            return;
        }

        // The latch only applies to animated builds. With skip-build on, repeated clicks can each
        // build immediately.
        if (Settings.SkipBuild == false)
        {
            if (clicked)
                return;
            else
                clicked = true;
        }

        // The level is raised before gold is taken. This is harmless because BuildCost does not
        // depend on the level, so both calls return the same price.
        startBuilding(name);

        PrimaryData._gold.SubtractNumber(BuildCost(name));

        TownScript.SetResourceTextGlobal();
        SetGoldText();
        // SetButtons runs after the level increment, so the button just used switches to MAX right
        // away.
        SetButtons();

        // The builder tune plays for animated builds. Update switches back to town music when the
        // countdown ends, while an instant build only plays a one-off sound.
        if (Settings.SkipBuild == false)
        {
            SoundEffectScript.PlayMusic("Builder");
        }
        else
        {
            SoundEffectScript.PlayBuild();
        }
    }

    /// <summary>
    /// Maps a building name to the sprite shown in the construction animation. Unknown names fall
    /// back to the default shop sprite, matching the default case in BuildCost.
    /// </summary>
    Sprite buildingImage(string name)
    {
        switch(name)
        {
            case "WeaponShop":
                return Resources.Load<Sprite>("MapItems/WeaponShop");
            case "ArmorShop":
                return Resources.Load<Sprite>("MapItems/ArmorShop");
            case "PotionShop":
                return Resources.Load<Sprite>("MapItems/PotionShop");
            case "AccessoryShop":
                return Resources.Load<Sprite>("MapItems/AccessoryShop");
            case "Stables":
                return Resources.Load<Sprite>("MapItems/Stable");
            case "Blacksmith":
                return Resources.Load<Sprite>("MapItems/Blacksmith");
            case "EnchanterShop":
                return Resources.Load<Sprite>("MapItems/Enchanter");
            case "JewelerShop":
                return Resources.Load<Sprite>("MapItems/Shop5");
            case "Manasmith":
                return Resources.Load<Sprite>("MapItems/Manasmith");
            case "Training":
                return Resources.Load<Sprite>("MapItems/TrainingGrounds");
            case "Alchemist":
                return Resources.Load<Sprite>("MapItems/Shop6");

            default:
                return Resources.Load<Sprite>("MapItems/Shop1");
        }
    }

    /// <summary>
    /// Raises the level of the named building by one. An unknown name changes no level, but with
    /// skip-build off it still plays the animation with the default sprite. With skip-build off
    /// this method only starts the animation and timers, and the town map waits for Update. With it
    /// on, the map is refreshed at once.
    /// </summary>
    void startBuilding(string name)
    {
        if (name == "WeaponShop")
            WeaponShopLevel++;
        if (name == "ArmorShop")
            ArmorShopLevel++;
        if (name == "PotionShop")
            PotionShopLevel++;
        if (name == "AccessoryShop")
            AccessoryShopLevel++;
        if (name == "Stables")
            StableLevel++;
        if (name == "Blacksmith")
            BlacksmithLevel++;
        if (name == "EnchanterShop")
            EnchanterLevel++;
        if (name == "JewelerShop")
            JewelerLevel++;
        if (name == "Manasmith")
            ManasmithLevel++;
        if (name == "Training")
            TrainingLevel++;
        if (name == "Alchemist")
            AlchemistLevel++;

        if (!Settings.SkipBuild)
        {
            // The prefab is parented to the Canvas with worldPositionStays false, so it keeps its
            // own layout inside the UI. Its child named Building takes the sprite for this
            // building.
            GameObject buildAnimation = (GameObject)Instantiate(Resources.Load("BuildingAnimationPrefab"));

            buildAnimation.transform.SetParent(GameObject.Find("Canvas").transform, false);
            buildAnimation.transform.Find("Building").transform.GetComponent<Image>().sprite = buildingImage(name);
            // Destroy uses the normal game clock, while secondsuntilanimationdestroy is reduced
            // faster by the skip multiplier. Whichever timer ends first removes the object.
            Destroy(buildAnimation, 17f);
            secondsuntilanimationdestroy = 17f;
            currentlyBuilding = name;

            // The map updates before the animation ends. With a skip multiplier of 2, Update
            // reaches zero after about 7 seconds, while the animation countdown reaches zero after
            // about 8.5 seconds.
            secondsUntliModeChange = 14;
        }
        else
        {
            setTownMap();
        }

    }

    /// <summary>
    /// Makes town map objects match saved progress. It is static, so code outside this panel can
    /// call it without an instance. It can switch recruitment and shop buttons on but never off,
    /// while each statue's visibility is set both ways from its level. It finds scene objects by
    /// name on every call, so those paths must exist in the scene.
    /// </summary>
    public static void setTownMap()
    {
        if (RecruitmentBuildingScript.ForestUnlocked)
            GameObject.Find("Canvas").transform.Find("ScrollRect").transform.Find("Background").transform.Find("ForestButton").gameObject.SetActive(true);

        if (RecruitmentBuildingScript.GraveyardUnlocked)
            GameObject.Find("Canvas").transform.Find("ScrollRect").transform.Find("Background").transform.Find("GraveyardButton").gameObject.SetActive(true);

        if (RecruitmentBuildingScript.FactoryUnlocked)
            GameObject.Find("Canvas").transform.Find("ScrollRect").transform.Find("Background").transform.Find("FactoryButton").gameObject.SetActive(true);

        if (RecruitmentBuildingScript.MagicUnlocked)
            GameObject.Find("Canvas").transform.Find("ScrollRect").transform.Find("Background").transform.Find("MagicButton").gameObject.SetActive(true);

        if (RecruitmentBuildingScript.NestUnlocked)
            GameObject.Find("Canvas").transform.Find("ScrollRect").transform.Find("Background").transform.Find("NestButton").gameObject.SetActive(true);

        if (WeaponShopLevel > 0)
            GameObject.Find("Canvas").transform.Find("ScrollRect").transform.Find("Background").transform.Find("WeaponShopButton").gameObject.SetActive(true);

        if (ArmorShopLevel > 0)
            GameObject.Find("Canvas").transform.Find("ScrollRect").transform.Find("Background").transform.Find("ArmorShopButton").gameObject.SetActive(true);
        
        if (PotionShopLevel > 0)
            GameObject.Find("Canvas").transform.Find("ScrollRect").transform.Find("Background").transform.Find("ApothecaryButton").gameObject.SetActive(true);
        
        if (AccessoryShopLevel > 0)
            GameObject.Find("Canvas").transform.Find("ScrollRect").transform.Find("Background").transform.Find("AccessoryShopButton").gameObject.SetActive(true);
        
        if (StableLevel > 0)
            GameObject.Find("Canvas").transform.Find("ScrollRect").transform.Find("Background").transform.Find("StableButton").gameObject.SetActive(true);
        
        if (BlacksmithLevel > 0)
            GameObject.Find("Canvas").transform.Find("ScrollRect").transform.Find("Background").transform.Find("BlacksmithButton").gameObject.SetActive(true);
        
        if (EnchanterLevel > 0)
            GameObject.Find("Canvas").transform.Find("ScrollRect").transform.Find("Background").transform.Find("EnchanterButton").gameObject.SetActive(true);
        
        if (JewelerLevel > 0)
            GameObject.Find("Canvas").transform.Find("ScrollRect").transform.Find("Background").transform.Find("JewelerButton").gameObject.SetActive(true);
       
        if (ManasmithLevel > 0)
            GameObject.Find("Canvas").transform.Find("ScrollRect").transform.Find("Background").transform.Find("ManasmithButton").gameObject.SetActive(true);
        
        if (AlchemistLevel > 0)
            GameObject.Find("Canvas").transform.Find("ScrollRect").transform.Find("Background").transform.Find("AlchemistButton").gameObject.SetActive(true);

        // TrainingScript.Init runs on every refresh once training grounds exist, not only the
        // first time they are built.
        if (TrainingLevel > 0)
        {
            GameObject.Find("Canvas").transform.Find("ScrollRect").transform.Find("Background").transform.Find("TrainingGroundsButton").gameObject.SetActive(true);
            TrainingScript.Init();
        }
        
        // SetActive takes the comparison directly, so a statue at level 0 is hidden and any higher
        // level shows it.
        GameObject.Find("TowerIsland").transform.Find("StatueGold").gameObject.SetActive(PrimaryData.StatueLevelGold > 0);
        GameObject.Find("TowerIsland").transform.Find("StatueXP").gameObject.SetActive(PrimaryData.StatueLevelXP > 0);
        GameObject.Find("TowerIsland").transform.Find("StatueStartingGold").gameObject.SetActive(PrimaryData.StatueLevelStartingGold > 0);
        GameObject.Find("TowerIsland").transform.Find("StatueDefense").gameObject.SetActive(PrimaryData.StatueLevelDefense > 0);
        GameObject.Find("TowerIsland").transform.Find("StatueStrength").gameObject.SetActive(PrimaryData.StatueLevelStrength > 0);
        GameObject.Find("TowerIsland").transform.Find("StatueAgility").gameObject.SetActive(PrimaryData.StatueLevelAgility > 0);
        GameObject.Find("TowerIsland").transform.Find("StatueVitality").gameObject.SetActive(PrimaryData.StatueLevelVitality > 0);
        GameObject.Find("TowerIsland").transform.Find("StatueIntelligence").gameObject.SetActive(PrimaryData.StatueLevelIntelligence > 0);
        GameObject.Find("TowerIsland").transform.Find("StatueSpirit").gameObject.SetActive(PrimaryData.StatueLevelSpirit > 0);
        GameObject.Find("TowerIsland").transform.Find("StatueCharm").gameObject.SetActive(PrimaryData.StatueLevelCharm > 0);
        GameObject.Find("TowerIsland").transform.Find("StatueLuck").gameObject.SetActive(PrimaryData.StatueLevelLuck > 0);
        GameObject.Find("TowerIsland").transform.Find("StatueGPM").gameObject.SetActive(PrimaryData.StatueLevelGPM > 0);
        GameObject.Find("TowerIsland").transform.Find("StatueConstruction").gameObject.SetActive(PrimaryData.StatueLevelConstruction > 0);
        GameObject.Find("TowerIsland").transform.Find("StatueHeroes").gameObject.SetActive(PrimaryData.StatueLevelHeroKeeper > 0);
        GameObject.Find("TowerIsland").transform.Find("StatueSkip").gameObject.SetActive(PrimaryData.StatueLevelSkip > 0);
        GameObject.Find("TowerIsland").transform.Find("StatueTimelines").gameObject.SetActive(PrimaryData.StatueLevelTimelinePicker > 0);
        GameObject.Find("TowerIsland").transform.Find("StatueTreasureFind").gameObject.SetActive(PrimaryData.StatueLevelTreasureFind > 0);

        // The DTower is shown when any of the three conditions holds and is never hidden here.
        if (PrimaryData.timesDimensionWarped > 0 || PrimaryData._ascensionTokensPending >= 1 || PrimaryData.highestDimension > 1)
            GameObject.Find("Background").transform.Find("DTower").gameObject.SetActive(true);
    }

    /// <summary>
    /// Buys every unbuilt building the player can afford in one pass, in a fixed order. Gold is
    /// taken as it goes, so each later check sees what is left. For example, with 800 gold the
    /// weapon shop leaves 550, the armor shop leaves 300, and the potion shop leaves 100, so the
    /// 3000 accessory shop is skipped.
    /// </summary>
    public void ClickBuildAll()
    {
        if (Settings.SkipBuild == false)
        {
            if (clicked)
                return;
            else
                clicked = true;
        }

        bool didbuild = false;

        // The first building bought always goes through startBuilding. With skip-build off, that
        // one gets the animation, and the rest are added by bumping their level directly.
        if (WeaponShopLevel < 1 && PrimaryData._gold.IsGreaterThanOrEqualTo(BuildCost("WeaponShop")))
        {
            PrimaryData._gold.SubtractNumber(BuildCost("WeaponShop"));

            didbuild = true;
            startBuilding("WeaponShop");
        }

        if (ArmorShopLevel < 1 && PrimaryData._gold.IsGreaterThanOrEqualTo(BuildCost("ArmorShop")))
        {
            PrimaryData._gold.SubtractNumber(BuildCost("ArmorShop"));

            // With skip-build off, only the first purchase animates, because startBuilding would
            // overwrite the single currentlyBuilding and animation timers. With skip-build on,
            // each purchase calls startBuilding, so setTownMap runs once per building.
            if (!didbuild || Settings.SkipBuild)
            {
                didbuild = true;
                startBuilding("ArmorShop");
            }
            else
            {
                ArmorShopLevel++;
            }
        }

        if (PotionShopLevel < 1 && PrimaryData._gold.IsGreaterThanOrEqualTo(BuildCost("PotionShop")))
        {
            PrimaryData._gold.SubtractNumber(BuildCost("PotionShop"));

            if (!didbuild || Settings.SkipBuild)
            {
                didbuild = true;
                startBuilding("PotionShop");
            }
            else
            {
                PotionShopLevel++;
            }
        }

        if (AccessoryShopLevel < 1 && PrimaryData._gold.IsGreaterThanOrEqualTo(BuildCost("AccessoryShop")))
        {
            PrimaryData._gold.SubtractNumber(BuildCost("AccessoryShop"));

            if (!didbuild || Settings.SkipBuild)
            {
                didbuild = true;
                startBuilding("AccessoryShop");
            }
            else
            {
                AccessoryShopLevel++;
            }
        }

        if (StableLevel < 1 && PrimaryData._gold.IsGreaterThanOrEqualTo(BuildCost("Stables")))
        {
            PrimaryData._gold.SubtractNumber(BuildCost("Stables"));

            if (!didbuild || Settings.SkipBuild)
            {
                didbuild = true;
                startBuilding("Stables");
            }
            else
            {
                StableLevel++;
            }
        }

        if (BlacksmithLevel < 1 && PrimaryData._gold.IsGreaterThanOrEqualTo(BuildCost("Blacksmith")))
        {
            PrimaryData._gold.SubtractNumber(BuildCost("Blacksmith"));

            if (!didbuild || Settings.SkipBuild)
            {
                didbuild = true;
                startBuilding("Blacksmith");
            }
            else
            {
                BlacksmithLevel++;
            }
        }

        // Training grounds are checked here, before the enchanter, and costAllAffordable uses the
        // same position in its order.
        if (TrainingLevel < 1 && PrimaryData._gold.IsGreaterThanOrEqualTo(BuildCost("Training")))
        {
            PrimaryData._gold.SubtractNumber(BuildCost("Training"));

            if (!didbuild || Settings.SkipBuild)
            {
                didbuild = true;
                startBuilding("Training");
            }
            else
            {
                TrainingLevel++;
            }
        }

        if (EnchanterLevel < 1 && PrimaryData._gold.IsGreaterThanOrEqualTo(BuildCost("EnchanterShop")))
        {
            PrimaryData._gold.SubtractNumber(BuildCost("EnchanterShop"));

            if (!didbuild || Settings.SkipBuild)
            {
                didbuild = true;
                startBuilding("EnchanterShop");
            }
            else
            {
                EnchanterLevel++;
            }
        }

        if (JewelerLevel < 1 && PrimaryData._gold.IsGreaterThanOrEqualTo(BuildCost("JewelerShop")))
        {
            PrimaryData._gold.SubtractNumber(BuildCost("JewelerShop"));

            if (!didbuild || Settings.SkipBuild)
            {
                didbuild = true;
                startBuilding("JewelerShop");
            }
            else
            {
                JewelerLevel++;
            }
        }

        if (AlchemistLevel < 1 && PrimaryData._gold.IsGreaterThanOrEqualTo(BuildCost("Alchemist")))
        {
            PrimaryData._gold.SubtractNumber(BuildCost("Alchemist"));

            if (!didbuild || Settings.SkipBuild)
            {
                didbuild = true;
                startBuilding("Alchemist");
            }
            else
            {
                AlchemistLevel++;
            }
        }

        if (ManasmithLevel < 1 && PrimaryData._gold.IsGreaterThanOrEqualTo(BuildCost("Manasmith")))
        {
            PrimaryData._gold.SubtractNumber(BuildCost("Manasmith"));

            if (!didbuild || Settings.SkipBuild)
            {
                didbuild = true;
                startBuilding("Manasmith");
            }
            else
            {
                ManasmithLevel++;
            }
        }

        TownScript.SetResourceTextGlobal();
        SetGoldText();

        // SetButtons runs last, after the sound, so the panel reflects all the levels just raised.
        if (!Settings.SkipBuild)
        {
            SoundEffectScript.PlayMusic("Builder");
        }
        else
        {
            SoundEffectScript.PlayBuild();
        }
        SetButtons();
    }

    /// <summary>
    /// Works out what ClickBuildAll would spend by walking the same buildings in the same order. A
    /// building is counted only if the gold covers the running total plus its price. For example,
    /// 800 gold gives 250 + 250 + 200 = 700. If the order here and in ClickBuildAll ever differed,
    /// the button label would stop matching what is actually charged.
    /// </summary>
    IdleNumber costAllAffordable()
    {
        IdleNumber total = new IdleNumber(0);

        // The running total and price are added as doubles and wrapped in a new IdleNumber for the
        // comparison, so total itself only grows through AddNumber.
        if (WeaponShopLevel < 1 && PrimaryData._gold.IsGreaterThanOrEqualTo(new IdleNumber(total.toDouble() + BuildCost("WeaponShop").toDouble())))
            total.AddNumber(BuildCost("WeaponShop"));

        if (ArmorShopLevel < 1 && PrimaryData._gold.IsGreaterThanOrEqualTo(new IdleNumber(total.toDouble() + BuildCost("ArmorShop").toDouble())))
            total.AddNumber(BuildCost("ArmorShop"));

        if (PotionShopLevel < 1 && PrimaryData._gold.IsGreaterThanOrEqualTo(new IdleNumber(total.toDouble() + BuildCost("PotionShop").toDouble())))
            total.AddNumber(BuildCost("PotionShop"));

        if (AccessoryShopLevel < 1 && PrimaryData._gold.IsGreaterThanOrEqualTo(new IdleNumber(total.toDouble() + BuildCost("AccessoryShop").toDouble())))
            total.AddNumber(BuildCost("AccessoryShop"));

        if (StableLevel < 1 && PrimaryData._gold.IsGreaterThanOrEqualTo(new IdleNumber(total.toDouble() + BuildCost("Stables").toDouble())))
            total.AddNumber(BuildCost("Stables"));

        if (BlacksmithLevel < 1 && PrimaryData._gold.IsGreaterThanOrEqualTo(new IdleNumber(total.toDouble() + BuildCost("Blacksmith").toDouble())))
            total.AddNumber(BuildCost("Blacksmith"));

        if (TrainingLevel < 1 && PrimaryData._gold.IsGreaterThanOrEqualTo(new IdleNumber(total.toDouble() + BuildCost("Training").toDouble())))
            total.AddNumber(BuildCost("Training"));

        if (EnchanterLevel < 1 && PrimaryData._gold.IsGreaterThanOrEqualTo(new IdleNumber(total.toDouble() + BuildCost("EnchanterShop").toDouble())))
            total.AddNumber(BuildCost("EnchanterShop"));

        if (JewelerLevel < 1 && PrimaryData._gold.IsGreaterThanOrEqualTo(new IdleNumber(total.toDouble() + BuildCost("JewelerShop").toDouble())))
            total.AddNumber(BuildCost("JewelerShop"));

        if (AlchemistLevel < 1 && PrimaryData._gold.IsGreaterThanOrEqualTo(new IdleNumber(total.toDouble() + BuildCost("Alchemist").toDouble())))
            total.AddNumber(BuildCost("Alchemist"));

        if (ManasmithLevel < 1 && PrimaryData._gold.IsGreaterThanOrEqualTo(new IdleNumber(total.toDouble() + BuildCost("Manasmith").toDouble())))
            total.AddNumber(BuildCost("Manasmith"));

        return total;
    }

    /// <summary>
    /// Copies the toggle's current state into the shared Settings flag, which controls the latch
    /// and whether builds animate.
    /// </summary>
    public void ToggleSkipBuild()
    {
        Settings.SkipBuild = this.transform.Find("SkipBuildToggle").GetComponent<Toggle>().isOn;
    }

    /// <summary>
    /// Redraws the whole panel from the static levels and currentTier. It is called after every
    /// build, on tier changes and in Start.
    /// </summary>
    void SetButtons()
    {

        // The toggle is only forced on here and is never turned off. Clearing it is left to the
        // player through ToggleSkipBuild.
        if (Settings.SkipBuild)
        {
            this.transform.Find("SkipBuildToggle").GetComponent<Toggle>().isOn = true;
        }

        // The Build All button sits inside SubFrame, so it is only updated on tier 1. On other
        // tiers it is hidden along with its frame.
        if (currentTier == 1)
        {
            // Build All is hidden when the enchanter and jeweler are both built, or when less than
            // 1 gold's worth of buildings is affordable. Otherwise its label shows the total from
            // costAllAffordable.
            if (EnchanterLevel > 0 && JewelerLevel > 0)
                this.transform.Find("SubFrame").transform.Find("BuildAllButton").gameObject.SetActive(false);
            else if (!costAllAffordable().IsGreaterThanOrEqualTo(1))
                this.transform.Find("SubFrame").transform.Find("BuildAllButton").gameObject.SetActive(false);
            else
            {
                this.transform.Find("SubFrame").transform.Find("BuildAllButton").gameObject.SetActive(true);
                this.transform.Find("SubFrame").transform.Find("BuildAllButton").transform.Find("Text").transform.GetComponent<Text>().text = costAllAffordable().StringVersionC() + " GP";
            }
        }

        // A built building disables only its Button component and shows MAX. The object stays
        // visible, and nothing here enables it again.
        if (WeaponShopLevel > 0)
        {
            this.gameObject.transform.Find("SubFrame").transform.Find("WeaponShopButton").transform.GetComponent<Button>().enabled = false;
            this.gameObject.transform.Find("SubFrame").transform.Find("WeaponShopButton").transform.Find("Text").transform.GetComponent<Text>().text = "MAX";
        }

        if (ArmorShopLevel > 0)
        {
            this.gameObject.transform.Find("SubFrame").transform.Find("ArmorShopButton").transform.GetComponent<Button>().enabled = false;
            this.gameObject.transform.Find("SubFrame").transform.Find("ArmorShopButton").transform.Find("Text").transform.GetComponent<Text>().text = "MAX";
        }

        if (PotionShopLevel > 0)
        {
            this.gameObject.transform.Find("SubFrame").transform.Find("PotionShopButton").transform.GetComponent<Button>().enabled = false;
            this.gameObject.transform.Find("SubFrame").transform.Find("PotionShopButton").transform.Find("Text").transform.GetComponent<Text>().text = "MAX";
        }

        if (AccessoryShopLevel > 0)
        {
            this.gameObject.transform.Find("SubFrame2").transform.Find("AccessoryShopButton").transform.GetComponent<Button>().enabled = false;
            this.gameObject.transform.Find("SubFrame2").transform.Find("AccessoryShopButton").transform.Find("Text").transform.GetComponent<Text>().text = "MAX";
        }

        if (StableLevel > 0)
        {
            this.gameObject.transform.Find("SubFrame2").transform.Find("StableButton").transform.GetComponent<Button>().enabled = false;
            this.gameObject.transform.Find("SubFrame2").transform.Find("StableButton").transform.Find("Text").transform.GetComponent<Text>().text = "MAX";
        }

        if (BlacksmithLevel > 0)
        {
            this.gameObject.transform.Find("SubFrame2").transform.Find("BlacksmithButton").transform.GetComponent<Button>().enabled = false;
            this.gameObject.transform.Find("SubFrame2").transform.Find("BlacksmithButton").transform.Find("Text").transform.GetComponent<Text>().text = "MAX";
        }

        if (EnchanterLevel > 0)
        {
            this.gameObject.transform.Find("SubFrame3").transform.Find("EnchanterButton").transform.GetComponent<Button>().enabled = false;
            this.gameObject.transform.Find("SubFrame3").transform.Find("EnchanterButton").transform.Find("Text").transform.GetComponent<Text>().text = "MAX";
        }

        if (JewelerLevel > 0)
        {
            this.gameObject.transform.Find("SubFrame3").transform.Find("JewelerButton").transform.GetComponent<Button>().enabled = false;
            this.gameObject.transform.Find("SubFrame3").transform.Find("JewelerButton").transform.Find("Text").transform.GetComponent<Text>().text = "MAX";
        }

        if (ManasmithLevel > 0)
        {
            this.gameObject.transform.Find("SubFrame3").transform.Find("ManasmithButton").transform.GetComponent<Button>().enabled = false;
            this.gameObject.transform.Find("SubFrame3").transform.Find("ManasmithButton").transform.Find("Text").transform.GetComponent<Text>().text = "MAX";
        }

        if (TrainingLevel > 0)
        {
            this.gameObject.transform.Find("SubFrame2").transform.Find("TrainingButton").transform.GetComponent<Button>().enabled = false;
            this.gameObject.transform.Find("SubFrame2").transform.Find("TrainingButton").transform.Find("Text").transform.GetComponent<Text>().text = "MAX";
        }

        if (AlchemistLevel > 0)
        {
            this.gameObject.transform.Find("SubFrame3").transform.Find("AlchemistButton").transform.GetComponent<Button>().enabled = false;
            this.gameObject.transform.Find("SubFrame3").transform.Find("AlchemistButton").transform.Find("Text").transform.GetComponent<Text>().text = "MAX";
        }

        // SetTierButtons runs before the frames switch. Both depend only on currentTier and the
        // levels.
        SetTierButtons();

        // Exactly one of the three SubFrames is visible for tiers 1 to 3.
        this.transform.Find("SubFrame").gameObject.SetActive(currentTier == 1);

        this.transform.Find("SubFrame2").gameObject.SetActive(currentTier == 2);

        this.transform.Find("SubFrame3").gameObject.SetActive(currentTier == 3);

    }

    /// <summary>
    /// Shows current gold using IdleNumber's StringVersionC formatting, the same format used on the
    /// Build All label.
    /// </summary>
    public void SetGoldText()
    {
        this.transform.Find("GoldText/Text").GetComponent<Text>().text = PrimaryData._gold.StringVersionC();
    }

    /// <summary>
    /// Always opens on tier 1 and refreshes the buttons and gold, using whatever static levels were
    /// already loaded.
    /// </summary>
    void Start()
    {
        currentTier = 1;
        SetButtons();
        SetGoldText();
    }

    /// <summary>
    /// Advances both build countdowns each frame. They are scaled by BuildingSkipScript.multiplier,
    /// so a higher multiplier makes construction finish sooner.
    /// </summary>
    void Update()
    {
        if (currentlyBuilding != string.Empty)
        {
            secondsUntliModeChange -= Time.deltaTime * BuildingSkipScript.multiplier;

            // When the countdown ends, the map is refreshed, the build is marked finished, town
            // music returns, and the latch is released so another build can start.
            if (secondsUntliModeChange <= 0)
            {
                setTownMap();
                currentlyBuilding = string.Empty;

                // The Halloween timeline swaps in its own music in place of the normal town track.
                if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_HALLOWEEN))
                    SoundEffectScript.PlayMusic("Crypt");
                else
                SoundEffectScript.PlayMusic("8BI Town 1");

                clicked = false;
            }
        }
        else 
        {
            // Escape only closes the panel when no animated build is in progress.
            if (Input.GetKeyDown(KeyCode.Escape))
                this.transform.GetComponent<CloseButtonScript>().ClickClose();
         }

        if (secondsuntilanimationdestroy > 0)
        {
            secondsuntilanimationdestroy -= Time.deltaTime * BuildingSkipScript.multiplier;

            // The lookup uses the default name Unity gives instantiated prefabs. If Destroy has
            // already removed the object, Find returns null and nothing happens.
            if (secondsuntilanimationdestroy <= 0 && GameObject.Find("BuildingAnimationPrefab(Clone)") != null)
            {
                Destroy(GameObject.Find("BuildingAnimationPrefab(Clone)").gameObject);
            }
        }
    }
}
