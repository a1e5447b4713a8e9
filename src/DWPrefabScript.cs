/*
 * Runs one appearance of a Dimensional Wizard. Start picks a reward type and may swap it depending
 * on ad readiness, rebirths and the tap count. One tap grants that reward, plays the click
 * animation and destroys the object. If it is untapped after 5.5 seconds, it plays an exit
 * animation and destroys itself. Static fields shared by every instance hold the tap count and
 * which types have been drawn.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class DWPrefabScript : MonoBehaviour
{
    public static float    SecondsSinceDW = 0;
    private bool tapped = false;
    private bool exiting = false;
    private float seconds = 0;
    public static int CurrentDWTaps = 0;

    /// <summary>
    /// Indexed by rewardType minus one. It marks the drawn type even when Start later swaps it, so
    /// no type repeats until all five are drawn.
    /// </summary>
    private static bool[] taken = new bool[5];
    private int rewardType = 0;
    private const int GP = 1;
    private const int TM = 2;
    private const int FREE_GEM = 3;
    private const int AD_GEMS = 4;
    private const int HEAL = 5;

    /// <summary>
    /// Once CurrentDWTaps passes 30, GP and TM rewards lose the one-sixteenth current-run bonus.
    /// Start also replaces TM once taps reach 30.
    /// </summary>
    private const int MaxTMTaps = 30;

    public void  Tap()
    {
        // Ignores repeat taps during the 1.95-second destroy delay.
        if (tapped)
            return;
        tapped = true;
        CurrentDWTaps++;
        Stats.WizardTaps++;
        AccoladesScript.AchievementCheck(50);
        
        switch(rewardType)
        {
            case GP:
            {
                // The run bonus is one sixteenth of current-run gold; for example, 1600 run gold
                // adds 100.
                IdleNumber gold = new IdleNumber(PrimaryData.DWGold * TempleTimeScript.StatueGoldMultiplier(PrimaryData.StatueLevelGold) + (PrimaryData._currentRunGold.toDouble() / 16.0));
                if (CurrentDWTaps > MaxTMTaps)
                    gold = new IdleNumber(PrimaryData.DWGold * TempleTimeScript.StatueGoldMultiplier(PrimaryData.StatueLevelGold));
                PrimaryData.AddBattleGold(gold);
                TextScript.ShowTempLabelOnBottom("Dimensional Wizard found " + gold.StringVersionC() + " GP!", 2.5f);
                break;
            }
            case TM:
            {
                double secMod = 3;
                // With 2 warps and a multiplier of 1, tm is 3 + 2*3*1 = 9, plus current-run mana
                // divided by 16.
                double tm = secMod + (PrimaryData.timesDimensionWarped * secMod * TempleTimeScript.TMMultiplier(PrimaryData.StatueLevelGPM)) + (PrimaryData._currentRunTimeMana.toDouble() / 16.0);
                if (CurrentDWTaps > MaxTMTaps)
                    tm = secMod + (PrimaryData.timesDimensionWarped * secMod * TempleTimeScript.TMMultiplier(PrimaryData.StatueLevelGPM));
                // The level scales the result; on the volcano, 9 becomes 14.94.
                if(Level.level == Level.GRAVEYARD)
                {
                    tm *= 1.2;
                }
                else if(Level.level == Level.FACTORY)
                {
                    tm *= 1.33;
                }
                else if(Level.level == Level.MUSHROOM)
                {
                    tm *= 1.50;
                }
                else if (Level.level == Level.VOLCANO)
                {
                    tm *= 1.66;
                }
                IdleNumber t = new IdleNumber(tm);
                PrimaryData._currentRunTimeMana.AddNumber(t);
                PrimaryData.SetResourceText();
                TextScript.ShowTempLabelOnBottom("Dimensional Wizard grants " + t.StringVersionC() + " Time Mana!", 2.5f);
                break;
            }
            case FREE_GEM:
            {
                PrimaryData.AddBattleGems(new IdleNumber(1));
                TextScript.ShowTempLabelOnBottom("Dimensional Wizard gifts 1 free Gem!", 2.5f);
                break;
            }
            case AD_GEMS:
            {
                AdConfirmScript.AddPrefab("DWGems", PrimaryData.instance.transform);
                break;
            }
            case HEAL:
            {
                TextScript.ShowTempLabelOnBottom("The Dimensional Wizard has restored your Heroes's health, and reduced skill cooldowns!", 2.5f);
                foreach(HeroScript h in Battle.livingHeroes())
                {
                    h.HealHero(h.heroData.MaxHealth(), true);
                    h.CooldownSkills(1f, 3);
                }
                break;
            }
        }
        transform.GetComponent<Animator>().SetTrigger("Click");
        Destroy(gameObject, 1.95f);
        
    }

    void  Start()
    {
        // When all five types are used, every flag is cleared so the cycle restarts.
        if (taken[0] && taken[1] && taken[2] && taken[3] && taken[4])
        {
            for (int i = 0; i < 5; i++)
            {
                taken[i] = false;
            }
        }
        bool found = false;
        // Draws 1 to 5 until an unused type appears. The reset above guarantees at least one free
        // slot, so the loop ends.
        while(!found)
        {
            rewardType = PrimaryData.Rand.Next(5) + 1;
            if (taken[rewardType - 1])
                continue;
            taken[rewardType - 1] = true;
            found = true;
        }
        // The checks run in order, so TM becomes GP before the first rebirth, and the tap cap
        // turns TM into ad gems only when an ad is ready.
        if (rewardType == AD_GEMS && !AdScript.AdReady())
            rewardType = FREE_GEM;
        if (PrimaryData.timesRebirthed < 1 && rewardType == TM)
            rewardType = GP;
        if (rewardType == TM && CurrentDWTaps >= MaxTMTaps)
        {
            if (AdScript.AdReady())
                rewardType = AD_GEMS;
            else
                rewardType = FREE_GEM;
        }
        SecondsSinceDW = 0;
    }

    void  Update()
    {
        seconds += Time.deltaTime;
        // The exiting flag stops the trigger from repeating each frame, and tapped wizards keep
        // the destroy timer set in Tap.
        if(!exiting && !tapped && seconds >= 5.5f)
        {
            exiting = true;
            transform.GetComponent<Animator>().SetTrigger("Exit");
            Destroy(gameObject, .95f);
        }
    }
}
