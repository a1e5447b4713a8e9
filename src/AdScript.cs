/*
 * Plays the Unity Ads rewarded video and grants an in-game reward chosen by a source string. A
 * caller passes sourceName and sourceObject to ShowAd, or sets them before ClickShowAd. ShowAd
 * either plays the "rewardedVideo" placement and receives the outcome in HandleShowResult, or,
 * when Settings.AdRemoverPurchased is set, grants the reward at once behind a 15-second cooldown.
 * That cooldown is kept in secondsSinceAd and advanced by UpdateAdTimer. VideoCompleted applies
 * the reward for the matching source and then saves. Static helpers turn totalAdsViewed into the
 * shared adRewardCount, and from it into reward strings and stat multipliers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System;
using UnityEngine.Advertisements;

// Example script showing how to invoke the Unity Ads rewarded video.
public class AdScript : MonoBehaviour
{

    public static bool initialized;
    /// <summary>
    /// Set to true just before Advertisement.Show and cleared when HandleShowResult runs, so it
    /// stays true while a video is on screen.
    /// </summary>
    public static bool ShowingAd;
    /// <summary>
    /// Key that VideoCompleted matches against; a name that matches no branch grants nothing but
    /// still triggers a save.
    /// </summary>
    public string sourceName = string.Empty;
    /// <summary>
    /// Object whose components VideoCompleted refreshes after a reward; only the
    /// recruitment-building branches check it for null before calling GetComponent.
    /// </summary>
    public GameObject sourceObject;

    /// <summary>
    /// Applies only on the ad-free path in ShowAd; videos played through Advertisement.Show are not
    /// held back by it.
    /// </summary>
    const double MinimumSecondsPerAd = 15;
    /// <summary>
    /// 30 already satisfies the "&gt;= 15" check, so the first ad-free reward goes through at once.
    /// </summary>
    public static double secondsSinceAd = MinimumSecondsPerAd * 2; // So players don't have to wait on game start.  5 seconds is worse than 4 seconds, so start with a pretty big number.
    public static int totalAdsViewed;
    public static int dailyAdsUsed;
    public static DateTime lastAdDateTime = new DateTime();
    /// <summary>
    /// Reward tier derived by SetAdRewardCount and read by every multiplier method; it stays 0
    /// until SetAdRewardCount runs.
    /// </summary>
    static int adRewardCount;

    /// <summary>
    /// Number of further ads needed to reach each tier: 3, 4, 5, 7, 9, and 10 for any other index,
    /// including negative ones.
    /// </summary>
    public static int AdRewardRequirement(int index)
    {

        switch (index)
        {
            case 0:
                return 3;
            case 1:
                return 4;
            case 2:
                return 5;
            case 3:
                return 7;
            case 4:
                return 9;
            default:
                return 10;
        }
    }

    /// <summary>
    /// Thresholds are the running sums of AdRewardRequirement: 3, 7, 12, 19, 28, then one more tier
    /// per 10 ads. Integer division drops the remainder, so 45 ads give 5 + 17 / 10 = 6.
    /// </summary>
    public static void SetAdRewardCount()
    {
    if (totalAdsViewed < 3)
        adRewardCount = 0;
    else if (totalAdsViewed < 7)
        adRewardCount = 1;
    else if (totalAdsViewed < 12)
        adRewardCount = 2;
    else if (totalAdsViewed < 19)
        adRewardCount = 3;
    else if (totalAdsViewed < 28)
        adRewardCount = 4;
    else
        adRewardCount = 5 + (totalAdsViewed - 28) / 10;
    }

    /// <summary>
    /// Builds a '#'-separated reward description that cycles through 16 slots by index % 16,
    /// alternating buffs with items in most slots. For example, index 25 gives slot 9, gemTier 25 /
    /// 8 + 1 = 4 and gemLevel 7 + 2 = 9, producing "Item#Gem Stone###1001#4#9#1".
    /// </summary>
    public static string AdReward(int index)
    {
        int buffLength = 10;
        // 2 for indices 0 to 9, rising by one every 10 indices and held at 5 from index 30 on.
        int jewelBoost = 2 + index/10;
        if (jewelBoost > 5)
            jewelBoost = 5;
        // Reaches its cap of 8 at index 56, since 56 / 8 + 1 = 8.
        int gemTier = index / 8 + 1;
        if (gemTier > 8)
            gemTier = 8;
        // Reaches its cap of 10 at index 30.
        int gemLevel = 7 + index / 10;
        if (gemLevel > 10)
            gemLevel = 10;

        if(index % 16 == 0)
            return "Buff#Strength#" + buffLength;
        else if (index % 16 == 1)
            return "Item#Mega-Boost Jewel###600#0#1#" + jewelBoost;
        else if (index % 16 == 2)
            return "Buff#Vitality#" + buffLength;
        else if (index % 16 == 3)
            return "Item#Ascension Ingot###600#0#1#" + 2;
        else if (index % 16 == 4)
            return "Buff#Wit#" + buffLength;
        else if (index % 16 == 5)
            return "Item#Orichalcum Ingot###600#0#1#" + 1;
        else if (index % 16 == 6)
            return "Buff#Gold Find#" + buffLength;
        else if (index % 16 == 7)
            return "Item#Mega-Boost Jewel###600#0#1#" + jewelBoost;
        else if (index % 16 == 8)
            return "Buff#Agility#" + buffLength;
        else if (index % 16 == 9)
            return "Item#Gem Stone###1001#" + gemTier + "#" + gemLevel + "#1";
        else if (index % 16 == 10)
            return "Buff#Charm#" + buffLength;
        else if (index % 16 == 11)
            return "Item#Mega-Boost Jewel###600#0#1#" + jewelBoost;
        else if (index % 16 == 12)
            return "Buff#Spirit#" + buffLength;
        else if (index % 16 == 13)
            return "Buff#Luck#" + buffLength;
        else if (index % 16 == 14)
            return "Item#Gem Stone###1001#" + gemTier + "#" + gemLevel + "#1";
        else if (index % 16 == 15)
            return "Buff#XP Rate#" + buffLength;

        // Reached only for a negative index, because C# gives a negative remainder there and no
        // slot matches.
        return string.Empty;
    }


    /// <summary>
    /// (adRewardCount + 15) / 16 equals how many indices from 0 to adRewardCount - 1 fall in
    /// AdReward slot 0 (Strength). Each such index adds 0.1, so adRewardCount 17 counts indices 0
    /// and 16 and returns 1.2. The 10f keeps the final division in floating point.
    /// </summary>
    public static float StrengthMultiplier()
    {
        return 1 + (adRewardCount + 15) / 16 / 10f;
    }
    /// <summary>
    /// Same counting for slot 2 (Vitality): for adRewardCount 3, 16 / 16 = 1, giving 1.1.
    /// </summary>
    public static float VitalityMultiplier()
    {
        return 1 + (adRewardCount + 13) / 16 / 10f;
    }
    /// <summary>
    /// Counts slot 4 (Wit).
    /// </summary>
    public static float WitMultiplier()
    {
        return 1 + (adRewardCount + 11) / 16 / 10f;
    }
    /// <summary>
    /// Counts slot 10 (Charm).
    /// </summary>
    public static float CharmMultiplier()
    {
        return 1 + (adRewardCount + 5) / 16 / 10f;
    }
    /// <summary>
    /// Counts slot 8 (Agility).
    /// </summary>
    public static float AgilityMultiplier()
    {
        return 1 + (adRewardCount + 7) / 16 / 10f;
    }
    /// <summary>
    /// Counts slot 12 (Spirit).
    /// </summary>
    public static float SpiritMultiplier()
    {
        return 1 + (adRewardCount + 3) / 16 / 10f;
    }
    /// <summary>
    /// Counts slot 13 (Luck).
    /// </summary>
    public static float LuckMultiplier()
    {
        return 1 + (adRewardCount + 2) / 16 / 10f;
    }
    /// <summary>
    /// Counts slot 6 (Gold Find).
    /// </summary>
    public static float GoldFindMultiplier()
    {
        return 1 + (adRewardCount + 9) / 16 / 10f;
    }
    /// <summary>
    /// Slot 15 (XP Rate) is first reached when adRewardCount is 16, so this stays at 1 until then.
    /// </summary>
    public static float XPGainMultiplier()
    {
        return 1 + adRewardCount / 16 / 10f;
    }

    /// <summary>
    /// With the ad remover bought, this reports ready without querying the ad service, because
    /// ShowAd then grants the reward directly.
    /// </summary>
    public static bool AdReady()
    {
        if (Settings.AdRemoverPurchased)
            return true;
        return Advertisement.IsReady("rewardedVideo");
    }

    /// <summary>
    /// Uses the fields set on this component; Unity's Destroy takes effect after the current
    /// update, so ShowAd starts before the object goes away.
    /// </summary>
    public void ClickShowAd()
    {
        ShowAd(sourceName, sourceObject);
        Destroy(this.gameObject);
    }

    public void ShowAd(string source, GameObject sourceO)
    {
        if (AdReady())
        {
            sourceName = source;
            sourceObject = sourceO;

            if (Settings.AdRemoverPurchased)
            {
                // For example, with secondsSinceAd at 6, the label says to wait Math.Round(15 - 6)
                // = 9 seconds.
                if (secondsSinceAd >= MinimumSecondsPerAd)
                {
                    // Reset before granting, so the next ad-free reward is blocked for the full 15
                    // seconds.
                    secondsSinceAd = 0;
                    VideoCompleted(this, null);
                }
                else
                {
                    TextScript.ShowTempLabel("You must wait " + Math.Round(MinimumSecondsPerAd - secondsSinceAd) + " seconds before using another ad feature!", 1.5f);
                }
                return;
            }

            ShowingAd = true;
            // Replace the default options with custom ones:
            var options = new ShowOptions
            {
                resultCallback = HandleShowResult
            };
            // No reward is given here; it depends on the result passed to HandleShowResult.
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            TextScript.ShowTempLabel("Your ad is not yet ready.  Please try again in a moment.", 3f);
        }
    }


    void VideoFailedToPlay(object sender, EventArgs e)
    {
        TextScript.ShowTempLabel("Your ad was not yet ready.  Please try again shortly!", 3f);
    }

    /// <summary>
    /// Selects the reward by sourceName and ignores both parameters. "BattleGold" is tested on its
    /// own, so it never reaches the chain below, which begins with "BattleBoost".
    /// </summary>
    void VideoCompleted(object sender, EventArgs e)
    {
        if (sourceName == "BattleGold")
        {
            TextScript.ShowAdText("Thank you!  +" + "50" + "% GP Rewarded!");
            // Must run before MultiplyBy, because it reads the run gold before it is scaled.
            Stats.totalGPEarned += PrimaryData._currentRunGold.toDouble() / 2;
            AccoladesScript.AchievementCheck(0);
            PrimaryData._currentRunGold.MultiplyBy(1.5);
            sourceObject.transform.GetComponent<CompleteRunScript>().SetGoldText();
            // Run gold is now 1.5 times the old value, so a third of it is 0.5 times the old run
            // gold, added to the total. With 100 gold: stats +50, run 150, total +50.
            PrimaryData._gold.AddNumber(new IdleNumber(PrimaryData._currentRunGold.toDouble() / 3));
        }
        if (sourceName == "BattleBoost")
        {
            TextScript.ShowAdText("Thank you!  10 minutes of 1.5X boost rewarded!");
            
            // StartBoost is looked up as a PrimaryData component on sourceObject.
            sourceObject.transform.GetComponent<PrimaryData>().StartBoost();
        }
        else if (sourceName == "DWGems")
        {
            TextScript.ShowAdText("Thank you!  5 Gems rewarded!");
            PrimaryData.AddBattleGems(new IdleNumber(5));
        }
        else if (sourceName == "Timeline")
        {
            // The count is built before SetNewRandomTimeline runs, so it uses timesRefreshed as it
            // stands before this refresh.
            TextScript.ShowAdText("Thank you!  " + (StoryScript.maxTimelineRefreshes - sourceObject.transform.GetComponent<StoryScript>().timesRefreshed)  + " refreshes remaining!");
            sourceObject.transform.GetComponent<StoryScript>().SetNewRandomTimeline();
        }
        // Recruitment Buildings
        else if (sourceName == "TavernVisitingHeroes")
        {
            TextScript.ShowAdText("Thank you!  New Heroes have arrived.");
            // Each recruitment branch passes its own number from 1 to 6 to SetNewHeroes. The null
            // check lets the reward apply even with no building object given.
            RecruitmentBuildingScript.SetNewHeroes(1);
            if (sourceObject != null)
            {
                sourceObject.transform.GetComponent<RecruitmentBuildingScript>().SetOldHeroes();
                sourceObject.transform.GetComponent<RecruitmentBuildingScript>().SetBeds();
            }
        }
        else if (sourceName == "ForestVisitingHeroes")
        {
            TextScript.ShowAdText("Thank you!  New Beasts have arrived.");
            RecruitmentBuildingScript.SetNewHeroes(2);
            if (sourceObject != null)
            {
                sourceObject.transform.GetComponent<RecruitmentBuildingScript>().SetOldHeroes();
                sourceObject.transform.GetComponent<RecruitmentBuildingScript>().SetBeds();
            }
        }
        else if (sourceName == "GraveyardVisitingHeroes")
        {
            TextScript.ShowAdText("Thank you!  New Undead have arrived.");
            RecruitmentBuildingScript.SetNewHeroes(3);
            if (sourceObject != null)
            {
                sourceObject.transform.GetComponent<RecruitmentBuildingScript>().SetOldHeroes();
                sourceObject.transform.GetComponent<RecruitmentBuildingScript>().SetBeds();
            }
        }
        else if (sourceName == "FactoryVisitingHeroes")
        {
            TextScript.ShowAdText("Thank you!  New Machines have arrived.");
            RecruitmentBuildingScript.SetNewHeroes(4);
            if (sourceObject != null)
            {
                sourceObject.transform.GetComponent<RecruitmentBuildingScript>().SetOldHeroes();
                sourceObject.transform.GetComponent<RecruitmentBuildingScript>().SetBeds();
            }
        }
        else if (sourceName == "NestVisitingHeroes")
        {
            TextScript.ShowAdText("Thank you!  New Dragons have arrived.");
            RecruitmentBuildingScript.SetNewHeroes(5);
            if (sourceObject != null)
            {
                sourceObject.transform.GetComponent<RecruitmentBuildingScript>().SetOldHeroes();
                sourceObject.transform.GetComponent<RecruitmentBuildingScript>().SetBeds();
            }
        }
        else if (sourceName == "MagicVisitingHeroes")
        {
            TextScript.ShowAdText("Thank you!  New Magic Beings have arrived.");
            RecruitmentBuildingScript.SetNewHeroes(6);
            if (sourceObject != null)
            {
                sourceObject.transform.GetComponent<RecruitmentBuildingScript>().SetOldHeroes();
                sourceObject.transform.GetComponent<RecruitmentBuildingScript>().SetBeds();
            }
        }
        else if (sourceName == "TavernHeroes")
        {
            TextScript.ShowAdText("Thank you!  Your Heroes have recovered.");
            // Each recovery branch clears secondsToRecover on every hero in AllHeroesList,
            // whatever the building type.
            foreach (HeroData hd in PrimaryData.AllHeroesList())
                hd.secondsToRecover = 0;
            if (sourceObject != null)
            {
                sourceObject.transform.GetComponent<RecruitmentBuildingScript>().SetOldHeroes();
                sourceObject.transform.GetComponent<RecruitmentBuildingScript>().SetBeds();
            }
        }
        else if (sourceName == "ForestHeroes")
        {
            TextScript.ShowAdText("Thank you!  Your Beasts have recovered.");
            foreach (HeroData hd in PrimaryData.AllHeroesList())
                hd.secondsToRecover = 0;
            if (sourceObject != null)
            {
                sourceObject.transform.GetComponent<RecruitmentBuildingScript>().SetOldHeroes();
                sourceObject.transform.GetComponent<RecruitmentBuildingScript>().SetBeds();
            }
        }
        else if (sourceName == "GraveyardHeroes")
        {
            TextScript.ShowAdText("Thank you!  Your Undead have recovered.");
            foreach (HeroData hd in PrimaryData.AllHeroesList())
                hd.secondsToRecover = 0;
            if (sourceObject != null)
            {
                sourceObject.transform.GetComponent<RecruitmentBuildingScript>().SetOldHeroes();
                sourceObject.transform.GetComponent<RecruitmentBuildingScript>().SetBeds();
            }
        }
        else if (sourceName == "FactoryHeroes")
        {
            TextScript.ShowAdText("Thank you!  Your Machines have recovered.");
            foreach (HeroData hd in PrimaryData.AllHeroesList())
                hd.secondsToRecover = 0;
            if (sourceObject != null)
            {
                sourceObject.transform.GetComponent<RecruitmentBuildingScript>().SetOldHeroes();
                sourceObject.transform.GetComponent<RecruitmentBuildingScript>().SetBeds();
            }
        }
        else if (sourceName == "NestHeroes")
        {
            TextScript.ShowAdText("Thank you!  Your Dragons have recovered.");
            foreach (HeroData hd in PrimaryData.AllHeroesList())
                hd.secondsToRecover = 0;
            if (sourceObject != null)
            {
                sourceObject.transform.GetComponent<RecruitmentBuildingScript>().SetOldHeroes();
                sourceObject.transform.GetComponent<RecruitmentBuildingScript>().SetBeds();
            }
        }
        else if (sourceName == "WeaponShop")
        {
            TextScript.ShowAdText("Thank you!  New Inventory has arrived.");
            // Zeroing the timer before init(1) lets the shop restock at once; each shop uses its
            // own number from 1 to 4.
            ShopScript.secondsToWeaponShopUpdate = 0;
            sourceObject.transform.GetComponent<ShopScript>().init(1);
        }
        else if (sourceName == "ArmorShop")
        {
            TextScript.ShowAdText("Thank you!  New Inventory has arrived.");
            ShopScript.secondsToArmorShopUpdate = 0;
            sourceObject.transform.GetComponent<ShopScript>().init(2);
        }
        else if (sourceName == "PotionShop")
        {
            TextScript.ShowAdText("Thank you!  New Inventory has arrived.");
            ShopScript.secondsToPotionShopUpdate = 0;
            sourceObject.transform.GetComponent<ShopScript>().init(3);
        }
        else if (sourceName == "AccessoryShop")
        {
            TextScript.ShowAdText("Thank you!  New Inventory has arrived.");
            ShopScript.secondsToAccessoryShopUpdate = 0;
            sourceObject.transform.GetComponent<ShopScript>().init(4);
        }
        else if (sourceName == "IdleBonus")
        {
            TextScript.ShowAdText("Thank you!  You've earned +50% Idle Gold and Idle TM!");
            sourceObject.transform.GetComponent<TextScript>().AddIdleBonus();
        }

        // Saves after every call, including unmatched source names.
        SaveData sd = new SaveData();
        sd.Save();
    }

    /// <summary>
    /// Both Finished and Skipped grant the reward; Failed only shows a message and does not save.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        ShowingAd = false;
        switch (result)
        {
            case ShowResult.Finished:
                VideoCompleted(this, null);
                break;
            case ShowResult.Skipped:
                VideoCompleted(this, null);
                Debug.Log("It looks like the video didn't finish playing.  Please try again!");
                break;
            case ShowResult.Failed:
                Debug.LogError("Uh oh!  The video failed to be shown.  Please try again, later!");
                TextScript.ShowTempLabel("Uh oh!  The video failed to be shown.  Please try again, later!", 3f);
                break;
        }
    }

    // Use this for initialization
    void Start()
    {
    }
    
    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Grows only while below the cooldown, so it can overshoot by at most one step: 14 plus 5
    /// gives 19, and then it stops.
    /// </summary>
    public static void UpdateAdTimer(double seconds)
    {
        if (secondsSinceAd < MinimumSecondsPerAd)
            secondsSinceAd += seconds; // Will not increment past minimum, to avoid an eventual overflow.
    }
}
