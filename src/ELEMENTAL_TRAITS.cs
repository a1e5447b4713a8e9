/// <summary>
/// Element numbers (ElementalTrait.trait).
/// </summary>
public enum ELEMENTAL_TRAITS
{
    NATURE = 7
}
