/*
 * Ties one HeroData to its battle figure and runs that hero's part of a turn. Battle calls
 * StartTurn, which ticks status effects and poison and cools the skills. It then either passes the
 * turn or shows the buttons and starts an auto-act countdown that Update drains. The Click methods
 * (guarded by MyChoice) and AutoAct set the shared Battle state (CurrentState, usingSkill,
 * usingItem, skillBeingUsed) before a target is picked; Attack and Defend end by scheduling
 * Battle.NextTurnAfterTime. DamageHero and HealHero change the HeroData's health and redraw the
 * bar, and DamageHero sets HEROES_DEAD once no hero is left alive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// A hero on the battle field. On its turn the player picks Attack (then an enemy), Skill, Item or
/// Defend, or clicks an enemy straight away; left alone, the hero's HeroAI picks after a few
/// seconds (at once in data mode).
/// </summary>
public class HeroScript : MonoBehaviour, IPointerDownHandler
{
    /// <summary>Set by a skill for the next hit only: it ignores the enemy's immunities.</summary>
    public static bool UsingThrust = false;
    /// <summary>Set by a skill for the next loot roll only.</summary>
    public static bool UsingScavenge = false;

    /// <summary>
    /// Base delay before AutoAct. StartTurn adds its extraSeconds, and Update drains it at
    /// SpeedMultiplier times real time, so at speed 2 the 3 seconds pass in 1.5.
    /// </summary>
    const float SECONDS_TO_AUTO_ACT = 3f;

    public HeroData heroData;
    public bool buttonsOn = false;
    public bool protecting = false;
    public bool hasDeadlyStare = false;
    public bool hasSpores = false;
    public int hydraHeads = 1;

    // A morphed hero's own sprite and skills, given back at the run's end (CompleteRunScript).
    public int turnsmorphed = -1;
    public Sprite originalSprite;
    public SkillScript morphSkillA;
    public SkillScript morphSkillB;

    /// <summary>
    /// Negative means no countdown: EndTurn sets -1, and Update only counts down while it is 0 or
    /// more.
    /// </summary>
    float secondsToAutoAct = -1;
    /// <summary>
    /// Time since the last exclamation. Update clears the text after 2 seconds and then parks it at
    /// 100, so the clear runs only once.
    /// </summary>
    float secondsSinceExclamText;

    public Transform StatusImageTransform
    {
        get { return transform.Find("StatusImage"); }
    }

    public void SetHero(HeroData h)
    {
        heroData = h;
        // Gives the HeroData a back-link to this battle object.
        h.heroScript = this;
        if (h.Skill != null) h.Skill.setHeroObject(this);
        if (h.GemSkill != null) h.GemSkill.setHeroObject(this);
        // Heroes with the Multi-Headed passive start with 3 heads, all others with 1.
        hydraHeads = h.HasPassive("Multi-Headed") ? 3 : 1;
        SetSprite(h.sprites[0]);
        originalSprite = h.sprites[0];
        if (h.weapon != null) SetWeapon(h.weapon.BattleImageName(), h.weapon.ImageName(), h.weapon.SpriteColor());
        transform.Find("TextName").GetComponent<Text>().text = h.characterName;
        RemoveStatusSymbol();
        HideButtons();
        SetHealthText();
    }

    public bool hasStatusEffect(int effectNumber)
    {
        return heroData.statusEffects.Any(x => x.effectNumber == effectNumber);
    }

    public void AddStatusEffect(StatusEffect s)
    {
        // Ailments (stun, poison, immobile, blind) may be shrugged off by Willpower.
        if ((s.effectNumber == (int)PrimaryData.STATUS_EFFECT.STUN || s.effectNumber == (int)PrimaryData.STATUS_EFFECT.POISON || s.effectNumber == (int)STATUS_EFFECTS.IMMOBILE || s.effectNumber == 12)
            && ((heroData.HasPassive("Willpower") && PrimaryData.Rand.NextDouble() < 0.5) || (heroData.HasPassive("Willpower II") && PrimaryData.Rand.NextDouble() < 0.75)))
        {
            // Reached with chance 0.5 for Willpower, 0.75 for Willpower II, or 1 − 0.5 × 0.25 =
            // 0.875 with both, since the second roll is made only when the first one fails.
            ShowExclamText("Resisted!", Color.white);
            return;
        }
        heroData.statusEffects.Add(s);
        // The icon is replaced by this effect's image, so it shows the effect added last.
        StatusImageTransform.gameObject.SetActive(true);
        StatusImageTransform.GetComponent<Image>().sprite = s.Image();
        ShowExclamText(s.EffectName() + "!", s.color());
        heroData.CalculateStats();
    }

    public void RemoveStatusSymbol()
    {
        StatusImageTransform.gameObject.SetActive(false);
    }

    public bool ReflectsDamage()
    {
        // Rolled fresh on every call: with Reflective Scales, about a quarter of calls return
        // true.
        return heroData.HasPassive("Reflective Scales") && PrimaryData.Rand.NextDouble() < 0.25;
    }

    public void ShowExclamText(string text, Color c)
    {
        // In data mode, or with damage hidden, nothing is written and the 2-second clear timer is
        // not restarted.
        if (PrimaryData.dataMode || Settings.HideDamage) return;
        Text t = transform.Find("ExclamText").GetComponent<Text>();
        t.text = text;
        t.color = c;
        secondsSinceExclamText = 0;
    }

    public void SetSprite(Sprite s)
    {
        transform.Find("HeroImage").GetComponent<Image>().sprite = s;
    }

    public void SetWeapon(string battleImageName, string imageName, Color c)
    {
        Image weapon = transform.Find("HeroImage/Weapon").GetComponent<Image>();
        weapon.sprite = Resources.Load<Sprite>("Weapons/" + battleImageName);
        weapon.color = c;
    }

    public void SetHealthText()
    {
        // Health below zero is set to 0 before display, so the bar never gets a negative width.
        if (!heroData.currentHealth.IsGreaterThanOrEqualTo(0)) heroData.currentHealth = new IdleNumber(0);
        transform.Find("HealthText").GetComponent<Text>().text = heroData.currentHealth.StringVersionC();
        // The bar is 150 wide at full health: 300 of 1200 HP gives 0.25 and a 37.5-wide bar.
        float percent = (float)(heroData.currentHealth.toDouble() / heroData.MaxHealth().toDouble());
        transform.Find("HealthImage").GetComponent<RectTransform>().sizeDelta = new Vector2(150 * percent, 12);
        transform.Find("HealthImage").GetComponent<Image>().color = heroData.IsAlive() ? Color.white : Color.gray;
    }

    /// <summary>
    /// Brings the skills' cooldowns down by the given share of what is left, at most turns.
    /// </summary>
    public void CooldownSkills(float share, int turns)
    {
        // Only Skill and GemSkill are cooled here; WeaponSkill is built anew for each proc in
        // Attack.
        foreach (SkillScript s in new[] { heroData.Skill, heroData.GemSkill })
        {
            if (s != null && s.turnsToCooldown > 0)
            {
                // Each skill still cooling loses its remaining turns times share, rounded, at
                // least 1 and at most turns. With 6 left, share 0.5 and turns 2, round(3) = 3 is
                // capped to 2, leaving 4. StartTurn passes share 1, so the cut there is simply
                // turns.
                s.turnsToCooldown -= Math.Min(turns, Math.Max(1, (int)Math.Round(s.turnsToCooldown * share)));
                if (s.turnsToCooldown < 0) s.turnsToCooldown = 0;
            }
        }
    }

    /// <summary>
    /// Damage from an enemy (or thorns). With useDefense the hero's defense against the element
    /// softens it.
    /// </summary>
    public void DamageHero(IdleNumber dmg, ElementalTrait e, bool useDefense)
    {
        // A dead hero takes no damage and shows nothing.
        if (!heroData.IsAlive()) return;
        double amount = dmg.toDouble();
        if (useDefense)
        {
            // Physical (trait 1) is met with flat defense, every other element with spell defense.
            double defense = e.trait == 1 ? heroData.FlatDefense().toDouble() : heroData.FlatSpellDefense().toDouble();
            // The defense percentage is capped at 1, so it never raises the damage by itself, then
            // divided by the hero's modifier for the element: 1000 damage, percentage 0.6 and
            // modifier 1.5 give 400.
            amount *= Math.Min(1.0, heroData.DefensePercentage(defense)) / heroData.DefenseModifier(e);
            if (heroData.HasPassive("Thick Coat")) amount *= 0.85;
        }
        // Divine Shield takes its power share off every hit, with or without defense.
        amount *= 1 - WizardPower.PowerPercent(WizardPower.TYPE_DIVINE_SHIELD);
        // At least 1 damage lands on a living hero, however low defense and the shield bring it.
        if (amount < 1) amount = 1;
        heroData.currentHealth.SubtractNumber(amount);
        if (!Settings.HideDamage && !PrimaryData.dataMode) TextScript.ShowDamage(new IdleNumber(amount).StringVersionC(), Color.red, transform);
        if (!heroData.IsAlive())
        {
            // On death health is pinned to 0 and all effects and the icon are cleared. Once no
            // hero is alive the state becomes HEROES_DEAD, which StartTurn checks.
            heroData.currentHealth = new IdleNumber(0);
            heroData.statusEffects.Clear();
            RemoveStatusSymbol();
            if (!PrimaryData.dataMode) transform.GetComponent<Animator>().SetTrigger("Kill");
            if (Battle.livingHeroes().Count == 0) Battle.CurrentState = Battle.HEROES_DEAD;
        }
        else if (!PrimaryData.dataMode)
        {
            transform.GetComponent<Animator>().SetTrigger("Hit");
        }
        SetHealthText();
    }

    /// <summary>
    /// Heals up to full health; quiet leaves out the green number.
    /// </summary>
    public void HealHero(IdleNumber amount, bool quiet = false)
    {
        if (!heroData.IsAlive()) return;
        // The heal is capped at the missing health: asking for 500 with 200 missing adds 200, and
        // the green number shows 200.
        IdleNumber missing = new IdleNumber(heroData.MaxHealth());
        missing.SubtractNumber(heroData.currentHealth);
        if (amount.IsGreaterThanOrEqualTo(missing)) amount = missing;
        heroData.currentHealth.AddNumber(amount);
        if (!quiet && !PrimaryData.dataMode) TextScript.ShowDamage("+" + amount.StringVersionC(), Color.green, transform);
        SetHealthText();
    }

    /// <summary>
    /// One normal attack on e; the turn passes on after it.
    /// </summary>
    public void Attack(EnemyScript e)
    {
        if (!PrimaryData.dataMode) transform.GetComponent<Animator>().SetTrigger("Attack");
        // A blinded hero misses half of its attacks.
        bool missed = hasStatusEffect(12) && PrimaryData.Rand.NextDouble() < 0.5;
        // The blind miss is rolled first; the enemy's dodge roll runs only if it fails.
        if (missed || e.Dodged(heroData.Agility(), 1f))
        {
            TextScript.ShowExclamText(missed ? "Missed!" : "Dodged!", Color.cyan, e.transform, null, e);
        }
        else
        {
            IdleNumber dmg = heroData.TotalCurrentAttack();
            if (PrimaryData.Rand.NextDouble() < heroData.CriticalHitChance())
            {
                // A critical doubles dmg in place, so the burn below is taken from the doubled
                // amount.
                dmg.MultiplyBy(2.0);
                TextScript.ShowExclamText("Critical!", Color.yellow, e.transform, null, e);
            }
            // With a weapon, the hit uses its prefix's element, otherwise the hero's own element.
            ElementalTrait element = heroData.weapon != null ? heroData.weapon.PrefixBonusDamageElement() : heroData.element;
            // Tiers are checked from the lowest, and only the first one found counts: extra Fire
            // damage of 0.25, 0.5 or 1 times the hit.
            double burn = heroData.HasPassive("Fiery Breath") ? 0.25 : heroData.HasPassive("Fiery Breath II") ? 0.5 : heroData.HasPassive("Fiery Breath III") ? 1 : 0;
            e.DamageEnemy(new IdleNumber(dmg), element, this);
            // The burn is a second, separate Fire hit, skipped when the enemy is done after the
            // first hit.
            if (burn > 0 && !e.done) e.DamageEnemy(new IdleNumber(dmg.toDouble() * burn), new ElementalTrait(2), this);
            if (heroData.weapon != null && !e.done)
            {
                StatusEffect s = heroData.weapon.SuffixStatusAilment();
                // The suffix's ailment, if any (effect number above 0), is tried against the
                // enemy's resistance using the suffix's inflict chance.
                if (s.effectNumber > 0 && !e.StatusEffectResisted(s.effectNumber, heroData.weapon.SuffixStatusInflictChance())) e.AddStatusEffect(s.effectNumber);
                // A skill gem socketed in the weapon may go off with the attack.
                if (heroData.weapon.AttachedSkillGem != string.Empty && !e.done && PrimaryData.Rand.NextDouble() < heroData.weapon.SkillGemProcChance())
                {
                    // A new SkillScript is made for each proc and is used only when it can target
                    // an enemy.
                    heroData.WeaponSkill = new SkillScript(heroData, heroData.weapon.AttachedSkillGem);
                    heroData.WeaponSkill.setHeroObject(this);
                    if (heroData.WeaponSkill.CanTargetEnemy()) heroData.WeaponSkill.Process(e);
                }
            }
        }
        // usingSharpshot is cleared after every attack, hit or miss.
        heroData.usingSharpshot = false;
        // The next turn starts after 1 second divided by SpeedMultiplier, so 0.5 seconds at speed
        // 2.
        StartCoroutine(Battle.NextTurnAfterTime(1f / PrimaryData.SpeedMultiplier));
    }

    /// <summary>
    /// The hero's turn: status effects tick, skills cool down, then the player (or the AI after
    /// SECONDS_TO_AUTO_ACT plus extraSeconds) picks the action.
    /// </summary>
    public void StartTurn(float extraSeconds)
    {
        Battle.SetCurrentHero(this);
        // Defending lasts until the hero's own next turn: the flag and effect 13, which Defend
        // adds, are removed here.
        heroData.IsDefending = false;
        heroData.statusEffects.RemoveAll(x => x.effectNumber == 13);
        bool stunned = false;
        double poison = 0;
        for (int i = 0; i < heroData.statusEffects.Count; i++)
        {
            StatusEffect s = heroData.statusEffects[i];
            s.AddTurn();
            // Each effect first gets a turn added, then may be removed by its RemovalChance roll.
            // Stepping i back after RemoveAt keeps the loop from skipping the next effect.
            if (PrimaryData.Rand.NextDouble() < s.RemovalChance())
            {
                heroData.statusEffects.RemoveAt(i);
                i--;
                ShowExclamText("RECOVERED!", Color.white);
                continue;
            }
            if (s.effectNumber == (int)PrimaryData.STATUS_EFFECT.STUN) stunned = true;
            if (s.effectNumber == (int)PrimaryData.STATUS_EFFECT.POISON) poison += 0.05;
        }
        if (heroData.statusEffects.Count == 0) RemoveStatusSymbol();
        heroData.CalculateStats();
        if (poison > 0)
        {
            // Each poison effect adds 5% of max health, with the sum capped at 25%: 6 stacks deal
            // 25%, not 30%. Poison ignores defense and uses Nature (trait 7).
            DamageHero(new IdleNumber(heroData.MaxHealth().toDouble() * Math.Min(poison, 0.25)), new ElementalTrait(7), false);
            ShowExclamText("POISONED!", Color.green);
        }
        // Turns taken off cooldowns: 1, plus 1 for Ghostly Energy or Dimensional Manipulation,
        // plus 2 for II and 3 for III. A hero with tiers I, II and III takes off 7.
        int cooldown = 1 + (heroData.HasPassive("Ghostly Energy") || heroData.HasPassive("Dimensional Manipulation") ? 1 : 0)
            + (heroData.HasPassive("Dimensional Manipulation II") ? 2 : 0) + (heroData.HasPassive("Dimensional Manipulation III") ? 3 : 0);
        CooldownSkills(1f, cooldown);
        // If poison just killed the last hero the battle is already lost, so no next turn is
        // scheduled.
        if (!heroData.IsAlive() && Battle.CurrentState == Battle.HEROES_DEAD) return;
        // A stunned or dead hero gets no choice; its turn passes after the usual delay.
        if (stunned || !heroData.IsAlive())
        {
            if (stunned) ShowExclamText("STUNNED!", Color.yellow);
            Battle.CurrentState = Battle.HERO_ACTING;
            StartCoroutine(Battle.NextTurnAfterTime(1f / PrimaryData.SpeedMultiplier));
            return;
        }
        Battle.CurrentState = Battle.WAITING_FOR_CHOICE;
        Battle.usingSkill = false;
        Battle.usingItem = false;
        // In data mode the countdown is 0, so the next Update runs AutoAct at once.
        secondsToAutoAct = PrimaryData.dataMode ? 0 : SECONDS_TO_AUTO_ACT + extraSeconds;
        ShowButtons();
    }

    /// <summary>
    /// Ends the hero's part of the turn on screen (the battle calls it on every hero when it ends).
    /// </summary>
    public void EndTurn()
    {
        secondsToAutoAct = -1;
        HideButtons();
    }

    public void ShowButtons()
    {
        buttonsOn = true;
        // buttonsOn is set even in data mode, where no buttons are drawn.
        if (PrimaryData.dataMode) return;
        Transform buttons = transform.Find("Buttons");
        buttons.gameObject.SetActive(true);
        SkillScript skill = heroData.Skill;
        // The Skill button shows only for an active skill whose cooldown has run out. The Item
        // button shows only when a usable consumable is in the inventory.
        bool skillReady = skill != null && SkillScript.isActiveSkill(skill.skillname) && skill.turnsToCooldown <= 0;
        buttons.Find("SkillButton").gameObject.SetActive(skillReady);
        buttons.Find("SkillButton/Text").GetComponent<Text>().text = skill == null ? string.Empty : skill.skillname;
        buttons.Find("ItemButton").gameObject.SetActive(Consumables().Count > 0);
    }

    public void HideButtons()
    {
        buttonsOn = false;
        transform.Find("Buttons").gameObject.SetActive(false);
        transform.Find("ItemPanel").gameObject.SetActive(false);
    }

    static List<Item> Consumables()
    {
        // Read from the shared inventory on each call, so the list is the same for every hero.
        return InventoryScript.inventory.Where(x => x.type == Item.CONSUMABLE && !x.consumableNotUseable).ToList();
    }

    bool MyChoice()
    {
        return Battle.CurrentHero == this && Battle.WaitingForPlayerAction();
    }

    public void ClickAttack()
    {
        if (!MyChoice()) return;
        Battle.usingSkill = false;
        // Only the state changes here; the attack itself waits for an enemy to be picked.
        Battle.CurrentState = Battle.WAITING_FOR_ATTACK_TARGET;
        TextScript.ShowTempLabel("Select a Target", 1f);
    }

    public void ClickSkill()
    {
        SkillScript skill = heroData.Skill;
        if (!MyChoice() || skill == null || !SkillScript.isActiveSkill(skill.skillname) || skill.turnsToCooldown > 0) return;
        skill.setHeroObject(this);
        // The skill is kept in Battle.skillBeingUsed. A skill with no enemy target runs at once
        // with a null target.
        Battle.skillBeingUsed = skill;
        if (skill.CanTargetEnemy())
        {
            Battle.usingSkill = true;
            Battle.CurrentState = Battle.WAITING_FOR_ATTACK_TARGET;
            TextScript.ShowTempLabel(skill.skillname + ": Select a Target", 1.2f);
        }
        else
        {
            HideButtons();
            Battle.CurrentState = Battle.HERO_ACTING;
            skill.Process(null);
        }
    }

    /// <summary>
    /// Opens the list of consumables; each one is a button whose Click uses it.
    /// </summary>
    public void ClickItem()
    {
        if (!MyChoice()) return;
        Battle.usingItem = true;
        Battle.CurrentState = Battle.WAITING_FOR_CONSUMABLE_CHOICE;
        Transform panel = transform.Find("ItemPanel");
        // Old buttons are destroyed before new ones are made, one per usable consumable, named
        // Item0, Item1 and so on.
        foreach (Transform child in panel.Cast<Transform>().ToList()) Destroy(child.gameObject);
        panel.gameObject.SetActive(true);
        List<Item> items = Consumables();
        for (int i = 0; i < items.Count; i++)
        {
            GameObject button = BasicFunctions.MakePrefab("ConsumableItemPrefab", panel);
            button.name = "Item" + i;
            button.transform.Find("Text").GetComponent<Text>().text = items[i].Name();
            button.GetComponent<ConsumableItemScript>().SetItem(items[i], this);
        }
    }

    public void ClickDefend()
    {
        if (!MyChoice()) return;
        Defend();
    }

    void Defend()
    {
        HideButtons();
        heroData.IsDefending = true;
        AddStatusEffect(new StatusEffect(13));
        Battle.CurrentState = Battle.HERO_ACTING;
        // The turn passes after 0.5 seconds divided by SpeedMultiplier, half an attack's wait.
        StartCoroutine(Battle.NextTurnAfterTime(0.5f / PrimaryData.SpeedMultiplier));
    }

    /// <summary>
    /// Clicking a hero gives it the consumable waiting for a target.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (Battle.CurrentState == Battle.WAITING_FOR_CONSUMABLE_TARGET && heroData.IsAlive())
        {
            Battle.CurrentState = Battle.HERO_ACTING;
            // Buttons go before the item acts: Quick Hands may start the hero's turn again.
            Battle.CurrentHero.HideButtons();
            Battle.consumableItem.ProcessConsumable(this);
            Battle.usingItem = false;
        }
    }

    /// <summary>
    /// The hero's HeroAI picks for it: a healing item when hurt, the skill, defending, or an attack.
    /// </summary>
    void AutoAct()
    {
        // A hero without its own HeroAI uses a new default one.
        HeroAI ai = heroData.ai ?? new HeroAI();
        List<EnemyScript> enemies = Battle.livingEnemies();
        // With no living enemy nothing happens, and the countdown, already below 0, stays stopped.
        if (enemies.Count == 0) return;
        // Only a consumable whose name contains Health and which heals at least 1 counts. It is
        // drunk below half health, with the AI's potion chance.
        Item potion = Consumables().FirstOrDefault(x => x.HealAmount(heroData).IsGreaterThanOrEqualTo(1) && x._name.Contains("Health"));
        if (potion != null && heroData.HealthPercentage() < 0.5f && PrimaryData.Rand.NextDouble() < ai.PotionPercent())
        {
            HideButtons();
            potion.itemOwner = this;
            potion.ProcessConsumable(this);
            return;
        }
        SkillScript skill = heroData.Skill;
        // The skill is tried with the AI's chance only when it is ready, and an enemy-targeting
        // skill only when the AI finds a target.
        if (skill != null && SkillScript.isActiveSkill(skill.skillname) && skill.turnsToCooldown <= 0 && PrimaryData.Rand.NextDouble() < ai.SkillPercent()
            && (!skill.CanTargetEnemy() || ai.NormalSkillHasTarget(enemies)))
        {
            ClickSkill();
            // ClickSkill has already run a no-target skill. For a targeted one usingSkill is set,
            // and the AI's SkillTarget enemy gets mouseEntered.
            if (Battle.usingSkill) ai.SkillTarget(enemies).mouseEntered();
            return;
        }
        if (PrimaryData.Rand.NextDouble() < ai.DefendPercent())
        {
            Defend();
            return;
        }
        // The fallback is an attack: the state returns to WAITING_FOR_CHOICE with usingSkill
        // cleared, and the AI's default target gets mouseEntered.
        Battle.usingSkill = false;
        Battle.CurrentState = Battle.WAITING_FOR_CHOICE;
        ai.DefaultTarget(enemies).mouseEntered();
    }

    void Update()
    {
        secondsSinceExclamText += Time.deltaTime;
        if (secondsSinceExclamText > 2 && secondsSinceExclamText < 100)
        {
            transform.Find("ExclamText").GetComponent<Text>().text = string.Empty;
            secondsSinceExclamText = 100;
        }
        if (secondsToAutoAct >= 0 && Battle.CurrentHero == this && Battle.WaitingForPlayerAction())
        {
            secondsToAutoAct -= Time.deltaTime * PrimaryData.SpeedMultiplier;
            // AutoAct runs once per turn: afterwards the countdown stays below 0 until StartTurn
            // sets it again.
            if (secondsToAutoAct < 0) AutoAct();
        }
    }
}
