/*
 * Holds one effect's number and how many turns it has been held, and maps that number to its
 * wear-off chance, display name, colour and icon. EffectName doubles as the icon's resource name,
 * and any number it does not list falls to the default branch of every switch.
 */
using UnityEngine;

/// <summary>
/// One status effect on a hero or enemy. Each turn it is held (AddTurn) the chance that it wears
/// off grows; run-long effects (XP Up, Gold Up, Eggnog, Well Fed) never wear off in battle.
/// </summary>
public class StatusEffect
{
    public int effectNumber;
    public int turns = 0;

    public StatusEffect(int n)
    {
        effectNumber = n;
    }

    public void AddTurn()
    {
        turns++;
    }

    public float RemovalChance()
    {
        switch (effectNumber)
        {
            // Stun starts at 0.4 and gains 0.2 per turn, so after 3 turns the chance is 0.4 + 0.6
            // = 1.0; nothing here caps the result at 1.
            case 1: return 0.4f + 0.2f * turns; // stun
            // Poison after 5 turns gives 0.08 × 5 = 0.4, but the chance stays 0 for as long as the
            // poison timeline is active.
            case 2: return AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_POISON) ? 0 : 0.08f * turns;
            case 6: return 0.25f * turns;
            case 10:
            case 11:
            case 15:
            case 18: return 0;
            // Any other number gains 0.15 per turn, so 4 turns give 0.6.
            default: return 0.15f * turns;
        }
    }

    public string EffectName()
    {
        switch (effectNumber)
        {
            case 1: return "Stun";
            case 2: return "Poison";
            case 3: return "Tenacity";
            case 4: return "Haste";
            case 5: return "Bleed";
            case 6: return "Charm";
            case 7: return "Immobile";
            case 8: return "Rage";
            case 10: return "XP Up";
            case 11: return "Gold Up";
            case 12: return "Blind";
            case 13: return "Guard";
            case 14: return "Taunt";
            case 15: return "Frenzy";
            case 16: return "Treasure Frenzy";
            case 17: return "Evasion";
            case 18: return "Barrier";
            // Unlisted numbers, 9 among them, are named None, so Image then loads
            // StatusEffects/None.
            default: return "None";
        }
    }

    public Color color()
    {
        switch (effectNumber)
        {
            case 1: return Color.yellow;
            case 2: return Color.green;
            case 5: return Color.red;
            case 6: return new Color(1f, 0.4f, 0.7f);
            case 7:
            case 12: return Color.gray;
            case 8:
            case 15: return new Color(1f, 0.3f, 0f);
            case 10:
            case 11:
            case 16: return new Color(1f, 0.85f, 0f);
            default: return Color.cyan;
        }
    }

    public Sprite Image()
    {
        return Resources.Load<Sprite>("StatusEffects/" + EffectName());
    }
}
