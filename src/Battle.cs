/*
 * Runs a turn-based battle as static state that a per-frame Update drives. init copies the hero
 * and enemy lists, rolls initiative, builds a fixed turn order, applies opening effects and sets
 * the state to WAITING_FOR_NEXT_TURN. Update then steps through turnOrder, starting an enemy's
 * TakeTurn or a hero's StartTurn and moving into ENEMY_ACTING or HERO_ACTING. The next turn starts
 * only after CurrentState returns to WAITING_FOR_NEXT_TURN, which NextTurnAfterTime and turnCheck
 * can do. Once every enemy is done the state becomes BATTLE_OVER, and Update waits out death
 * timers before recording the win; a fallen party ends the run once, guarded by fightIsOver.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Battle
{
    // State
    public static int CurrentState = WAITING_FOR_CHOICE;
    /// <summary>
    /// The values do not follow declaration order and skip 9, so the consumable states are 10 and
    /// 11. WaitingForPlayerAction treats the five target and choice states as the player's turn.
    /// HEROES_DEAD, BATTLE_OVER and RUN_COMPLETE are the end states that NextTurnAfterTime will not
    /// overwrite.
    /// </summary>
    public const int WAITING_FOR_ATTACK_TARGET = 0;
    public const int WAITING_FOR_SKILL_TARGET = 1;//possibly duplicative now
    public const int WAITING_FOR_CONSUMABLE_TARGET = 10;
    public const int WAITING_FOR_CONSUMABLE_CHOICE = 11;
    public const int WAITING_FOR_CHOICE = 2;
    public const int ENEMY_ACTING = 3;
    public const int WAITING_FOR_NEXT_TURN = 4;
    public const int HERO_ACTING = 5;
    public const int BATTLE_OVER = 6;
    public const int HEROES_DEAD = 7;
    public const int RUN_COMPLETE = 8;
    /// <summary>The same states under the names the enemy's click handler uses.</summary>
    public static class BattleState { public const int PlayerStartTurn = WAITING_FOR_ATTACK_TARGET, PlayerAttacked = HERO_ACTING,
        PlayerUsingItem = WAITING_FOR_CONSUMABLE_TARGET, PlayerHasActed = HERO_ACTING, PlayerInitialChoice = WAITING_FOR_CHOICE, PostBattle = BATTLE_OVER; }
    public static bool usingSkill = false;
    public static bool usingItem = false;
    public static Item consumableItem;
    /// <summary>
    /// Starts true. Update opens the fallen-party run end only while this is false and then sets it
    /// back to true, so that screen opens only once until something clears the flag again.
    /// </summary>
    public static bool fightIsOver = true;

    public static SkillScript skillBeingUsed;

    public static HeroScript CurrentHero;

    public static List<EnemyScript> enemies;
    public static List<HeroScript> heroes;
    /// <summary>
    /// Pause before the next turn. Update counts it down by frame time scaled by SpeedMultiplier,
    /// and no turn starts while it is above zero.
    /// </summary>
    public static float delayToNextAction = 0f;
    /// <summary>
    /// Time since init. After it reaches 2 seconds, Update hides the enemy name labels once and
    /// stops adding to it.
    /// </summary>
    static float secondsSinceStart = 0f;

    public static GameObject BattleInstance;

    public static bool escaped;

    /// <summary>
    /// One slot in the turn order. init fills e and leaves h null for an enemy, or does the reverse
    /// for a hero, and the code here tells the two kinds apart by testing e first.
    /// </summary>
    public struct turnTarget
    {
        public EnemyScript e;
        public HeroScript h;
    }
    public static List<turnTarget> turnOrder;
    /// <summary>
    /// Index into turnOrder of the turn in progress. init sets it to -1 so the first increment in
    /// Update lands on 0, and it wraps back to 0 after the last entry.
    /// </summary>
    public static int currentTurnIndex;

    /// <summary>
    /// Living means at least 1 health, so a fractional value below 1 counts as dead. Each call
    /// returns a new list, so removing from the result leaves heroes and enemies untouched.
    /// </summary>
    public static List<HeroScript> livingHeroes()
    {
        return heroes.Where(x => x.heroData.currentHealth.IsGreaterThanOrEqualTo(1)).ToList();
    }

    public static List<EnemyScript> livingEnemies()
    {
        return enemies.Where(x => x.currentHealth.IsGreaterThanOrEqualTo(1)).ToList();
    }

    /// <summary>
    /// Coroutine that hands control back to the turn loop after time seconds by setting
    /// WAITING_FOR_NEXT_TURN. It leaves the state alone if the battle has already reached one of
    /// the three end states.
    /// </summary>
    public static IEnumerator NextTurnAfterTime(float time)
    {
        yield return new WaitForSeconds(time);
        //Dead.  Don't do anything like delay or take next turn.
        if (CurrentState != HEROES_DEAD && CurrentState != BATTLE_OVER && CurrentState != RUN_COMPLETE) CurrentState = WAITING_FOR_NEXT_TURN;
    }

    /// <summary>
    /// Ends the current turn early when it belongs to an enemy that is done or has under 0.5
    /// health, so a dead enemy's turn does not stall the loop. A hero's entry has a null e and is
    /// left alone.
    /// </summary>
    public static void turnCheck()
    {
        if (turnOrder.Count < currentTurnIndex || (turnOrder[currentTurnIndex].e != null && (turnOrder[currentTurnIndex].e.done || turnOrder[currentTurnIndex].e.currentHealth.toDouble() < .5)))
        { //e being null means this is a hero.
            CurrentState = WAITING_FOR_NEXT_TURN;
        }
    }

    /// <summary>
    /// Prepares a new battle from the given lists, and the order of its steps matters. Initiative
    /// is rolled before the turn order is sorted from it, and Intimidating runs after the sort so
    /// its effect cannot change the order. The sort loop removes entries from e and h themselves as
    /// it picks them, while enemies and heroes keep the copies made first.
    /// </summary>
    public static void init(List<EnemyScript> e, List<HeroScript> h)
    {
        enemies = e;
        heroes = h;
        secondsSinceStart = 0f;
        //Reset lists, even though we didn't create any new objects.  This will keep us from removing them from the actual lists when we remove them here.
        enemies = new List<EnemyScript>();
        foreach (var enemy in e)
            enemies.Add(enemy);
        heroes = new List<HeroScript>();
        foreach (var hero in h)
            heroes.Add(hero);

        currentTurnIndex = -1;
        turnOrder = new List<turnTarget>();

        // An ambush sets every hero's initiative to 1, and a surprised enemy side has every
        // enemy's initiative set to 1, in place of a random roll. The banners are skipped in data
        // mode and at 8x speed or above.
        bool ambushed = PrimaryData.ambushed();
        bool surprised = PrimaryData.surprisedEnemy(ambushed);
        if (!PrimaryData.dataMode)
        {
            if (ambushed)
            {
                if (PrimaryData.SpeedMultiplier < 8f) TextScript.ShowTempLabel("TAKEN BY SURPRISE!", 2f);
            }
            else if (surprised)
            {
                if (PrimaryData.SpeedMultiplier < 8f) TextScript.ShowTempLabel("SNEAK ATTACK!", 2f);
            }
        }


        foreach (HeroScript hero in h)
        {
            if (ambushed) hero.heroData.initiative = 1;
            else hero.heroData.SetRandomInitiative();

            // Only the first equipped item with the "Jester's" prefix counts. It applies one of
            // four status effects picked by Rand.Next(4), and the break then stops the search, so
            // extra Jester's items add nothing.
            if (hero.heroData.IsAlive() && hero.heroData.classNum == HeroData.CLASS_JESTER)
            {//Jester's gives a random buff or debuff at start
                foreach (Item i in hero.heroData.AllEquipment())
                {
                    if (i._prefix == "Jester's")
                    {
                        int rand = PrimaryData.Rand.Next(4);
                        switch (rand)
                        {
                            case 0: hero.AddStatusEffect(new StatusEffect(3)); break;
                            case 1: hero.AddStatusEffect(new StatusEffect(4)); break;
                            case 2: hero.AddStatusEffect(new StatusEffect(7)); break;
                            case 3: hero.AddStatusEffect(new StatusEffect(8)); break;
                            default: break;
                        }
                        break;
                    }
                }
            }
        }
        for (int i = 0; i < enemies.Count(); i++)
        {
            if (surprised) enemies[i].initiative = 1;
            else enemies[i].SetRandomInitiative();
        }

        //This will sort turns, but go with the HEROES (when greater), instead of enemies (default)
        int turnLength = e.Count + h.Count;
        // Each pass picks the highest remaining initiative across both sides and appends it. An
        // enemy must beat the best hero strictly, so ties go to the hero: heroes at 7 and 3
        // against enemies at 7 and 5 give the order hero 7, enemy 7, enemy 5, hero 3.
        while (turnOrder.Count < turnLength)
        {
            double listInitiative = -1;
            HeroScript h2 = null;
            EnemyScript e2 = null;
            if (h.Count > 0)
            {
                foreach (HeroScript hero in h)
                {
                    if (hero.heroData.initiative > listInitiative)
                    {
                        h2 = hero;
                        listInitiative = hero.heroData.initiative;
                    }
                }
            }

            if (e.Count > 0)
            {
                foreach (EnemyScript enemy in e)
                {
                    if (enemy.initiative > listInitiative)
                    {
                        e2 = enemy;
                        listInitiative = enemy.initiative;
                    }
                }
            }

            if (e2 == null || (h2 != null && h2.heroData.initiative >= e2.initiative))
            {
                turnOrder.Add(new turnTarget() { e = null, h = h2 });
                // Removing the winner keeps it from being picked again. This shrinks the caller's
                // lists, not the copies in heroes and enemies.
                h.Remove(h2);
            }
            else
            {
                turnOrder.Add(new turnTarget() { e = e2, h = null });
                e.Remove(e2);
            }
        }

        //Apply debuffs after initiative rolls
        foreach (HeroScript h2 in livingHeroes())
        {
            // Each Intimidating hero tries effect 1 on every enemy, so two such heroes give each
            // enemy two chances. The resist chance starts at 5%, is halved for mini-bosses and
            // quartered for major bosses, then rises by the cube root of the hero's Charm divided
            // by 100. Charm 1000 adds about 0.1, so a normal enemy resists with about 0.15.
            if (h2.heroData.HasPassive("Intimidating"))
            {
                foreach (EnemyScript e2 in enemies)
                {
                    float baseResistChance = .05f;
                    if (e2.isMiniBoss) baseResistChance *= .5f;
                    if (e2.isMajorBoss) baseResistChance *= .25f;
                    baseResistChance += (float)(Math.Pow(h2.heroData.Charm().toDouble(), .333) / 100);
                    if (!e2.StatusEffectResisted(1, baseResistChance))
                    {
                        e2.AddStatusEffect(1);
                        TextScript.ShowTempLabel("Intimidation!", 1.5f);
                    }
                }
            }
        }

        // Setting WAITING_FOR_NEXT_TURN lets Update start the first turn once delayToNextAction is
        // spent.
        CurrentState = WAITING_FOR_NEXT_TURN;

        SetHeroHealthText();

        // Under Land of Giants, each enemy's health bar is moved in the sibling order, darkened to
        // a translucent grey and raised to 70% of the enemy's height.
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_GIANTS))
        {
            foreach (EnemyScript es in enemies)
            {
                Transform hpTransform = es.transform.Find("ImageEnemyHealth").transform;
                hpTransform.SetSiblingIndex(6); //Move to the location where the cooldown bar used to be.
                hpTransform.GetComponent<UnityEngine.UI.Image>().color = new Color(.15f, .15f, .15f, .5f);
                RectTransform hpRectTransform = hpTransform.transform.GetComponent<RectTransform>();
                hpRectTransform.anchoredPosition = new Vector2(0, es.transform.GetComponent<RectTransform>().sizeDelta.y * .7f);
            }
        }
    }

    public static void SetCurrentHero(HeroScript h)
    {
        CurrentHero = h;
    }

    public static void SetHeroHealthText()
    {
        foreach (HeroScript h in heroes)
        {
            h.SetHealthText();
        }
    }

    /// <summary>
    /// True only in the five target and choice states that wait on the player. Every acting,
    /// between-turn and end state gives false.
    /// </summary>
    public static bool WaitingForPlayerAction()
    {
        return CurrentState == WAITING_FOR_ATTACK_TARGET || CurrentState == WAITING_FOR_CHOICE
            || CurrentState == WAITING_FOR_CONSUMABLE_CHOICE || CurrentState == WAITING_FOR_CONSUMABLE_TARGET
            || CurrentState == WAITING_FOR_SKILL_TARGET;
    }

    /// <summary>
    /// Per-frame driver whose checks run in a fixed order: name labels, fallen party, halted
    /// states, and then either the BATTLE_OVER death timers or the turn loop. A frame that handles
    /// a defeat, a victory or the start of a turn goes no further, so at most one of these happens
    /// per frame.
    /// </summary>
    public static void Update(float deltaTime)
    {
        // Runs only until the 2-second mark, and the frame that crosses it hides every enemy's
        // TextName.
        if (secondsSinceStart < 2f)
        {//Cheap bandaid fix to names in battle.  Doesn't matter what the toggle does in dataMode.
            secondsSinceStart += deltaTime;
            if (secondsSinceStart >= 2f)
            {
                foreach (EnemyScript es in enemies)
                {
                    if (es != null && es.gameObject != null) es.transform.Find("TextName").gameObject.SetActive(false);
                }
            }
        }

        // fightIsOver makes sure the run-end screen opens only once. A party with no one living
        // has fallen even when a later state (a kill by the same blow) took HEROES_DEAD's place.
        if ((CurrentState == HEROES_DEAD || livingHeroes().Count == 0) && !fightIsOver)
        {//Is this this first time the loop has gone through in this state?
            PrimaryData.ShowRunEnd(true);
            CurrentState = RUN_COMPLETE;
            fightIsOver = true;
            return;
        }

        // RUN_COMPLETE or a pending new-creation timer freezes the battle. Nothing below runs
        // until the state has left RUN_COMPLETE and the timer is no longer positive.
        if (CurrentState == RUN_COMPLETE || PrimaryData.secondsToSetNew > 0f)
        {
            //Nothing is supposed to happen!  We're waiting for the next creation to load...
            return;
        }

        if (enemies != null)
        {
            // After a victory, a boss's own timer decides what happens. Once ticksSinceDead
            // reaches 5 seconds divided by SpeedMultiplier (2.5 at 2x), a major boss ends the run
            // and records progress, while a mini-boss is counted through BeatEnemy. Each path
            // returns, so only the first ready boss is handled on a frame.
            if (CurrentState == BATTLE_OVER)
            {
                //Find any boss NOT part of an Iris escape situation
                foreach (EnemyScript e in enemies)
                {
                    if (e.isMajorBoss || e.isMiniBoss)
                    {
                        if (e.ticksSinceDead >= 5f / PrimaryData.SpeedMultiplier)
                        {//Bosses and sub-bosses come with a longer pause.  Otherwise Iris fadeouts are too quick.
                            if (e.isMajorBoss)
                            {
                                PrimaryData.ShowRunEnd(false);
                                CurrentState = RUN_COMPLETE;


                                // These checks record which boss fell. Forest recruits unlock with
                                // a message only the first time, while Graveyard and Factory show
                                // theirs on every win. Each highest-level mark rises to 11 (or 16,
                                // 21, 51) plus 3 per dimension warp, so two warps set the Forest
                                // mark to 17, and no mark is ever lowered.
                                if (Level.level == Level.FOREST_SUBBOSS)
                                {//Forest
                                    PrimaryData.forestSubBossBeaten = true;
                                }
                                if (Level.level == Level.FOREST_SUBBOSS_2)
                                {
                                    PrimaryData.forestSubBossBeaten2 = true;

                                }
                                if (Level.level == Level.FOREST2)
                                {
                                    if (!RecruitmentBuildingScript.ForestUnlocked)
                                    {
                                        TextScript.ShowTempLabel("Forest Recruits Now Unlocked!!", 3f);
                                        RecruitmentBuildingScript.ForestUnlocked = true;
                                        TownScript.BossNumBeaten = 1;
                                    }
                                    if (PrimaryData.highestForestLevel < 11 + 3 * PrimaryData.timesDimensionWarped) PrimaryData.highestForestLevel = 11 + (int)(3 * PrimaryData.timesDimensionWarped);
                                }
                                if (Level.level == Level.GRAVEYARD_SUBBOSS)
                                {//Graveyard
                                    PrimaryData.graveyardSubBossBeaten = true;
                                }
                                if (Level.level == Level.GRAVEYARD_SUBBOSS_2)
                                {
                                    PrimaryData.graveyardSubBossBeaten2 = true;

                                }
                                if (Level.level == Level.GRAVEYARD)
                                {
                                    TextScript.ShowTempLabel("Graveyard Recruits Now Unlocked!!", 3f);
                                    RecruitmentBuildingScript.GraveyardUnlocked = true;
                                    TownScript.BossNumBeaten = 2;
                                    if (PrimaryData.highestGraveyardLevel < 11 + 3 * PrimaryData.timesDimensionWarped) PrimaryData.highestGraveyardLevel = 11 + (int)(3 * PrimaryData.timesDimensionWarped);
                                }
                                if (Level.level == Level.FACTORY_SUBBOSS)
                                {//Factory
                                    PrimaryData.factorySubBossBeaten = true;
                                }
                                if (Level.level == Level.FACTORY_SUBBOSS_2)
                                {
                                    PrimaryData.factorySubBossBeaten2 = true;

                                }
                                if (Level.level == Level.FACTORY)
                                {
                                    TextScript.ShowTempLabel("Factory Recruits Now Unlocked!!", 3f);
                                    RecruitmentBuildingScript.FactoryUnlocked = true;
                                    TownScript.BossNumBeaten = 3;
                                    if (PrimaryData.highestFactoryLevel < 16 + 3 * PrimaryData.timesDimensionWarped) PrimaryData.highestFactoryLevel = 16 + (int)(3 * PrimaryData.timesDimensionWarped);
                                }
                                // This if/else chain, like the Volcano and Lake chains below,
                                // matches at most one level. DW_BOSS sits at the end of the Lake
                                // chain, so it is checked only when none of the Lake levels match.
                                if (Level.level == Level.MUSHROOM_SUBBOSS)
                                {//Mushroom
                                    PrimaryData.mushroomSubBossBeaten = true;
                                }
                                else if (Level.level == Level.MUSHROOM_SUBBOSS_2)
                                {
                                    PrimaryData.mushroomSubBossBeaten2 = true;

                                }
                                else if (Level.level == Level.MUSHROOM)
                                {
                                    RecruitmentBuildingScript.MagicUnlocked = true;
                                    TownScript.BossNumBeaten = 4;
                                    if (PrimaryData.highestMushroomLevel < 21 + 3 * PrimaryData.timesDimensionWarped) PrimaryData.highestMushroomLevel = 21 + (int)(3 * PrimaryData.timesDimensionWarped);
                                }

                                if (Level.level == Level.VOLCANO_SUBBOSS)
                                {//Volcano
                                    PrimaryData.volcanoSubBossBeaten = true;
                                }
                                else if (Level.level == Level.VOLCANO_SUBBOSS_2)
                                {
                                    PrimaryData.volcanoSubBossBeaten2 = true;

                                }
                                else if (Level.level == Level.VOLCANO)
                                {
                                    TownScript.BossNumBeaten = 5;
                                    if (PrimaryData.highestVolcanoLevel < Level.totalLevels + 1) PrimaryData.highestVolcanoLevel = Level.totalLevels + 1;
                                }
                                if (Level.level == Level.LAKE_SUBBOSS)
                                {//Lake
                                    PrimaryData.lakeSubBossBeaten = true;
                                }
                                else if (Level.level == Level.LAKE_SUBBOSS_2)
                                {
                                    PrimaryData.lakeSubBossBeaten2 = true;

                                }
                                else if (Level.level == Level.LAKE)
                                {
                                    TownScript.BossNumBeaten = 6;
                                    if (PrimaryData.highestLakeLevel < Level.totalLevels + 1) PrimaryData.highestLakeLevel = Level.totalLevels + 1;
                                }
                                else if (Level.level == Level.DW_BOSS)
                                {
                                    PrimaryData.dwBossBeaten = true;
                                }
                                if (Level.level == Level.SPACE)
                                {
                                    PrimaryData.spaceBossBeaten = true;
                                    if (PrimaryData.highestSpaceLevel < Level.totalLevels + 1) PrimaryData.highestSpaceLevel = Level.totalLevels + 1;
                                }
                                if (Level.level == Level.CASTLE)
                                {
                                    PrimaryData.castleBossBeaten = true;
                                    TownScript.BossNumBeaten = 7;
                                    if (PrimaryData.highestCastleLevel < Level.totalLevels + 1) PrimaryData.highestCastleLevel = Level.totalLevels + 1;
                                }
                                if (Level.level == Level.DRAGON)
                                {
                                    // dragonsBeaten counts every Dragon win. The unlock message
                                    // and the justUnlockedDragon flag happen only while that count
                                    // is 8 or less.
                                    PrimaryData.dragonsBeaten++;
                                    if (PrimaryData.highestDragonLevel < 51 + 3 * PrimaryData.timesDimensionWarped) PrimaryData.highestDragonLevel = 51 + (int)(3 * PrimaryData.timesDimensionWarped);
                                    RecruitmentBuildingScript.NestUnlocked = true;
                                    if (PrimaryData.dragonsBeaten <= 8)
                                    {
                                        TextScript.ShowTempLabel("A new dragon has been unlocked!", 4f);
                                        TownScript.justUnlockedDragon = true; //Only mark this the first time the boss is beaten.
                                    }
                                }
                                return; //If the boss is dead we shouldn't allow ghosts added back in.. just don't bother.
                            }
                            else
                            {
                                // A mini-boss win goes through BeatEnemy and returns without
                                // setting any of the progress flags above.
                                PrimaryData.BeatEnemy();
                                return;
                            }
                        }
                    }
                }

                // Only one done enemy has its death timer advanced and checked on each frame: the
                // first done boss if there is one, otherwise the first done enemy.
                bool doneBossPresent = enemies.Any(x => x.done && (x.isMajorBoss || x.isMiniBoss));
                // ticksSinceDead is advanced here and nowhere else in this file, so among several
                // done bosses only the first one's timer grows. A normal enemy ends the battle
                // through BeatEnemy once its timer reaches 0.7 seconds divided by SpeedMultiplier,
                // for example 0.35 at 2x.
                foreach (EnemyScript e in enemies)
                {
                    if (e.done && (!doneBossPresent || e.isMajorBoss || e.isMiniBoss))
                    {
                        e.ticksSinceDead += deltaTime;
                        if (!e.isMajorBoss && !e.isMiniBoss && e.ticksSinceDead >= .7f / PrimaryData.SpeedMultiplier)
                        {
                            PrimaryData.BeatEnemy();
                        }
                        break;
                    }
                }
            }
            else
            {
                //check to see if all enemies are dead (done)
                bool enemiesDead = true;
                // An empty enemy list counts as all dead, so such a battle goes straight to
                // BATTLE_OVER.
                foreach (EnemyScript e in enemies)
                {
                    if (!e.done)
                    {
                        enemiesDead = false;
                    }
                }
                if (enemiesDead)
                {
                    // Every hero's turn is closed before the state changes. With BATTLE_OVER set,
                    // the turn step below is skipped on this frame.
                    foreach (HeroScript h in heroes)
                    {
                        h.EndTurn();
                    }
                    CurrentState = BATTLE_OVER;
                }

                if (CurrentState == WAITING_FOR_NEXT_TURN)
                {
                    if (delayToNextAction > 0)
                    {
                        // The countdown is scaled by SpeedMultiplier, so a 1-second delay at 2x
                        // clears in half a second.
                        delayToNextAction -= Time.deltaTime * PrimaryData.SpeedMultiplier;
                    }
                    else
                    {
                        // Advance and wrap: with 5 entries, index 4 moves to 0. A done enemy or a
                        // dead hero is skipped by leaving the state at WAITING_FOR_NEXT_TURN, so
                        // the next frame moves on again.
                        currentTurnIndex++;
                        if (currentTurnIndex >= turnOrder.Count) currentTurnIndex = 0;
                        if (turnOrder[currentTurnIndex].e != null)
                        {
                            if (!turnOrder[currentTurnIndex].e.done)
                            {
                                // TakeTurn runs before the state becomes ENEMY_ACTING, so any
                                // state that TakeTurn itself sets is replaced right after it
                                // returns.
                                turnOrder[currentTurnIndex].e.TakeTurn();
                                CurrentState = ENEMY_ACTING;
                                return;
                            }
                        }
                        if (turnOrder[currentTurnIndex].h != null)
                        {
                            if (turnOrder[currentTurnIndex].h.heroData.IsAlive())
                            {
                                // Here the order is the other way round: HERO_ACTING is set first,
                                // so a state that StartTurn sets is the one that stays.
                                CurrentState = HERO_ACTING;
                                turnOrder[currentTurnIndex].h.StartTurn(0f);
                                return;
                            }
                        }


                        //Probably enemy turn, and the enemy is already dead.
                        CurrentState = WAITING_FOR_NEXT_TURN;
                        //This will bounce the code through the loop a couple of times which shouldn't be a big deal.
                    }

                }
            }
        }
    }
}
