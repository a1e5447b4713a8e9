/*
 * Controls the wizard power panel, where players unlock, level up, equip and buy slots for wizard
 * powers using a shared pool of wizard power XP. The slot count, XP and open flag are static, so
 * they outlive the panel object. The selected power is kept only by its display name. Every click
 * handler that changes state ends with SetData, which redraws all power buttons and the info pane
 * from PrimaryData.WizardPowers. RestoreXP runs the purchases in reverse: it refunds level, unlock
 * and slot costs and returns to Fireball at level 1 with one slot.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class WizardPowerPanelScript : MonoBehaviour {

    public static bool open;

    public static int WizardPowerSlots = 1;
    public static double WizardPowerXP;
    /// <summary>
    /// Display name of the power shown in the info pane. Powers are found by comparing Name() with
    /// it.
    /// </summary>
    string currentPower = "Fireball";

	public WizardPowerPanelScript() {
	}

    public void ClickPowerButton(string powerName) {
        SoundEffectScript.PlayOpen();
        currentPower = powerName;

        SetData();
    }

    public void ClickEquip() {
        WizardPower power = PrimaryData.WizardPowers.Where(x => x.Name() == currentPower).FirstOrDefault();

        if (power == null) {
            return;
        }

        // Unequipping is always allowed. Equipping is refused once the equipped count reaches the
        // number of slots.
        if (!power.Equipped && WizardPower.EquippedPowers().Count >= WizardPowerSlots) {
            TextScript.ShowTempLabel("Wizard Power Slots are all filled!", 1);
            return;
        }

        power.Equipped = !power.Equipped;
        SetData();
    }

    public void ClickLevelUp() {
        // The cost depends on the current level, so it is read before the level changes. An
        // unowned power costs its base XP to unlock at level 1.
        if (WizardPowerXP < LevelUpCost(currentPower)) {
            TextScript.ShowTempLabel("Not enough Wizard Power XP!", 1);
            return;
        }

        WizardPowerXP -= LevelUpCost(currentPower);

        WizardPower power = PrimaryData.WizardPowers.Where(x => x.Name() == currentPower).FirstOrDefault();

        if (power == null) {
            WizardPower newPower = new WizardPower(WizardPower.NameToNum(currentPower), 1);
            PrimaryData.WizardPowers.Add(newPower);
            TextScript.ShowTempLabel("Wizard Power Unlocked!", 2);
            SoundEffectScript.PlayAchievement();
        }
        else {
            power.PowerLevel += 1;
            TextScript.ShowTempLabel("Wizard Power Upgraded!", 2);
            SoundEffectScript.PlayAchievement();
        }

        SetData();
    }

    public void ClickBuySlot() {
        if (WizardPowerXP < SlotCost()) {
            TextScript.ShowTempLabel("Not enough Wizard Power XP!", 1);
            return;
        }

        WizardPowerXP -= SlotCost();
        WizardPowerSlots++;  
        
        TextScript.ShowTempLabel("Wizard Power Slot Unlocked!", 2);
        SoundEffectScript.PlayAchievement();

        SetData();
    }

    /// <summary>
    /// The first extra slot costs 300 and the second 3000. From three slots on, the price is large
    /// enough to block buying, and SetData hides the button as well.
    /// </summary>
    private int SlotCost() {
        switch (WizardPowerSlots) {
            case 1:
                return 300;
            case 2:
                return 3000;
        }

        return 10000000;
    }

    /// <summary>
    /// Levels are taken off one at a time, and after each step LevelUpCost is read at the new
    /// level, which is exactly what that step cost. For example, Fireball at level 3 refunds 283
    /// (the cost at level 2) and then 100. Fireball stops at level 1. Other powers go down to 0,
    /// and the last step refunds the unlock cost.
    /// </summary>
    public static void RestoreXP() {
        foreach (WizardPower power in PrimaryData.WizardPowers) {
            if (power.powerType == WizardPower.TYPE_FIREBALL) {
                for (int i = power.PowerLevel; i > 1; i--) {
                    power.PowerLevel -= 1;
                    WizardPowerXP += LevelUpCost(power.Name());
                }
            }
            else {
                for (int i = power.PowerLevel; i > 0; i--) {
                    power.PowerLevel -= 1;
                    WizardPowerXP += LevelUpCost(power.Name());
                }
            }

            power.Equipped = false;
        }

        // Stepping i back after RemoveAt keeps the element that moved into the freed index from
        // being skipped.
        for (int i = 0; i < PrimaryData.WizardPowers.Count; i++) {
            if (PrimaryData.WizardPowers[i].powerType != WizardPower.TYPE_FIREBALL) {
                PrimaryData.WizardPowers.RemoveAt(i);
                i--;
            }
        }

        // With three slots both branches run, refunding 3000 and then 300 and leaving one slot.
        if (WizardPowerSlots > 2) {
            WizardPowerXP += 3000;
            WizardPowerSlots--;
        }

        if (WizardPowerSlots > 1) {
            WizardPowerXP += 300;
            WizardPowerSlots--;
        }
    }

    /// <summary>
    /// Falls back to level 1 when the power is not owned, so the unlock price equals the base cost.
    /// Above level 1 the cost is round(level^1.5 × base). For example, Vivify at level 4 costs
    /// 8×500 = 4000.
    /// </summary>
    private static double LevelUpCost(string powername) {
        double level = 1;

        WizardPower power = PrimaryData.WizardPowers.Where(x => x.Name() == powername).FirstOrDefault();
        if (power != null) {
            level = power.PowerLevel;
        }

        if (level <= 1) {
            return WizardPower.BaseXPCost(powername);
        }

        return Math.Round(Math.Pow(level, 1.5) * WizardPower.BaseXPCost(powername));
    }

    public void ClickClose() {
        SoundEffectScript.PlayClose();
        open = false;
        transform.gameObject.GetComponent<Animator>().SetTrigger("Close");
        // The one-second delay lets the close animation play before the object is destroyed.
        Destroy(gameObject, 1);
    }

    void SetData() {

        #region Buttons


        if (WizardPowerSlots >= 3) {
            transform.Find("Frame/BuySlotButton").gameObject.SetActive(false);
        }
        else if(WizardPowerSlots <= 1) {
            // The labels repeat the prices in SlotCost, so the two must be changed together.
            transform.Find("Frame/BuySlotButton/Text").GetComponent<Text>().text = "Buy Slot: 300 XP";
        }
        else {
            transform.Find("Frame/BuySlotButton/Text").GetComponent<Text>().text = "Buy Slot: 3k XP";
        }
        this.transform.Find("Frame/XPText").GetComponent<Text>().text = "Wizard Power XP: " + new IdleNumber(WizardPowerXP).StringVersionC() + ", Slots: " + WizardPower.EquippedPowers().Count + "/" + WizardPowerSlots;

        SetButtonData("Fireball");
        SetButtonData("Sap");
        SetButtonData("Poison Rain");
        SetButtonData("Restoration");

        SetButtonData("Stealth");
        SetButtonData("Divine Shield");
        SetButtonData("Vivify");

        SetButtonData("Bolster");
        SetButtonData("Greed");
        SetButtonData("Mastery");
        SetButtonData("Treasure Hunt");

        SetButtonData("Acceleration");
        #endregion

        string description = string.Empty;
        string addition = string.Empty;
        int level = 1;

        WizardPower power = PrimaryData.WizardPowers.Where(x => x.Name() == currentPower).FirstOrDefault();
        if (power != null) {
            level = power.PowerLevel;

            if (power.Equipped) {
                addition += " (ACTIVE)";
                transform.Find("Frame/EquipButton/Text").GetComponent<Text>().text = "Unequip";
            }
            else {
                transform.Find("Frame/EquipButton/Text").GetComponent<Text>().text = "Equip";
            }
            transform.Find("Frame/EquipButton").gameObject.SetActive(true);

            transform.Find("Frame/LevelUpButton/Text").GetComponent<Text>().text = "Level Up";
        }
        else {
            transform.Find("Frame/EquipButton").gameObject.SetActive(false);
            transform.Find("Frame/LevelUpButton/Text").GetComponent<Text>().text = "Unlock";
        }

        // An unowned power shows the level-1 cooldown and description.
        description += "Cooldown: " + WizardPower.Cooldown(currentPower, level) + "s";
        if (PrimaryData.WizardPowers.Where(x => x.Name() == currentPower).ToList().Count > 0) {
            description += "\nTo Level Up: " + LevelUpCost(currentPower) + " XP";
        }
        else {
            description += "\nUnlock: " + LevelUpCost(currentPower) + " XP";
        }

        if (power != null) {
            transform.Find("Frame/InfoPanel/NameText").GetComponent<Text>().text = currentPower + ", Lv. " + power.PowerLevel + addition;
            transform.Find("Frame/InfoPanel/DescriptionText").GetComponent<Text>().text = WizardPower.Description(currentPower, level);
            transform.Find("Frame/InfoPanel/DataText").GetComponent<Text>().text = description;
        }
        else {
            transform.Find("Frame/InfoPanel/NameText").GetComponent<Text>().text = currentPower;
            transform.Find("Frame/InfoPanel/DescriptionText").GetComponent<Text>().text = WizardPower.Description(currentPower, 1);
            transform.Find("Frame/InfoPanel/DataText").GetComponent<Text>().text = description;
        }

        if (power != null) {
            transform.Find("Frame/InfoPanel/Image").GetComponent<Image>().sprite = power.image;
        }
        else {
            WizardPower temp = new WizardPower(WizardPower.NameToNum(currentPower), 1);
            transform.Find("Frame/InfoPanel/Image").GetComponent<Image>().sprite = temp.image;
        }
    }

    /// <summary>
    /// Buttons of unowned powers are left as they are set in the scene. Only owned powers get a
    /// white tint, a level label and green when equipped.
    /// </summary>
    private void SetButtonData(string name) {
        Transform button = this.transform.Find("Frame/" + name + "Button").transform;

        WizardPower power = PrimaryData.WizardPowers.Where(x => x.Name() == name).FirstOrDefault();

        if (power == null) {
            return;
        }

        button.GetComponent<Image>().color = Color.white;
        button.Find("Image").GetComponent<Image>().color = Color.white;
        button.Find("LevelText").GetComponent<Text>().text = power.PowerLevel.ToString();

        if (power.Equipped) {
            button.GetComponent<Image>().color = Color.green;
        }
        else {
            button.GetComponent<Image>().color = Color.white;
        }
    }

	// Use this for initialization
	void Start () {
        open = true;

        // Keeps at least one slot, whatever was stored in the static value before.
        if (WizardPowerSlots < 1) {
            WizardPowerSlots = 1;
        }

        SetData();
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            ClickClose();
        }
	}
}
