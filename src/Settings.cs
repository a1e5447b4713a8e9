using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's options, in static fields; SaveData keeps them with the game. The sign-in choice is
/// also kept apart in prefs.binary, which the title screen reads before any save is loaded. On the
/// town's options panel (SettingsPrefab) each toggle and field is named after its option.
/// </summary>
public class Settings : MonoBehaviour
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

    void Start()
    {
        Sync(false);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ClickClose();
        }
    }

    // The panel's controls from the options (read false) or the options from the controls (read true).
    void Sync(bool read)
    {
        Sync("AutoCloudSave", ref AutoCloudSave, read);
        Sync("PlayGamesOff", ref PlayGamesOff, read);
        Sync("AutoNextArea", ref AutoNextArea, read);
        Sync("AutoPrestige", ref AutoPrestige, read);
        Sync("AutoSell", ref AutoSell, read);
        Sync("AutoSellRare", ref AutoSellRare, read);
        Sync("AutoSellLegendary", ref AutoSellLegendary, read);
        Sync("KeepPotions", ref KeepPotions, read);
        Sync("KeepSocketed", ref KeepSocketed, read);
        Sync("LootToStorage", ref LootToStorage, read);
        Sync("PagedStorage", ref PagedStorage, read);
        Sync("HideDamage", ref HideDamage, read);
        Sync("TruncateItems", ref TruncateItems, read);
        Sync("AutoSellNumber", ref AutoSellNumber, read);
        Sync("AutoSellRareNumber", ref AutoSellRareNumber, read);
        Sync("AutoSellLegendaryNumber", ref AutoSellLegendaryNumber, read);
        InputField keyword = transform.Find("LootKeywordField").GetComponent<InputField>();
        if (read) LootKeyword = keyword.text; else keyword.text = LootKeyword;
    }

    void Sync(string option, ref bool value, bool read)
    {
        Toggle toggle = transform.Find(option + "Toggle").GetComponent<Toggle>();
        if (read) value = toggle.isOn; else toggle.isOn = value;
    }

    void Sync(string option, ref int value, bool read)
    {
        InputField field = transform.Find(option + "Field").GetComponent<InputField>();
        // A field that holds no number reads as 0.
        if (!read) field.text = value.ToString();
        else int.TryParse(field.text, out value);
    }

    // The Redeem button: tries the code typed into the panel's field.
    public void ClickRedeemCode()
    {
        PromoCode.TryCode(transform.Find("PromoCodeField").GetComponent<InputField>().text);
    }

    // Closing keeps the options: the sign-in choice in prefs.binary, the rest with the game.
    public void ClickClose()
    {
        Sync(true);
        SaveGlobalPreferences();
        new SaveData().Save();
        SoundEffectScript.PlayClose();
        TownScript.objectClicked = false;
        Destroy(gameObject);
    }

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
