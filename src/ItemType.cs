/// <summary>
/// Item type numbers (Item.type) by the storage list that shows them.
/// </summary>
public static class ItemType
{
    public const int WEAPON = Item.WEAPON;
    public const int BODY = Item.ARMOUR;
    public const int HEAD = Item.HELMET;
    public const int SHIELD = Item.SHIELD;
    public const int BOOTS = Item.BOOTS;
    public const int HANDS = Item.ACCESSORY;
    public const int POTION = Item.CONSUMABLE;
    public const int SCROLL = Item.SKILL_GEM;
    public const int TALISMAN = Item.TABLET;
    public const int JUNK = Item.GEMSTONE;
    public const int EGG = Item.EGG;
}
