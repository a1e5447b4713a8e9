/// <summary>
/// Where an item is kept (Item.location).
/// </summary>
public static class LocationType
{
    public const int INVENTORY = Item.INVENTORY;
    public const int STORAGE = Item.STORAGE;
}
