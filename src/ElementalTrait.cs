using UnityEngine;

/// <summary>
/// A damage or defence element, 1 to 8. Fire beats Nature beats Lightning beats Fire; Light beats
/// Dark beats Nether beats Light; Physical and Void have no advantage.
/// </summary>
public class ElementalTrait
{
    public int trait;

    public ElementalTrait(int t)
    {
        trait = t;
    }

    public static string elementName(int t)
    {
        switch (t)
        {
            case 2: return "Fire";
            case 3: return "Nether";
            case 4: return "Lightning";
            case 5: return "Light";
            case 6: return "Dark";
            case 7: return "Nature";
            case 8: return "Void";
            default: return "Physical";
        }
    }

    public Color color()
    {
        switch (trait)
        {
            case 2: return new Color(1f, 0.3f, 0.2f);
            case 3: return new Color(0.5f, 0.2f, 0.7f);
            case 4: return new Color(1f, 0.9f, 0.2f);
            case 5: return new Color(1f, 1f, 0.75f);
            case 6: return new Color(0.3f, 0.3f, 0.3f);
            case 7: return new Color(0.2f, 0.8f, 0.2f);
            case 8: return new Color(0.8f, 0.2f, 0.8f);
            default: return Color.white;
        }
    }

    public Sprite Image()
    {
        return Resources.Load<Sprite>("Elements/" + elementName(trait));
    }

    public static ElementalTrait RandomElement()
    {
        return new ElementalTrait(PrimaryData.Rand.Next(8) + 1);
    }

    /// <summary>
    /// Damage multiplier of this element attacking the defender's: 1.5 with the advantage, 0.75
    /// against it, else 1.
    /// </summary>
    public double AttackModifierAgainst(ElementalTrait defender)
    {
        if (defender == null) return 1;
        if (Beats(trait) == defender.trait) return 1.5;
        if (Beats(defender.trait) == trait) return 0.75;
        return 1;
    }

    static int Beats(int t)
    {
        switch (t)
        {
            case 2: return 7;
            case 7: return 4;
            case 4: return 2;
            case 5: return 6;
            case 6: return 3;
            case 3: return 5;
            default: return 0;
        }
    }
}
