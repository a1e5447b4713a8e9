using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public partial class HeroData{
	//the following methods are getters/setters for their appropriate stats
	//they take into account bonuses and equipment; they are mostly just differnet ways of outputting the hero's stats
	public IdleNumber calculatedIntelligence()
	{
		double gearIntelligence = 0;
		double jewelMultiplier = 1d;
		foreach(Item items in AllEquipment())
		{
			gearIntelligence += items.netIntelligence();
			if(items._name.Contains("Amulet") && isDragon())
			{
				// Dragons get amulet intelligence three times in total, the base add plus twice
				// more.
				gearIntelligence += (items.netIntelligence()*2d);
			}

			if(items.gemstone != null)
			{
				//100% is 1, so divide by 100 to get jewel score as a number greater than one

				jewelMultiplier += items.gemstone.IntelligenceBonus()/100d;
				//gems placed in gem equipment have their bonus counted a second time
				if(items.IsGemEquipment())
				{
					jewelMultiplier += items.gemstone.IntelligenceBonus()/100d;
				}
			}

			if(items._prefix == "Troubadour's")
			{
				double tempHeroCharm = baseCharm.toDouble();
				if(PrestigeTier>1)
					tempHeroCharm *= PrestigeStatMultiplier();
				// One tenth of base charm, prestige-scaled from tier 2 up, so 200 charm adds 20.
				gearIntelligence += (tempHeroCharm/10d);
			}
		}

		// Gear intelligence acts twice: as percent here (30 gear gives 1.3 before SlimeMult) and
		// as flat points in the final sum.
		float gearMultiplier = 1 + (float)(gearIntelligence/100d) + SlimeMult;
		if(statusEffects.Where(x=>x.effectNumber==(int)STATUS_EFFECTS.FRENZY).Count() > 0)
		{
			// Each Berserker effect adds one whole multiple: two effects give x3.
			gearMultiplier = gearMultiplier * (statusEffects.Where(x=>x.effectNumber==(int)STATUS_EFFECTS.FRENZY).Count()+1);
		}
		if(statusEffects.Where(x=>x.effectNumber==(int)STATUS_EFFECTS.TREASURE_FRENZY).Count() > 0)
		{
			// A Treasure Hunter effect multiplies by 1.5.
			gearMultiplier = gearMultiplier * 1.5f;
		}

		//to see how Tp bonus is calculated, see method: "TPBonusMultiplier()"
		gearMultiplier *= this.TPBonusMultiplier();

		if(statusEffects.Where(x=>x.effectNumber==(int)STATUS_EFFECTS.BARRIER).Count() > 0)
		{
			gearMultiplier *= 1.5f;
		}
		if(this.HasPassive("Night Mastery"))
		{
			//if area 7, 8 or 9 is active, bonus is activated
			if(PrimaryData.AreaLevel()==7 || PrimaryData.AreaLevel()==8 || PrimaryData.AreaLevel()==9)
			{
				gearMultiplier *= 1.5f;
			}
		}
		if(this.HasPassive("Friend of the Forest"))
		{
			//if area 1, 2 or 3 is active, bonus is activated
			if(PrimaryData.AreaLevel()==1 || PrimaryData.AreaLevel()==2 || PrimaryData.AreaLevel()==3)
			{
				gearMultiplier *= 1.5f;
			}
		}
		// Every other hero with Ancient Knowledge compounds another x1.2; two give x1.44.
		foreach(HeroData subHero in PrimaryData.HeroList())
		{
			//checks if this hero is different from hero holding this method, if the other hero has ancient knowledge, increase intelligence
			if(subHero != this && subHero.HasPassive("Ancient Knowledge"))
			{
				gearMultiplier *= 1.2f;
			}
		}
		if(ClassType(classNum)==UNDEAD)
		{
			// Unlike Ancient Knowledge, this hero's own passive counts too.
			foreach(HeroData subHero in PrimaryData.HeroList())
			{
				if(subHero.HasPassive("Undead, Halloween Spirit"))
				{
					gearMultiplier *= 1.2f;
				}
			}
		}

		if(ClassType(classNum)==MACHINE || GemSkillName().Contains("Machine"))
		{
			foreach(HeroData subHero in PrimaryData.HeroList())
			{
				//each gadgeteer in the party increases intelligence
				if(subHero.classNum==CLASS_GADGETEER)
				{
					// Three gadgeteers compound to about x1.331, including this hero if it is one.
					gearMultiplier *= 1.1f;
				}
			}
		}
		//g.class bonuses activate at level 10/25/50
		//see: GClassBonusChecklist()
		if(HighLevel()>=10 && this.Rank1Stat=="Intelligence")
		{
			gearMultiplier *= (1+this.Rank1Bonus);
		}
		if(HighLevel()>=25 && this.Rank2Stat=="Intelligence")
		{
			gearMultiplier *= (1+this.Rank2Bonus);
		}
		if(HighLevel()>=50 && this.Rank3Stat=="Intelligence")
		{
			gearMultiplier *= (1+this.Rank3Bonus);
		}
		//get the bonuses from items
		if(InventoryScript.inventory!=null){
			float TabletValue = 1f;
			for(int i=0;i<InventoryScript.inventory.Count;i++)
			{
				if(InventoryScript.inventory[i]._name=="Tablet of Ascension")
				{
					//tablets of ascension scale with their tier and the highest dimension reached
					TabletValue += (float)((PrimaryData.highestDimension*InventoryScript.inventory[i].tabletTierValue())/10d);
				}
				else if(InventoryScript.inventory[i]._name=="Class Tablet" && InventoryScript.inventory[i].bonusLevel==classNum)
				{
					//class tablets only count if this hero is the correct class
					TabletValue += (float)(InventoryScript.inventory[i].tabletTierValue());
				}
				
			}
			// Tablets add among themselves and apply as one factor, starting from 1 so none leaves
			// it unchanged.
			gearMultiplier *= TabletValue;
		}

		if(AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_FULL_MOON))
		{
			if(ClassType(classNum)==UNDEAD 
			|| classNum==HeroData.CLASS_NATURE_WOLF
			|| classNum==HeroData.CLASS_NATURE_ARCTIC_WOLF
			|| classNum==HeroData.CLASS_WEREWOLF
			)
			{
				gearMultiplier*=2;
			}
		}

		//trump card power
		if(WizardPower.PowerIsActive(8))
		{
			gearMultiplier *= (float)(WizardPower.PowerPercent(8)+1);
		}

		//ad power
		gearMultiplier *= AdScript.WitMultiplier();

		//pet power
		gearMultiplier *= 1f + Pet.TraitBenefitFromActivePet("Intelligence Up");
		gearMultiplier *= 1f + Pet.TraitBenefitFromActivePet("Omni-Stat");
		gearMultiplier *= 1f + Pet.TraitBenefitFromAllInactivePets("Nest Egg");

		//add heroes power to attribute
		double intelligence = baseIntelligence.toDouble();
		if(PrestigeTier>1)
			intelligence *= PrestigeStatMultiplier();

		// Flat intelligence (base plus gear points) is scaled by the stacked gear multiplier, the
		// gem multiplier, achievements and the statue level; every bonus above multiplies, so they
		// compound rather than add.
		return new IdleNumber((intelligence + gearIntelligence) * gearMultiplier * jewelMultiplier * AchievementsScript.IntelligenceMultiplier * TempleTimeScript.StatueIntelligenceMultiplier(PrimaryData.StatueLevelIntelligence));
	}

	/// <summary>
	/// Enumerate all the hero's equipment into a list.
	/// </summary>
	/// <returns>The list.</returns>
	public List<Item> AllEquipment()
	{
		// Empty slots are skipped, so callers get only non-null items and an empty list when
		// nothing is equipped.
		List<Item> allItems = new List<Item>();
		if(weapon!=null)
			allItems.Add(weapon);
		if(armor!=null)
			allItems.Add(armor);
		if(shield!=null)
			allItems.Add(shield);
		if(helmet!=null)
			allItems.Add(helmet);
		if(boots!=null)
			allItems.Add(boots);
		if(accessory!=null)
			allItems.Add(accessory);
		if(skillgem!=null)
			allItems.Add(skillgem);
		return allItems;
	}
}
