using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's state, kept in static fields so it lives across scenes, and the functions built on
/// it. The component sits on the battle scene's Canvas (instance); its boosts drive the battle
/// speed.
/// </summary>
public class PrimaryData : MonoBehaviour
{
    public static PrimaryData instance;

    public static string BalanceVersion = "1.0";
    public static bool ANALYSIS_MODE = false;
    public static bool BACKGROUND_MODE = false;
    public static bool CHEAT_RESOURCES = false;
    public static bool LOOT_MODE = false;

    public enum EQUIP_TYPE { ONEHANDED = 1, ARMOR = 2, HELMET = 3, SHIELD = 4, BOOT = 9, ACCESSORY = 500 }
    public enum RARITY { COMMON = 0, RARE = 1, LEGENDARY = 2, EPIC = 3 }
    public enum STATUS_EFFECT { STUN = 1, POISON = 2 }

    public static System.Random Rand = new System.Random();

    // Currencies. Null ones are filled with their starting values by TownScript.PostStart.
    public static IdleNumber _gold;
    public static IdleNumber _gems;
    public static IdleNumber _timeMana;
    public static IdleNumber _timeManaWaiting;
    public static IdleNumber seasonalCurrency;
    public static double _ascensionTokens;
    public static double _ascensionTokensPending;
    public static int DimensionOrbs;

    // The current run: banked by CompleteRunScript when it ends.
    public static IdleNumber _currentRunGold = new IdleNumber(0);
    public static IdleNumber _currentRunGems = new IdleNumber(0);
    public static IdleNumber _currentRunTimeMana = new IdleNumber(0);
    public static IdleNumber _currentRunAscensionTokens = new IdleNumber(0);
    public static IdleNumber _currentRunSeasonal;
    public static double currentRunWizardPowerXP;
    public static List<Item> currentRunCommon = new List<Item>();
    public static List<Item> currentRunRare = new List<Item>();
    public static List<Item> CurrentRunLegendary = new List<Item>();
    public static List<Item> CurrentRunEpic = new List<Item>();
    public static double RunStagesCompleted, RunXPGained, RunGPGained, RunTMGained, RunEnemiesKilled, totalRunTime;
    public static double idleGP, idleTM;
    public static float secondsInRun;
    public static bool GoldPotion, XPPotion;

    // Party and heroes.
    public static HeroData hero1, hero2, hero3, hero4;
    public static List<int> unlockedHeroClasses;
    public static List<int> unlockedHeroLevels;
    public static Pet currentPet;
    public static List<WizardPower> WizardPowers;

    // Temple statues.
    public static int StatueLevelXP, StatueLevelGold, StatueLevelStartingGold, StatueLevelDefense, StatueLevelStrength,
        StatueLevelVitality, StatueLevelAgility, StatueLevelIntelligence, StatueLevelSpirit, StatueLevelCharm, StatueLevelLuck,
        StatueLevelGPM, StatueLevelConstruction, StatueLevelHeroKeeper, StatueLevelSkip, StatueLevelTimelinePicker, StatueLevelTreasureFind;

    // Progress through the areas and dimensions.
    public static int highestForestLevel = 1, highestGraveyardLevel = 1, highestFactoryLevel = 1, highestMushroomLevel = 1,
        highestVolcanoLevel = 1, highestLakeLevel = 1, highestDragonLevel = 1, highestSpaceLevel = 1, highestCastleLevel = 1;
    public static bool forestSubBossBeaten, forestSubBossBeaten2, graveyardSubBossBeaten, graveyardSubBossBeaten2,
        factorySubBossBeaten, factorySubBossBeaten2, mushroomSubBossBeaten, mushroomSubBossBeaten2, volcanoSubBossBeaten,
        volcanoSubBossBeaten2, lakeSubBossBeaten, lakeSubBossBeaten2, lakeBossBeaten, spaceBossBeaten, castleBossBeaten,
        dwBossBeaten, dimensionBeaten;
    public static int dragonsBeaten;
    public static List<int> SpaceSerpentsBeaten = new List<int>();
    public static double timesRebirthed;
    public static double timesDimensionWarped;
    public static double highestDimension = 1;
    public static int TimesRespeced;
    public static bool TermsAgreed;
    public static bool firstBattle = true;

    // Battle scene state.
    public static bool inBattle;
    public static bool loadedInBattle;
    public static bool dataMode;
    public static int currentLevel = 1;
    public static bool beatAtLeastOneEnemyGroup;
    public static float secondsToSetNew;
    public static bool terrainAdvantage;
    public static double SapPercent;
    public static double DWGold;
    public static double ResourceMultiplier = 1;
    public static double TMBeatenMultiplier = 1;
    public static float SpeedMultiplier = 1f;
    public static float WheelBoost;
    public static float secondsAtCurrentWheelBoost;
    public static float boostSecondsRemaining;
    public static float megaBoostSecondsRemaining;
    public static DateTime dateTimeAtSceneLoad;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        if (GetComponent<Level>() != null) StartBattle();
    }

    private void Update()
    {
        if (!inBattle)
        {
            return;
        }
        secondsInRun += Time.deltaTime;
        totalRunTime += Time.deltaTime;
        // A boost that runs out sets the speed back, each on its own.
        if (boostSecondsRemaining > 0f || megaBoostSecondsRemaining > 0f)
        {
            bool boosted = boostSecondsRemaining > 0f, megaBoosted = megaBoostSecondsRemaining > 0f;
            boostSecondsRemaining = Math.Max(0f, boostSecondsRemaining - Time.deltaTime);
            megaBoostSecondsRemaining = Math.Max(0f, megaBoostSecondsRemaining - Time.deltaTime);
            if (boosted != boostSecondsRemaining > 0f || megaBoosted != megaBoostSecondsRemaining > 0f)
            {
                SetBoost();
            }
        }
        if (GetComponent<Level>() != null) UpdateBattle();
    }

    /// <summary>
    /// The party slots in order, without the empty ones.
    /// </summary>
    public static List<HeroData> HeroList()
    {
        return TownScript.HeroesInParty();
    }

    /// <summary>
    /// Every hero the player keeps: the party and the heroes housed in the six buildings.
    /// </summary>
    public static List<HeroData> AllHeroesList()
    {
        List<HeroData> list = HeroList();
        for (int b = 1; b <= 6; b++)
        {
            List<HeroData> building = RecruitmentBuildingScript.Heroes(b);
            if (building != null)
            {
                list.AddRange(building.Where(h => h != null && !list.Contains(h)));
            }
        }
        return list;
    }

    public static void CalculateAllHeroStats()
    {
        foreach (HeroData h in AllHeroesList())
        {
            h.CalculateStats();
        }
    }

    public static void CalculateAllPartyStats()
    {
        foreach (HeroData h in HeroList())
        {
            h.CalculateStats();
        }
    }

    public static bool PartyHasItemEquipped(string itemName)
    {
        return HeroList().Any(h => h.AllEquipment().Any(i => i != null && i._name == itemName));
    }

    /// <summary>
    /// The area being fought in (a Level constant).
    /// </summary>
    public static int AreaLevel()
    {
        return Level.level;
    }

    public static int CurrentLevel()
    {
        return Level.level;
    }

    /// <summary>
    /// Dimension 1 before the first warp.
    /// </summary>
    public static int Dimension()
    {
        return (int)timesDimensionWarped + 1;
    }

    public static bool InBoostMode()
    {
        return SpeedMultiplier > 1f;
    }

    /// <summary>
    /// The party is taken by surprise 5% of the time.
    /// </summary>
    public static bool ambushed()
    {
        return Rand.NextDouble() < 0.05;
    }

    /// <summary>
    /// Unless ambushed, the party surprises the enemy 5% of the time, plus each hero's sneak
    /// addition.
    /// </summary>
    public static bool surprisedEnemy(bool ambushed)
    {
        if (ambushed)
        {
            return false;
        }
        double chance = 0.05;
        foreach (HeroData h in HeroList())
        {
            chance += h.SneakAmbushAddition();
        }
        return Rand.NextDouble() < chance;
    }

    public static void AddBattleGold(IdleNumber gold)
    {
        _currentRunGold.AddNumber(gold);
        SetResourceText();
    }

    public static void AddBattleGems(IdleNumber gems)
    {
        _currentRunGems.AddNumber(gems);
        SetResourceText();
    }

    /// <summary>
    /// Shows the current run's gold, gems and time mana on the battle scene's labels.
    /// </summary>
    public static void SetResourceText()
    {
        GameObject canvas = GameObject.Find("Canvas");
        if (canvas == null || canvas.GetComponent<TownScript>() != null)
        {
            TownScript.SetResourceTextGlobal();
            return;
        }
        canvas.transform.Find("Gold/Text").GetComponent<Text>().text = _currentRunGold.StringVersionC();
        canvas.transform.Find("Gems/Text").GetComponent<Text>().text = _currentRunGems.StringVersionC();
        canvas.transform.Find("TimeMana/Text").GetComponent<Text>().text = _currentRunTimeMana.StringVersionC();
    }

    /// <summary>
    /// An enemy group is beaten: the stage counts, and the scene waits for the next creation.
    /// </summary>
    public static void BeatEnemy()
    {
        beatAtLeastOneEnemyGroup = true;
        RunStagesCompleted++;
        secondsToSetNew = 1f / SpeedMultiplier;
        NextStage();
    }

    /// <summary>
    /// Opens the run-end screen, which banks the run (CompleteRunScript). partyDefeated is true
    /// when every hero fell, false when the area boss was beaten.
    /// </summary>
    public static void ShowRunEnd(bool partyDefeated)
    {
        GameObject obj = BasicFunctions.MakePrefab("CompleteRunPrefab", GameObject.Find("Canvas").transform);
        obj.GetComponent<CompleteRunScript>().SetNextAreaButton(Level.level, partyDefeated);
        Battle.fightIsOver = true;
        TextScript.ShowTempLabel(partyDefeated ? "Your party has fallen!" : "Area cleared!", 2f);
    }

    // A wizard power's button in the battle (1 the first equipped power) casts it.
    public void ClickWizardPower(int number)
    {
        WizardPower.EquippedPowers()[number - 1].Click(this);
    }

    // The battle screen's boost button: an ad for ten minutes of boost.
    public void ClickBoost()
    {
        transform.GetComponent<AdScript>().ShowAd("BattleBoost", this.gameObject);
    }

    /// <summary>
    /// Ten minutes of 1.5x speed (the ad reward).
    /// </summary>
    public void StartBoost()
    {
        boostSecondsRemaining += 600f;
        SetBoost();
    }

    /// <summary>
    /// An additional 5x speed for 10 minutes, or 45 for the sustained jewel. Refused while one is
    /// running.
    /// </summary>
    public bool StartMegaBoost(bool sustained)
    {
        if (megaBoostSecondsRemaining > 0f)
        {
            return false;
        }
        megaBoostSecondsRemaining = sustained ? 2700f : 600f;
        SetBoost();
        return true;
    }

    /// <summary>
    /// Works out the battle speed from the boosts, the wheel and the Acceleration power. Under
    /// Stagnation boosting does nothing and combat runs at half speed.
    /// </summary>
    public void SetBoost()
    {
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_STAGNATION))
        {
            SpeedMultiplier = 0.5f;
            return;
        }
        float speed = 1f + WheelBoost;
        if (boostSecondsRemaining > 0f)
        {
            speed *= 1.5f;
        }
        if (megaBoostSecondsRemaining > 0f)
        {
            speed *= 5f;
        }
        SpeedMultiplier = speed * (1f + (float)WizardPower.PowerPercent(WizardPower.TYPE_ACCELERATION));
    }

    /// <summary>
    /// Credits the time between awayTime and now (dateTimeAtSceneLoad, just set from the server):
    /// building, training, hatchery and shop timers run on, heroes recover, and the run's gold and
    /// time mana rates are paid for the time away (to the run in battle, to the town otherwise).
    /// </summary>
    public static void ProcessAwayTime(bool inBattle, DateTime awayTime, GameObject sourceObject)
    {
        double seconds = (dateTimeAtSceneLoad - awayTime).TotalSeconds;
        if (seconds < 1.0)
        {
            return;
        }
        float s = (float)seconds;
        RecruitmentBuildingScript.secondsToNewTavernHeroes -= s;
        RecruitmentBuildingScript.secondsToNewForestHeroes -= s;
        RecruitmentBuildingScript.secondsToNewGraveyardHeroes -= s;
        RecruitmentBuildingScript.secondsToNewFactoryHeroes -= s;
        RecruitmentBuildingScript.secondsToNewNestHeroes -= s;
        RecruitmentBuildingScript.secondsToNewMagicHeroes -= s;
        ShopScript.secondsToWeaponShopUpdate -= s;
        ShopScript.secondsToArmorShopUpdate -= s;
        ShopScript.secondsToPotionShopUpdate -= s;
        ShopScript.secondsToAccessoryShopUpdate -= s;
        TrainingScript.UpdateTime(s);
        HatcheryScript.UpdateTime(seconds);
        foreach (HeroData h in AllHeroesList())
        {
            h.UpdateRecovery(s);
        }
        double gp = 0, tm = 0;
        if (totalRunTime > 0)
        {
            gp = RunGPGained / totalRunTime * seconds;
            tm = RunTMGained / totalRunTime * seconds;
        }
        idleGP += gp;
        idleTM += tm;
        if (inBattle)
        {
            _currentRunGold.AddNumber(gp);
            _currentRunTimeMana.AddNumber(tm);
        }
        else
        {
            _gold.AddNumber(gp);
            _timeMana.AddNumber(tm);
        }
        SetResourceText();
        TextScript.ShowIdleText("Welcome back!", "You were away for " + IdleNumber.FormatTime(seconds) + ".\n\nIdle Gold: " + new IdleNumber(gp).StringVersionC() + "\nIdle Time Mana: " + new IdleNumber(tm).StringVersionC(), gp, tm, inBattle);
    }
    // ---- The battle scene (scene 2): the area's Level, each group of enemies, the party, the turns ----

    /// <summary>Group within the current level, 1 to Level.sublevelsPerLevel; the last one is a mini-boss.</summary>
    public static int subLevel = 1;

    /// <summary>Each area's enemies, its boss last. Areas 2, 3, 5, 6, 8, 9, 11, 12, 14, 15, 21, 22 and 23 are one boss fight.</summary>
    static readonly Dictionary<int, string[]> areaEnemies = new Dictionary<int, string[]>
    {
        [Level.FOREST2] = new[] { "Wolf", "Goblin", "Elf", "Killer Bee", "Slime", "Plant Elemental", "Ent", "Goblin King" },
        [Level.FOREST_SUBBOSS] = new[] { "Bear" },
        [Level.FOREST_SUBBOSS_2] = new[] { "Troll" },
        [Level.GRAVEYARD] = new[] { "Skeleton", "Floating Skull", "Flaming Skull", "Graveyard Troll", "Living Armor", "Lich" },
        [Level.GRAVEYARD_SUBBOSS] = new[] { "Death Beast" },
        [Level.GRAVEYARD_SUBBOSS_2] = new[] { "Malus" },
        [Level.FACTORY] = new[] { "Cave Bat", "Cave Viper", "Drillbot", "MK-III", "Enchanted Armor", "MK-IV" },
        [Level.FACTORY_SUBBOSS] = new[] { "Cyclops" },
        [Level.FACTORY_SUBBOSS_2] = new[] { "Ogre" },
        [Level.MUSHROOM] = new[] { "Mushroom Troll", "Elf", "Water Elemental", "Plant Elemental", "Alien", "Shellvira" },
        [Level.MUSHROOM_SUBBOSS] = new[] { "Mushroom Troll" },
        [Level.MUSHROOM_SUBBOSS_2] = new[] { "Ent" },
        [Level.VOLCANO] = new[] { "Magma Elemental", "Fire Crab", "Firax Ram", "Firehawk", "Flaming Skull", "Cyclops" },
        [Level.VOLCANO_SUBBOSS] = new[] { "Fire Crab" },
        [Level.VOLCANO_SUBBOSS_2] = new[] { "Magma Elemental" },
        [Level.DRAGON] = new[] { "Serpent", "Firehawk", "Magma Elemental", "Dragon" },
        [Level.LAKE] = new[] { "Water Crab", "Sea Viper", "Water Elemental", "Frost Hawk", "Serpent", "Sea Drake" },
        [Level.LAKE_SUBBOSS] = new[] { "Sea Viper" },
        [Level.LAKE_SUBBOSS_2] = new[] { "Water Crab" },
        [Level.SPACE] = new[] { "Alien", "Corrupted Astronaut", "Undead Astronaut", "Star Serpent" },
        [Level.CASTLE] = new[] { "Living Armor", "Enchanted Armor", "Death Beast", "Ogre", "Malus" },
        [Level.DW_BOSS] = new[] { "Dimensional Wizard" },
    };

    /// <summary>The seasonal timelines' stronger alternate enemies, which carry the season's currency.</summary>
    static readonly Dictionary<int, string[]> seasonalEnemies = new Dictionary<int, string[]>
    {
        [AlternateTimeline.TIMELINE_HALLOWEEN] = new[] { "Pumpkin", "Squash" },
        [AlternateTimeline.TIMELINE_WINTER] = new[] { "Santa", "Mrs. Clause" },
        [AlternateTimeline.TIMELINE_EASTER] = new[] { "Egg Man" },
    };

    /// <summary>
    /// The area a map target names, by the stable's names for the areas (which leave out Space);
    /// anything else is the forest.
    /// </summary>
    static int AreaNumber(string mapTarget)
    {
        if (mapTarget == "Space") return Level.SPACE;
        for (int area = Level.FOREST2; area <= Level.DW_BOSS; area++)
        {
            if (area != Level.SPACE && StableScript.AreaMapName(area) == mapTarget) return area;
        }
        return Level.FOREST2;
    }

    /// <summary>
    /// Opens the run: the area from the map's target, fresh run counters, the party on the field,
    /// then the first group.
    /// </summary>
    void StartBattle()
    {
        transform.GetComponent<Level>().SetLevel(AreaNumber(MapScript.target));
        inBattle = true;
        // A run saved in battle goes on from its stage with what it had earned.
        if (!loadedInBattle)
        {
            currentLevel = Math.Max(1, MapScript.targetLevel);
            subLevel = Math.Min(Level.sublevelsPerLevel, 1 + TempleTimeScript.StageSkipNumber());
            beatAtLeastOneEnemyGroup = false;
            _currentRunGold = new IdleNumber(0);
            _currentRunGems = new IdleNumber(0);
            _currentRunTimeMana = new IdleNumber(0);
            _currentRunSeasonal = new IdleNumber(0);
            _currentRunAscensionTokens = new IdleNumber(0);
            currentRunWizardPowerXP = 0;
            if (Level.level == Level.ENDLESSDUNGEON) EndlessDungeonScript.TimeLastAttemptStarted = dateTimeAtSceneLoad;
            currentRunCommon = new List<Item>();
            currentRunRare = new List<Item>();
            CurrentRunLegendary = new List<Item>();
            CurrentRunEpic = new List<Item>();
        }
        List<HeroScript> heroes = new List<HeroScript>();
        HeroData[] party = { hero1, hero2, hero3, hero4 };
        for (int i = 0; i < 4; i++)
        {
            GameObject heroObject = transform.Find("Hero" + (i + 1)).gameObject;
            heroObject.SetActive(party[i] != null);
            if (party[i] == null) continue;
            party[i].currentRunXP = new IdleNumber(0);
            heroObject.GetComponent<HeroScript>().SetHero(party[i]);
            heroes.Add(heroObject.GetComponent<HeroScript>());
        }
        Battle.heroes = heroes;
        Battle.fightIsOver = false;
        // Each equipped wizard power gets its button in the lower right (ClickWizardPower casts it).
        List<WizardPower> powers = WizardPower.EquippedPowers();
        for (int i = 0; i < powers.Count; i++)
        {
            Transform button = transform.Find("WizardPower" + (i + 1));
            button.GetComponent<Image>().sprite = powers[i].image;
            powers[i].GameButton = button.GetComponent<Button>();
            powers[i].GameButtonText = button.Find("Text").GetComponent<Text>();
        }
        NewEnemyGroup();
        // The time away since that save is paid at the run's rates, as the town does for its own.
        if (loadedInBattle)
        {
            loadedInBattle = false;
            if (IdleTime.SetTime())
            {
                dateTimeAtSceneLoad = IdleTime.GetTime();
                if (TownScript.LoadTimeSynced)
                {
                    ProcessAwayTime(true, TownScript.LoadTime, gameObject);
                }
            }
            else
            {
                TextScript.ShowTimeSyncPrefab(TownScript.LoadTime, true, false, gameObject);
            }
        }
    }

    /// <summary>
    /// Makes the next group for the area, level and group reached and starts its fight. Enemy level,
    /// health, attack and rewards all grow by level; the level's last group is a mini-boss, and the
    /// area's last level ends in its boss (a boss area is that one fight).
    /// </summary>
    void NewEnemyGroup()
    {
        Transform field = transform.Find("Enemies");
        foreach (Transform old in field.Cast<Transform>().ToList()) Destroy(old.gameObject);
        string[] names = Level.level == Level.ENDLESSDUNGEON ? areaEnemies.Where(x => x.Value.Length > 1).SelectMany(x => x.Value.Take(x.Value.Length - 1)).ToArray() : areaEnemies[Level.level];
        bool bossArea = names.Length == 1;
        bool lastGroup = subLevel >= Level.sublevelsPerLevel;
        bool majorBoss = bossArea || (lastGroup && currentLevel >= Level.totalLevels && Level.level != Level.ENDLESSDUNGEON);
        bool miniBoss = lastGroup && !majorBoss;
        int count = majorBoss || miniBoss ? 1 : 1 + Rand.Next(Math.Min(3, 1 + currentLevel / 2));
        double enemyLevel = currentLevel + Level.LevelAddition() + (bossArea ? 3 * Level.level : 0);
        string[] seasonal = seasonalEnemies.Where(x => AlternateTimeline.HasTimeline(x.Key)).Select(x => x.Value).FirstOrDefault();
        bool alternate = seasonal != null && !majorBoss && !miniBoss;
        List<EnemyScript> enemies = new List<EnemyScript>();
        for (int i = 0; i < count; i++)
        {
            GameObject go = BasicFunctions.MakePrefab("EnemyPrefab", field);
            go.name = "Enemy" + (i + 1);
            EnemyScript e = go.GetComponent<EnemyScript>();
            e.name = majorBoss ? names[names.Length - 1] : alternate ? seasonal[Rand.Next(seasonal.Length)] : names[Rand.Next(Level.level == Level.ENDLESSDUNGEON ? names.Length : names.Length - 1)];
            e.isMajorBoss = majorBoss;
            e.isMiniBoss = miniBoss;
            e.enemyLevel = enemyLevel;
            var stats = EnemyStats(enemyLevel, subLevel, majorBoss, miniBoss || alternate);
            e.SetMaxHealth(currentLevel, subLevel, new IdleNumber(stats.health));
            e.minAttack = new IdleNumber(stats.minAttack);
            e.maxAttack = new IdleNumber(stats.maxAttack);
            e.Agility = new IdleNumber(stats.agility);
            e.gold = new IdleNumber(stats.gold);
            e.xpReward = stats.xp;
            e.timeMana = new IdleNumber(majorBoss ? 10 * enemyLevel : miniBoss ? enemyLevel : 0);
            e.gems = new IdleNumber(majorBoss ? 1 + Math.Floor(enemyLevel / 25) : 0);
            e.ascensionTokens = new IdleNumber(majorBoss && Level.level == Level.CASTLE ? 1 + timesDimensionWarped : 0);
            e.WizardPowerXP = majorBoss ? 5 : miniBoss ? 1 : 0;
            e.pumpkins = alternate ? enemyLevel : 0;
            e.DW = e.name == "Dimensional Wizard";
            e.Poisoner = e.name == "Cave Viper" || e.name == "Killer Bee" || e.name == "Serpent";
            e.StrongPoisoner = e.name == "Star Serpent";
            e.Regen = e.name.Contains("Troll") || e.name == "Ent" || e.name == "Plant Elemental";
            e.HiDef = e.name.Contains("Armor") || e.name.Contains("Crab") || e.name.StartsWith("MK-") || e.name == "Drillbot" || e.name == "Egg Man";
            e.HiMagDef = e.name == "Elf" || e.name == "Lich" || e.name == "Egg Man";
            e.PhysImmune = e.name == "Floating Skull";
            e.HiDodge = e.name == "Cave Bat" || e.name == "Killer Bee";
            e.HiInit = e.name == "Wolf" || e.name == "Cave Bat";
            e.Thorns = e.name == "Ent" || AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_RETRIBUTION);
            e.DoubleAttack = e.name == "Goblin King" || e.name == "Cyclops";
            e.PartySweep = e.name == "Dragon" || e.name == "Sea Drake" || e.name == "Dimensional Wizard";
            e.SlowEffect = e.name == "Slime" || e.name == "Frost Hawk";
            e.TripleTurn = e.name == "Star Serpent";
            e.Blinder = e.name == "Flaming Skull" || e.name == "Alien";
            e.transform.Find("TextName").GetComponent<Text>().text = e.name + " Lv. " + enemyLevel;
            e.SetElement(1 + Rand.Next(8));
            if (miniBoss) e.SetToTimeManaMiniBoss();
            enemies.Add(e);
        }
        Battle.init(enemies, Battle.heroes);
        SetResourceText();
    }

    /// <summary>
    /// An enemy's numbers at its level, group and rank, as the battle makes them (StatAnalysis
    /// reads them too): health, gold and XP grow together, and some timelines raise them.
    /// </summary>
    public static (double health, double minAttack, double maxAttack, double agility, double gold, double xp) EnemyStats(double enemyLevel, int group, bool majorBoss, bool miniBoss)
    {
        double grow = Math.Pow(1.3, enemyLevel - 1) * (1 + 0.05 * group) * (majorBoss ? 8 : miniBoss ? 3 : 1);
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_GIANTS)) grow *= 1.5;
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_OMNI)) grow *= 10;
        double minAttack = Math.Pow(1.25, enemyLevel - 1) * (majorBoss ? 2 : miniBoss ? 1.5 : 1);
        return (8 * grow, minAttack, minAttack * 1.6, 4 * Math.Pow(1.2, enemyLevel - 1),
            12 * grow * (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_GOLDEN) ? 2 : 1), 3 * grow);
    }

    /// <summary>
    /// After a group is beaten: the next group, and after the level's last one the next level (its
    /// first stages skipped by the Statue of Preemption). Goblin Boots may jump to the mini-boss.
    /// </summary>
    static void NextStage()
    {
        subLevel++;
        if (subLevel > Level.sublevelsPerLevel)
        {
            currentLevel++;
            subLevel = Math.Min(Level.sublevelsPerLevel, 1 + TempleTimeScript.StageSkipNumber());
            switch (Level.level)
            {
                case Level.FOREST2: highestForestLevel = Math.Max(highestForestLevel, currentLevel); break;
                case Level.GRAVEYARD: highestGraveyardLevel = Math.Max(highestGraveyardLevel, currentLevel); break;
                case Level.FACTORY: highestFactoryLevel = Math.Max(highestFactoryLevel, currentLevel); break;
                case Level.MUSHROOM: highestMushroomLevel = Math.Max(highestMushroomLevel, currentLevel); break;
                case Level.VOLCANO: highestVolcanoLevel = Math.Max(highestVolcanoLevel, currentLevel); break;
                case Level.DRAGON: highestDragonLevel = Math.Max(highestDragonLevel, currentLevel); break;
                case Level.LAKE: highestLakeLevel = Math.Max(highestLakeLevel, currentLevel); break;
                case Level.SPACE: highestSpaceLevel = Math.Max(highestSpaceLevel, currentLevel); break;
                case Level.CASTLE: highestCastleLevel = Math.Max(highestCastleLevel, currentLevel); break;
            }
        }
        else if (PartyHasItemEquipped("Goblin Boots") && Rand.NextDouble() < 0.05)
        {
            subLevel = Level.sublevelsPerLevel;
        }
    }

    void UpdateBattle()
    {
        DWPrefabScript.SecondsSinceDW += Time.deltaTime;
        if (DWPrefabScript.SecondsSinceDW > 60 && !dataMode)
        {
            DWPrefabScript.SecondsSinceDW = 0;
            BasicFunctions.MakePrefab("DWPrefab", transform);
        }
        foreach (WizardPower power in WizardPower.EquippedPowers()) power.UpdateTimer(Time.deltaTime);
        if (secondsToSetNew > 0)
        {
            secondsToSetNew -= Time.deltaTime * SpeedMultiplier;
            if (secondsToSetNew <= 0)
            {
                secondsToSetNew = 0;
                NewEnemyGroup();
            }
            return;
        }
        Battle.Update(Time.deltaTime * SpeedMultiplier);
    }
}
