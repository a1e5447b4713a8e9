using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// The player's options, in static fields; SaveData keeps them with the game. The sign-in choice is
/// also kept apart in prefs.binary, which the title screen reads before any save is loaded.
/// </summary>
public class Settings
{
    public static bool AdRemoverPurchased;
    public static bool GoldBoostPurchased;
    public static bool PlayGamesOff;
    public static bool AutoCloudSave;
    public static int SavesSinceAutoSave;
    public static bool AutoNextArea;
    public static bool AutoPrestige;
    public static bool AutoSell;
    public static int AutoSellNumber;
    public static bool AutoSellRare;
    public static int AutoSellRareNumber;
    public static bool AutoSellLegendary;
    public static int AutoSellLegendaryNumber;
    public static bool KeepPotions;
    public static bool KeepSocketed;
    public static string LootKeyword = string.Empty;
    public static bool LootToStorage;
    public static bool PagedStorage = true;
    public static bool HideDamage;
    public static bool SkipBuild;
    public static bool TruncateItems;
    public static float Volume = 1f;

    public static void SaveGlobalPreferences()
    {
        Preferences p = new Preferences();
        p.GoogleSignInOff = PlayGamesOff;
        using (FileStream file = File.Create(Application.persistentDataPath + "/prefs.binary"))
        {
            new BinaryFormatter().Serialize(file, p);
        }
    }

    public static void SetVolume()
    {
        AudioListener.volume = Volume;
    }

    /// <summary>
    /// Auto-sell keeps an item whose name holds the loot keyword (any case). An empty keyword
    /// matches nothing.
    /// </summary>
    public static bool ItemMatchesLootKeyword(Item item)
    {
        return LootKeyword != string.Empty && item.Name().ToLower().Contains(LootKeyword.ToLower());
    }
}
