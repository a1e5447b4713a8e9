/*
 * Defines a wizard power, a battle ability that has a type, a level, a cooldown and, for some
 * types, a timed active window. The strength, duration, cooldown, XP cost and description all come
 * from switches on powerType or on the display name, so Name() and NameToNum() must stay in step.
 * During battle, UpdateTimer counts down both timers and resets the button, and Click starts the
 * cooldown and calls Process to apply the effect. Other code reads the active window through the
 * static PowerIsActive and PowerPercent, which look only at powers that are equipped in
 * PrimaryData.WizardPowers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UnityEngine;

public class WizardPower {
	public Button GameButton;
	public Text GameButtonText;
	public Sprite image;
	public bool Equipped;
	/// <summary>
	/// Seconds left before the power can be used again; 0 means ready, and UpdateTimer clamps it
	/// there.
	/// </summary>
	public double SecondsUntilReady = 30;
	/// <summary>
	/// Set once in the constructor from Cooldown; Click re-reads Cooldown, so a later level change
	/// affects the next cooldown even though this value does not change.
	/// </summary>
	public double MaxCooldown = 30;
    /// <summary>
    /// Seconds left in a timed effect. A value above 0 is what PowerIsActive and the static
    /// PowerPercent treat as the power being on.
    /// </summary>
    public double secondsActiveRemaining;
    public const int TYPE_FIREBALL = 1;
    public const int TYPE_SAP = 2;
    public const int TYPE_RESTORATION = 3;
    public const int TYPE_POISON_RAIN = 4;
    public const int TYPE_STEALTH = 5;
    public const int TYPE_DIVINE_SHIELD = 6;
    public const int TYPE_VIVIFY = 7;
    public const int TYPE_BOLSTER = 8;
    public const int TYPE_GREED = 9;
    public const int TYPE_MASTERY = 10;
    public const int TYPE_TREASURE_HUNT = 11;
    public const int TYPE_ACCELERATION = 12;

    public int powerType = TYPE_FIREBALL;
	public int PowerLevel = 1;

	/// <summary>
	/// The constructor ends with SecondsUntilReady at 0, so a newly built power is ready at once.
	/// Building one also loads its sprite, which Description and the panel rely on when they create
	/// temporary instances.
	/// </summary>
	public WizardPower(int type, int level) {
		powerType = type;
		PowerLevel = level;

		SetImage(Name());

		MaxCooldown = Cooldown(Name(), level);
		SecondsUntilReady = MaxCooldown;

		SecondsUntilReady = 0;
	}

	/// <summary>
	/// The returned string is the key that Cooldown, BaseXPCost, Description, SetImage and
	/// NameToNum switch on. A type outside 1–12 gives "???", which matches none of them.
	/// </summary>
	public string Name() {
        switch(powerType) {
            case TYPE_FIREBALL:
                return "Fireball";
            case TYPE_SAP:
                return "Sap";
            case TYPE_RESTORATION:
                return "Restoration";
            case TYPE_POISON_RAIN:
                return "Poison Rain";
            case TYPE_STEALTH:
                return "Stealth";
            case TYPE_DIVINE_SHIELD:
                return "Divine Shield";
            case TYPE_VIVIFY:
                return "Vivify";
            case TYPE_BOLSTER:
                return "Bolster";
            case TYPE_GREED:
                return "Greed";
            case TYPE_MASTERY:
                return "Mastery";
            case TYPE_TREASURE_HUNT:
                return "Treasure Hunt";
            case TYPE_ACCELERATION:
                return "Acceleration";
        }

        return "???";
	}

	/// <summary>
	/// Two countdowns run independently each tick. When both are running, the active-time text is
	/// written last, so it is the one the button shows.
	/// </summary>
	public void UpdateTimer(double seconds) {
		if (SecondsUntilReady > 0) {
			SecondsUntilReady -= seconds;

			// On reaching zero, the half-transparent tint that Click applied is cleared and the
			// countdown text is emptied.
			if (SecondsUntilReady <= 0) {
				SecondsUntilReady = 0;

				GameButton.GetComponent<Image>().color = Color.white;
				GameButtonText.GetComponent<Text>().text = string.Empty;

                // The tutorial message shows only once, because firstBattle is cleared right after
                // it.
                if (PrimaryData.firstBattle) {
                    TextScript.ShowText("Wizard Power Ready!", "Your first Wizard Power, Fireball, is now ready to use!  \n\nTap the icon in the lower right in order to blast your enemies with your magic.");
                    PrimaryData.firstBattle = false;
                }
            }
			else {
				GameButtonText.text = IdleNumber.FormatTime(SecondsUntilReady);
			}
		}
        if(secondsActiveRemaining > 0) {
            secondsActiveRemaining -= seconds;
            this.GameButtonText.text = "Active\n" + IdleNumber.FormatTime(secondsActiveRemaining);
            // When the window ends, Bolster recomputes all party stats and Acceleration calls
            // SetBoost again, because their bonuses were applied through those recalculations and
            // must be taken back out.
            if (secondsActiveRemaining <= 0) {
                secondsActiveRemaining = 0;
                if(this.powerType == TYPE_BOLSTER) {
                    PrimaryData.CalculateAllPartyStats();
                }
                if(this.powerType == TYPE_ACCELERATION && PrimaryData.instance != null) {
                    PrimaryData.instance.SetBoost();
                }
            }
        }
	}

	/// <summary>
	/// Method called when button is clicked.
	/// </summary>
	public void Click(PrimaryData sceneObject) {
		// A power can fire only when its cooldown is fully spent.
		if (SecondsUntilReady > 0) {
			TextScript.ShowTempLabel("Wizard Power is not yet ready!", 1);
			return;
		}

		GameButton.GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
		// Since SecondsUntilReady is 0 here, adding to it in effect sets it to the current level's
		// cooldown, after any pet reduction.
		SecondsUntilReady += Cooldown(Name(), PowerLevel);

		Process(sceneObject);
	}

	/// <summary>
	/// Returns the shown power of the spell.
	/// </summary>
	public IdleNumber Power() {
        // Gives flat amounts for Fireball, Restoration and Poison Rain, and 1 for any other type.
        // The Fireball exponent grows about 0.878 per level: level 1 gives 10 and level 2 gives
        // about 75.5. Restoration gives 10^((1+L)/2), so level 1 gives 10 and level 3 gives 100.
        switch (powerType) {
            case TYPE_FIREBALL:
                return new IdleNumber(Math.Pow(10, 1 + (PowerLevel - 1) * 1.33 * 0.66));
            case TYPE_RESTORATION:
                return new IdleNumber(Math.Pow(10, (1 + PowerLevel) / 2d));
            case TYPE_POISON_RAIN:
                return new IdleNumber(Math.Pow(10, 1 + (PowerLevel - 1) * 1.33 * 0.66));
        }

        return new IdleNumber(1);
	}

    /// <summary>
    /// Returns the shown power of the spell, as a percent.
    /// </summary>
    public double PowerPercent() {
        // Returns a fraction, not a percent. Sap at level 1 gives 0.5−0.25 = 0.25, and at level 3
        // gives 0.75−0.25 = 0.5. Stealth at level 2 gives 0.5. Vivify at level 1 gives 0.2.
        // Bolster at level 4 gives √4·0.15 = 0.3. Types not listed give 0.
        switch (powerType) {
            case TYPE_SAP:
                return (PowerLevel / (double)(1 + PowerLevel)) - 0.25;
            case TYPE_STEALTH:
                return (PowerLevel / (PowerLevel + 2d));
            case TYPE_DIVINE_SHIELD:
                return (PowerLevel / (PowerLevel + 2d));
            case TYPE_VIVIFY:
                return (PowerLevel / (PowerLevel + 4d));
            case TYPE_BOLSTER:
                return (Math.Pow(PowerLevel, 0.5) * 0.15);
            case TYPE_GREED:
                return (Math.Pow(PowerLevel, 0.66) * 0.15);
            case TYPE_MASTERY:
                return (Math.Pow(PowerLevel, 0.5) * 0.15);
            case TYPE_TREASURE_HUNT:
                return (Math.Pow(PowerLevel, 0.5) * 0.1);
            case TYPE_ACCELERATION:
                return (Math.Pow(PowerLevel, 0.5) * 0.1);
        }

        return 0;
    }

    /// <summary>
    /// Length of the active window in seconds. Sap at level 1 lasts 34 s and reaches the 90 s cap
    /// at level 13. The 29+L types cap at level 61. Types that return 0 have no timed window.
    /// </summary>
    private double Duration() {
        switch (powerType) {
            case TYPE_SAP:
                return Math.Min(29 + PowerLevel * 5, 90);
            case TYPE_POISON_RAIN:
                return 45;
            case TYPE_STEALTH:
                return 45;
            case TYPE_DIVINE_SHIELD:
                return 45;
            case TYPE_BOLSTER:
                return Math.Min(29 + PowerLevel, 90);
            case TYPE_GREED:
                return Math.Min(29 + PowerLevel, 90);
            case TYPE_MASTERY:
                return Math.Min(29 + PowerLevel, 90);
            case TYPE_TREASURE_HUNT:
                return Math.Min(29 + PowerLevel, 90);
            case TYPE_ACCELERATION:
                return Math.Min(29 + PowerLevel, 90);
        }

        return 0;
    }

    /// <summary>
    /// This is where the actual power gets applied.
    /// </summary>
    public void Process(PrimaryData sceneObject) {
        // Timed types set secondsActiveRemaining, which the static lookups then see. Their
        // gameplay effect is read elsewhere through PowerIsActive/PowerPercent, while Fireball,
        // Restoration and Vivify act immediately.
        switch (powerType) {
            case TYPE_FIREBALL:
                foreach (EnemyScript e in Battle.livingEnemies()) {
                    GraphicFunctions.ShowDamageAnimation4(e.transform, new Color(1, 0.5f, 0.5f), new Vector2(330, 330));
                    e.DamageEnemy(Power(), new ElementalTrait(2));
                }
                break;
            case TYPE_SAP:
                foreach (EnemyScript e in Battle.livingEnemies()) {
                    GraphicFunctions.ShowDamageAnimation4(e.transform, new Color(0, 0.5f, 1), new Vector2(330, 330));
                    TextScript.ShowExclamText("Sapped!", Color.blue, e.gameObject.transform, null, e);
                    // Sap writes its fraction onto each living enemy and also into the static
                    // PrimaryData.SapPercent.
                    e.SapPercent = this.PowerPercent();
                }

                this.secondsActiveRemaining = Duration();
                PrimaryData.SapPercent = this.PowerPercent();
                break;
            case TYPE_RESTORATION:
                foreach (HeroScript h in Battle.livingHeroes()) {
                    h.HealHero(new IdleNumber(Power()));
                }
                break;
            case TYPE_POISON_RAIN:
                this.ProcessPoison();
                this.secondsActiveRemaining = Duration();
                break;
            case TYPE_STEALTH:
                this.secondsActiveRemaining = Duration();
                foreach (HeroScript h in Battle.livingHeroes()) {
                    h.ShowExclamText("Stealth!", Color.blue);
                }
                break;
            case TYPE_DIVINE_SHIELD:
                this.secondsActiveRemaining = Duration();
                foreach (HeroScript h in Battle.livingHeroes()) {
                    h.ShowExclamText("Divine Shield!", Color.cyan);
                }
                break;
            case TYPE_VIVIFY:
                ReviveRandom();
                break;
            case TYPE_BOLSTER:
                this.secondsActiveRemaining = Duration();
                foreach (HeroScript h in Battle.livingHeroes()) {
                    h.ShowExclamText("Bolster!", Color.cyan);
                    // Stats are recalculated right after the window opens, so the Bolster bonus
                    // takes effect at once. UpdateTimer recalculates again when the window closes.
                    h.heroData.CalculateStats();
                }
                break;
            case TYPE_GREED:
                this.secondsActiveRemaining = Duration();
                foreach (HeroScript h in Battle.livingHeroes()) {
                    h.ShowExclamText("Greed!", Color.yellow);
                }
                break;
            case TYPE_TREASURE_HUNT:
                this.secondsActiveRemaining = Duration();
                foreach (HeroScript h in Battle.livingHeroes()) {
                    h.ShowExclamText("Treasure Hunt!", Color.yellow);
                }
                break;
            case TYPE_MASTERY:
                this.secondsActiveRemaining = Duration();
                foreach (HeroScript h in Battle.livingHeroes()) {
                    h.ShowExclamText("Mastery!", Color.cyan);
                }
                break;
            case TYPE_ACCELERATION:
                this.secondsActiveRemaining = Duration();
                TextScript.ShowTempLabel("Accelerate!", 1);
                if(PrimaryData.instance != null) {
                    PrimaryData.instance.SetBoost();
                }
                break;
        }
	}


    public void ReviveRandom() {
        // Uses Battle.heroes rather than livingHeroes, because the candidates must be the dead
        // ones.
        List<HeroScript> deadHeroes = Battle.heroes.Where(x => !x.heroData.IsAlive()).ToList();

        if (deadHeroes.Count < 1) {
            TextScript.ShowTempLabel("Your Heroes are all living!", 1.5f);
            return;
        }

        HeroScript dudeToRevive = deadHeroes[PrimaryData.Rand.Next(deadHeroes.Count)];
        // The restored health is MaxHealth times the Vivify fraction, plus 1, so a non-negative
        // product still leaves the hero with at least 1 HP. For example, 500 max HP at level 1
        // gives 500·0.2+1 = 101.
        dudeToRevive.heroData.currentHealth = new IdleNumber((dudeToRevive.heroData.MaxHealth().toDouble() * PowerPercent()) + 1);
        dudeToRevive.transform.GetComponent<Animator>().SetTrigger("Revive");

        // The health bar and text are refreshed directly, because reviving only changes the data
        // and the animator.
        dudeToRevive.transform.Find("HealthImage").GetComponent<Image>().color = Color.white;
        dudeToRevive.transform.Find("HealthText").GetComponent<Text>().text = dudeToRevive.heroData.currentHealth.StringVersionC();
    }

    public void ProcessPoison() {
        // Level 4 gives 0.66+√4·0.1 = 0.86. This value is passed to each resistance check.
        float amount = 0.66f + ((float)Math.Sqrt(PowerLevel) * 0.1f);
        foreach (EnemyScript e in Battle.livingEnemies()) {
            GraphicFunctions.ShowDamageAnimation4(e.transform, new Color(0, 1, 0), new Vector2(330, 330));

            // Each living enemy gets PowerLevel separate resistance rolls, and every failed roll
            // adds one more stack of status effect 2.
            for (int i = 0; i < PowerLevel; i++) {
                if (!e.StatusEffectResisted(2, amount)) {
                    TextScript.ShowExclamText("Poisoned!", Color.green, e.gameObject.transform, null, e);
                    e.AddStatusEffect(2);
                }
                else {
                    TextScript.ShowExclamText("Resisted!", Color.green, e.gameObject.transform, null, e);
                }
            }
        }
    }

	/// <summary>
	/// Static so the panel can show a cooldown for powers the player does not own. Each level
	/// lowers the base by one second until a per-type cap. For example, Fireball at level 5 gives
	/// (90−4)/amount, which is 86 s when the pet benefit is 0. The benefit divides the result, so a
	/// larger benefit means a shorter cooldown. Unknown names give a flat 120.
	/// </summary>
	public static double Cooldown(string name, int level) {
        float amount = 1 + Pet.TraitBenefitFromActivePet("Wizard Power Cooldown");

		switch(name) {
        case "Fireball":
			return (90 - Math.Min(30, level - 1)) / amount; 
		case "Sap":
			return (150 - Math.Min(30, level - 1)) / amount; 
		case "Restoration":
			return (90 - Math.Min(80, level - 1)) / amount; 
		case "Poison Rain":
			return (180 - Math.Min(level - 1, 60)) / amount; 
		case "Stealth":
			return (150 - Math.Min(30, level - 1)) / amount; 
		case "Divine Shield":
			return (150 - Math.Min(60, level - 1)) / amount; 
		case "Vivify":
			return (240 - Math.Min(level - 1, 180)) / amount; 
		case "Bolster":
			return (150 - Math.Min(30, level - 1)) / amount; 
		case "Mastery":
			return (150 - Math.Min(30, level - 1)) / amount; 
		case "Treasure Hunt":
			return (150 - Math.Min(30, level - 1)) / amount; 
		case "Greed":
			return (150 - Math.Min(30, level - 1)) / amount; 
		case "Acceleration":
			return (150 - Math.Min(30, level - 1)) / amount; 
		}

		return 120;
	}

    /// <summary>
    /// The XP cost at level 1. The panel scales it by level^1.5 for later levels. Unknown names
    /// fall back to 100.
    /// </summary>
    public static double BaseXPCost(string name) {
        switch (name) {
            case "Fireball":
                return 100;
            case "Sap":
                return 100;
            case "Restoration":
                return 100;
            case "Poison Rain":
                return 200;
            case "Divine Shield":
                return 200;
            case "Stealth":
                return 200;
            case "Vivify":
                return 500;
            case "Bolster":
                return 500;
            case "Greed":
                return 1000;
            case "Treasure Hunt":
                return 1000;
            case "Mastery":
                return 1000;
            case "Acceleration":
                return 10000;
        }

        return 100;
    }

    public static string Description(string name, int level) {
        // A temporary power is built only so its level-dependent methods can be reused for the
        // text. Duration is private but can be reached here because this is the same class.
        WizardPower power = new WizardPower(NameToNum(name), level);
        switch (name) {
            case "Fireball":
                return "Hurls a fireball onto the battlefield, causing " + new IdleNumber(power.Power()).StringVersionC() + " <MAGIC> damage to all enemies.";
            case "Sap":
                return "Weakens foes, causing " + Math.Round(power.PowerPercent() * 100) + "% reduction to their defenses for " + power.Duration() + " seconds.";
            case "Restoration":
                return "A healing wind restores " + new IdleNumber(power.Power()).StringVersionC() + " HP to each Hero.";
            case "Poison Rain":
                // Only the singular or plural of "level" differs between the two strings.
                if (level < 2) {
                    return "Inflicts up to " + power.PowerLevel + " level of poison affliction on all enemies for " + power.Duration() + " seconds.";
                }
                return "Inflicts up to " + power.PowerLevel + " levels of poison affliction on all enemies for " + power.Duration() + " seconds.";
            case "Divine Shield":
                return "Reduces attack damage against Heroes by " + Math.Round(power.PowerPercent() * 100) + "% for " + power.Duration() + " seconds.";
            case "Stealth":
                return "Grants an independent " + Math.Round(power.PowerPercent() * 100) + "% chance for each Hero to dodge attacks for " + power.Duration() + " seconds.";
            case "Vivify":
                return "Resurrects 1 random Hero which has fallen, with " + Math.Round(power.PowerPercent() * 100) + "% of Max HP.  Has a " + Math.Round(power.PowerPercent() * 100) + "% chance to activate if ready upon party death.";
            case "Bolster":
                return "Grants +" + Math.Round(power.PowerPercent() * 100) + "% to all Heroes' stats for " + power.Duration() + " seconds.";
            case "Greed":
                return "Grants +" + Math.Round(power.PowerPercent() * 100) + "% to all Gold found for " + power.Duration() + " seconds.";
            case "Treasure Hunt":
                return "Grants +" + Math.Round(power.PowerPercent() * 100) + "% increased Rarity and Quality of loot for " + power.Duration() + " seconds.";
            case "Mastery":
                return "Grants +" + Math.Round(power.PowerPercent() * 100) + "% to all XP gained by Heroes for " + power.Duration() + " seconds.";
            case "Acceleration":
                return "Grants +" + Math.Round(power.PowerPercent() * 100) + "% speed boost for " + power.Duration() + " seconds.";
        }

        return "???";
    }

    /// <summary>
    /// Unknown names leave image unchanged, so it stays null for a new instance.
    /// </summary>
    public void SetImage(string name) {
        switch (name) {
            case "Fireball":
                image = Resources.Load<Sprite>("Icons/WizardPowers/Fireball");
                break;
            case "Sap":
                image = Resources.Load<Sprite>("Icons/WizardPowers/Sap");
                break;
            case "Restoration":
                image = Resources.Load<Sprite>("Icons/WizardPowers/REstoration");
                break;
            case "Poison Rain":
                image = Resources.Load<Sprite>("Icons/WizardPowers/Poison Rain");
                break;
            case "Divine Shield":
                image = Resources.Load<Sprite>("Icons/WizardPowers/Divine Shield");
                break;
            case "Stealth":
                image = Resources.Load<Sprite>("Icons/WizardPowers/Stealth");
                break;
            case "Vivify":
                image = Resources.Load<Sprite>("Icons/WizardPowers/Vivify");
                break;
            case "Bolster":
                image = Resources.Load<Sprite>("Icons/WizardPowers/Bolster");
                break;
            case "Greed":
                image = Resources.Load<Sprite>("Icons/WizardPowers/Greed");
                break;
            case "Treasure Hunt":
                image = Resources.Load<Sprite>("Icons/WizardPowers/Treasure Hunt");
                break;
            case "Mastery":
                image = Resources.Load<Sprite>("Icons/WizardPowers/Mastery");
                break;
            case "Acceleration":
                image = Resources.Load<Sprite>("Icons/WizardPowers/Acceleration");
                break;
        }

    }

    /// <summary>
    /// Builds a new filtered list on each call, so changing it does not change
    /// PrimaryData.WizardPowers.
    /// </summary>
    public static List<WizardPower> EquippedPowers() {
        return PrimaryData.WizardPowers.Where(x => x.Equipped).ToList();
    }

    /// <summary>
    /// Unknown names map to Fireball, not to an invalid type.
    /// </summary>
    public static int NameToNum(string name) {
        switch (name) {
            case "Fireball":
                return TYPE_FIREBALL;
            case "Sap":
                return TYPE_SAP;
            case "Restoration":
                return TYPE_RESTORATION;
            case "Poison Rain":
                return TYPE_POISON_RAIN;
            case "Divine Shield":
                return TYPE_DIVINE_SHIELD;
            case "Stealth":
                return TYPE_STEALTH;
            case "Vivify":
                return TYPE_VIVIFY;
            case "Bolster":
                return TYPE_BOLSTER;
            case "Greed":
                return TYPE_GREED;
            case "Treasure Hunt":
                return TYPE_TREASURE_HUNT;
            case "Mastery":
                return TYPE_MASTERY;
            case "Acceleration":
                return TYPE_ACCELERATION;
        }

        return TYPE_FIREBALL;
    }

    /// <summary>
    /// Only equipped powers with time left count. The first match decides the result.
    /// </summary>
    public static bool PowerIsActive(int powerType) {
        foreach (WizardPower power in EquippedPowers()) {
            if(power.powerType == powerType && power.secondsActiveRemaining > 0) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the first equipped, active power of that type as a fraction, or 0 when none is
    /// active, so callers can multiply by it without checking.
    /// </summary>
    public static double PowerPercent(int powerType) {
        foreach (WizardPower power in EquippedPowers()) {
            if (power.powerType == powerType && power.secondsActiveRemaining > 0) {
                return (float)power.PowerPercent();
            }
        }

        return 0;
    }
}
