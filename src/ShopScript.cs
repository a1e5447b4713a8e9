using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The weapon, armor, potion and accessory shops (init 1 to 4) share this panel. Each shop's stock
/// is static and is made anew when its timer has run out; TownScript counts the timers down.
/// </summary>
public class ShopScript : MonoBehaviour {

    public static float secondsToWeaponShopUpdate = 0f;
    public static float secondsToArmorShopUpdate = 0f;
    public static float secondsToPotionShopUpdate = 0f;
    public static float secondsToAccessoryShopUpdate = 0f;

    const float SecondsPerUpdate = 3600f;
    const int StockSize = 6;
    public static List<Item>[] stock = new List<Item>[5];

    int shop;
    bool clicked = false;

    public void init(int shopNum) {
        shop = shopNum;
        if (stock[shop] == null || SecondsToUpdate() <= 0) {
            Restock();
        }
        SetPanel();
    }

    float SecondsToUpdate() {
        switch (shop) {
            case 1: return secondsToWeaponShopUpdate;
            case 2: return secondsToArmorShopUpdate;
            case 3: return secondsToPotionShopUpdate;
            default: return secondsToAccessoryShopUpdate;
        }
    }

    /// <summary>
    /// New stock fits the party: items go up to the level of the highest hero. One in five is
    /// rare.
    /// </summary>
    void Restock() {
        double maxLevel = 1;
        foreach (HeroData h in PrimaryData.AllHeroesList()) {
            maxLevel = Math.Max(maxLevel, h.Level);
        }
        stock[shop] = new List<Item>();
        for (int i = 0; i < StockSize; i++) {
            int rar = PrimaryData.Rand.NextDouble() < 0.2 ? (int)PrimaryData.RARITY.RARE : (int)PrimaryData.RARITY.COMMON;
            switch (shop) {
                case 1: stock[shop].Add(Item.RandomWeapon(maxLevel, rar)); break;
                case 2: stock[shop].Add(Item.RandomDefense(maxLevel, rar)); break;
                case 3: stock[shop].Add(Item.RandomConsumable(maxLevel, rar)); break;
                default: stock[shop].Add(Item.RandomAccessory(maxLevel, rar)); break;
            }
        }
        switch (shop) {
            case 1: secondsToWeaponShopUpdate = SecondsPerUpdate; break;
            case 2: secondsToArmorShopUpdate = SecondsPerUpdate; break;
            case 3: secondsToPotionShopUpdate = SecondsPerUpdate; break;
            default: secondsToAccessoryShopUpdate = SecondsPerUpdate; break;
        }
    }

    void SetPanel() {
        string[] titles = { string.Empty, "Weapon Shop", "Armor Shop", "Apothecary", "Accessory Shop" };
        transform.Find("TitleText/Text").GetComponent<Text>().text = titles[shop];
        transform.Find("GoldText/Text").GetComponent<Text>().text = PrimaryData._gold.StringVersionC();
        for (int i = 0; i < StockSize; i++) {
            GameObject row = transform.Find("Frame/Item" + i).gameObject;
            row.SetActive(i < stock[shop].Count);
            if (i < stock[shop].Count) {
                row.transform.Find("Text").GetComponent<Text>().text = stock[shop][i].Name() + " ~ " + stock[shop][i].Value().StringVersionC() + " GP";
                row.transform.Find("Image").GetComponent<Image>().sprite = stock[shop][i].Image();
                row.transform.Find("Image").GetComponent<Image>().color = stock[shop][i].SpriteColor();
            }
        }
    }

    // The panel's ad button: new stock for this shop.
    public void ClickAd() {
        transform.GetComponent<AdScript>().ShowAd(new[] { "", "WeaponShop", "ArmorShop", "PotionShop", "AccessoryShop" }[shop], this.gameObject);
    }

    /// <summary>
    /// Buys the item at that place in the stock for its value, if the gold and a free inventory
    /// slot are there.
    /// </summary>
    public void ClickBuy(int index) {
        if (index >= stock[shop].Count) {
            return;
        }
        Item item = stock[shop][index];
        if (!PrimaryData._gold.IsGreaterThanOrEqualTo(item.Value())) {
            TextScript.ShowTempLabel("Not enough gold!", 1.5f);
            return;
        }
        if (!InventoryScript.AddItem(item)) {
            return;
        }
        PrimaryData._gold.SubtractNumber(item.Value());
        stock[shop].RemoveAt(index);
        SoundEffectScript.PlayCoins();
        TextScript.ShowTempLabel("Bought " + item.Name() + "!", 1.5f);
        TownScript.SetResourceTextGlobal();
        PrimaryData.CalculateAllHeroStats();
        new SaveData().Save();
        SetPanel();
    }

    public void ClickClose() {
        if (!clicked) {
            clicked = true;
            SoundEffectScript.PlayClose();
            TownScript.objectClicked = false;
            gameObject.transform.GetComponent<Animator>().SetTrigger("Close");
            Destroy(gameObject, 1f);
        }
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            ClickClose();
        }
        // The stock turns over while the shop is open, too.
        if (shop > 0 && SecondsToUpdate() <= 0) {
            init(shop);
        }
        transform.Find("TimerText").GetComponent<Text>().text = "New stock in " + IdleNumber.FormatTime(SecondsToUpdate());
    }
}
