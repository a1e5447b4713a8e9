/*
 * Runs one enemy in a turn-based battle: it holds the enemy's stats, health, trait flags and the
 * rewards it pays out, and it shows them on its own health bar and icons. When Battle gives this
 * enemy a turn, TakeTurn checks status effects, picks a hero and starts delayed coroutines that
 * deal the damage. Heroes hit it through clicks routed to mouseEntered, and all damage ends in
 * DamageEnemy. DamageEnemy applies resistances and caps; on a kill it pays rewards, rolls loot
 * with setLoot and asks Battle to move on. SetMaxHealth must run before SetElement, because
 * SetElement prints currentHealth and maxHealth into the health text. Awake must have cached the
 * exclamation text before ShowExclamText is used.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Xml.Serialization;

/// <summary>
/// MonoBehaviour placed on each enemy UI object. IPointerDownHandler makes a press on the enemy
/// reach OnPointerDown, which forwards to mouseEntered.
/// </summary>
public class EnemyScript : MonoBehaviour, IPointerDownHandler
{
    /// <summary>
    /// Cached in Awake from the child named ExclamText. ShowExclamText writes to it and Update
    /// blanks it again once the timer below passes two seconds.
    /// </summary>
    Text ExclamText;
    Animator ExclamTextAnimator;
    /// <summary>
    /// Reset to 0 by ShowExclamText and advanced by Update. After clearing, Update parks it at -1,
    /// so the next automatic clear comes about three seconds later unless new text resets it.
    /// </summary>
    float secondsSinceExclamText;

    double MainLevel = 1;
    double SubLevel = 1;
    /// <summary>
    /// When true, the time mana, gems, pumpkins and gold paid on death are each multiplied by 1.2
    /// before the Christmas and other bonuses.
    /// </summary>
    public bool PumpkinSmashed = false;

    /// <summary>
    /// Child objects are looked up lazily by SetElement or SetHealthBar and then reused. They stay
    /// null until one of those runs.
    /// </summary>
    GameObject healthBar;
    GameObject healthText;

    /// <summary>
    /// TakeTurn hides these two during an attack animation, so SetElement or SetHealthBar must have
    /// assigned them before this enemy acts outside data mode.
    /// </summary>
    GameObject ElementImage;
    GameObject WholeHealthBar;

    /// <summary>
    /// Width of the health bar at full health. The bar is scaled by the health fraction, so at half
    /// health it is 108 pixels wide.
    /// </summary>
    const int hbarMaxPixels = 216;

    /// <summary>
    /// This field hides the inherited Object.name, so every use of name in this class reads this
    /// string and not the GameObject's name. Several behaviours key on exact or partial matches of
    /// it.
    /// </summary>
    public string name;
    /// <summary>
    /// Feeds bleed damage, status resistance, loot level, the Consuming growth and the pet made for
    /// eggs.
    /// </summary>
    public double enemyLevel;

    /// <summary>
    /// Seasonal reward, added to PrimaryData._currentRunSeasonal when the enemy dies.
    /// </summary>
    public double pumpkins;

    /// <summary>
    /// SetMaxHealth sets both values. SetHealthBar floors currentHealth at 0, and the death branch
    /// of DamageEnemy sets it to exactly 0.
    /// </summary>
    public IdleNumber maxHealth;
    public IdleNumber currentHealth;

    /// <summary>
    /// Rewards banked in the death branch of DamageEnemy. Gold is only paid when setLoot leaves
    /// lootItem null.
    /// </summary>
    public IdleNumber gold;
    public IdleNumber timeMana;
    public IdleNumber gems;
    /// <summary>
    /// On death, a value of 2 or more adds one to PrimaryData._ascensionTokens, and the run total
    /// gets the value minus one. Below 2, the whole value goes to the run total.
    /// </summary>
    public IdleNumber ascensionTokens;

    /// <summary>
    /// Attack draws between these two, widened or narrowed by effects and by the charge stage.
    /// </summary>
    public IdleNumber minAttack;
    public IdleNumber maxAttack;

    public double WizardPowerXP = 0;

    /// <summary>
    /// Used for initiative and as the attacker's agility when heroes roll dodges against this
    /// enemy.
    /// </summary>
    public IdleNumber Agility;

    float timeSinceEntered;

    /// <summary>
    /// Output of setLoot. Null means the kill pays gold, and non-null means a chest with this item.
    /// </summary>
    public Item lootItem;

    /// <summary>
    /// These statics are shared by every enemy. The death branch of DamageEnemy loads them on the
    /// first kill that needs them and reuses them afterwards.
    /// </summary>
    static GameObject lootPrefab;
    static GameObject lootChestPrefab;
    static Sprite rareChestSprite;
    static Sprite legendaryChestSprite;
    static Sprite epicChestSprite;

    /// <summary>
    /// Base experience per kill. Each living hero gets this scaled by its multipliers and divided
    /// by 4, with a minimum of 1.
    /// </summary>
    public double xpReward = 2;

    /// <summary>
    /// Active effects, aged and possibly removed once per turn in StatusEffectCheck. Duplicates are
    /// allowed and stack: each poison entry adds to the damage, and each entry of the Attack effect
    /// narrows the attack range again.
    /// </summary>
    public List<StatusEffect> statusEffects = new List<StatusEffect>();

    /// <summary>
    /// Element traits listed here cut damage in DamageEnemy to a tenth, after the elemental
    /// modifier.
    /// </summary>
    public List<int> resistedElements = new List<int>();

    /// <summary>
    /// Cleared at the start of each StatusEffectCheck. It is set to "skipped" when a stun is
    /// active, so TakeTurn stops after regeneration.
    /// </summary>
    string turnMod = string.Empty;

    /// <summary>
    /// Upper bound on the summed poison fraction. Each poison entry adds 0.09, so with the default
    /// 0.5 six poisons give 0.54, which is clamped to 0.5 of max health.
    /// </summary>
    public float MaxPoisonPercent = 0.5f;

    float dpsDamage = 0;


    /// <summary>
    /// Initiative is uniform in [Agility/4, Agility/4 + Agility). For example, Agility 40 gives 10
    /// up to 50, and HiInit multiplies that to 100 up to 500.
    /// </summary>
    public void SetRandomInitiative()
    {
        initiative = Agility.toDouble()/4 + PrimaryData.Rand.NextDouble() * Agility.toDouble();
        if (HiInit)
        {
            initiative *= 10;
        }
    }

    /// <summary>
    /// Set true when the enemy dies. Afterwards mouseEntered ignores presses, DamageEnemy skips its
    /// damage branch, and the battle-end check counts this enemy as finished.
    /// </summary>
    public bool done = false;
    public float ticksSinceDead = 0;

    public int Affinity;

    public ElementalTrait element;

    /// <summary>
    /// The boss flags scale inflict chances in TakeTurn, change the loot rules in setLoot, and
    /// choose the boss death animation and sound in DamageEnemy.
    /// </summary>
    public bool isMiniBoss = false;
    public bool isMajorBoss = false;

    public double initiative = 0;

    public bool stolen = false;

    /// <summary>
    /// True when at least one entry has the given number, however many copies are present.
    /// </summary>
    public bool HasStatusEffect(int effectnumber)
    {
        return statusEffects.Where(x => x.effectNumber == effectnumber).Count() > 0;
    }

    /// <summary>
    /// Incoming damage is multiplied by 1 + 10 × SapPercent, so 0.05 makes every hit 1.5 times as
    /// strong.
    /// </summary>
    public double SapPercent = 0;

    /// <summary>
    /// These trait flags are read by SpecialText for the label and by TakeTurn,
    /// DamagePlayerAfterDelay, Dodged and DamageEnemy for behaviour.
    /// </summary>
    public bool Poisoner = false;
    public bool StrongPoisoner = false;
    public bool Regen = false;
    public bool HiDef = false;
    public bool HiMagDef = false;
    public bool PhysImmune = false;
    public bool MagImmune = false;
    public bool HiDodge = false;
    public bool HiInit = false;
    public bool Thorns = false;
    public bool DoubleAttack = false;
    public bool PartySweep = false;
    public bool SlowEffect = false;
    public bool TripleTurn = false;
    public bool Blinder = false;

    /// <summary>
    /// When DW is set, DWStage cycles through the five stage constants below in ProcessDWStage,
    /// staying three turns in each.
    /// </summary>
    public bool DW = false;
    public int DWStage = 1;

    const int DW_STAGE_NORMAL = 1;
    const int DW_STAGE_THORNS = 2;
    const int DW_STAGE_CHARGE = 3;
    const int DW_STAGE_HEAL = 4;
    const int DW_STAGE_AILMENT = 5;

    /// <summary>
    /// Turns taken in the current DW stage. It resets to 0 whenever the stage advances.
    /// </summary>
    int DWTurnsAtStage = 0;
    /// <summary>
    /// Extra turns already granted this round by TripleTurn. It counts to 2 and then resets.
    /// </summary>
    int tripleTurnsTaken = 0;

    /// <summary>
    /// Transform.Find returns null when no child has this name, so the prefab must contain
    /// TMGlowImage or this call throws.
    /// </summary>
    public void SetToTimeManaMiniBoss()
    {
        transform.Find("TMGlowImage").gameObject.SetActive(true);
    }

    /// <summary>
    /// Builds a comma-separated label in a fixed order. Immunity replaces resistance for each
    /// damage kind, and strong poison replaces poison. For example, Poisoner, HiDef and Regen give
    /// "Poison, Phys. Resist, Regen". With no flags set it returns an empty string.
    /// </summary>
    public string SpecialText()
    {
        string specials = string.Empty;
        if (StrongPoisoner)
        {
            specials += "Strong Poison";
        }
        else if (Poisoner)
        {
            specials += "Poison";
        }

        if (PhysImmune)
        {
            // A comma is only added when an earlier label already wrote text, so the first entry
            // never starts with a separator.
            if (specials.Length > 0)
            {
                specials += ", Phys. Immune";
            }
            else
            {
                specials += "Phys. Immune";
            }
        }
        else if (HiDef)
        {
            if (specials.Length > 0)
            {
                specials += ", Phys. Resist";
            }
            else
            {
                specials += "Phys. Resist";
            }
        }
        
        if (MagImmune)
        {
            if (specials.Length > 0)
            {
                specials += ", Mag. Immune";
            }
            else
            {
                specials += "Mag. Immune";
            }
        }
        else if (HiMagDef)
        {
            if (specials.Length > 0)
            {
                specials += ", Mag. Resist";
            }
            else
            {
                specials += "Mag. Resist";
            }
        }

        if (Regen)
        {
            if (specials.Length > 0)
            {
                specials += ", Regen";
            }
            else
            {
                specials += "Regen";
            }
        }
        if (HiDodge)
        {
            if (specials.Length > 0)
            {
                specials += ", Hi Dodge";
            }
            else
            {
                specials += "Hi Dodge";
            }
        }
        if (HiInit)
        {
            if (specials.Length > 0)
            {
                specials += ", Hi Init";
            }
            else
            {
                specials += "Hi Init";
            }
        }
        if (Thorns)
        {
            if (specials.Length > 0)
            {
                specials += ", Thorns";
            }
            else
            {
                specials += "thorns";
            }
        }
        if (DoubleAttack)
        {
            if (specials.Length > 0)
            {
                specials += ", Double Atk";
            }
            else
            {
                specials += "Double Atk";
            }
        }
        if (PartySweep)
        {
            if (specials.Length > 0)
            {
                specials += ", Sweeper";
            }
            else
            {
                specials += "Sweeper";
            }
        }
        if (SlowEffect)
        {
            if (specials.Length > 0)
            {
                specials += ", Slows";
            }
            else
            {
                specials += "Slows";
            }
        }

        return specials;
    }

    /// <summary>
    /// Returns false, meaning the effect lands, when r1 + r2 × enemyLevel / 100 is below
    /// inflictChance, where r1 and r2 are uniform rolls. Higher levels add more to the sum and
    /// resist more often. For example, at level 50 and chance 0.925, rolls 0.6 and 0.5 give 0.85,
    /// so the effect lands.
    /// </summary>
    public bool StatusEffectResisted(int senumber, float inflictChance)
    {
        // Enemies with this exact name resist every effect this method checks.
        if (name == "Sea Viper")
        {
            return true;
        }
        float elementMod = ((float)enemyLevel / 100f);
        if (PrimaryData.Rand.NextDouble() + PrimaryData.Rand.NextDouble() * elementMod < inflictChance)
        {
            return false;
        }

        return true;
    }
     
    /// <summary>
    /// Level arguments are stored as doubles. currentHealth is built as a separate IdleNumber
    /// object from maxHealth, so later AddNumber or SubtractNumber calls on it do not touch the
    /// maximum.
    /// </summary>
    public void SetMaxHealth(int level, int subLevel, IdleNumber mHealth)
    {
        MainLevel = (double)level;
        SubLevel = (double)subLevel;
        maxHealth = new IdleNumber(mHealth);
        // This name overrides the passed value with a fixed maximum of 20.
        if (name == "Egg Man")
        {
            maxHealth = new IdleNumber(20);
        }
        currentHealth = new IdleNumber(maxHealth);
    }

    /// <summary>
    /// Shows the element icon at 80 percent opacity and tints the health bar with the element
    /// colour. Before the first refresh it locates the health text and reveals it when any hero has
    /// the "He Knows" passive or analysis mode is on. It reads currentHealth, so SetMaxHealth has
    /// to come first.
    /// </summary>
    public void SetElement(int e)
    {
        element = new ElementalTrait(e);

        transform.gameObject.transform.Find("ElementImage").transform.GetComponent<Image>().sprite = element.Image();
        transform.gameObject.transform.Find("ElementImage").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0.8f);

        Color elementColor = element.color();
        transform.gameObject.transform.Find("ImageEnemyHealth").transform.Find("HealthBar").transform.GetComponent<Image>().color = new Color(elementColor.r, elementColor.g, elementColor.b, 0.8f);

        if (healthText == null)
        {
            // The text is activated once for every matching hero. Repeats have no further effect.
            foreach(var hdata in PrimaryData.HeroList())
            {
                if(hdata.HasPassive("He Knows") || PrimaryData.ANALYSIS_MODE)
                {
                    transform.gameObject.transform.Find("HealthText").gameObject.SetActive(true);
                }
            }
            // The cached reference is reused by SetHealthBar, which only searches for its own
            // HealthText when this is still null.
            healthText = transform.gameObject.transform.Find("HealthText").gameObject;
           
        }
        healthText.transform.GetComponent<Text>().text = currentHealth.StringVersionC() + "/" + maxHealth.StringVersionC() + " HP";
        ElementImage = transform.gameObject.transform.Find("ElementImage").gameObject;
        WholeHealthBar = transform.gameObject.transform.Find("ImageEnemyHealth").gameObject;
    }
        
    public void OnPointerDown(PointerEventData eventData)
    {
        mouseEntered();
    }
        
    /// <summary>
    /// Does nothing in data mode or when damage numbers are hidden. Playing with normalized time 0
    /// restarts the animation even if it is already running, and resetting the timer gives the text
    /// a fresh two seconds before Update clears it.
    /// </summary>
    public void ShowExclamText(string text, Color c)
    {
        if (!PrimaryData.dataMode && !Settings.HideDamage)
        {
            ExclamText.text = text;
            ExclamText.color = c;
            secondsSinceExclamText = 0;

            ExclamTextAnimator.Play("ExclamText", -1, 0f);
        }
    }
      
    public void SetESize(UnityEngine.Vector2 eSize)
    {
        transform.gameObject.transform.GetComponent<RectTransform>().sizeDelta = eSize;
    }

    /// <summary>
    /// Swaps the element icon for the effect's icon in white and announces it. The entry is
    /// appended without a duplicate check. SetHealthBar restores the element icon once the list is
    /// empty again.
    /// </summary>
    public void AddStatusEffect(int effect)
    {
        StatusEffect s = new StatusEffect(effect);
        transform.gameObject.transform.Find("ElementImage").transform.GetComponent<Image>().color = Color.white;
        transform.gameObject.transform.Find("ElementImage").transform.GetComponent<Image>().sprite = s.Image();

        TextScript.ShowExclamText(s.EffectName() + "!", s.color(), this.gameObject.transform, null, this);
        statusEffects.Add(s);
    }

    /// <summary>
    /// Called at the start of TakeTurn. Each effect ages, may be removed, and then acts: a stun
    /// schedules the next turn and marks this turn skipped, a bleed deals damage right away, and
    /// poison only adds to a total applied once after the loop.
    /// </summary>
    public void StatusEffectCheck()
    {
        turnMod = string.Empty;
        double newDPS = 0;
        for (int i = 0; i < statusEffects.Count; i++)
        {
            // Major bosses get 0.3 extra removal chance, but only for the stun effect and effect
            // 6.
            float MajorBossResist = 0;
            if (isMajorBoss)
            {
                
                if (statusEffects[i].effectNumber == (int)PrimaryData.STATUS_EFFECT.STUN || statusEffects[i].effectNumber == 6)
                {
                    MajorBossResist += 0.3f;
                }
            }

            // The effect ages before the removal roll, so the turn count it uses already includes
            // this turn.
            statusEffects[i].AddTurn();
            if (PrimaryData.Rand.NextDouble() < MajorBossResist + statusEffects[i].RemovalChance())
            {
                // Removing at i shifts later entries down. The i-- makes the loop revisit the same
                // index, so no effect is skipped.
                statusEffects.RemoveAt(i);
                // The health bar is refreshed so the element icon comes back if this was the last
                // effect.
                SetHealthBar();

                TextScript.ShowExclamText("RECOVERED!", Color.white, this.gameObject.transform, null, this);
                i--;
                continue;
            }

            if (statusEffects[i].effectNumber == (int)PrimaryData.STATUS_EFFECT.STUN)
            {
                // TakeTurn returns on "skipped" without scheduling anything, so this coroutine is
                // what moves the battle on after a stun.
                StartCoroutine(Battle.NextTurnAfterTime(1.25f / PrimaryData.SpeedMultiplier));
                TextScript.ShowExclamText("STUNNED!", Color.yellow, this.gameObject.transform, null, this);
                turnMod = "skipped";
            }
            else if (statusEffects[i].effectNumber == (int)PrimaryData.STATUS_EFFECT.POISON)
            {
                // Poison is summed here and applied once after the loop, so several poison entries
                // make one larger hit.
                newDPS += 0.09f;
            }
            else if (statusEffects[i].effectNumber == 5) //bleed
            {
                // Bleed damage equals the enemy level, with a minimum of 1. It uses trait 1, the
                // trait that physical immunity and HiDef act on in DamageEnemy.
                IdleNumber enemyLevelIn = new IdleNumber(enemyLevel);
                if (!enemyLevelIn.IsGreaterThanOrEqualTo(1))
                {
                    enemyLevelIn = new IdleNumber(1);
                }
                DamageEnemy(enemyLevelIn, new ElementalTrait(1), null);
                TextScript.ShowExclamText("BLEEDING!", Color.red, this.gameObject.transform, null, this);
            }
        }

        // Example: two poison entries give 0.18. Against a max health of 1000 that deals 180
        // damage with trait 7, and the minimum is 1.
        if (newDPS > 0)
        {
            if (newDPS > MaxPoisonPercent)
            {
                newDPS = MaxPoisonPercent;
            }
            IdleNumber amount = new IdleNumber(maxHealth.toDouble() * newDPS);       
            if (!amount.IsGreaterThanOrEqualTo(1))
            {
                amount = new IdleNumber(1);
            }
            DamageEnemy(amount, new ElementalTrait(7), null);
            TextScript.ShowExclamText("POISONED!", Color.green, this.gameObject.transform, null, this);
        }
    }

    /// <summary>
    /// Puts the element sprite back and sets its alpha to the health fraction, so 250 of 1000
    /// health gives 0.25.
    /// </summary>
    public void RemoveStatusEffect()
    {
        transform.gameObject.transform.Find("ElementImage").transform.GetComponent<Image>().sprite = element.Image();
        Color imgColor = transform.gameObject.transform.Find("ElementImage").transform.GetComponent<Image>().color;
        transform.gameObject.transform.Find("ElementImage").transform.GetComponent<Image>().color = new Color(imgColor.r, imgColor.g, imgColor.b,(float)(currentHealth.toDouble() / maxHealth.toDouble()));
    }

    /// <summary>
    /// Acts on a player's choice of this enemy in three battle states. At the start of a turn it
    /// runs a skill that can target enemies, or a normal attack. While using an item it applies an
    /// item that can target enemies. From the initial choice, while the hero's buttons are shown,
    /// it runs a direct attack.
    /// </summary>
    public void mouseEntered()
    {
        if (done)
        {
            return;
        }
        if (Battle.CurrentState == Battle.BattleState.PlayerStartTurn)
        {
            if (!Battle.usingSkill || Battle.CurrentHero.heroData.Skill.CanTargetEnemy())
            {
                // The state changes before anything resolves, so a second press on any enemy no
                // longer matches this branch and the hero acts once.
                Battle.CurrentState = Battle.BattleState.PlayerAttacked;
                if ( Battle.usingSkill)
                {
                    Battle.skillBeingUsed.Process(this);
                }
                else
                {
                    // Swing count is 1, plus 1 for a Quick Strike weapon, plus 2 for Cerberus'
                    // Collar, plus hydraHeads minus 1. For example, Quick Strike with two hydra
                    // heads gives 3 swings.
                    int numAttacks = 1;
                    if (Battle.CurrentHero.heroData.weapon != null && Battle.CurrentHero.heroData.weapon.Name().Contains("Quick Strike"))
                    {
                        numAttacks += 1;
                    }
                    if (Battle.CurrentHero.heroData.helmet != null && Battle.CurrentHero.heroData.helmet.Name().Contains("Cerberus' Collar"))
                    {
                        numAttacks += 2;
                    }
                    numAttacks += Battle.CurrentHero.hydraHeads - 1;

                    for (int i = 0; i < numAttacks; i++)
                    {
                        Battle.CurrentHero.Attack(this);
                    }
                }
                // Cleared after either path, so the next turn starts as a plain attack unless a
                // skill is chosen again.
                Battle.usingSkill = false;
                
                
            
                Battle.CurrentHero.HideButtons();
            }
        }
        else if(Battle.CurrentState == Battle.BattleState.PlayerUsingItem && Battle.consumableItem.itemCanTargetEnemy)
        {
            // The state moves straight to PlayerHasActed. Item use does not pass through
            // PlayerAttacked.
            Battle.CurrentState = Battle.BattleState.PlayerHasActed;
            Battle.CurrentHero.HideButtons();
            Battle.consumableItem.ProcessConsumable(this);
            Battle.usingItem = false;
        }
        else if(Battle.CurrentState == Battle.BattleState.PlayerInitialChoice && Battle.CurrentHero.buttonsOn)
        {
            Battle.CurrentHero.HideButtons();
            Battle.CurrentState = Battle.BattleState.PlayerAttacked;

            // Same swing count as the start-of-turn branch.
            int numAttacks = 1;
            if (Battle.CurrentHero.heroData.weapon != null && Battle.CurrentHero.heroData.weapon.Name().Contains("Quick Strike"))
            {
                numAttacks += 1;
            }
            if (Battle.CurrentHero.heroData.helmet != null && Battle.CurrentHero.heroData.helmet.Name().Contains("Cerberus' Collar"))
            {
                numAttacks += 2;
            }
            numAttacks += Battle.CurrentHero.hydraHeads - 1;

            for (int i = 0; i < numAttacks; i++)
            {

                // A weapon whose prefix starts with "Massive" turns each swing into one attack on
                // every living enemy, and the list is fetched again for each swing.
                if (Battle.CurrentHero.heroData.weapon != null && Battle.CurrentHero.heroData.weapon._prefix.StartsWith("Massive"))
                {
                    foreach (var livingE in Battle.livingEnemies())
                    {
                        Battle.CurrentHero.Attack(livingE);
                    }
                }
                else
                {
                    Battle.CurrentHero.Attack(this);
                }
            }

            Battle.usingSkill = false;
        }
    }

    /// <summary>
    /// Coroutine for one hero hit. It grabs the living-hero list before the wait, so the index
    /// refers to the order at scheduling time. Afterwards it deals a fresh Attack roll, returns
    /// spike damage, and applies the on-hit ailments tied to this enemy's name and flags.
    /// </summary>
    IEnumerator DamagePlayerAfterDelay(int livingHeroIndex, float time)
    {
        List<HeroScript> livingHeroes = Battle.livingHeroes();
        yield return new WaitForSeconds(time);
        HeroScript h = livingHeroes[livingHeroIndex];
        h.DamageHero(Attack(), element, true);

        // Spike damage is the flat Spikes value plus SpikePercentage percent of another Attack
        // roll, with a minimum of 1. For example, 10 flat plus 20 percent of 300 gives 70. The
        // hero is passed as the source, so this enemy's Thorns can hit back at it.
        if (h.heroData.Spikes().IsGreaterThanOrEqualTo(1) || h.heroData.SpikePercentage() > 0)
        {
            IdleNumber dmg = new IdleNumber(h.heroData.Spikes());
            dmg.AddNumber((int)(Attack().toDouble() * (h.heroData.SpikePercentage() / 100)));
            if (!dmg.IsGreaterThanOrEqualTo(1))
            {
                dmg = new IdleNumber(1);
            }
            DamageEnemy(dmg, new ElementalTrait(1), h);
        }

        // Any name containing "Sea Drake" makes three independent ailment attempts per hit.
        if (name.Contains("Sea Drake"))
        {
            if (h.heroData.StatusEffectResistRoll() < 0.5 && !h.heroData.ImmuneTo(2))
            {
                h.AddStatusEffect(new StatusEffect(2));
            }
            if (h.heroData.StatusEffectResistRoll() < 0.5 && !h.heroData.ImmuneTo(1) && !h.hasStatusEffect(1))
            {
                h.AddStatusEffect(new StatusEffect(1));
            }
            if (!h.heroData.ImmuneTo(12))
            {
                // Here effect 12 lands if the resist roll is under 0.5 or a separate coin flip
                // succeeds, so it lands more often than the other two.
                if (h.heroData.StatusEffectResistRoll() < 0.5 || PrimaryData.Rand.NextDouble() < 0.5)
                {
                    h.AddStatusEffect(new StatusEffect(12));
                }
            }
        }
        if (Blinder)
        {
            // Under the BEE timeline, immunity to effect 12 is bypassed 55 percent of the time.
            // The inner roll still applies.
            if (!h.heroData.ImmuneTo(12) || (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_BEE) && PrimaryData.Rand.NextDouble() < 0.55))
            {
                if (h.heroData.StatusEffectResistRoll() < 0.5 || PrimaryData.Rand.NextDouble() < 0.33)
                {
                    h.AddStatusEffect(new StatusEffect(12));
                }
            }
        }
        // No resist roll applies here, only immunity. The BEE timeline can bypass immunity to
        // effect 2 (33 percent) and to effect 1 (55 percent), and effect 7 is added every time.
        if (StrongPoisoner || (DW && DWStage == DW_STAGE_AILMENT))
        {
            if (!h.heroData.ImmuneTo(2) || (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_BEE) && PrimaryData.Rand.NextDouble() < 0.33))
            {
                h.AddStatusEffect(new StatusEffect(2));
            }
            if ((!h.heroData.ImmuneTo(1) && !h.hasStatusEffect(1)) || (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_BEE) && PrimaryData.Rand.NextDouble() < 0.55))
            {
                h.AddStatusEffect(new StatusEffect(1));
            }

            h.AddStatusEffect(new StatusEffect(7));
        }
        // The slow needs a resist roll under 0.5, no immunity and no existing effect 1, so it
        // never stacks.
        if (SlowEffect && h.heroData.StatusEffectResistRoll() < 0.5 && !h.heroData.ImmuneTo(1) && !h.hasStatusEffect(1))
        {
            h.AddStatusEffect(new StatusEffect(1));
        }
        if (Poisoner)
        {
            // Poison needs a resist roll under 0.25. Heroes whose skill or gem skill name contains
            // "Machine", or who are immune, show IMMUNE instead.
            if (h.heroData.StatusEffectResistRoll() < 0.25)
            {
                if (!h.heroData.SkillB.skillname.Contains("Machine") && !h.heroData.GemSkillName().Contains("Machine") && !h.heroData.ImmuneTo(2))
                {
                    h.AddStatusEffect(new StatusEffect(2));
                }
                else
                {
                    TextScript.ShowExclamText("IMMUNE!", Color.green, h.transform, h, null);
                }
            }
        }
        // When this 30 percent roll lands, yield break ends the coroutine, so a name that also
        // contains "Malus" skips the check below.
        if (name.Contains("Mushroom Troll") || name.Contains("Lich") || name.Contains("Fire Crab"))
        {
            if (h.heroData.StatusEffectResistRoll() < 0.3)
            {
                if (h.heroData.ImmuneTo(12))
                {
                    TextScript.ShowExclamText("IMMUNE!", Color.green, h.transform, h, null);
                }
                else
                {
                    h.AddStatusEffect(new StatusEffect(12));
                }
                yield break;
            }
        }

        if (name.Contains("Malus"))
        {
            if (h.heroData.StatusEffectResistRoll() < 0.4)
            {
                if (h.heroData.ImmuneTo(12))
                {
                    TextScript.ShowExclamText("IMMUNE!", Color.green, h.transform, h, null);
                }
                else
                {
                    h.AddStatusEffect(new StatusEffect(12));
                }
            }
        }

    }

    /// <summary>
    /// Unity's overloaded equality makes a destroyed component compare equal to null, which guards
    /// against a hit landing after destruction.
    /// </summary>
    void showHitAnimation()
    {
        if (!PrimaryData.dataMode)
        {
            if (this != null)
            {
                this.transform.gameObject.GetComponent<Animator>().SetTrigger("Hit");
            }
        }
    }

    /// <summary>
    /// Runs before any other method can call ShowExclamText, so the cached text and animator are
    /// ready.
    /// </summary>
    void Awake()
    {
        ExclamText = transform.transform.Find("ExclamText").transform.GetComponent<Text>();
        ExclamTextAnimator = transform.transform.Find("ExclamText").transform.GetComponent<Animator>();
    }
 
    // Use this for initialization
    void Start()
    {
        if (PrimaryData.dataMode)
        {
            transform.GetComponent<Animator>().enabled = false;
        }
    }

    /// <summary>
    /// Rolls minAttack + r × (range + 1), where r is in [0, 1). For example, 10 to 20 yields values
    /// from 10 up to just under 21. Each entry of the Attack effect divides the range by 2 per
    /// entry, so one halves it and two quarter it. The DW charge stage multiplies it by 4.
    /// </summary>
    IdleNumber Attack()
    {
        double attackDif = maxAttack.toDouble() - minAttack.toDouble();
        if (statusEffects.Where(x => x.effectNumber == (int)STATUS_EFFECTS.IMMOBILE).Count() > 0)
        {
            attackDif /= (float)(statusEffects.Where(x => x.effectNumber == (int)STATUS_EFFECTS.IMMOBILE).Count() * 2);
        }
        if (DW && DWStage == DW_STAGE_CHARGE) attackDif *= 4;
        return new IdleNumber(minAttack.toDouble() + PrimaryData.Rand.NextDouble() * (attackDif + 1));
    }

    /// <summary>
    /// Runs this enemy's turn. It checks status effects first, heals if it regenerates, and handles
    /// a stun or effect 6. Otherwise it picks a hero target, attacks with possible extra hits,
    /// applies hero counter-effects, and schedules the next turn.
    /// </summary>
    public void TakeTurn()
    {
        // With no living heroes it returns without scheduling another turn.
        if (Battle.livingHeroes().Count < 1)
        {
            return;
        }
        StatusEffectCheck();
        // If poison or bleed in StatusEffectCheck killed the enemy, it only schedules the next
        // turn after a short pause.
        if (!currentHealth.IsGreaterThanOrEqualTo(1))
        {
            StartCoroutine(Battle.NextTurnAfterTime(0.25f / PrimaryData.SpeedMultiplier));
            return;
        }
        
        // Regen heals 10 percent of max health only while below full. The DW heal stage heals
        // every turn, and HealEnemy clamps that to the missing health.
        if (Regen && !currentHealth.IsGreaterThanOrEqualTo(maxHealth))
        {
            HealEnemy(new IdleNumber(maxHealth.toDouble() / 10));
        }
        else if (DW && DWStage == DW_STAGE_HEAL)
        {
            HealEnemy(new IdleNumber(maxHealth.toDouble() / 10));
        }

        if(turnMod == "skipped")
        {
            return;
        }

        // With effect 6 the enemy loses the turn 33 percent of the time. Otherwise it attacks a
        // random other living enemy with its own element, and it needs at least two living enemies
        // to do so.
        if (statusEffects.Where(x => x.effectNumber == 6).Count() > 0)
        {
            TextScript.ShowExclamText("CHARMED!", Color.red, this.gameObject.transform, null, this);
            if (PrimaryData.Rand.NextDouble() < 0.33)
            {
                StartCoroutine(Battle.NextTurnAfterTime(1f / PrimaryData.SpeedMultiplier));
                return;
            }

            if (Battle.livingEnemies().Count() < 2)
            {
                StartCoroutine(Battle.NextTurnAfterTime(1f / PrimaryData.SpeedMultiplier));
                return;
            }

            int randomTarget = PrimaryData.Rand.Next(Battle.livingEnemies().Count());
            // With two or more living enemies this re-roll loop will eventually land on one that
            // is not this enemy.
            while(Battle.livingEnemies()[randomTarget] == this)
            {
                randomTarget = PrimaryData.Rand.Next(Battle.livingEnemies().Count());
            }

            Battle.livingEnemies()[randomTarget].DamageEnemy(Attack(), this.element, null);

            if (!PrimaryData.dataMode)
            {
                transform.gameObject.GetComponent<Animator>().SetTrigger("Attack3");
                WholeHealthBar.gameObject.SetActive(false);
                ElementImage.gameObject.SetActive(false);
                StartCoroutine(ShowHealthBarAfterTime(0.75f));
            }
            StartCoroutine(Battle.NextTurnAfterTime(1f / PrimaryData.SpeedMultiplier));
            return;
        }

        // Heroes are scanned in order. The first hero with effect 14 is always chosen. Otherwise
        // each equipment piece with an aggro prefix bonus, and the "Machine, Iron Will" passive,
        // each give a 50 percent chance to claim the hit, so earlier heroes win ties. If none
        // claim it, the target is uniform random.
        List<HeroScript> livingHeroes = Battle.livingHeroes();
        int target = 0;

        bool foundTarget = false;
        for(int i = 0; i < livingHeroes.Count; i++)
        {
            if (livingHeroes[i].hasStatusEffect(14))
            {
                target = i;
                foundTarget = true;
                break;
            }
            foreach(var en in livingHeroes[i].heroData.AllEquipment())
            {
                if (en.PrefixAggroBonus() > 0 && PrimaryData.Rand.NextDouble() < 0.5)
                {
                    foundTarget = true;
                    target = i;
                    break;
                }
            }
            if(livingHeroes[i].heroData.HasPassive("Machine, Iron Will") && PrimaryData.Rand.NextDouble() < 0.5)
            {
                foundTarget = true;
                target = i;
                break;
            }
            if (foundTarget)
            {
                break;
            }
        }
        if (!foundTarget)
        {
            target = PrimaryData.Rand.Next(livingHeroes.Count);
        }

        // A target with Attraction or Stealth triggers one uniform re-roll, which can pick the
        // same hero again.
        if (livingHeroes[target].heroData.HasPassive("Attraction") || livingHeroes[target].heroData.HasPassive("Stealth"))
        {
            target = PrimaryData.Rand.Next(livingHeroes.Count);
            
        }

        // If the target is not protecting, the first protecting hero takes the hit instead and its
        // protecting flag is used up.
        if (!livingHeroes[target].protecting)
        {
            for(int i = 0; i < livingHeroes.Count; i++)
            {
                if (livingHeroes[i].protecting)
                {
                    TextScript.ShowExclamText("PROTECTED!", Color.cyan, livingHeroes[i].transform, livingHeroes[i], null);
                    target = i;
                    livingHeroes[i].protecting = false;
                    break;
                }
            }
            
        }

        // This indexes a fresh call to Battle.livingHeroes() with the index picked from the
        // earlier list, so both calls must return heroes in the same order.
        if (!Battle.livingHeroes()[target].heroData.Dodged(Agility, 1f)) {
            // A reflecting hero sends this enemy's own attack roll back at it, with that hero as
            // the source.
            if (Battle.livingHeroes()[target].ReflectsDamage())
            {
                DamageEnemy(Attack(), this.element, Battle.livingHeroes()[target]);
                TextScript.ShowExclamText("Reflected!", Color.cyan, Battle.livingHeroes()[target].transform.Find("StatusImage").transform, Battle.livingHeroes()[target],null);
            }
            else
            {
                StartCoroutine(DamagePlayerAfterDelay(target, 0.5f / PrimaryData.SpeedMultiplier));
            }
        }
        else
        {
            TextScript.ShowExclamText("Dodged!", Color.cyan, Battle.livingHeroes()[target].StatusImageTransform , Battle.livingHeroes()[target], null);
        }

        // Extra hits are allowed outside DW, and in the normal, thorns and ailment stages. In the
        // charge stage they only come on the third turn: DWTurnsAtStage is 0, then 1, then 2, and
        // ProcessDWStage advances the stage after that turn.
        if (!DW || DWStage == DW_STAGE_NORMAL || (DWStage == DW_STAGE_CHARGE && DWTurnsAtStage >= 2) || DWStage == DW_STAGE_THORNS || DWStage == DW_STAGE_AILMENT) 
        { 
            // PartySweep attacks every other living hero, each with its own dodge roll and its own
            // delayed hit.
            if (PartySweep)
            {
                for (int i = 0; i < Battle.livingHeroes().Count; i++)
                {
                    if (i != target)
                    {
                        if (!Battle.livingHeroes()[i].heroData.Dodged(Agility, 1f))
                        {
                            StartCoroutine(DamagePlayerAfterDelay(i, 0.5f / PrimaryData.SpeedMultiplier));
                        }
                        else
                        {
                            TextScript.ShowExclamText("Dodged!", Color.cyan, Battle.livingHeroes()[i].transform.Find("StatusImage").transform, Battle.livingHeroes()[i], null);
                            SoundEffectScript.PlayDodge();
                        }
                    }
                }
            }
            else if (DoubleAttack && Battle.livingHeroes().Count > 1)
            {
                int secondTarget = PrimaryData.Rand.Next(livingHeroes.Count);
                while (secondTarget == target)
                {
                    secondTarget = PrimaryData.Rand.Next(livingHeroes.Count);
                }
                if (!Battle.livingHeroes()[secondTarget].heroData.Dodged(Agility, 1f))
                {
                    StartCoroutine(DamagePlayerAfterDelay(secondTarget, 0.5f / PrimaryData.SpeedMultiplier));
                }
                else
                {
                    TextScript.ShowExclamText("Dodged!", Color.cyan, Battle.livingHeroes()[secondTarget].transform.Find("StatusImage").transform, Battle.livingHeroes()[secondTarget], null);
                    SoundEffectScript.PlayDodge();
                }

            }
        }
        // The target's slot among the first three heroes picks the attack animation. Any other
        // hero gets Attack4.
        int heroClass = 0;
        if(Battle.livingHeroes()[target].heroData == PrimaryData.hero1)
        {
            heroClass = 0;
        }
        else if (Battle.livingHeroes()[target].heroData == PrimaryData.hero2)
        {
            heroClass = 1;
        }
        else if (Battle.livingHeroes()[target].heroData == PrimaryData.hero3)
        {
            heroClass = 2;
        }
        else
        {
            heroClass = 3;
        }


        if (!PrimaryData.dataMode)
        {
            switch (heroClass)
            {
                case 0:
                    transform.gameObject.GetComponent<Animator>().SetTrigger("Attack1");
                    break;
                case 1:
                    transform.gameObject.GetComponent<Animator>().SetTrigger("Attack2");
                    break;
                case 2:
                    transform.gameObject.GetComponent<Animator>().SetTrigger("Attack3");
                    break;
                case 3:
                    transform.gameObject.GetComponent<Animator>().SetTrigger("Attack4");
                    break;
            }

            // The health bar and icon are hidden during the attack animation and come back after
            // 0.75 seconds.
            WholeHealthBar.gameObject.SetActive(false);
            ElementImage.gameObject.SetActive(false);
            StartCoroutine(ShowHealthBarAfterTime(0.75f));
        }

        // Deadly Stare on the target tries to apply effect 1 to this enemy. The chance is 0.925,
        // halved for mini bosses and quartered for major bosses, so a major boss faces 0.23125.
        // The flag is used up whether or not it lands.
        if (Battle.livingHeroes()[target].hasDeadlyStare)
        {
            float inflictChance = 0.925f;
            if (isMiniBoss)
            {
                inflictChance *=0.5f;
            }
            if (isMajorBoss)
            {
                inflictChance *= 0.25f;
            }

            if (!StatusEffectResisted(1, inflictChance))
            {
                AddStatusEffect(1);
                TextScript.ShowTempLabel("Deadly Stare!",1.25f);
            }
            Battle.livingHeroes()[target].hasDeadlyStare = false;
        }

        // Every living hero with spores tries on each enemy turn, and the flag is never used up.
        // For example, the base 0.43 plus the cube root of 1000 Spirit divided by 100 gives 0.53
        // before resistance.
        foreach (var hero in Battle.livingHeroes())
        {
            if (hero.hasSpores)
            {
                float inflictChance = 0.43f;
                if (isMiniBoss)
                {
                    inflictChance *= 0.5f;
                }
                if (isMajorBoss)
                {
                    inflictChance *= 0.25f;
                }

                inflictChance += (float)(Math.Pow(hero.heroData.Spirit().toDouble(), 0.333) / 100f);

                if (!StatusEffectResisted(2, inflictChance))
                {
                    AddStatusEffect(2);
                    TextScript.ShowTempLabel("Spores!", 1.25f);
                }
            }
        }

        // A TripleTurn enemy steps Battle.currentTurnIndex back by one, never below 0, before the
        // shorter 0.8 second advance. It does this twice, and the third turn resets the counter
        // and uses the normal 1 second advance.
        if (TripleTurn && tripleTurnsTaken < 2)
        {
            tripleTurnsTaken++;
            StartCoroutine(Battle.NextTurnAfterTime(0.8f / PrimaryData.SpeedMultiplier));
            Battle.currentTurnIndex--;
            if (Battle.currentTurnIndex < 0)
            {
                Battle.currentTurnIndex = 0;
            }
        }
        else
        {
            tripleTurnsTaken = 0;
            StartCoroutine(Battle.NextTurnAfterTime(1f / PrimaryData.SpeedMultiplier));
        }

        // Stages only advance on turns that reach this point. The early returns for stun, effect
        // 6, ailment death and no living heroes skip it.
        if (DW)
        {
            ProcessDWStage();
        }
    }

    /// <summary>
    /// After three turns the stage moves on in the order normal, thorns, charge, heal, ailment,
    /// then back to normal, so one full cycle takes 15 turns. The phase sprite on both the Image
    /// and Image2 children is reloaded from Resources to match.
    /// </summary>
    void ProcessDWStage()
    {
        DWTurnsAtStage++;
        if (DWTurnsAtStage >= 3)
        {
            DWTurnsAtStage = 0;
            DWStage++;
            if (DWStage > DW_STAGE_AILMENT)
            {
                DWStage = DW_STAGE_NORMAL;
            }

            switch (DWStage)
            {
                case DW_STAGE_NORMAL:
                    transform.Find("Image/DWPhase").GetComponent<Image>().sprite = Resources.Load<Sprite>("EnemySprites/DWPhases/DWNormalPhase");
                    transform.Find("Image2/DWPhase").GetComponent<Image>().sprite = Resources.Load<Sprite>("EnemySprites/DWPhases/DWNormalPhase");
                    break;
                case DW_STAGE_AILMENT:
                    transform.Find("Image/DWPhase").GetComponent<Image>().sprite = Resources.Load<Sprite>("EnemySprites/DWPhases/DWAilmentPhase");
                    transform.Find("Image2/DWPhase").GetComponent<Image>().sprite = Resources.Load<Sprite>("EnemySprites/DWPhases/DWAilmentPhase");
                    break;
                case DW_STAGE_CHARGE:
                    transform.Find("Image/DWPhase").GetComponent<Image>().sprite = Resources.Load<Sprite>("EnemySprites/DWPhases/DWChargePhase");
                    transform.Find("Image2/DWPhase").GetComponent<Image>().sprite = Resources.Load<Sprite>("EnemySprites/DWPhases/DWChargePhase");
                    break;
                case DW_STAGE_HEAL:
                    transform.Find("Image/DWPhase").GetComponent<Image>().sprite = Resources.Load<Sprite>("EnemySprites/DWPhases/DWHealPhase");
                    transform.Find("Image2/DWPhase").GetComponent<Image>().sprite = Resources.Load<Sprite>("EnemySprites/DWPhases/DWHealPhase");
                    break;
                case DW_STAGE_THORNS:
                    transform.Find("Image/DWPhase").GetComponent<Image>().sprite = Resources.Load<Sprite>("EnemySprites/DWPhases/DWThornsPhase");
                    transform.Find("Image2/DWPhase").GetComponent<Image>().sprite = Resources.Load<Sprite>("EnemySprites/DWPhases/DWThornsPhase");
                    break;
            }
        }
    }

    /// <summary>
    /// Undoes the hiding done in TakeTurn after the given delay, unless the enemy object is gone by
    /// then.
    /// </summary>
    IEnumerator ShowHealthBarAfterTime(float time)
    {
        yield return new WaitForSeconds(time);
        if (gameObject != null)
        {
            WholeHealthBar.gameObject.SetActive(true);
            ElementImage.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Refreshes the bar width, the health text and, when no status effects are active, the element
    /// icon and tint. It returns early on a destroyed component and floors negative health at 0.
    /// </summary>
    private void SetHealthBar()
    {
        if(this == null)
        {
            return;
        }

        if (!currentHealth.IsGreaterThanOrEqualTo(0))
        {
            currentHealth = new IdleNumber(0);
        }

        // Example: 300 of 1200 health gives 0.25, so the bar below becomes 54 pixels wide and 9
        // high.
        float percentOfHealth = (float)(currentHealth.toDouble() / maxHealth.toDouble());

        if (healthBar == null)
        {
            healthBar = gameObject.transform.Find("ImageEnemyHealth").transform.Find("HealthBar").gameObject;
            ElementImage = gameObject.transform.Find("ElementImage").gameObject;
            WholeHealthBar = gameObject.transform.Find("ImageEnemyHealth").gameObject;
        }

        // Reached only if SetElement has not cached the text yet. This lookup goes through
        // ImageEnemyHealth, while SetElement looks for HealthText directly under the enemy.
        if (healthText == null)
        {
            foreach (var hdata in PrimaryData.HeroList())
            {
                if (hdata.HasPassive("He Knows"))
                {
                    gameObject.transform.Find("ImageEnemyHealth").transform.Find("HealthText").gameObject.SetActive(true);
                }
            }
            healthText = gameObject.transform.Find("ImageEnemyHealth").transform.Find("HealthText").gameObject;
        }

        healthBar.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(hbarMaxPixels * percentOfHealth, 9);

        healthText.transform.GetComponent<Text>().text = currentHealth.StringVersionC() + "/" + maxHealth.StringVersionC() + " HP";
        // Status-effect icons stay on top while any effect is active. Only with an empty list is
        // the element sprite restored, with its alpha following the health fraction.
        if (statusEffects.Count == 0)
        {
            transform.gameObject.transform.Find("ElementImage").transform.GetComponent<Image>().sprite = element.Image();
            Color chColor = element.color();
            transform.gameObject.transform.Find("ImageEnemyHealth").transform.Find("HealthBar").transform.GetComponent<Image>().color = new Color(chColor.r, chColor.g, chColor.b, 0.8f);
            transform.gameObject.transform.Find("ElementImage").transform.GetComponent<Image>().color = new Color(chColor.r, chColor.g, chColor.b, (float)(currentHealth.toDouble() / maxHealth.toDouble()));
        }   
    }

    public void HealEnemy(IdleNumber amount)
    {
        // Heals the enemy by 'amount'
        IdleNumber healthMissing = new IdleNumber(maxHealth);
        // Heals are clamped to the missing health. For example, 950 of 1000 with a 100 heal
        // restores 50, and at full health the amount becomes 0.
        healthMissing.SubtractNumber(currentHealth);

        if (amount.IsGreaterThanOrEqualTo(healthMissing))
        {
            amount = new IdleNumber(healthMissing);
        }

        // A floating "+amount" popup is created as a child of the enemy and destroyed after a
        // delay.
        GameObject dmg = (GameObject)Instantiate(Resources.Load("DamagePrefab"));
        dmg.transform.Find("Text").GetComponent<Text>().color = new Color(0, 255, 0, 1);
        dmg.transform.Find("Text").transform.GetComponent<Text>().text = "+" + amount.StringVersionC();

        dmg.transform.SetParent(gameObject.transform, false);

        dmg.transform.GetComponent<RectTransform>().anchoredPosition = new UnityEngine.Vector2(0, 0);

        // Both the animation speed and the lifetime follow SpeedMultiplier. At speed 2 the
        // animation runs at 0.33 and the popup is removed after 1.5 seconds.
        dmg.transform.GetComponent<Animator>().speed = 0.33f * PrimaryData.SpeedMultiplier / 2;

        UnityEngine.Object.Destroy(dmg, 1.5f / (PrimaryData.SpeedMultiplier / 2));
        currentHealth.AddNumber(amount);
        SetHealthBar();
    }

    /// <summary>
    /// Decides what this kill drops and stores it in lootItem, where null means gold. Fixed rules
    /// run first, in order: the Star Serpent in the SPACE level, then Dragon drops. After that
    /// comes the general roll, where heroes, run history and passives change the no-loot chance and
    /// the rarity. A true argument, used when stealing, removes the no-loot chance for normal
    /// enemies.
    /// </summary>
    public void setLoot(bool currentlyStealing)
    {
        // A Star Serpent in the SPACE level never reaches the general roll. A non-boss drops
        // nothing, and a boss gets a timeline item, a fixed reward for a new dimension, or a
        // random gem.
        if (Level.level == Level.SPACE && name == "Star Serpent") //Space Serpent #1
        {
            if (isMajorBoss) 
            {
                if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_OMNI)) //Omnistone
                {
                    lootItem = new Item("Omnistone Omega", string.Empty, string.Empty, Color.white, Item.CONSUMABLE, 0, 1);
                    return;
                }
                if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_PRISMATIC)) //Crystal Dust
                {
                    lootItem = new Item("Jeweler's Dust", string.Empty, string.Empty, Color.white, Item.CONSUMABLE, 0, 1f);
                    return;
                }

                // The dimension is recorded before the reward is chosen, so the fixed rewards
                // below drop only once per dimension.
                if (!PrimaryData.SpaceSerpentsBeaten.Contains(PrimaryData.Dimension()))
                {
                    PrimaryData.SpaceSerpentsBeaten.Add(PrimaryData.Dimension());

                    //Passive Loot
                    if (PrimaryData.timesDimensionWarped == 59)
                    {
                        // Specific warp counts (9, 19, and so on) are checked before the
                        // last-digit rules, so those counts give these gems or the weapons below
                        // and never the ingots or tablets.
                        lootItem = new Item("Passive Skill Gem", string.Empty, "Fiery Breath II", Color.white, Item.SKILL_GEM, 0, 1);
                        return;
                    }
                    if (PrimaryData.timesDimensionWarped == 19)
                    {
                        lootItem = new Item("Passive Skill Gem", string.Empty, "Fortification II", Color.white, Item.SKILL_GEM, 0, 1);
                        return;
                    }
                    if (PrimaryData.timesDimensionWarped == 49)
                    {
                        lootItem = new Item("Passive Skill Gem", string.Empty, "Spiritual Resonance II", Color.white, Item.SKILL_GEM, 0, 1);
                        return;
                    }
                    if (PrimaryData.timesDimensionWarped == 39)
                    {
                        lootItem = new Item("Passive Skill Gem", string.Empty, "Eyes on the Prize II", Color.white, Item.SKILL_GEM, 0, 1);
                        return;
                    }
                    if (PrimaryData.timesDimensionWarped == 29)
                    {
                        lootItem = new Item("Passive Skill Gem", string.Empty, "Pump Up II", Color.white, Item.SKILL_GEM, 0, 1);
                        return;
                    }
                    if (PrimaryData.timesDimensionWarped == 69)
                    {
                        lootItem = new Item("Passive Skill Gem", string.Empty, "Galloping II", Color.white, Item.SKILL_GEM, 0, 1);
                        return;
                    }
                    if (PrimaryData.timesDimensionWarped == 9)
                    {
                        lootItem = new Item("Passive Skill Gem", string.Empty, "Willpower II", Color.white, Item.SKILL_GEM, 0, 1);
                        return;
                    }
                    if (PrimaryData.timesDimensionWarped == 99)
                    {
                        lootItem = new Item("Passive Skill Gem", string.Empty, "Dimensional Manipulation II", Color.white, Item.SKILL_GEM, 0, 1);
                        return;
                    }
                    if (PrimaryData.timesDimensionWarped == 89)
                    {
                        lootItem = new Item("Passive Skill Gem", string.Empty, "Fiery Breath III", Color.white, Item.SKILL_GEM, 0, 1);
                        return;
                    }
                    if (PrimaryData.timesDimensionWarped == 199)
                    {
                        lootItem = new Item("Passive Skill Gem", string.Empty, "Dimensional Manipulation III", Color.white, Item.SKILL_GEM, 0, 1);
                        return;
                    }

                    //Legendary Weapon Free Loot
                    if (PrimaryData.timesDimensionWarped == 24)
                    {
                        lootItem = new Item("Excalibur II", string.Empty, string.Empty, Color.white, Item.WEAPON, 0, 1 + PrimaryData.Rand.NextDouble());
                        return;
                    }
                    if (PrimaryData.timesDimensionWarped == 44)
                    {
                        lootItem = new Item("Dragon Claw", string.Empty, string.Empty, Color.white, Item.WEAPON, 0, 1 + PrimaryData.Rand.NextDouble());
                        return;
                    }
                    if (PrimaryData.timesDimensionWarped == 64)
                    {
                        lootItem = new Item("Merlin's Wand", string.Empty, string.Empty, Color.white, Item.WEAPON, 0, 1 + PrimaryData.Rand.NextDouble());
                        return;
                    }
                    if (PrimaryData.timesDimensionWarped == 84)
                    {
                        lootItem = new Item("Thor's Breastplate", string.Empty, string.Empty, Color.white, Item.ARMOUR, 0, 1 + PrimaryData.Rand.NextDouble());
                        return;
                    }

                    // Warp counts ending in 1 or 6 give an ingot graded by warp count: below 5
                    // Iron, below 15 Steel, below 25 Orichalcum, otherwise Mithril. For example,
                    // 16 gives Orichalcum.
                    if (PrimaryData.timesDimensionWarped % 10 == 1 || PrimaryData.timesDimensionWarped % 10 == 6) //Ingot
                    {
                        if (PrimaryData.timesDimensionWarped < 5)
                        {
                            lootItem = new Item("Iron Ingot", string.Empty, string.Empty, Color.white, Item.CONSUMABLE, 0, 1+PrimaryData.Rand.NextDouble());
                        }
                        else if (PrimaryData.timesDimensionWarped < 15)
                        {
                            lootItem = new Item("Steel Ingot", string.Empty, string.Empty, Color.white, Item.CONSUMABLE, 0, 1 + PrimaryData.Rand.NextDouble());
                        }
                        else if (PrimaryData.timesDimensionWarped < 25)
                        {
                            lootItem = new Item("Orichalcum Ingot", string.Empty, string.Empty, Color.white, Item.CONSUMABLE, 0, 1 + PrimaryData.Rand.NextDouble());
                        }
                        else
                        {
                            lootItem = new Item("Mithril Ingot", string.Empty, string.Empty, Color.white, Item.CONSUMABLE, 0, 1 + PrimaryData.Rand.NextDouble());
                        }
                        return;
                    }
                    
                    if (PrimaryData.timesDimensionWarped % 10 == 2 || PrimaryData.timesDimensionWarped % 10 == 7) //Tablet
                    {
                        
                        // Tier is 1 + (warps − 40) / 20, with integer division truncating toward
                        // zero, clamped to 1 through 6. For example, 12 gives −1, then 0, clamped
                        // to 1; 87 gives 2, then 3; and 147 gives 5, then 6.
                        int tTier = Math.Max(1, Math.Min(6, 1 + (int)(PrimaryData.timesDimensionWarped - 40) / 20));
                        if (PrimaryData.timesDimensionWarped < 10)
                        {
                            lootItem = new Item("Tablet of Brawn", string.Empty, string.Empty, Color.white, Item.TABLET, 0, 1 + PrimaryData.Rand.NextDouble())
                            {
                                tier = tTier
                            };
                        }
                        else if (PrimaryData.timesDimensionWarped < 20)
                        {
                            lootItem = new Item("Tablet of Luster", string.Empty, string.Empty, Color.white, Item.TABLET, 0, 1 + PrimaryData.Rand.NextDouble())
                            {
                                tier = tTier
                            };
                        }
                        else if (PrimaryData.timesDimensionWarped < 30)
                        {
                            lootItem = new Item("Ancient Tablet", string.Empty, string.Empty, Color.white, Item.TABLET, 0, 1 + PrimaryData.Rand.NextDouble())
                            {
                                tier = tTier
                            };
                        }
                        else
                        {
                            lootItem = new Item("Tablet of Ascension", string.Empty, string.Empty, Color.white, Item.TABLET, 0, 1 + PrimaryData.Rand.NextDouble())
                            {
                                tier = tTier
                            };
                        }
                        return;
                    }
                    // Endings 3 and 8 use the same ingot ladder as 1 and 6.
                    if (PrimaryData.timesDimensionWarped % 10 == 3 || PrimaryData.timesDimensionWarped % 10 == 8) //Ingot
                    {
                        if (PrimaryData.timesDimensionWarped < 5)
                        {
                            lootItem = new Item("Iron Ingot", string.Empty, string.Empty, Color.white, Item.CONSUMABLE, 0, 1 + PrimaryData.Rand.NextDouble());
                        }
                        else if (PrimaryData.timesDimensionWarped < 15)
                        {
                            lootItem = new Item("Steel Ingot", string.Empty, string.Empty, Color.white, Item.CONSUMABLE, 0, 1 + PrimaryData.Rand.NextDouble());
                        }
                        else if (PrimaryData.timesDimensionWarped < 25)
                        {
                            lootItem = new Item("Orichalcum Ingot", string.Empty, string.Empty, Color.white, Item.CONSUMABLE, 0, 1 + PrimaryData.Rand.NextDouble());
                        }
                        else
                        {
                            lootItem = new Item("Mithril Ingot", string.Empty, string.Empty, Color.white, Item.CONSUMABLE, 0, 1 + PrimaryData.Rand.NextDouble());
                        }
                        return;
                    }
                    // Endings 4 and 9 use the same ingot ladder too.
                    if (PrimaryData.timesDimensionWarped % 10 == 4 || PrimaryData.timesDimensionWarped % 10 == 9) //Ingot
                    {
                        
                        {
                            if (PrimaryData.timesDimensionWarped < 5)
                            {
                                lootItem = new Item("Iron Ingot", string.Empty, string.Empty, Color.white, Item.CONSUMABLE, 0, 1 + PrimaryData.Rand.NextDouble());
                            }
                            else if (PrimaryData.timesDimensionWarped < 15)
                            {
                                lootItem = new Item("Steel Ingot", string.Empty, string.Empty, Color.white, Item.CONSUMABLE, 0, 1 + PrimaryData.Rand.NextDouble());
                            }
                            else if (PrimaryData.timesDimensionWarped < 25)
                            {
                                lootItem = new Item("Orichalcum Ingot", string.Empty, string.Empty, Color.white, Item.CONSUMABLE, 0, 1 + PrimaryData.Rand.NextDouble());
                            }
                            else
                            {
                                lootItem = new Item("Mithril Ingot", string.Empty, string.Empty, Color.white, Item.CONSUMABLE, 0, 1 + PrimaryData.Rand.NextDouble());
                            }
                            return;
                        }
                    }

                    // Endings 5 and 0 give tablets, with the Magi tablet below 10 warps. Together
                    // the five ending pairs cover every last digit, so a new dimension always
                    // returns before the gem code below.
                    if (PrimaryData.timesDimensionWarped % 10 == 5 || PrimaryData.timesDimensionWarped % 10 == 0) //Tablet of the Magi
                    {
                        
                        int tTier = Math.Max(1, Math.Min(6, 1 + (int)(PrimaryData.timesDimensionWarped - 40) / 20));
                        if (PrimaryData.timesDimensionWarped < 10)
                        {
                            lootItem = new Item("Tablet of the Magi", string.Empty, string.Empty, Color.white, Item.TABLET, 0, 1 + PrimaryData.Rand.NextDouble())
                            {
                                tier = tTier
                            };
                        }
                        else if (PrimaryData.timesDimensionWarped < 20)
                        {
                            lootItem = new Item("Tablet of Luster", string.Empty, string.Empty, Color.white, Item.TABLET, 0, 1 + PrimaryData.Rand.NextDouble())
                            {
                                tier = tTier
                            };
                        }
                        else if (PrimaryData.timesDimensionWarped < 30)
                        {
                            lootItem = new Item("Ancient Tablet", string.Empty, string.Empty, Color.white, Item.TABLET, 0, 1 + PrimaryData.Rand.NextDouble())
                            {
                                tier = tTier
                            };
                        }
                        else
                        {
                            lootItem = new Item("Tablet of Ascension", string.Empty, string.Empty, Color.white, Item.TABLET, 0, 1 + PrimaryData.Rand.NextDouble())
                            {
                                tier = tTier
                            };
                        }
                        return;
                    }
                }

                

                // Reached only for a dimension already beaten. The base is 1, plus 1 above
                // dimension 1, 9, 24, 49 and 99, plus five 0-or-1 rolls (one of them only above
                // dimension 4). For example, dimension 30 yields 4 to 9, and dimension 1 yields 1
                // to 5.
                int levelModifier = 1;
                if (PrimaryData.Dimension() > 1)
                {
                    levelModifier += 1;
                }
                if (PrimaryData.Dimension() > 4)
                {
                    levelModifier += PrimaryData.Rand.Next(0, 2);
                }
                if (PrimaryData.Dimension() > 9)
                {
                    levelModifier += 1;
                }
                levelModifier += PrimaryData.Rand.Next(0, 2);
                if (PrimaryData.Dimension() > 24)
                {
                    levelModifier += 1;
                }
                levelModifier += PrimaryData.Rand.Next(0, 2);
                if (PrimaryData.Dimension() > 49)
                {
                    levelModifier += 1;
                }
                levelModifier += PrimaryData.Rand.Next(0, 2);
                if (PrimaryData.Dimension() > 99)
                {
                    levelModifier += 1;
                }
                levelModifier += PrimaryData.Rand.Next(0, 2);

                lootItem = Item.RandomGem(levelModifier);
                return;
            }
            // Non-boss Star Serpents in the SPACE level drop nothing.
            lootItem = null;
            return;
            
        }

        // A major-boss Dragon in the DRAGON level returns early only for these two timelines.
        // Otherwise it falls through to the general roll.
        if (Level.level == Level.DRAGON && name == "Dragon")//Dragon #1
        {
            if (isMajorBoss)
            {
                if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_OMNI))
                {
                    //Omnistone spawns in place of item.
                    lootItem = new Item("Omnistone Alpha", string.Empty, string.Empty, Color.white, Item.CONSUMABLE, 0, 1);
                    return;


                }
                if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_PRISMATIC))
                {
                    lootItem = new Item("Jeweler's Orb", string.Empty, string.Empty, Color.white, Item.CONSUMABLE, 0, 1f);

                    return;
                }
                
            }
        }
        else
        {
            // Elsewhere, with the DRAGONS timeline, a Dragon has a 10 percent chance of an amulet.
            // Of those, 5 percent are the Dragonlord's, and the rest pick uniformly among the
            // cases that Rand.Next(7) can return, 0 through 6.
            if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_DRAGONS) && name == "Dragon" && PrimaryData.Rand.NextDouble() < 0.1) //Dragon #1
            {
                if(PrimaryData.Rand.NextDouble() < 0.05)
                {
                    lootItem = new Item("Dragonlord's Amulet", string.Empty, string.Empty, Color.green, Item.ACCESSORY, 0, 1 + PrimaryData.Rand.NextDouble());
                    return;
                }

                switch (PrimaryData.Rand.Next(7))
                {
                    case 0:
                        lootItem = new Item("Hydra's Amulet", string.Empty, string.Empty, Color.green, Item.ACCESSORY, 0, 1 + PrimaryData.Rand.NextDouble());
                        break;
                    case 1:
                        lootItem = new Item("Red Dragon's Amulet", string.Empty, string.Empty, Color.red, Item.ACCESSORY, 0, 1 + PrimaryData.Rand.NextDouble());
                        break;
                    case 2:
                        lootItem = new Item("Green Dragon's Amulet", string.Empty, string.Empty, Color.green, Item.ACCESSORY, 0, 1 + PrimaryData.Rand.NextDouble());
                        break;
                    case 3:
                        lootItem = new Item("Ethereal Dragon's Amulet", string.Empty, string.Empty, new Color(1, 1, 1, 0.4f), Item.ACCESSORY, 0, 1 + PrimaryData.Rand.NextDouble());
                        break;
                    case 4:
                        lootItem = new Item("Metal Dragon's Amulet", string.Empty, string.Empty, Color.gray, Item.ACCESSORY, 0, 1 + PrimaryData.Rand.NextDouble());
                        break;
                    case 5:
                        lootItem = new Item("Light Dragon's Amulet", string.Empty, string.Empty, Color.cyan, Item.ACCESSORY, 0, 1 + PrimaryData.Rand.NextDouble());
                        break;
                    case 6:
                        lootItem = new Item("Dark Dragon's Amulet", string.Empty, string.Empty, new Color(0.25f, 0.25f, 0.25f), Item.ACCESSORY, 0, 1 + PrimaryData.Rand.NextDouble());
                        break;
                    case 7:
                        lootItem = new Item("Barbed Drake's Amulet", string.Empty, string.Empty, Color.yellow, Item.ACCESSORY, 0, 1 + PrimaryData.Rand.NextDouble());
                        break;
                }
                return;
            }
        }

        // BaseLootChance is the chance that a normal enemy drops nothing. Each living hero's
        // modifier lowers it, with a floor of 0.88.
        float BaseLootChance = 0.98f;
        foreach (HeroData hdata in PrimaryData.HeroList())
        {
            if (hdata.IsAlive())
            {
                BaseLootChance -= hdata.LootChanceModifier();
            }
        }
        if (BaseLootChance < 0.88f)
        {
            BaseLootChance = 0.88f;
        }

        // Items already found this run reduce future drops. Each full step of 15 above 15 moves
        // the no-loot chance a quarter closer to 1. For example, 31 items run the loop twice and
        // turn 0.9 into 0.925, then 0.94375, while 15 items change nothing.
        double diFactor = (PrimaryData.currentRunCommon.Count
                                                      + PrimaryData.currentRunRare.Count
                                                      + PrimaryData.CurrentRunLegendary.Count
                                                      + PrimaryData.CurrentRunEpic.Count);

        while(diFactor > 15)
        {
            diFactor -= 15;
            BaseLootChance = 1 - (1 - BaseLootChance) * 0.75f;
        }
        

        // Stealing or loot mode sets the chance to 0, so the no-loot exits below never fire.
        if(currentlyStealing || PrimaryData.LOOT_MODE)
        {
            BaseLootChance = 0f;
        }

        // Scavenge divides the chance by ten and is cleared here, so it covers exactly one loot
        // roll.
        if (HeroScript.UsingScavenge)
        {
            BaseLootChance /= 10;
        }
        HeroScript.UsingScavenge = false;

        if (!isMiniBoss && !isMajorBoss && PrimaryData.Rand.NextDouble() < BaseLootChance)
        {
            lootItem = null;
            return;
        }
        // Mini bosses face half the no-loot chance, and only after the first level. Major bosses
        // skip both exits.
        if(isMiniBoss && PrimaryData.Rand.NextDouble() < (BaseLootChance/2) && PrimaryData.currentLevel > 1)
        {
            lootItem = null;
            return;
        }
        // This roll picks the tier: under 0.75 a tier 0 item, under 0.95 tier 1, otherwise tier 2,
        // a gem stone or an egg.
        double dropChance = PrimaryData.Rand.NextDouble();
        double lootLevelModifier = 0;

        if (isMajorBoss)
        {
            // Major bosses roll in [0.8, 1.0), so before bonuses they get tier 1 or better.
            // lootLevelModifier adds their level again to the item level of tier 1 and tier 2
            // drops.
            dropChance = PrimaryData.Rand.NextDouble() * 0.2 + 0.8;
            lootLevelModifier = enemyLevel;
            if (name.Contains("Sea Drake") && AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_VOID_MANA))
            {
                switch (PrimaryData.Rand.Next(4))
                {
                    case 0:
                        lootItem = Item.RandomArmor(enemyLevel, 1);
                        break;
                    case 1:
                        lootItem = Item.RandomHelmet(enemyLevel, 1);
                        break;
                    case 2:
                        lootItem = Item.RandomBoots(enemyLevel, 1);
                        break;
                    case 3:
                        lootItem = Item.RandomShield(enemyLevel, 1);
                        break;

                }
                // The random armour piece is then given the Mana Flow suffix and forced to epic
                // rarity.
                lootItem._suffix = "Mana Flow"; 
                lootItem.rarity = Item.EPIC; //Epic
                return;
            }
            else if (name.Contains("Malus") && AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_RETRIBUTION))
            {
                lootItem = new Item("Mephisto's Shroud", string.Empty, string.Empty, Color.white, Item.ARMOUR, 0, 1 + PrimaryData.Rand.NextDouble());
                return;
            }
            else if (name.Contains("Malus") && AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_CHICKEN))
            {
                lootItem = new Item("Gizzard Girdle", string.Empty, string.Empty, Color.white, Item.ACCESSORY, 0, 1 + PrimaryData.Rand.NextDouble());
                return;
            }
            else if (name.Contains("Malus") && AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_FULL_MOON))
            {
                lootItem = new Item("Crucifix", string.Empty, string.Empty, Color.white, Item.ACCESSORY, 0, 1 + PrimaryData.Rand.NextDouble());
                return;
            }
            else if (name.Contains("Goblin King") && AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_STAGNATION))
            {
                // Goblin Boots drop only if no hero is wearing them and neither the inventory nor
                // storage holds a pair. Otherwise the boss falls through to the gemstone check and
                // the general roll.
                bool hasItem = false;
                foreach (var hero in PrimaryData.AllHeroesList())
                {
                    if (hero.boots != null && hero.boots._name == "Goblin Boots")
                    {
                        hasItem = true;
                        break;
                    }
                }
                foreach (var item in InventoryScript.inventory)
                {
                    if (item._name == "Goblin Boots")
                    {
                        hasItem = true;
                        break;
                    }
                }
                foreach (var item in StorageScript.inventory)
                {
                    if (item._name == "Goblin Boots")
                    {
                        hasItem = true;
                        break;
                    }
                }

                if (!hasItem)
                {
                    // The quality factor is drawn from [1, 2) and raised to at least 1.5.
                    double factor = 1 + PrimaryData.Rand.NextDouble();
                    if(factor < 1.5)
                    {
                        factor = 1.5;
                    }

                    lootItem = new Item("Goblin Boots", string.Empty, string.Empty, Color.white, Item.BOOTS, 0, factor);
                    return;
                }
            }
            else if (name.Contains("Goblin King") && AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_BUTTERFLY) && AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_BEE))
            {
                int sockets = 0;
                if (PrimaryData.Rand.NextDouble() < 0.05)
                {
                    sockets = 1;
                }
                // The jacket gets one socket 5 percent of the time.
                Item nec = new Item("Bee Jacket", string.Empty, string.Empty, Color.white, Item.ARMOUR, 0, 1 + PrimaryData.Rand.NextDouble())
                {
                    numSockets = sockets
                };

                lootItem = nec;

                return;
            }
            else if (name.Contains("Goblin King") && AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_BUTTERFLY))
            {
                lootItem = new Item("Butterfly Wings", string.Empty, string.Empty, Color.white, Item.ACCESSORY, 0, 1 + PrimaryData.Rand.NextDouble());
                return;
            }
            else if (name.Contains("Malus") && AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_HEROES_DESTINY))
            {
                lootItem = new Item("Ring of Destiny", string.Empty, string.Empty, Color.white, Item.ACCESSORY, 0, 1 + PrimaryData.Rand.NextDouble());
                return;
            }
            else if (name.Contains("Malus") && AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_TRAINING) && AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_FASTER_STRONGER))
            {
                lootItem = new Item("Mana Master's Ring", string.Empty, string.Empty, Color.white, Item.ACCESSORY, 0, 1 + PrimaryData.Rand.NextDouble());
                return;
            }
            
            // A boss gives a gemstone when none is held; the drop roll below is then skipped.
            int numgemstones = StorageScript.inventory.Where(i => i.type == Item.GEMSTONE).Count()
                      + InventoryScript.inventory.Where(i => i.type == Item.GEMSTONE).Count();
            if (numgemstones < 1)
            {
                //Guarentee every boss drops a gemstone if you don't have one in storage and aren't carrying one.
                lootItem = Item.RandomGem(1);
                return;
            }
        }
        


        // Each living hero with Lucky Looter adds 0.033, and each with Spirit of the Season adds
        // 0.025. Temple, pet and wizard-power bonuses then scale the result. For example, 0.9
        // times 1.1 gives 0.99, which reaches the top tier.
        foreach (HeroScript p in Battle.livingHeroes())
        {
            if (p.heroData.HasPassive("Lucky Looter"))
            {
                dropChance += .033;
            }
            if (p.heroData.HasPassive("Spirit of the Season"))
            {
                dropChance += .025;
            }
        }

        dropChance *= 1 + TempleTimeScript.TreasureFind();
        dropChance *= 1 + Pet.TraitBenefitFromActivePet("Treasure Find");

        if (WizardPower.PowerIsActive(11)) //Improved loot drops for the run.
        {
            dropChance *= 1 + WizardPower.PowerPercent(11);
        }

        if (dropChance < 0.75)
        {
            lootItem = Item.RandomItem(enemyLevel + 1, 0);
        }
        else if (dropChance < 0.95)
        {
            lootItem = Item.RandomItem(enemyLevel + 1 + lootLevelModifier, 1);
        }
        else
        {   
            // The top tier first tries a gem stone. An enemy with collection rank above 4 has a 5
            // percent chance of a level-dependent gem with a third argument of 3. Rank above 2
            // then gets a 10 percent chance with 1, then a 0.5 percent chance of an egg. Otherwise
            // a tier 2 item drops.
            if (CollectionData.Rank(1, name) > 4 && PrimaryData.Rand.NextDouble() > 0.95)
            {
                switch (Level.level)
                {
                    case 1:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 2, 3);
                        break;
                    case 2:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 2, 3);
                        break;
                    case 3:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 2, 3);
                        break;
                    case 4:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 5, 3);
                        break;
                    case 5:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 5, 3);
                        break;
                    case 6:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 5, 3);
                        break;
                    case 7:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 1, 3);
                        break;
                    case 8:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 1, 3);
                        break;
                    case 9:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 1, 3);
                        break;
                    case 10:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 7, 3);
                        break;
                    case 11:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 7, 3);
                        break;
                    case 12:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 7, 3);
                        break;
                    case 13:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 4, 3);
                        break;
                    case 14:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 4, 3);
                        break;
                    case 15:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 4, 3);
                        break;
                    case 16:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 6, 3);
                        break;
                    case 19:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 8, 3);
                        break;
                    case 20:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 3, 3);
                        break;
                }
            }
            else if (CollectionData.Rank(1, name) > 2 && PrimaryData.Rand.NextDouble() > 0.90)
                {
                switch (Level.level)
                {
                    case 1:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 2, 1);
                        break;
                    case 2:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 2, 1);
                        break;
                    case 3:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 2, 1);
                        break;
                    case 4:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 5, 1);
                        break;
                    case 5:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 5, 1);
                        break;
                    case 6:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 5, 1);
                        break;
                    case 7:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 1, 1);
                        break;
                    case 8:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 1, 1);
                        break;
                    case 9:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 1, 1);
                        break;
                    case 10:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 7, 1);
                        break;
                    case 11:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 7, 1);
                        break;
                    case 12:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 7, 1);
                        break;
                    case 13:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 4, 1);
                        break;
                    case 14:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 4, 1);
                        break;
                    case 15:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 4, 1);
                        break;
                    case 16:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 6, 1);
                        break;
                    case 19:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 8, 1);
                        break;
                    case 20:
                        lootItem = new Item("Gem Stone", string.Empty, string.Empty, Color.white, Item.GEMSTONE, 3, 1);
                        break;
                }
            }
            else if (CollectionData.Rank(1, name) > 2 && PrimaryData.Rand.NextDouble() > 0.995)
            {
                    // The egg stores the data string of a pet made from this enemy's name and
                    // level.
                    lootItem = new Item("Monster Egg", Pet.RandomPet(name, enemyLevel).GetDataString(), string.Empty, Color.white, Item.EGG, 0, 2);
            }
            else
            {
                lootItem = Item.RandomItem(enemyLevel + 1 + lootLevelModifier, 2);
            }
        }
    }

    /// <summary>
    /// HiDodge dodges outright half the time. Otherwise the chance is min(5, (Agility/3)/attacker
    /// agility), divided by the modifier, times 4 with effect 1, quartered by HiDodge, divided by
    /// 10, and clamped to [0.05, 0.75]. For example, 90 against 10 gives 30/10 = 3, then 0.3.
    /// </summary>
    public bool Dodged(IdleNumber attackingAgility, float attackingModifier)
    {
        if (HiDodge && PrimaryData.Rand.NextDouble() < 0.5f)
        {
            return true;
        }
        // An attacker agility of 0 turns the double division into infinity, which Math.Min caps at
        // 5.
        double dodgeNum = Math.Min(5, (Agility.toDouble() / 3) / attackingAgility.toDouble());
        double dodgeChance = dodgeNum / attackingModifier;

        if (HasStatusEffect(1))
        {
            dodgeChance *= 4;
        }
        if (HiDodge)
        {
            dodgeChance /= 4;
        }

        dodgeChance = dodgeChance / 10;
        if (dodgeChance < 0.05)
        {
            dodgeChance = 0.05;
        }
        if (dodgeChance > 0.75)
        {
            dodgeChance = 0.75;
        }

        if (PrimaryData.Rand.NextDouble() < dodgeChance)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Reduces incoming damage, applies it, and on a kill pays out everything. Resistance cuts come
    /// first and stack, then hero passives and Sap. After that the elemental modifier, resisted
    /// elements and the DW cap set the true damage. Thorns return some of it to the source, and
    /// death grants rewards, loot and experience, then ends the battle when all enemies are done.
    /// </summary>
    public void DamageEnemy(IdleNumber dmg, ElementalTrait e, HeroScript source = null)
    {
        // Trait 1 is the physical trait. PhysImmune leaves 5 percent, and HiDef below can also
        // apply to the same hit, giving 0.05 × 0.2 = 1 percent. An active thrust bypasses these
        // cuts.
        if (PhysImmune && e.trait == 1 && !HeroScript.UsingThrust)
        {
            ShowExclamText("Immune!", Color.red);
            dmg = new IdleNumber(dmg.toDouble() * 0.05);
        }
        else if (MagImmune && e.trait != 1 && !HeroScript.UsingThrust)
        {
            // With the BUTTERFLY timeline, magic immunity becomes a 20 percent resistance.
            if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_BUTTERFLY))
            {
                ShowExclamText("Resisted!", Color.red);
                dmg = new IdleNumber(dmg.toDouble() * 0.2);
            }
            else
            {
                ShowExclamText("Immune!", Color.red);
                dmg = new IdleNumber(dmg.toDouble() * 0.05);
            }
        }
        if (e.trait == 1 && HiDef && !HeroScript.UsingThrust)
        {
            ShowExclamText("Resisted!", Color.red);
            dmg = new IdleNumber(dmg.toDouble() * 0.2);
        }
        // HiMagDef spares trait 8 as well as trait 1, while MagImmune above acts on every trait
        // except 1.
        if (e.trait != 1 && e.trait != 8 && HiMagDef && !HeroScript.UsingThrust)
        {
            ShowExclamText("Resisted!", Color.red);
            dmg = new IdleNumber(dmg.toDouble() * 0.2);

        }
        // These name checks use exact matches. A Water Crab only shrugs off traits 8, 2 and 6,
        // while a Frost Hawk resists everything except those three.
        if (name == "Water Crab" && !HeroScript.UsingThrust)
        {
            if (e.trait == 8 || e.trait == 2 || e.trait == 6)
            {
                if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_BUTTERFLY))
                {
                    ShowExclamText("Resisted!", Color.red);
                    dmg = new IdleNumber(dmg.toDouble() * 0.2);
                }
                else
                {
                    ShowExclamText("Immune!", Color.red);
                    dmg = new IdleNumber(dmg.toDouble() * 0.05);
                }
            }
        }
        else if (name == "Frost Hawk" && !HeroScript.UsingThrust)
        {
            if (e.trait != 8 && e.trait != 2 && e.trait != 6)
            {
                ShowExclamText("Resisted!", Color.red);
                dmg = new IdleNumber(dmg.toDouble() * 0.2);
            }
        }
        else if (name == "Sea Drake" && !HeroScript.UsingThrust)
        {
            dmg.MultiplyBy(0.5);
        }

        
        // Each living hero with Arcane Diviner doubles the hit again when the element has an
        // advantage, so two such heroes quadruple it.
        foreach (var hero in Battle.heroes)
        {
            if (hero.heroData.IsAlive() && hero.heroData.HasPassive("Arcane Diviner") && e.AttackModifierAgainst(element) > 1)
            {
                dmg.MultiplyBy(2);
            }
        }
        
        //The Sap Mechanic (cursed relics)
        if (SapPercent > 0)
        {
            dmg = new IdleNumber(dmg.toDouble() * (1 + SapPercent * 10));
        }
        //Reset the Thrusting Buff.
        HeroScript.UsingThrust = false;

        // UsingThrust is cleared before this check, so a thrust is used up even if the enemy was
        // already destroyed.
        if (this == null)
        {
            return;
        }

        if (!done)
        {
            float cursedRelicBonus = 1f;
            // Each living hero whose skill or gem skill contains Mummy's Curse adds 25 percent for
            // traits 6 and 2, so two heroes make it 1.5.
            if (e.trait == 6 || e.trait == 2)
            {
                foreach (HeroScript hero in Battle.livingHeroes())
                {
                    if (hero.heroData.SkillB.skillname.Contains("Mummy's Curse") || hero.heroData.GemSkillName().Contains("Mummy's Curse"))
                    {
                        cursedRelicBonus += 0.25f;
                    }
                }
            }

            // Example: 100 damage with a 1.5 elemental modifier and a 1.25 curse bonus gives
            // 187.5, before any resisted-element cut.
            IdleNumber trueDamage = new IdleNumber(dmg.toDouble() * e.AttackModifierAgainst(element)*cursedRelicBonus);
            if (resistedElements.Contains(e.trait))
            {

                Debug.Log("RESISTED");
                trueDamage = new IdleNumber(trueDamage.toDouble() * 0.1);
                TextScript.ShowTempLabel("Element Resisted!", 0.75f);
                TextScript.ShowExclamText("RESISTED!", Color.white, base.transform, null, this);
            }
            // When DW is set, no single hit deals more than a fortieth of max health, so at least
            // 40 hits are needed.
            if (DW && trueDamage.toDouble() > maxHealth.toDouble() / 40)
            {
                trueDamage = new IdleNumber(maxHealth.toDouble() / 40);
            }
            if (!Settings.HideDamage && !PrimaryData.dataMode)
            {
                TextScript.ShowDamage(trueDamage.StringVersionC(), e.color(), this.gameObject.transform);
            }
            showHitAnimation();
            if (source != null)
            {
                Stats.CheckHighDamage(trueDamage.toDouble(), source.heroData.characterName + ", Lv. " + source.heroData.Level+ " " + source.heroData.characterClass);
            }

            bool thornsDamage = false;

            // Overkill is trimmed to the remaining health, and the flag set here forces the death
            // branch below even if rounding leaves health above zero.
            if (trueDamage.IsGreaterThanOrEqualTo(currentHealth))
            {
                trueDamage = new IdleNumber(currentHealth);
                thornsDamage = true;
            }
            currentHealth.SubtractNumber(new IdleNumber(trueDamage));
            bool thornsDealt = false;
            // Thorns returns a fifth of the true damage to the attacking hero, unless it is immune
            // or wields equipment family 8. The DW thorns stage returns the full damage, but only
            // when Thorns did not already reflect.
            if (Thorns && source != null)
            {
                if (!source.heroData.ImmuneToThorns())
                {
                    if (source.heroData.weapon == null || source.heroData.weapon.equipmentFamily != 8)
                    {
                        source.DamageHero(new IdleNumber(trueDamage.toDouble() / 5), new ElementalTrait(1), true);
                        thornsDealt = true;
                    }
                }
            }
            if (!thornsDealt && DW && DWStage == DW_STAGE_THORNS && source != null)
            {
                if (!source.heroData.ImmuneToThorns())
                {
                    source.DamageHero(new IdleNumber(trueDamage.toDouble()), new ElementalTrait(1), true);
                }
            }
            
            if (!currentHealth.IsGreaterThanOrEqualTo(1) || thornsDamage)
            {
                currentHealth = new IdleNumber(0);


                Stats.TotalKills++;
                AccoladesScript.AchievementCheck(20);
                // Each living hero with Consuming grows its multiplier by the enemy level over 200
                // for slimes, or over 800 otherwise, so level 80 gives 0.4 or 0.1. Stats are
                // recalculated every 21st kill, when the count passes 20 and resets.
                foreach (HeroScript hero in Battle.livingHeroes())
                {
                    if (hero.heroData.HasPassive("Consuming"))
                    {
                        if (hero.heroData.classNum == HeroData.CLASS_SLIME)
                        {
                            hero.heroData.SlimeMult += (float)(enemyLevel / 200);
                        }
                        else
                        {
                            hero.heroData.SlimeMult += (float)(enemyLevel / 800);
                        }
                        
                        hero.heroData.SlimeCount++;
                        if (hero.heroData.SlimeCount > 20)
                        {
                            hero.heroData.SlimeCount = 0;
                            hero.heroData.CalculateStats();
                        }
                    }
                }
                CollectionData.AddCollectionObject(1, name);
                SetHealthBar();

                // Marking done here makes later hits on this enemy skip the damage branch while
                // its death animation plays.
                done = true;

                transform.Find("Shadow").gameObject.SetActive(false);

                // Bosses play KillBoss and are destroyed after 5.25 seconds scaled by game speed.
                if (isMiniBoss || isMajorBoss)
                {
                    if (!PrimaryData.dataMode)
                    {
                        transform.gameObject.GetComponent<Animator>().SetTrigger("KillBoss");
                    }
                    UnityEngine.Object.Destroy(gameObject, 5.25f / PrimaryData.SpeedMultiplier);
                    SoundEffectScript.PlayBossKilled();
                    if (isMajorBoss)
                    {
                        GameObject.Find("ImageLevelPanel").transform.Find("ButtonLeft").gameObject.SetActive(false);

                        if (Level.level == Level.CASTLE)
                        {
                            // Beating the castle boss raises highestDimension when the current
                            // warp count is at least one below it. For example, highest 10 with 9
                            // warps becomes 11.
                            if (PrimaryData.timesDimensionWarped >= PrimaryData.highestDimension-1)
                            {
                                PrimaryData.highestDimension++;
                            }

                            if (AlternateTimeline.currentTimelineA > 0)
                            {
                                Stats.BeatTimeline(AlternateTimeline.currentTimelineA);
                            }
                            if (AlternateTimeline.currentTimelineB > 0)
                            {
                                Stats.BeatTimeline(AlternateTimeline.currentTimelineB);
                            }
                        }
                    }
                }
                else
                {
                    if (!PrimaryData.dataMode)
                    {
                        //Boost Mode: Extra Quickly
                        if (PrimaryData.InBoostMode())
                        {
                            // Boost mode picks one of three death animations at random. Normal
                            // enemies are destroyed after 1 second, or after 0.5 seconds in data
                            // mode.
                            gameObject.GetComponent<Animator>().speed = 1;
                            switch (PrimaryData.Rand.Next(3))
                            {
                                case 0:
                                    transform.gameObject.GetComponent<Animator>().Play("EnemyKilledBasic");
                                    UnityEngine.Object.Destroy(gameObject, 1f );
                                    break;
                                case 1:
                                    transform.gameObject.GetComponent<Animator>().Play("EnemyKilledLeft");
                                    UnityEngine.Object.Destroy(gameObject, 1f );
                                    break;
                                case 2:
                                    transform.gameObject.GetComponent<Animator>().Play("EnemyKilledRight");
                                    UnityEngine.Object.Destroy(gameObject, 1f );
                                    break;
                            }
                        }
                        else
                        {
                            gameObject.GetComponent<Animator>().speed = 1;
                            transform.gameObject.GetComponent<Animator>().SetTrigger("Kill");
                            UnityEngine.Object.Destroy(gameObject, 1f);
                        }
                    }
                    else
                    {
                        UnityEngine.Object.Destroy(gameObject, 0.5f );
                    }
                    SoundEffectScript.PlayEnemyKilled();
                }
                if (ascensionTokens.IsGreaterThanOrEqualTo(2))
                {
                    PrimaryData._ascensionTokens++;
                    PrimaryData._currentRunAscensionTokens.AddNumber(ascensionTokens);
                    PrimaryData._currentRunAscensionTokens.SubtractNumber(1);
                }
                else
                {
                    PrimaryData._currentRunAscensionTokens.AddNumber(ascensionTokens);
                }

                // Time mana is scaled by the product of every hero's multiplier, the pet, the
                // timeline, the statue, the resource multiplier and the beaten multiplier.
                double timeManaModifiers = 1;
                foreach(var h in Battle.heroes)
                {
                    timeManaModifiers *= h.heroData.TMMultiplier();
                }
                timeManaModifiers *= 1 + Pet.TraitBenefitFromActivePet("Time Mana Find");
                
                timeMana = new IdleNumber(timeMana.toDouble() *
                               AlternateTimeline.TMModifiers() *
                               TempleTimeScript.TMMultiplier(PrimaryData.StatueLevelGPM) *
                               timeManaModifiers *
                               PrimaryData.ResourceMultiplier *
                               PrimaryData.TMBeatenMultiplier);

                if (PumpkinSmashed)
                {
                    timeMana = new IdleNumber(timeMana.toDouble() * 1.2);
                    gems = new IdleNumber(gems.toDouble() * 1.2);
                    pumpkins = pumpkins * 1.2;
                    gold = new IdleNumber(gold.toDouble() * 1.2);
                }
                // The Christmas doubling stacks on the pumpkin bonus, so a smashed pumpkin at
                // Christmas gives 2.4 times the base.
                if (IdleTime.IsChristmas())
                {
                    pumpkins = pumpkins * 2;
                    gold.MultiplyBy(2);
                    gems.MultiplyBy(2);
                    timeMana.MultiplyBy(2);
                }
                if (WizardPower.PowerIsActive(9))
                {
                    gold.MultiplyBy(WizardPower.PowerPercent(9) + 1);
                }
                if(PrimaryData.GoldPotion)
                {
                    gold.MultiplyBy(1.4);
                }

                //Magic from Time and Gems.
                PrimaryData.RunTMGained += timeMana.toDouble();
                PrimaryData._currentRunTimeMana.AddNumber(timeMana);
                PrimaryData._currentRunGems.AddNumber(gems);
                if (PrimaryData._currentRunSeasonal == null)
                {
                    PrimaryData._currentRunSeasonal = new IdleNumber(0);
                }
                PrimaryData._currentRunSeasonal.AddNumber(pumpkins);
                PrimaryData.currentRunWizardPowerXP += WizardPowerXP;
                if (timeMana.IsGreaterThanOrEqualTo(1d) && StoryScript.RebirthStoryShown == false)
                {
                    TownScript.firstRebirthPoints = true;
                }

                // The loot roll happens after all currency rewards, and its result decides between
                // the gold payout and a chest.
                setLoot(false);
                if (lootItem == null) //Gold
                {
                    if (!PrimaryData.dataMode)
                    {
                        // The cached template is itself an instantiated scene copy, cloned again
                        // for each kill.
                        if (lootPrefab == null)
                        {
                            lootPrefab = (GameObject)Instantiate(Resources.Load("LootAnimationPrefab"));
                        }

                        GameObject cashImage = Instantiate(lootPrefab) as GameObject;

                        cashImage.transform.SetParent(GameObject.Find("Canvas").transform, false);
                        cashImage.transform.position = gameObject.transform.position;
                        cashImage.transform.GetComponent<Animator>().speed = PrimaryData.SpeedMultiplier * 0.8f;
                        UnityEngine.Object.Destroy(cashImage, 2.5f / PrimaryData.SpeedMultiplier);
                    }

                    // For each living hero in turn, the flat bonus is added and then both
                    // multipliers are applied, so the order compounds. For example, gold 100 with
                    // two heroes at flat 10, multiplier 1.5 and ad multiplier 1 gives 165, then
                    // 262.5, before the statue and resource factors.
                    IdleNumber goldvalue = new IdleNumber(gold);
                    foreach (HeroScript hero in Battle.livingHeroes())
                    {
                        goldvalue.AddNumber(hero.heroData.FlatGoldBonus());
                        goldvalue.MultiplyBy(hero.heroData.GoldMultiplier());
                        goldvalue.MultiplyBy(AdScript.GoldFindMultiplier());
                    }
                    goldvalue = new IdleNumber(goldvalue.toDouble() * TempleTimeScript.StatueGoldMultiplier(PrimaryData.StatueLevelGold) * PrimaryData.ResourceMultiplier);
                    PrimaryData.AddBattleGold(goldvalue);
                    PrimaryData.RunGPGained += goldvalue.toDouble();
                }
                else //Item
                {
                    
                    if (lootChestPrefab == null)
                    {
                        lootChestPrefab = (GameObject)Instantiate(Resources.Load("ChestLootPrefab"));
                    }
                    GameObject chest = Instantiate(lootChestPrefab) as GameObject;

                    if (rareChestSprite == null)
                    {
                        rareChestSprite = Resources.Load<Sprite>("Icons/Rare Chest Icon");
                        legendaryChestSprite = Resources.Load<Sprite>("Icons/Legendary Chest Icon");
                        epicChestSprite = Resources.Load<Sprite>("Icons/Epic Chest Icon");
                    }
                    // The item is filed in the run list for its rarity. setLoot counts these lists
                    // on later kills to lower drop chances.
                    if (lootItem.rarity == Item.RARE)
                    {
                        chest.transform.Find("Image").transform.GetComponent<Image>().sprite = rareChestSprite;
                        PrimaryData.currentRunRare.Add(lootItem);
                    }
                    else if (lootItem.rarity == Item.LEGENDARY)
                    {
                        chest.transform.Find("Image").transform.GetComponent<Image>().sprite = legendaryChestSprite;
                        PrimaryData.CurrentRunLegendary.Add(lootItem);
                    }
                    else if (lootItem.rarity == Item.EPIC)
                    {
                        chest.transform.Find("Image").transform.GetComponent<Image>().sprite = epicChestSprite;
                        PrimaryData.CurrentRunEpic.Add(lootItem);
                    }
                    else
                    {
                        PrimaryData.currentRunCommon.Add(lootItem);
                    }

                    
                    // Outside data mode the chest is placed on the enemy, and it is destroyed
                    // after 1.5 seconds scaled by game speed.
                    if (!PrimaryData.dataMode)
                    {
                        chest.transform.SetParent(this.transform, false);

                        chest.transform.position = gameObject.transform.position;
                        chest.transform.GetComponent<Animator>().speed = PrimaryData.SpeedMultiplier;
                    }
                    UnityEngine.Object.Destroy(chest, 1.5f / PrimaryData.SpeedMultiplier);

                    PrimaryData.SetResourceText();
                }



                PrimaryData.RunEnemiesKilled++;

                // The TRAINING timeline turns off kill experience. Otherwise each living hero gets
                // max(1, xpReward × its multiplier × statue multiplier / 4); for example, 2, 1 and
                // 1 give 0.5, raised to 1. Effect 10 adds 40 percent, and then the timeline,
                // wizard power and potion multipliers apply.
                if (!AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_TRAINING))
                {
                    foreach (HeroScript h in Battle.livingHeroes())
                    {
                        IdleNumber xp = new IdleNumber(System.Math.Max(1, xpReward * h.heroData.XPMultiplier() * TempleTimeScript.StatueXPMultiplier(PrimaryData.StatueLevelXP) / 4));
                        if (h.hasStatusEffect(10))
                        {
                            xp.AddNumber(xp.toDouble() * 0.4);
                        }
                        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_FASTER_STRONGER))
                        {
                            xp.MultiplyBy(2);
                        }
                        if (WizardPower.PowerIsActive(10))
                        {
                            xp.MultiplyBy(1 + WizardPower.PowerPercent(10));
                        }
                        if(PrimaryData.XPPotion)
                        {
                            xp.MultiplyBy(1.4);
                        }
                        h.heroData.currentRunXP.AddNumber(xp);
                        PrimaryData.RunXPGained += xp.toDouble();
                    }
                }

                // When every enemy is done, the battle switches to PostBattle and each hero ends
                // its turn. turnCheck runs after every kill either way.
                if (Battle.enemies.Where(x => !x.done).Count() == 0)
                {
                    Battle.CurrentState = Battle.BattleState.PostBattle;
                    foreach (HeroScript hero in Battle.heroes)
                    {
                        hero.EndTurn();
                    }
                }
                Battle.turnCheck();
            }
            else
            {
                // A surviving enemy only refreshes its bar.
                SetHealthBar();
            }
        }
    }

    /// <summary>
    /// Loot path used when stealing. Passing true to setLoot disables the no-loot exits for normal
    /// enemies, and no gold is paid here. The chest sprites are loaded directly, and the chest is
    /// placed on the Canvas.
    /// </summary>
    public void GetLoot()
    {
        setLoot(true);

        
        if (lootItem != null)
        {
            GameObject chest = (GameObject)Instantiate(Resources.Load("ChestLootPrefab"));
            // A branch of setLoot may leave lootItem null, in which case no chest is shown.
            if (lootItem.rarity == Item.RARE)
            {
                chest.transform.Find("Image").transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rare Chest Icon");
                PrimaryData.currentRunRare.Add(lootItem);
            }
            else if (lootItem.rarity == Item.LEGENDARY)
            {
                chest.transform.Find("Image").transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Legendary Chest Icon");
                PrimaryData.CurrentRunLegendary.Add(lootItem);
            }
            else if (lootItem.rarity == Item.EPIC)
            {
                chest.transform.Find("Image").transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Epic Chest Icon");
                PrimaryData.CurrentRunEpic.Add(lootItem);
            }
            else
            {
                PrimaryData.currentRunCommon.Add(lootItem);
            }
            chest.transform.SetParent(GameObject.Find("Canvas").transform, false);
            chest.transform.position = gameObject.transform.position;
            chest.transform.GetComponent<Animator>().speed = PrimaryData.SpeedMultiplier;
            UnityEngine.Object.Destroy(chest, 1.5f / PrimaryData.SpeedMultiplier);
        }

        PrimaryData.SetResourceText();
    }
    // Update is called once per frame
    void Update()
    {
        secondsSinceExclamText += Time.deltaTime;
        // After the text is cleared the timer restarts from -1, so another clear comes about three
        // seconds later unless ShowExclamText resets it.
        if (secondsSinceExclamText >= 0 && secondsSinceExclamText > 2)
        {
            ExclamText.text = string.Empty;
            secondsSinceExclamText = -1;
        }
        timeSinceEntered += Time.deltaTime;
    }
}
