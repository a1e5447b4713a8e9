/*
 * Models a gem as a family constant plus a quality tier from 1 to 12, and turns that pair into
 * fixed lookup values: an elemental trait for weapon damage, a damage percentage, a stat bonus
 * percentage and display text. Each per-stat bonus method returns StatAmount only for its own
 * family or for Voidstone, so a Voidstone feeds all seven stats while any other known family feeds
 * one. Description, Name and Image all build on the same family and tier tables, and Image loads
 * its sprites from a Resources sheet named after the family.
 */
using UnityEngine;

public class Gemstone {

	/// <summary>
	/// Family identifiers stored in Family; the switches below recognise only 1 through 8.
	/// </summary>
	public const int AMETHYST = 1;
	public const int EMERALD = 2;
	public const int FIRESTONE = 3;
	public const int JADE = 4;
	public const int OPAL = 5;
	public const int RUBY = 6;
	public const int TOURMALINE = 7;
	public const int VOIDSTONE = 8;

	/// <summary>
	/// One of the family constants above; values outside 1 to 8 fall to each switch's default case.
	/// </summary>
	public int Family;
	/// <summary>
	/// Tier from 1 to 12; every table below treats any other value as its default.
	/// </summary>
	public int Quality;

	public Gemstone(int family, int quality)
    {
        Family = family;
        Quality = quality;
    }

    public ElementalTrait DamageType()
    {
        // Each family maps to one fixed trait number; an unknown family gets the same trait as
        // Jade.
        switch (Family)
        {
            case AMETHYST: return new ElementalTrait(4);
            case EMERALD: return new ElementalTrait(7);
            case FIRESTONE: return new ElementalTrait(6);
            case RUBY: return new ElementalTrait(5);
            case JADE: return new ElementalTrait(1);
            case OPAL: return new ElementalTrait(3);
            case TOURMALINE: return new ElementalTrait(2);
            case VOIDSTONE: return new ElementalTrait(8);
            default: return new ElementalTrait(1);
        }
    }

    /// <summary>
    /// Percentage bonus to elemental damage when the gem is set in a weapon, rising from 10 at tier
    /// 1 to 1000 at tier 12; any other tier gives 1.
    /// </summary>
    public double DamagePercent()
    {
        switch (Quality)
        {
            case 1: return 10d;
            case 2: return 25d;
            case 3: return 50d;
            case 4: return 80d;
            case 5: return 120d;
            case 6: return 175d;
            case 7: return 250d;
            case 8: return 340d;
            case 9: return 450d;
            case 10: return 580d;
            case 11: return 725d;
            case 12: return 1000d;
            default: return 1d;
        }
    }
    public double StrengthBonus()
    {
        // Voidstone passes every stat check, so it contributes StatAmount to all seven bonus
        // methods.
        if (Family == JADE || Family == VOIDSTONE)
        {
            return StatAmount();
        }
        return 0;
    }
    public double VitalityBonus()
    {
        if (Family == EMERALD || Family == VOIDSTONE)
        {
            return StatAmount();
        }
        return 0;
    }
    public double IntelligenceBonus()
    {
        if (Family == TOURMALINE || Family == VOIDSTONE)
        {
            return StatAmount();
        }
        return 0;
    }
    public double WisdomBonus()
    {
        if (Family == OPAL || Family == VOIDSTONE)
        {
            return StatAmount();
        }
        return 0;
    }
    public double CharmBonus()
    {
        if (Family == AMETHYST || Family == VOIDSTONE)
        {
            return StatAmount();
        }
        return 0;
    }
    public double LuckBonus()
    {
        if (Family == FIRESTONE || Family == VOIDSTONE)
        {
            return StatAmount();
        }
        return 0;
    }
    public double AgilityBonus()
    {
        if (Family == RUBY || Family == VOIDSTONE)
        {
            return StatAmount();
        }
        return 0;
    }

    public double StatAmount()
    {
        // Voidstone gets a smaller table that it applies to all seven stats; tier 5 gives 40 here,
        // against 120 for a single-stat gem.
        if (Family == VOIDSTONE)
        {
            switch (Quality)
            {
                case 1: return 3;
                case 2: return 9;
                case 3: return 17;
                case 4: return 27;
                case 5: return 40;
                case 6: return 55;
                case 7: return 84;
                case 8: return 114;
                case 9: return 150;
                case 10: return 195;
                case 11: return 245;
                case 12: return 350;
            }
        }
        // A Voidstone with a tier outside 1 to 12 matches no case above and falls through to here,
        // ending at the default of 1, as every other family's unknown tier does.
        switch (Quality)
        {
            case 1: return 10;
            case 2: return 25;
            case 3: return 50;
            case 4: return 80;
            case 5: return 120;
            case 6: return 175;
            case 7: return 250;
            case 8: return 340;
            case 9: return 450;
            case 10: return 580;
            case 11: return 725;
            case 12: return 1000;
            default: return 1;
        }
    }

    public static string familyNumToName(int family) {
		switch (family) {
			case AMETHYST: return "Amethyst";
			case EMERALD: return "Emerald";
			case FIRESTONE: return "Firestone";
			case JADE: return "Jade";
			case OPAL: return "Opal";
			case RUBY: return "Ruby";
			case TOURMALINE: return "Tourmaline";
			case VOIDSTONE: return "Voidstone";
			// Unknown families read as Amethyst, which also makes Image load the Amethyst sprite
			// sheet for them.
			default: return "Amethyst";
		}
	}

	static private string qualityNumToName(int quality) {
		switch (quality) {
			case 1: return "Tier I";
			case 2: return "Tier II";
			case 3: return "Tier III";
			case 4: return "Tier IV";
			case 5: return "Tier V";
			case 6: return "Tier VI";
			case 7: return "Tier VII";
			case 8: return "Tier VIII";
			case 9: return "Tier IX";
			case 10: return "Tier X";
			case 11: return "Tier XI";
			case 12: return "Tier XII";
			// An unknown tier yields an empty string, so Name then begins with a bare space.
			default: return string.Empty;
		}
	}

    public string Description(bool notEquipped, bool onWeapon, bool gemGear)
    {
        string result = string.Empty;
        // Gem gear doubles every number shown; a tier 3 Ruby reads Agility Bonus: 50% normally and
        // 100% with gemGear.
        double mult = 1;
        if (gemGear)
        {
            mult = 2;
        }
        // Families outside 1 to 8 add no stat line, so the text may start with the newline of the
        // damage line.
        switch (this.Family)
        {
            case VOIDSTONE:
                result += "~ Bonus to All Stats: " + (StatAmount() * mult) + "%";
                break;
            case RUBY:
                result += "~ Agility Bonus: " + (StatAmount() * mult) + "%";
                break;
            case AMETHYST:
                result += "~ Charm Bonus: " + (StatAmount() * mult) + "%";
                break;
            case OPAL:
                result += "~ Wisdom Bonus: " + (StatAmount() * mult) + "%";
                break;
            case JADE:
                result += "~ Strength Bonus: " + (StatAmount() * mult) + "%";
                break;
            case FIRESTONE:
                result += "~ Luck Bonus: " + (StatAmount() * mult) + "%";
                break;
            case EMERALD:
                result += "~ Vitality Bonus: " + (StatAmount() * mult) + "%";
                break;
            case TOURMALINE:
                result += "~ Intelligence Bonus: " + (StatAmount() * mult) + "%";
                break;
        }
        // onWeapon takes precedence over notEquipped; with both false, only the stat line is
        // returned.
        if (onWeapon)
        {
            result += "\n~ + " + (DamagePercent() * mult) + "% <" + ElementalTrait.elementName(DamageType().trait) + "> Damage";
        } else if (notEquipped)
        {
            result += "\n~ On Weapons: + " + (DamagePercent() * mult) + "% <" + ElementalTrait.elementName(DamageType().trait) + "> Damage";
        }
        return result;
    }

    public static Sprite Image(int family, int quality)
    {
        // The sheet's sprites are indexed by tier minus one, so tier 1 takes the first sprite; a
        // tier below 1 or past the sheet's sprite count throws an index exception.
        return Resources.LoadAll<Sprite>("Equipment/Gems/Gems" + familyNumToName(family))[quality - 1];
    }

	public static string Name(int family, int quality) {
		return qualityNumToName(quality) + " " + familyNumToName(family);
	}

	void Start () {
	
	}
	
	void Update () {
	
	}

}
