/// <summary>
/// Hero families, as HeroData.ClassType returns them.
/// </summary>
public enum UNIT_TYPES
{
    HERO = HeroData.HUMAN,
    BEAST = HeroData.NATURE,
    UNDEAD = HeroData.UNDEAD,
    MACHINE = HeroData.MACHINE,
    DRAGON = HeroData.DRAGON,
    MAGIC = HeroData.MAGIC
}
