    /*
     * Runs a temple panel where the player spends Time Mana or Dimension Orbs to raise statue
     * levels held in static PrimaryData fields, and provides the static formulas that turn those
     * levels into costs and bonuses. The panel has pages 0 to 4, and on each page the same four
     * buttons stand for different statues: ClickBuy and ClickHelp remap the button's base name
     * through panelIndex before acting, and SetPanel redraws costs, names, arrows and multiplier
     * buttons from that same state. Multiplier, set by the Clickx handlers, sets how many Time
     * Mana levels one purchase sums and grants. Start works out Tier from the rebirth count and
     * draws page 1. Update repeats purchases while a button is held.
     */
    using UnityEngine;
    using UnityEngine.UI;
    using TMPro;

public class TempleTimeScript : MonoBehaviour {
	
	// Below are static variables since they persist between renditions of the ui prefab
	public static int Tier = 1;

/// <summary>
/// Which held button Update repeats purchases for, from 1 to 4. It stays -1 until a pointer-down
/// arrives, and at -1 the switch in Update matches no case.
/// </summary>
int buttonnumber = -1;
/// <summary>
/// Current page: 0 is the Orb-priced page and 1 to 4 are Time Mana pages. ClickRight and ClickLeft
/// change it with no checks of their own, so only the arrow buttons that SetPanel shows or hides
/// keep it in range.
/// </summary>
int panelIndex = 1;

	/// <summary>
	/// Set by the first Close so that later calls (Escape, held buys, Time Warp) do not trigger the
	/// animation or Destroy a second time.
	/// </summary>
	bool clicked;
	
	/// <summary>
	/// Hold-to-repeat state. secondsSincePointerDown counts time since the last repeated buy.
	/// totalSecondsPointerDown counts time since the press and picks the repeat interval in Update.
	/// </summary>
	bool buttonDown = false;
	float secondsSincePointerDown = 0.0f;
	float totalSecondsPointerDown = 0.0f;

/// <summary>
/// The number of levels one Time Mana purchase adds, and the number of per-level costs Cost(name)
/// adds up. SetPanel compares it with == against the exact values the Clickx handlers assign, and
/// ClickBuy casts it to int when adding levels.
/// </summary>
double Multiplier = 1;

/// <summary>
/// This handler and the five below it set the batch size and redraw, so the cost labels show the
/// summed price of the new batch at once.
/// </summary>
public void Clickx1()
{
    Multiplier = 1;
    SetPanel();
}
public void Clickx10()
{
    Multiplier = 10;
    SetPanel();
}
public void Clickx100()
{
    Multiplier = 100;
    SetPanel();
}
public void Clickx1000()
{
    Multiplier = 1000;
    SetPanel();
}
public void Clickx10000()
{
    Multiplier = 10000;
    SetPanel();
}
public void Clickx100000()
{
    Multiplier = 100000;
    SetPanel();
}

/// <summary>
/// Moves one page right. SetPanel only shows this button while panelIndex is below Tier, which caps
/// the reachable page.
/// </summary>
public void ClickRight()
{
    panelIndex++;

    SetPanel();
}

/// <summary>
/// Moves one page left. SetPanel hides this button at page 1, or at page 0 once a second dimension
/// has been reached.
/// </summary>
public void ClickLeft()
{
    panelIndex--;

    SetPanel();
}

/// <summary>
/// Returns the rebirths still needed for the next tier, using thresholds 3, 10, 25, 100 and 500 for
/// Tiers 1 to 5, and 0 for any other Tier. The result goes zero or negative once a threshold is
/// passed. Start uses that to step Tier up: with 12 rebirths, Tier 1 gives -9, Tier 2 gives -2 and
/// Tier 3 gives 13, so Tier stops at 3.
/// </summary>
double RebirthsToNextTier()
{
	if (Tier == 1)
		return 3 - PrimaryData.timesRebirthed;
	if (Tier == 2)
		return 10 - PrimaryData.timesRebirthed;
	if (Tier == 3)
		return 25 - PrimaryData.timesRebirthed;
	if (Tier == 4)
		return 100 - PrimaryData.timesRebirthed;
	if (Tier == 5)
		return 500 - PrimaryData.timesRebirthed;
	return 0;
}

/// <summary>
/// Fires the Animator's "Close" trigger and destroys the panel one second later, which leaves time
/// for the animation to play. The town-wide objectClicked flag is cleared at the same moment.
/// </summary>
public void Close() {
		
		if (!clicked) {
						clicked = true;
				transform.gameObject.transform.GetComponent<Animator> ().SetTrigger ("Close");
				Destroy (gameObject, 1f);
				TownScript.objectClicked = false;
		}
		
	}
	
	/// <summary>
	/// A warp is offered when at least 50 Time Mana is waiting or highestForestLevel is above 10,
	/// the same condition Start uses to label the button. Otherwise the button either reverts an
	/// active alternate timeline or only shows a message.
	/// </summary>
	public void ClickTimeWarp()
	{
    if (PrimaryData._timeManaWaiting.IsGreaterThanOrEqualTo(50) || PrimaryData.highestForestLevel > 10)
    { 
        Close();
        // Loads the confirmation prefab by its Resources name. SetParent with worldPositionStays
        // false makes it take the Canvas's layout instead of keeping its world position.
        GameObject confirm = ((GameObject)GameObject.Instantiate(Resources.Load("RebirthConfirmPrefab")))as GameObject;
        confirm.transform.SetParent(GameObject.Find("Canvas").transform, false);
        
    }
    else
    {
        // A non-null timelineA marks an alternate timeline as active. Both timelines are cleared
        // and both indexes are set to -1 before GlobalSetTimelineData, so the refresh reads the
        // normal state.
        if(AlternateTimeline.timelineA != null)
        {
            AlternateTimeline.timelineA = null;
            AlternateTimeline.timelineB = null;
            AlternateTimeline.currentTimelineA = -1;
            AlternateTimeline.currentTimelineB = -1;
            
            TextScript.ShowTempLabel("Timeline reverted!", 2.5f);
            Close();
            TownScript.GlobalSetTimelineData();
            SoundEffectScript.PlayMusic("The Wheel Returns");
        }
        else
        {
            TextScript.ShowTempLabel("You must have at least 50 Time Mana pending to execute a Time Warp!", 1.5f);
        }
    }

	}
	
	/// <summary>
	/// Formats an Orb statue's button text. A cost below 1 means OrbCost returned -1 for a maxed
	/// statue, which is shown as "MAX". Only the four Orb statue names are passed in here, so the 0
	/// returned for other names never reaches this method.
	/// </summary>
	string OrbCostString(string name)
	{
    int cost = OrbCost(name);
		if (cost < 1)
			return "MAX";
		return cost.ToString() + " Orbs";
	}

	/// <summary>
	/// Adds up the Orbs paid for the current Orb statue levels, following OrbCost's price schedule.
	/// Reincarnation costs 5 for level 1 and n for each level n from 2 up, so level 3 totals
	/// 5+2+3=10. Treasure costs 1 per level, Worlds costs 7 then 13, and Preemption level L totals
	/// 1+…+L, so level 5 gives 15.
	/// </summary>
	public static int TotalOrbsSpent()
	{
		int total = 0;
		if (PrimaryData.StatueLevelHeroKeeper > 0) total += 5;
		for (int i=2; i<= PrimaryData.StatueLevelHeroKeeper; i++)
			total += i;
		total += PrimaryData.StatueLevelTreasureFind;
		if(PrimaryData.StatueLevelTimelinePicker>0) total += 7;
		if(PrimaryData.StatueLevelTimelinePicker > 1) total += 13;
		for (int i=1; i<= PrimaryData.StatueLevelSkip; i++)
			total += i;
		return total;

	}

	/// <summary>
	/// ClickBuy branches on this return value. Any name not in the switch, which includes every
	/// Time Mana statue, falls through to 0 and is charged Time Mana. The caps are Reincarnation
	/// 10, Worlds 2 and Preemption 5; Treasure has no cap and always costs 1.
	/// </summary>
	public static int OrbCost(string name)
	{
		// Give 0 for Time Mana Costs
		// Give -1 for Maxed Level
		// Otherwise number of Dimension Orbs Cost
		switch(name)
		{
		case "Reincarnation":
			if (PrimaryData.StatueLevelHeroKeeper >= 10) return -1;
			if (PrimaryData.StatueLevelHeroKeeper < 1) return 5;
			return (PrimaryData.StatueLevelHeroKeeper + 1);
		case "Treasure":
			return 1;
		case "Worlds":
			if (PrimaryData.StatueLevelTimelinePicker < 1) return 7;
			if (PrimaryData.StatueLevelTimelinePicker ==1) return 13;
			return -1;
		case "Preemption":
			if (PrimaryData.StatueLevelSkip >= 5) return -1;
			return (PrimaryData.StatueLevelSkip + 1);
		}
		return 0;
	}
	
	/// <summary>
	/// Sums the per-level prices under the current formula from the current level up to current
	/// level + Multiplier - 1. With XPStatue at level 3 and Multiplier 10, that is 50×(2^3+…+2^12)
	/// = 50×8184 = 409200. The loop runs Multiplier times, so a ×100000 batch means 100000 calls.
	/// </summary>
	double Cost(string name)
	{
		double level = Level(name);

		double ans = 0;

		for (int i = 0; i < Multiplier; i++)
		{
			ans += Cost(name, level + i, false);
		}
		return ans;
	}

	

	/// <summary>
	/// The price of one level, where lvl is the level being bought from. The old formula,
	/// (lvl+1)^1.4×50×factor, is only used for refunds through RemoveAllStatueLevels. Under it,
	/// XPStatue at level 0 costs 50 and StatueConstruction at level 0 costs 50×10 = 500.
	/// </summary>
	static double Cost(string name, double lvl, bool oldFormula)
	{
		if (oldFormula)
		{
			double factor = 1;
			if (name == "StartingGoldStatue")
				factor = 0.66;
			if (name == "DefenseStatue")
				factor = 0.66;
			if (name == "StatueConstruction")
				factor = System.Math.Pow(10, 1 + lvl / 10d);
			if (name == "StatueGPM")
				factor = 1.5 + System.Math.Pow(3, 1 + lvl / 10d);
			
			return System.Math.Pow(lvl + 1, 1.4) * 50 * factor;
		}
		
		// The current formula doubles the price each level from a base of 50. StartingGold and
		// Defense are halved. Construction is multiplied by 10^(1+lvl/10), so it costs 500 at
		// level 0 and 50×1024×100 = 5120000 at level 10. GPM is multiplied by 3^(1+lvl/10), so it
		// costs 150 at level 0.
		switch(name)
		{
		case "StartingGoldStatue":
			return 50 * System.Math.Pow(2, lvl) * .5;
		case "DefenseStatue":
			return 50 * System.Math.Pow(2, lvl) * .5;
		case "StatueConstruction":
			return 50 * System.Math.Pow(2, lvl) * System.Math.Pow(10, 1 + lvl / 10d);
		case "StatueGPM":
			return 50 * System.Math.Pow(2, lvl) * System.Math.Pow(3, 1 + lvl / 10d);
		default:
			return 50* System.Math.Pow(2, lvl);
		}
	}
	/// <summary>
	/// Reads the current level of a Time Mana statue by name. Names not listed here, including the
	/// four Orb statues, return 0.
	/// </summary>
	public static int Level(string name)
	{
		switch (name)
		{
		case "XPStatue":
				return PrimaryData.StatueLevelXP;
			case "DefenseStatue":
				return PrimaryData.StatueLevelDefense;
			case "GoldStatue":
				return PrimaryData.StatueLevelGold;
			case "StartingGoldStatue":
			   return PrimaryData.StatueLevelStartingGold;
			case "StrengthStatue":
					return PrimaryData.StatueLevelStrength;
			case "VitalityStatue":
				return PrimaryData.StatueLevelVitality;
			case "AgilityStatue":
					return PrimaryData.StatueLevelAgility;
			case "SpiritStatue":
				return PrimaryData.StatueLevelSpirit;
			case "IntelligenceStatue":
				return PrimaryData.StatueLevelIntelligence;
			case "CharmStatue":
			   return PrimaryData.StatueLevelCharm;
			case "LuckStatue":
					return PrimaryData.StatueLevelLuck;
			case "StatueGPM":
					return PrimaryData.StatueLevelGPM;
				case "StatueConstruction":
					return PrimaryData.StatueLevelConstruction;
		}
		return 0;
	}
	/// <summary>
	/// The bonus building level from Construction, computed as L + L²/10 with integer division. L =
	/// 4 gives 4+1 = 5, and L = 10 gives 20. Levels below 1 give 0.
	/// </summary>
	public static int StartingBuildingLevel()
	{
		if (PrimaryData.StatueLevelConstruction < 1)
			return 0;
		return PrimaryData.StatueLevelConstruction + (PrimaryData.StatueLevelConstruction * PrimaryData.StatueLevelConstruction / 10);
	}

/// <summary>
/// Starts hold timing for a statue button. secondsSincePointerDown is already 0 here because Update
/// clears it on every frame the button is not held, so the first repeat comes after 0.5 seconds.
/// </summary>
public void onPointerDownButton(int button)
{
    buttonDown = true;
    buttonnumber = button;
    totalSecondsPointerDown = 0.0f;
}

/// <summary>
/// Stops the repeating in Update. buttonnumber is updated here but is only read while buttonDown is
/// true.
/// </summary>
public void onPointerUpButton(int button)
{
    buttonDown = false;
    buttonnumber = button;
    totalSecondsPointerDown = 0.0f;
}

	/// <summary>
	/// Buys one purchase of the statue that the pressed button stands for on the current page. The
	/// statue is paid for in Time Mana (Multiplier levels) or in Orbs (one level). After the levels
	/// are applied, town, hero stats, the save and the panel are refreshed.
	/// </summary>
	public void ClickBuy(string name)
	{
    // The four buttons carry page-1 names. This remap gives them their meaning on the current page
    // and matches ClickHelp and the labels in SetPanel. Names with no entry for a page pass
    // through unchanged; on pages 3 and 4 those buttons are hidden by SetPanel.
    string name2 = name;
    if (panelIndex == 2)
    {
        switch (name)
        {
            case "XPStatue": name2 = "VitalityStatue"; break;
            case "GoldStatue": name2 = "IntelligenceStatue"; break;
            case "StartingGoldStatue": name2 = "AgilityStatue"; break;
            case "DefenseStatue": name2 = "CharmStatue"; break;
        }
    }
    else if (panelIndex == 3)
    {
        switch (name)
        {
            case "XPStatue": name2 = "StrengthStatue"; break;
            case "GoldStatue": name2 = "SpiritStatue"; break;
            case "StartingGoldStatue": name2 = "LuckStatue"; break;
        }
    }
    else if (panelIndex == 4)
    {
        switch (name)
        {
            case "XPStatue": name2 = "StatueGPM"; break;
            case "GoldStatue": name2 = "StatueConstruction"; break;
        }
    }
    else if (panelIndex == 0)
    {
        switch (name)
        {
            case "XPStatue": name2 = "Reincarnation"; break;
            case "GoldStatue": name2 = "Worlds"; break;
            case "StartingGoldStatue": name2 = "Treasure"; break;
            case "DefenseStatue": name2 = "Preemption"; break;
        }
    }

    name = name2;

    // Purchase new level with TM
    if (OrbCost(name) == 0)
    {
        // Cost(name) is computed again for the check, the deduction and the spent total. Each call
        // sums the same Multiplier levels from the same unchanged level, so all three agree.
        // Stats.totalTimeManaSpent is the amount ResetTM later refunds.
        if (!PrimaryData._timeMana.IsGreaterThanOrEqualTo(Cost(name)))
        {
            TextScript.ShowTempLabel("Not enough Time Mana available!", 1.5f);
            return;
        }
        else
        {
            PrimaryData._timeMana.SubtractNumber(new IdleNumber(Cost(name)));
            Stats.totalTimeManaSpent += Cost(name);
        }
    }
    else // Purchase new level with Orbs
    {
        // Only Orb statues reach this branch, so a value below 1 can only be the -1 that marks a
        // maxed statue.
        if (OrbCost(name) < 1)
        {
            TextScript.ShowTempLabel("Max Level Already Achieved!", 1.0f);
            return;
        }

        // The Orb price is charged once, whatever the Multiplier, and the matching cases below add
        // exactly one level.
        if (PrimaryData.DimensionOrbs < OrbCost(name))
        {
            TextScript.ShowTempLabel("Not enough Dimension Orbs available!", 1.5f);
            return;
        }
        else
        {
            PrimaryData.DimensionOrbs -= OrbCost(name);
        }
    }

		// Time Mana statues gain Multiplier levels at once. The four Orb statues gain one level
		// each.
		switch (name)
		{
		case "XPStatue":
				PrimaryData.StatueLevelXP+=(int)Multiplier;
				break;
			case "DefenseStatue":
				PrimaryData.StatueLevelDefense+=(int)Multiplier;
				break;
			case "GoldStatue":
				PrimaryData.StatueLevelGold+=(int)Multiplier;
				break;
			case "StartingGoldStatue":
			   PrimaryData.StatueLevelStartingGold+=(int)Multiplier;
			    // Gives the Inheritance gold right away as the difference between the starting
			    // gold at the new level and at the old level. Going from level 2 to 3 with ×1 adds
			    // 3000×1.4³ − 2000×1.4² = 8232 − 3920 = 4312.
			    PrimaryData._gold.AddNumber (new IdleNumber (StatueStartingGold (PrimaryData.StatueLevelStartingGold) - StatueStartingGold (PrimaryData.StatueLevelStartingGold - (int)Multiplier)));
			TownScript.SetResourceTextGlobal();
			break;
			case "StrengthStatue":
					PrimaryData.StatueLevelStrength+=(int)Multiplier;
					break;
			case "VitalityStatue":
				PrimaryData.StatueLevelVitality+=(int)Multiplier;
				break;
			case "AgilityStatue":
					PrimaryData.StatueLevelAgility+=(int)Multiplier;
					break;
			case "SpiritStatue":
				PrimaryData.StatueLevelSpirit+=(int)Multiplier;
				break;
			case "IntelligenceStatue":
					PrimaryData.StatueLevelIntelligence+=(int)Multiplier;
					break;
			case "CharmStatue":
			   PrimaryData.StatueLevelCharm+=(int)Multiplier;
			    break;
			case "LuckStatue":
					PrimaryData.StatueLevelLuck+=(int)Multiplier;
					break;
			case "StatueGPM":
					PrimaryData.StatueLevelGPM+=(int)Multiplier;
					break;
			case "StatueConstruction":
					PrimaryData.StatueLevelConstruction+=(int)Multiplier;
					break;
            case "Reincarnation":
					PrimaryData.StatueLevelHeroKeeper++;
					break;
            case "Treasure":
					PrimaryData.StatueLevelTreasureFind++;
					break;
            case "Worlds":
					PrimaryData.StatueLevelTimelinePicker++;
					break;
            case "Preemption":
                PrimaryData.StatueLevelSkip++;
                break;
		}
		TextScript.ShowTempLabel("A statue to the gods has been built!!", 2f);
		// Raises each shop to the new starting building level but never lowers one. Manasmith and
		// Alchemist are only unlocked at level 1, for Construction levels above 1 and above 2.
		// TrainingLevel is assigned directly without the comparison.
		if (name == "StatueConstruction")
		{
			if (StartingBuildingLevel() > BuilderScript.AccessoryShopLevel)
				BuilderScript.AccessoryShopLevel =  StartingBuildingLevel();
			if (StartingBuildingLevel() > BuilderScript.WeaponShopLevel)
				BuilderScript.WeaponShopLevel =  StartingBuildingLevel();
			if (StartingBuildingLevel() > BuilderScript.ArmorShopLevel)
				BuilderScript.ArmorShopLevel =  StartingBuildingLevel();
			if (StartingBuildingLevel() > BuilderScript.PotionShopLevel)
				BuilderScript.PotionShopLevel =  StartingBuildingLevel();
			if (StartingBuildingLevel() > BuilderScript.StableLevel)
				BuilderScript.StableLevel =  StartingBuildingLevel();
			if (StartingBuildingLevel() > BuilderScript.BlacksmithLevel)
				BuilderScript.BlacksmithLevel =  StartingBuildingLevel();
			if (StartingBuildingLevel() > BuilderScript.EnchanterLevel)
				BuilderScript.EnchanterLevel =  StartingBuildingLevel();
			if (StartingBuildingLevel() > BuilderScript.JewelerLevel)
				BuilderScript.JewelerLevel =  StartingBuildingLevel();
			if (PrimaryData.StatueLevelConstruction > 1)
			{
				if (PrimaryData.StatueLevelConstruction > BuilderScript.ManasmithLevel)
					BuilderScript.ManasmithLevel =  1;
				if (PrimaryData.StatueLevelConstruction > 2)
				BuilderScript.AlchemistLevel = 1;
			}
					BuilderScript.TrainingLevel =  StartingBuildingLevel();
		}
        // Hero stats are recalculated because the attribute, XP and defense bonuses are read from
        // the statue levels. The game is saved, then the panel is redrawn so the costs show the
        // next batch.
        BuilderScript.setTownMap();
       
		TownScript.SetResourceTextGlobal();
        PrimaryData.CalculateAllHeroStats();
        new SaveData().Save();

        SetPanel();
	}

	/// <summary>
	/// Shows the name, level and effect of the statue the pressed button stands for on the current
	/// page, using the same remap as ClickBuy. It changes no state.
	/// </summary>
	public void ClickHelp(string name)
	{
     
    string name2 = name;
    if (panelIndex == 2)
    {
        switch (name)
        {
            case "XPStatue": name2 = "VitalityStatue"; break;
            case "GoldStatue": name2 = "IntelligenceStatue"; break;
            case "StartingGoldStatue": name2 = "AgilityStatue"; break;
            case "DefenseStatue": name2 = "CharmStatue"; break;
        }
    }
    else if (panelIndex == 3)
    {
        switch (name)
        {
            case "XPStatue": name2 = "StrengthStatue"; break;
            case "GoldStatue": name2 = "SpiritStatue"; break;
            case "StartingGoldStatue": name2 = "LuckStatue"; break;
        }
    }
    else if (panelIndex == 4)
    {
        switch (name)
        {
            case "XPStatue": name2 = "StatueGPM"; break;
            case "GoldStatue": name2 = "StatueConstruction"; break;
        }
    }
    else if (panelIndex == 0)
    {
        switch (name)
        {
            case "XPStatue": name2 = "Reincarnation"; break;
            case "GoldStatue": name2 = "Worlds"; break;
            case "StartingGoldStatue": name2 = "Treasure"; break;
            case "DefenseStatue": name2 = "Preemption"; break;
        }
    }

    name = name2;

		switch (name)
		{
		case "XPStatue":
				// Percentages are shown as (multiplier − 1)×100. At level 2 that is (1.37² −
				// 1)×100 = 87.69%.
				TextScript.ShowText("Statue of Learning, LVL " + PrimaryData.StatueLevelXP, "Increases all experience earned by characters by " + new IdleNumber((StatueXPMultiplier(PrimaryData.StatueLevelXP) - 1) * 100).StringVersionC() + "%.\n\n(Next level: Increase experience earned by " + new IdleNumber((StatueXPMultiplier(PrimaryData.StatueLevelXP+1) - 1) * 100).StringVersionC() + "%.)");
				break;
			case "DefenseStatue":
				// Combines a flat bonus of level², floored, with the percentage from
				// StatueDefenseMultiplier. That multiplier is already a fraction, so it is only
				// multiplied by 100 and not reduced by 1.
				TextScript.ShowText("Statue of Protection, LVL " + PrimaryData.StatueLevelDefense, "Increases all characters' defense by " + System.Math.Floor(StatueDefense(PrimaryData.StatueLevelDefense)) + ", and by " + new IdleNumber(StatueDefenseMultiplier(PrimaryData.StatueLevelDefense) * 100).StringVersionC() + "%.\n\n(Next level:  Increase defense by " + new IdleNumber(StatueDefense(PrimaryData.StatueLevelDefense+1)).StringVersionC() + ", and " + new IdleNumber(StatueDefenseMultiplier(PrimaryData.StatueLevelDefense+1) * 100).StringVersionC() + "%.)");
				break;
			case "GoldStatue":
				TextScript.ShowText("Statue of Wealth, LVL " + PrimaryData.StatueLevelGold, "Increases all gold earned by " + new IdleNumber((StatueGoldMultiplier(PrimaryData.StatueLevelGold) - 1) * 100).StringVersionC() + "%.\n\n(Next level: Increase gold earned by " + new IdleNumber((StatueGoldMultiplier(PrimaryData.StatueLevelGold+1) - 1) * 100).StringVersionC() + "%.)");
				break;
			case "StartingGoldStatue":
			TextScript.ShowText("Statue of Inheritance, LVL " + PrimaryData.StatueLevelStartingGold, "Increases starting gold after a Time Warp by " + new IdleNumber (StatueStartingGold (PrimaryData.StatueLevelStartingGold)).StringVersionA () + ".\n\n(Next level: Increase to " + new IdleNumber (StatueStartingGold (PrimaryData.StatueLevelStartingGold+1)).StringVersionA () + ".)");
				break;

			case "StrengthStatue":
					TextScript.ShowText("Statue of Strength, LVL " + PrimaryData.StatueLevelStrength, "Increases the Strength of all characters by " + new IdleNumber((StatueStrengthMultiplier(PrimaryData.StatueLevelStrength) - 1) * 100).StringVersionC() + "%.\n\n(Next level: Increase Strength by " + new IdleNumber((StatueStrengthMultiplier(PrimaryData.StatueLevelStrength+1) - 1) * 100).StringVersionC() + "%.)");
					break;
			case "VitalityStatue":
				TextScript.ShowText("Statue of Vitality, LVL " + PrimaryData.StatueLevelVitality, "Increases the Vitality of all characters by " + new IdleNumber((StatueVitalityMultiplier(PrimaryData.StatueLevelVitality) - 1) * 100).StringVersionC() + "%.\n\n(Next level: Increase Vitality by " + new IdleNumber((StatueVitalityMultiplier(PrimaryData.StatueLevelVitality+1) - 1) * 100).StringVersionC() + "%.)");
				break;
			case "AgilityStatue":
				TextScript.ShowText("Statue of Agility, LVL " + PrimaryData.StatueLevelAgility, "Increases the Agility of all characters by " + new IdleNumber((StatueAgilityMultiplier(PrimaryData.StatueLevelAgility) - 1) * 100).StringVersionC() + "%.\n\n(Next level: Increase Agility by " + new IdleNumber((StatueAgilityMultiplier(PrimaryData.StatueLevelAgility+1) - 1) * 100).StringVersionC() + "%.)");
				break;
			case "SpiritStatue":
				TextScript.ShowText("Statue of Spirit, LVL " + PrimaryData.StatueLevelSpirit, "Increases the Spirit of all characters by " + new IdleNumber((StatueSpiritMultiplier(PrimaryData.StatueLevelSpirit) - 1) * 100).StringVersionC() + "%.\n\n(Next level: Increase Spirit by " + new IdleNumber((StatueSpiritMultiplier(PrimaryData.StatueLevelSpirit + 1) - 1) * 100).StringVersionC() + "%.)");
				break;
			case "IntelligenceStatue":
				TextScript.ShowText("Statue of Intelligence, LVL " + PrimaryData.StatueLevelIntelligence, "Increases the Intelligence of all characters by " + new IdleNumber((StatueIntelligenceMultiplier(PrimaryData.StatueLevelIntelligence) - 1) * 100).StringVersionC() + "%.\n\n(Next level: Increase Intelligence by " + new IdleNumber((StatueIntelligenceMultiplier(PrimaryData.StatueLevelIntelligence+1) - 1) * 100).StringVersionC() + "%.)");
				break;
			case "CharmStatue":
			TextScript.ShowText("Statue of Charm, LVL " + PrimaryData.StatueLevelCharm, "Increases the Charm of all characters by " + new IdleNumber((StatueCharmMultiplier(PrimaryData.StatueLevelCharm) - 1) * 100).StringVersionC() + "%.\n\n(Next level: Increase Charm by " + new IdleNumber((StatueCharmMultiplier(PrimaryData.StatueLevelCharm+1) - 1) * 100).StringVersionC() + "%.)");
				break;
			case "LuckStatue":
					TextScript.ShowText("Statue of Luck, LVL " + PrimaryData.StatueLevelLuck, "Increases the Luck of all characters by " + new IdleNumber((StatueLuckMultiplier(PrimaryData.StatueLevelLuck) - 1) * 100).StringVersionC() + "%.\n\n(Next level: Increase Luck by " + new IdleNumber((StatueLuckMultiplier(PrimaryData.StatueLevelLuck+1) - 1) * 100).StringVersionC() + "%.)");
					break;
			case "Reincarnation":
				// The percentage comes from StatueHeroPreservePercent, 10% per level, truncated to
				// an int.
				TextScript.ShowText("Statue of Reincarnation, LVL " + PrimaryData.StatueLevelHeroKeeper, "Preserves your current party between Timeline and Dimension warping, keeping " + (int)(StatueHeroPreservePercent() * 100f) + "% of previous Level and Training Point values.\n\nWARNING: If the selected Timeline restricts the Hero possibilities in any way, their attributes could be changed, or even LOST!  Time-warp with care!");
					break;
			case "Worlds":
				if (PrimaryData.StatueLevelTimelinePicker < 2)
            {
                TextScript.ShowText("Statue of Worlds, LVL " + PrimaryData.StatueLevelTimelinePicker, "Allows choosing one Timeline modifier when Time Warping.");
            }
            else
            {
                TextScript.ShowText("Statue of Worlds, LVL " + PrimaryData.StatueLevelTimelinePicker, "MAX LEVEL\nAllows choosing a Timeline combination when Time Warping.");
            }
					break;
			case "Treasure":
					TextScript.ShowText("Statue of Treasures, LVL " + PrimaryData.StatueLevelTreasureFind, "Grants +" + (int)(TreasureFind () * 100f) + "% bonus to chance to find Rare and Legendary items, as well as Tablets and Ore.");
					break;
            case "Preemption":
					TextScript.ShowText("Statue of Preemption, LVL " + PrimaryData.StatueLevelSkip, "Starts every new area Level off by skipping the first " + PrimaryData.StatueLevelSkip + " stages.  (Maximum: 5)");
					break;
			case "StatueGPM":
					// At level 0 only level 1's value is shown, because TMMultiplier(0) returns 1.
					// The "#.000" format drops the leading zero, so level 1 shows ".046".
					if (PrimaryData.StatueLevelGPM > 0)
						TextScript.ShowText("Statue of Appreciation, LVL " + PrimaryData.StatueLevelGPM, "Grants " + (TMMultiplier(PrimaryData.StatueLevelGPM).ToString("#.000")) + "x Multiplier to TM Earned.  \n\n(Next level: Grant " + (TMMultiplier(PrimaryData.StatueLevelGPM+1).ToString("#.000")) + "x Multiplier.)");
					else
						TextScript.ShowText("Statue of Appreciation, LVL " + PrimaryData.StatueLevelGPM, "Grants " + (TMMultiplier(PrimaryData.StatueLevelGPM+1).ToString("#.000")) + "x Multiplier to TM Earned.");
					break;
			case "StatueConstruction":
				// Only the current bonus is shown. No next-level preview is computed for
				// Construction.
				TextScript.ShowText("Statue of Construction, LVL " + PrimaryData.StatueLevelConstruction, "Grants +" + StartingBuildingLevel() + " to the starting level of all buildings.  \n\n");
					break;
		}
	}
	
	/// <summary>
	/// A fraction of 0.1 per Reincarnation level. OrbCost's cap of 10 levels limits it to 1.0.
	/// </summary>
	public static float StatueHeroPreservePercent()
	{
		return 0.1f * PrimaryData.StatueLevelHeroKeeper;
	}

	/// <summary>
	/// The number of stages skipped equals the Preemption level, which OrbCost caps at 5.
	/// </summary>
	public static int StageSkipNumber()
	{
		return PrimaryData.StatueLevelSkip;
	}

	/// <summary>
	/// 5% per Treasure level. There is no cap because Treasure never prices as maxed.
	/// </summary>
	public static float TreasureFind()
	{
		return 0.05f * PrimaryData.StatueLevelTreasureFind;
	}

	/// <summary>
	/// Compounds 37% per level, so level 1 gives 1.37 and level 2 gives about 1.877. Levels below 1
	/// give a neutral 1.
	/// </summary>
	public static double StatueXPMultiplier(int level)
	{
		if (level < 1)
			return 1;
		return System.Math.Pow (1.37, level);
	}

	/// <summary>
	/// The same curve scaled by 1.5, so it jumps from 1 at level 0 to about 2.055 at level 1.
	/// </summary>
	public static double StatueGoldMultiplier(int level)
	{
		if (level < 1)
			return 1;
		return System.Math.Pow (1.37, level)*1.5;
	}

	/// <summary>
	/// level × 1000 × 1.4^level. This gives 0 at level 0, 1400 at level 1 and 3920 at level 2.
	/// ClickBuy pays out the differences between these values.
	/// </summary>
	public static double StatueStartingGold(int level)
	{
		return (level*1000 * System.Math.Pow  (1.4, level));
	}

	/// <summary>
	/// A flat defense bonus of level squared, so level 5 gives 25.
	/// </summary>
	public static double StatueDefense(int level)
	{
		return (level * level);
	}
	/// <summary>
	/// Returns a fraction, not a factor, so levels below 1 give 0. Level 5 works out as 2^(5/2.5)×2
	/// = 8, then 8^0.825 ≈ 5.56, then /40 ≈ 0.139, shown as 13.9%.
	/// </summary>
	public static double StatueDefenseMultiplier(int level)
	{
		if (level < 1)
			return 0;
		double ans = System.Math.Pow (2, (level / 2.5d))*2;
        ans = System.Math.Pow(ans, .825)/40;
		return ans;
	}

	/// <summary>
	/// This and the six attribute multipliers below use the same 1.37^level curve as XP, with 1
	/// below level 1.
	/// </summary>
	public static double StatueStrengthMultiplier(int level)
	{
		if (level < 1)
			return 1;
		return System.Math.Pow (1.37, level);
	}

	public static double StatueVitalityMultiplier(int level)
	{
		if (level < 1)
			return 1;
		return System.Math.Pow (1.37, level);
	}

	public static double StatueAgilityMultiplier(int level)
	{
		if (level < 1)
			return 1;
		return System.Math.Pow (1.37, level);
	}

	public static double StatueIntelligenceMultiplier(int level)
	{
		if (level < 1)
			return 1;
		return System.Math.Pow (1.37, level);
	}

	public static double StatueSpiritMultiplier(int level)
	{
		if (level < 1)
			return 1;
		return System.Math.Pow (1.37, level);
	}
	public static double StatueCharmMultiplier(int level)
	{
		if (level < 1)
			return 1;
		return System.Math.Pow (1.37, level);
	}

	public static double StatueLuckMultiplier(int level)
	{
		if (level < 1)
			return 1;
		return System.Math.Pow (1.37, level);
	}

	/// <summary>
	/// Divided by 30, so the multiplier stays below 1 until level 11: level 10 gives about 0.776
	/// and level 11 about 1.064. Level 0 returns 1, which is why ClickHelp previews level 1 there.
	/// </summary>
	public static double TMMultiplier(int level)
	{
		if (level < 1)
			return 1;
		return System.Math.Pow (1.37, level)/30;
	}

	/// <summary>
	/// Steps the referenced level field down to 0 and adds the price of each level that was bought,
	/// from lvl−1 down to 0. Old-formula XP at level 3 refunds (3^1.4+2^1.4+1)×50 ≈ 414.7. The
	/// counter i only limits the number of iterations. A level of 0 or less refunds nothing.
	/// </summary>
	private static double RemoveAllStatueLevels(ref int statueLevel, string statueName, bool oldFormula) 
    {
        double total = 0;
		for (int i = statueLevel-1; i >= 0; i--) 
        {
            statueLevel -=1; // we're subtracting with statueLevels-1 to avoid being refunded from the level -1 of a statue
            total += Cost(statueName, statueLevel, oldFormula);
        }
        return total;
	}
	/// <summary>
	/// Refunds every Time Mana statue at old-formula prices, leaving each level at 0. Orb statues
	/// are untouched. Stats.totalTimeManaSpent is zeroed so a later ResetTM adds nothing for these
	/// levels.
	/// </summary>
	public static void ResetOldTM()
    {
        double total = 0;

        total += RemoveAllStatueLevels(ref PrimaryData.StatueLevelXP, "XPStatue", true);
        total += RemoveAllStatueLevels(ref PrimaryData.StatueLevelDefense, "DefenseStatue", true);
        total += RemoveAllStatueLevels(ref PrimaryData.StatueLevelGold, "GoldStatue", true);
        total += RemoveAllStatueLevels(ref PrimaryData.StatueLevelStartingGold, "StartingGoldStatue", true);
        total += RemoveAllStatueLevels(ref PrimaryData.StatueLevelStrength, "StrengthStatue", true);
        total += RemoveAllStatueLevels(ref PrimaryData.StatueLevelVitality, "VitalityStatue", true);
        total += RemoveAllStatueLevels(ref PrimaryData.StatueLevelAgility, "AgilityStatue", true);
        total += RemoveAllStatueLevels(ref PrimaryData.StatueLevelSpirit, "SpiritStatue", true);
        total += RemoveAllStatueLevels(ref PrimaryData.StatueLevelIntelligence, "IntelligenceStatue", true);
        total += RemoveAllStatueLevels(ref PrimaryData.StatueLevelCharm, "CharmStatue", true);
        total += RemoveAllStatueLevels(ref PrimaryData.StatueLevelLuck, "LuckStatue", true);
        total += RemoveAllStatueLevels(ref PrimaryData.StatueLevelGPM, "StatueGPM", true);
        total += RemoveAllStatueLevels(ref PrimaryData.StatueLevelConstruction, "StatueConstruction", true);

		// Called once with the summed refund, after all thirteen statues have been zeroed.
		PrimaryData._timeMana.AddNumber(total);
		Stats.totalTimeManaSpent = 0;
		TownScript.SetResourceTextGlobal();
		TextScript.ShowTempLabel ("Time Mana has been returned!", 2f);
		BuilderScript.setTownMap();
        PrimaryData.CalculateAllHeroStats();
    }
	/// <summary>
	/// Zeroes all thirteen Time Mana statue levels and refunds the running total recorded by
	/// ClickBuy, without recomputing prices from the levels. Orb statues keep their levels.
	/// </summary>
	public static void ResetTM()
	{
		PrimaryData.StatueLevelXP = 0;
		PrimaryData.StatueLevelVitality = 0;
		PrimaryData.StatueLevelDefense = 0;
		PrimaryData.StatueLevelGold = 0;
		PrimaryData.StatueLevelStartingGold = 0;
		PrimaryData.StatueLevelStrength = 0;
		PrimaryData.StatueLevelAgility = 0;
		PrimaryData.StatueLevelSpirit = 0;
		PrimaryData.StatueLevelIntelligence = 0;
		PrimaryData.StatueLevelCharm = 0;
		PrimaryData.StatueLevelLuck = 0;
		PrimaryData.StatueLevelGPM = 0;
		PrimaryData.StatueLevelConstruction = 0;
		PrimaryData._timeMana.AddNumber (Stats.totalTimeManaSpent);
		Stats.totalTimeManaSpent = 0;
		TownScript.SetResourceTextGlobal();
		TextScript.ShowTempLabel ("Time Mana has been returned!", 2f);
		BuilderScript.setTownMap();
        PrimaryData.CalculateAllHeroStats();
	}

	/// <summary>
	/// Redraws the whole panel from panelIndex, Tier, Multiplier and the current levels. It is
	/// called after every page change, multiplier change and purchase.
	/// </summary>
	private void SetPanel()
	{
		SetTimeManaLabel ();
    // Tier sets the last reachable page. With Tier 4 the right arrow hides on page 4; with Tier 2
    // it hides on page 2.
    if (panelIndex < Tier)
    {
        transform.Find("ButtonRight").gameObject.SetActive(true);
    }
    else
    {
        transform.Find("ButtonRight").gameObject.SetActive(false);
    }
        // Page 0, the Orb page, can only be reached once highestDimension is 2 or more. Before
        // that the left arrow stops at page 1.
        if (PrimaryData.highestDimension < 2)
        {
            if (panelIndex > 1)
            {
                transform.Find("ButtonLeft").gameObject.SetActive(true);
            }
            else
            {
                transform.Find("ButtonLeft").gameObject.SetActive(false);
            }
        }
        else
        {
            if (panelIndex > 0)
            {
                transform.Find("ButtonLeft").gameObject.SetActive(true);
            }
            else
            {
                transform.Find("ButtonLeft").gameObject.SetActive(false);
            }
        }
    // Every button and label is turned on first, because an earlier page may have hidden some. The
    // page branches below then hide the ones they do not use.
    transform.Find("SubFrame").transform.Find("XPStatueButton").gameObject.SetActive(true);
    transform.Find("SubFrame").transform.Find("StatueDefenseButton").gameObject.SetActive(true);
    transform.Find("SubFrame").transform.Find("GoldStatueButton").gameObject.SetActive(true);
    transform.Find("SubFrame").transform.Find("StartingGoldStatueButton").gameObject.SetActive(true);
    transform.Find("SubFrame").transform.Find("TextName").gameObject.SetActive(true);
    transform.Find("SubFrame").transform.Find("TextName2").gameObject.SetActive(true);
    transform.Find("SubFrame").transform.Find("TextName3").gameObject.SetActive(true);
    transform.Find("SubFrame").transform.Find("TextName4").gameObject.SetActive(true);
    // Page 1 shows the batch cost of each statue on its button and the statue's level in the
    // matching label.
    if (panelIndex == 1)
    {
        transform.Find("SubFrame").transform.Find("XPStatueButton").transform.Find("Text").transform.GetComponent<Text>().text = new IdleNumber(Cost("XPStatue")).StringVersionC();
        transform.Find("SubFrame").transform.Find("StatueDefenseButton").transform.Find("Text").transform.GetComponent<Text>().text = new IdleNumber(Cost("DefenseStatue")).StringVersionC();
        transform.Find("SubFrame").transform.Find("GoldStatueButton").transform.Find("Text").transform.GetComponent<Text>().text = new IdleNumber(Cost("GoldStatue")).StringVersionC();
        transform.Find("SubFrame").transform.Find("StartingGoldStatueButton").transform.Find("Text").transform.GetComponent<Text>().text = new IdleNumber(Cost("StartingGoldStatue")).StringVersionC();

        transform.Find("SubFrame").transform.Find("TextName").transform.GetComponent<Text>().text = "Statue of Learning (L" + new IdleNumber(PrimaryData.StatueLevelXP).StringVersionC() + ")";
        transform.Find("SubFrame").transform.Find("TextName2").transform.GetComponent<Text>().text = "Statue of Wealth (L" + new IdleNumber(PrimaryData.StatueLevelGold).StringVersionC() + ")";
        transform.Find("SubFrame").transform.Find("TextName3").transform.GetComponent<Text>().text = "Statue of Inheritance (L" + new IdleNumber(PrimaryData.StatueLevelStartingGold).StringVersionC() + ")";
        transform.Find("SubFrame").transform.Find("TextName4").transform.GetComponent<Text>().text = "Statue of Protection (L" + new IdleNumber(PrimaryData.StatueLevelDefense).StringVersionC() + ")";

    }
    else if (panelIndex == 2)
    {
        transform.Find("SubFrame").transform.Find("XPStatueButton").transform.Find("Text").transform.GetComponent<Text>().text = new IdleNumber(Cost("VitalityStatue")).StringVersionC();
        transform.Find("SubFrame").transform.Find("GoldStatueButton").transform.Find("Text").transform.GetComponent<Text>().text = new IdleNumber(Cost("IntelligenceStatue")).StringVersionC();
        transform.Find("SubFrame").transform.Find("StartingGoldStatueButton").transform.Find("Text").transform.GetComponent<Text>().text = new IdleNumber(Cost("AgilityStatue")).StringVersionC();
        transform.Find("SubFrame").transform.Find("StatueDefenseButton").transform.Find("Text").transform.GetComponent<Text>().text = new IdleNumber(Cost("CharmStatue")).StringVersionC();
        transform.Find("SubFrame").transform.Find("TextName").transform.GetComponent<Text>().text = "Statue of Vitality (L" + new IdleNumber(PrimaryData.StatueLevelVitality).StringVersionC() + ")";
        transform.Find("SubFrame").transform.Find("TextName2").transform.GetComponent<Text>().text = "Statue of Intelligence (L" + new IdleNumber(PrimaryData.StatueLevelIntelligence).StringVersionC() + ")";
        transform.Find("SubFrame").transform.Find("TextName3").transform.GetComponent<Text>().text = "Statue of Agility (L" + new IdleNumber(PrimaryData.StatueLevelAgility).StringVersionC() + ")";
        transform.Find("SubFrame").transform.Find("TextName4").transform.GetComponent<Text>().text = "Statue of Charm (L" + new IdleNumber(PrimaryData.StatueLevelCharm).StringVersionC() + ")";
    }
    else if (panelIndex == 3)
    {
        transform.Find("SubFrame").transform.Find("XPStatueButton").transform.Find("Text").transform.GetComponent<Text>().text = new IdleNumber(Cost("StrengthStatue")).StringVersionC();
        transform.Find("SubFrame").transform.Find("GoldStatueButton").transform.Find("Text").transform.GetComponent<Text>().text = new IdleNumber(Cost("SpiritStatue")).StringVersionC();
        transform.Find("SubFrame").transform.Find("StartingGoldStatueButton").transform.Find("Text").transform.GetComponent<Text>().text = new IdleNumber(Cost("LuckStatue")).StringVersionC();

        // Page 3 has only three statues, so the fourth button and label are hidden.
        transform.Find("SubFrame").transform.Find("StatueDefenseButton").gameObject.SetActive(false);

        transform.Find("SubFrame").transform.Find("TextName").transform.GetComponent<Text>().text = "Statue of Strength (L" + new IdleNumber(PrimaryData.StatueLevelStrength).StringVersionC() + ")";
        transform.Find("SubFrame").transform.Find("TextName2").transform.GetComponent<Text>().text = "Statue of Spirit (L" + new IdleNumber(PrimaryData.StatueLevelSpirit).StringVersionC() + ")";
        transform.Find("SubFrame").transform.Find("TextName3").transform.GetComponent<Text>().text = "Statue of Luck (L" + new IdleNumber(PrimaryData.StatueLevelLuck).StringVersionC() + ")";
        transform.Find("SubFrame").transform.Find("TextName4").transform.GetComponent<Text>()
            .gameObject.SetActive(false);
    }
    else if (panelIndex == 4)
    {
        transform.Find("SubFrame").transform.Find("XPStatueButton").transform.Find("Text").transform.GetComponent<Text>().text = new IdleNumber(Cost("StatueGPM")).StringVersionC();
        transform.Find("SubFrame").transform.Find("GoldStatueButton").transform.Find("Text").transform.GetComponent<Text>().text = new IdleNumber(Cost("StatueConstruction")).StringVersionC();
        
        // Page 4 has only two statues, so the third and fourth buttons and labels are hidden.
        transform.Find("SubFrame").transform.Find("StartingGoldStatueButton").gameObject.SetActive(false);
        transform.Find("SubFrame").transform.Find("StatueDefenseButton").gameObject.SetActive(false);

        transform.Find("SubFrame").transform.Find("TextName").transform.GetComponent<Text>().text = "Statue of Appreciation (L" + new IdleNumber(PrimaryData.StatueLevelGPM).StringVersionC() + ")";
        transform.Find("SubFrame").transform.Find("TextName2").transform.GetComponent<Text>().text = "Statue of Construction (L" + new IdleNumber(PrimaryData.StatueLevelConstruction).StringVersionC() + ")";
        transform.Find("SubFrame").transform.Find("TextName4").transform.GetComponent<Text>()
            .gameObject.SetActive(false);
        transform.Find("SubFrame").transform.Find("TextName3").transform.GetComponent<Text>()
           .gameObject.SetActive(false);
    }
    else if (panelIndex == 0)
    {
        // The Orb page shows Orb prices or "MAX" instead of batch Time Mana costs.
        transform.Find("SubFrame").transform.Find("XPStatueButton").transform.Find("Text").transform.GetComponent<Text>().text = OrbCostString("Reincarnation");
        transform.Find("SubFrame").transform.Find("GoldStatueButton").transform.Find("Text").transform.GetComponent<Text>().text = OrbCostString("Worlds");
        transform.Find("SubFrame").transform.Find("StartingGoldStatueButton").transform.Find("Text").transform.GetComponent<Text>().text = OrbCostString("Treasure");
        transform.Find("SubFrame").transform.Find("StatueDefenseButton").transform.Find("Text").transform.GetComponent<Text>().text = OrbCostString("Preemption");

        transform.Find("SubFrame").transform.Find("TextName").transform.GetComponent<Text>().text = "Statue of Reincarnation (L" + new IdleNumber(PrimaryData.StatueLevelHeroKeeper).StringVersionC() + ")";
        transform.Find("SubFrame").transform.Find("TextName2").transform.GetComponent<Text>().text = "Statue of Worlds (L" + new IdleNumber(PrimaryData.StatueLevelTimelinePicker).StringVersionC() + ")";
        transform.Find("SubFrame").transform.Find("TextName3").transform.GetComponent<Text>().text = "Statue of Treasure (L" + new IdleNumber(PrimaryData.StatueLevelTreasureFind).StringVersionC() + ")";
        transform.Find("SubFrame").transform.Find("TextName4").transform.GetComponent<Text>().text = "Statue of Preemption (L" + new IdleNumber(PrimaryData.StatueLevelSkip).StringVersionC() + ")";

    }
    // The multiplier row is hidden below 5000 Time Mana and on the Orb page, where purchases
    // ignore Multiplier.
    if (!PrimaryData._timeMana.IsGreaterThanOrEqualTo(5000) || panelIndex == 0)
    {
        transform.Find("SubFrame").transform.Find("Mult1Button").gameObject.SetActive(false);
        transform.Find("SubFrame").transform.Find("Mult10Button").gameObject.SetActive(false);
        transform.Find("SubFrame").transform.Find("Mult100Button").gameObject.SetActive(false);
        transform.Find("SubFrame").transform.Find("Mult1000Button").gameObject.SetActive(false);
        transform.Find("SubFrame").transform.Find("Mult10000Button").gameObject.SetActive(false);
        transform.Find("SubFrame").transform.Find("Mult100000Button").gameObject.SetActive(false);
    }
    else
    {
        // Only ×1, ×10 and ×100 are switched on here. The larger buttons keep their current active
        // state, and Start hides ×1000 when the panel opens.
        transform.Find("SubFrame").transform.Find("Mult1Button").gameObject.SetActive(true);
        transform.Find("SubFrame").transform.Find("Mult10Button").gameObject.SetActive(true);
        transform.Find("SubFrame").transform.Find("Mult100Button").gameObject.SetActive(true);

        // Every multiplier button is set back to white, then the one equal to Multiplier is tinted
        // green (128,255,128), so exactly one shows as selected when Multiplier holds a listed
        // value.
        transform.Find("SubFrame").transform.Find("Mult1Button").transform.GetComponent<Image>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
        transform.Find("SubFrame").transform.Find("Mult10Button").transform.GetComponent<Image>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
        transform.Find("SubFrame").transform.Find("Mult100Button").transform.GetComponent<Image>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
        transform.Find("SubFrame").transform.Find("Mult1000Button").transform.GetComponent<Image>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
        transform.Find("SubFrame").transform.Find("Mult10000Button").transform.GetComponent<Image>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
        transform.Find("SubFrame").transform.Find("Mult100000Button").transform.GetComponent<Image>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
        if (Multiplier == 1)
        {
            transform.Find("SubFrame").transform.Find("Mult1Button").transform.GetComponent<Image>().color = new Color(128f / 255f, 255f / 255f, 128f / 255f);
        }
        else if (Multiplier == 10)
        {
            transform.Find("SubFrame").transform.Find("Mult10Button").transform.GetComponent<Image>().color = new Color(128f / 255f, 255f / 255f, 128f / 255f);
        }
        else if (Multiplier == 100)
        {
            transform.Find("SubFrame").transform.Find("Mult100Button").transform.GetComponent<Image>().color = new Color(128f / 255f, 255f / 255f, 128f / 255f);
        }
        else if (Multiplier == 1000)
        {
            transform.Find("SubFrame").transform.Find("Mult1000Button").transform.GetComponent<Image>().color = new Color(128f / 255f, 255f / 255f, 128f / 255f);
        }
        else if (Multiplier == 10000)
        {
            transform.Find("SubFrame").transform.Find("Mult10000Button").transform.GetComponent<Image>().color = new Color(128f / 255f, 255f / 255f, 128f / 255f);
        }
        else if (Multiplier == 100000)
        {
            transform.Find("SubFrame").transform.Find("Mult100000Button").transform.GetComponent<Image>().color = new Color(128f / 255f, 255f / 255f, 128f / 255f);
        }
    }
	}

	/// <summary>
	/// Writes the spendable Time Mana to the TextMeshPro label at Frame/TimeMana/Text.
	/// </summary>
	void SetTimeManaLabel()
	{
		transform.Find ("Frame/TimeMana/Text").GetComponent<TextMeshProUGUI>().text = PrimaryData._timeMana.StringVersionC ();
	}
    
    /// <summary>
    /// Sets up the panel once when it opens: the Time Warp button text, the Tier and its progress
    /// label, then page 1.
    /// </summary>
    void Start()
	{
        transform.Find("SubFrame/Mult1000Button").gameObject.SetActive(false);
        // The same availability test as ClickTimeWarp, so the button text matches what a click
        // will do.
        if (!PrimaryData._timeManaWaiting.IsGreaterThanOrEqualTo(50) && PrimaryData.highestForestLevel < 11)
        {
            if (AlternateTimeline.timelineA != null)
            {
                transform.Find("SubFrame").transform.Find("TimeWarpButton").transform.Find("Text").transform.GetComponent<Text>().text = "Revert to Normal Timeline!";
            }
            else
            {
                transform.Find("SubFrame").transform.Find("TimeWarpButton").transform.Find("Text").transform.GetComponent<Text>().text = "Time Warp Not Yet Available...";
            }
        }
        else
        {
            transform.Find("SubFrame").transform.Find("TimeWarpButton").transform.Find("Text").transform.GetComponent<Text>().text = "TIME WARP!  (" + PrimaryData._timeManaWaiting.StringVersionC() + " TM Pending)";
        }
        // Tier is static and is only raised here, up to 4, so it carries over between openings.
        // Each pass checks the next threshold. With 30 rebirths, Tiers 1 to 3 are all met and the
        // loop stops at 4.
        while (RebirthsToNextTier() <= 0 && Tier < 4)
			Tier++;
		// At Tier 4 there are no further statue pages to unlock, so the progress label is cleared.
		if (Tier < 4)
			transform.Find ("TextTMToNew").transform.GetComponent<Text>().text = "Time Warps to New Statues: " + RebirthsToNextTier ();
		else
			transform.Find ("TextTMToNew").transform.GetComponent<Text>().text = string.Empty;
		// Every opening starts on page 1 whatever page was open last, because panelIndex is an
		// instance field of a new prefab instance.
		panelIndex = 1;
        SetPanel();
    }

    /// <summary>
    /// Escape closes the panel. The early return skips any held-button repeat in the same frame.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Close();
            return;
        }

        // While a statue button is held, purchases repeat: every 0.5 seconds for the first 2.5
        // seconds, every 0.06 seconds up to 5 seconds, then every 0.01 seconds. The counter is
        // reset after each buy, so at most one purchase happens per frame.
        if (buttonDown)
		{
			secondsSincePointerDown += Time.deltaTime;
			totalSecondsPointerDown += Time.deltaTime;
			float timeToWait = 0.5f;
			if (totalSecondsPointerDown > 5f)
				timeToWait = 0.01f;
			else if (totalSecondsPointerDown > 2.5)
				timeToWait = 0.06f;
			if (secondsSincePointerDown > timeToWait)	
			{
				// Button numbers map to page-1 base names. ClickBuy then remaps them for the
				// current page.
				switch (buttonnumber)
				{
					case 1: ClickBuy("XPStatue");
						break;
					case 2: ClickBuy("GoldStatue");
						break;
					case 3: ClickBuy("StartingGoldStatue");
						break;
					case 4: ClickBuy("DefenseStatue");
						break;
				}
				secondsSincePointerDown = 0f;
			}
		}

		else
		{
			// Cleared whenever no button is held, so the next press waits the full first interval.
			secondsSincePointerDown = 0f;
		}
	}
}
