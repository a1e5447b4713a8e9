/// <summary>
/// Status effect numbers (StatusEffect.effectNumber). The class-granted buffs share the number of
/// the class that grants them.
/// </summary>
public enum STATUS_EFFECTS
{
    TENACITY = 3,
    IMMOBILE = 7,
    FRENZY = HeroData.CLASS_BERSERKER,
    TREASURE_FRENZY = HeroData.CLASS_TREASURE_HUNTER,
    BARRIER = HeroData.CLASS_DIMENSION_WIZARD
}
