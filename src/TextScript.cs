/*
 * Builds and drives the game's pop-up interface: modal text panels, scroll panels, timed labels,
 * speaker bubbles, floating damage numbers, the ad-reward panel, idle-earnings and rating prompts,
 * tutorial arrows and a time-sync retry dialog. Each static Show method loads a prefab from
 * Resources, parents it under the object named "Canvas" and fills child Text and Image components
 * found by path. Instance methods act on the TextScript that sits on such a panel, closing it or
 * applying its result. Static fields carry state from the call that opens a panel to the handler
 * that runs on it later, such as the load-time values RetrySystemTime needs and the current
 * tutorial panel. Panels close through ClickClose, which plays a close animation and destroys the
 * object one second later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TextScript : MonoBehaviour
{
    /// <summary>
    /// The ShowText, ShowScrollText, ShowAdText and ShowIdleText methods set this flag, and
    /// ClickClose clears it; it is one flag shared by all panels, not a count.
    /// </summary>
    public static bool Open = false;      // Used to check to see if any Text prefab is 'Open' to avoid using 2 or more at once?

    /// <summary>
    /// Arrow instance created by SetTutorialText as a child of the tutorial target, kept so
    /// RemoveTutorialTarget can destroy it.
    /// </summary>
    private static GameObject ArrowObject;
    public static GameObject ArrowTarget;

    /// <summary>
    /// The panel that last ran SetTutorialText; Update compares against it so Escape on that panel
    /// also clears the tutorial state.
    /// </summary>
    private static GameObject TutorialTextObject;
    /// <summary>
    /// The three prefab handles below are loaded lazily and cached by PrefabObjectCheck.
    /// </summary>
    public static UnityEngine.Object ExclamTextObject;
    public static UnityEngine.Object TempLabelObject;
    public static UnityEngine.Object DamagePrefab;

    /// <summary>
    /// The next four fields are saved by ShowTimeSyncPrefab so a later successful RetrySystemTime
    /// can pass them to PrimaryData.ProcessAwayTime.
    /// </summary>
    private static DateTime loadTime;
    private static bool BypassLoadTimeSync;
    private static bool LoadedInBattle;
    private static GameObject TimeSyncGameObject;

    /// <summary>
    /// Set by ShowIdleText on the idle panel's own TextScript and read by AddIdleBonus when the
    /// bonus ad finishes.
    /// </summary>
    public bool idleInBattle;
    public double idleGP;
    public double idleTM;

    /// <summary>
    /// Retries the clock sync. On success it closes this panel and rebases the scene-load timestamp
    /// on the synced clock. On failure it keeps the panel open and rewrites its body text.
    /// </summary>
    public void RetrySystemTime()
    {
        if (IdleTime.SetTime())
        {
            ClickClose();
            ShowTempLabel("Dimensional System time successfully set!", 2f);
            // Subtracts the seconds since level load, so the stored value is the synced time when
            // the scene started. If the synced clock reads T and the level loaded 30 s ago, the
            // stored value is T minus 30 s.
            PrimaryData.dateTimeAtSceneLoad = IdleTime.GetTime().AddSeconds(-Time.timeSinceLevelLoad);
            // Away-time rewards are processed only when the load time was already synced or the
            // caller asked to bypass that check; otherwise the new sync only fixes the timestamp.
            if (TownScript.LoadTimeSynced || BypassLoadTimeSync)
            {
                PrimaryData.ProcessAwayTime(LoadedInBattle, loadTime, TimeSyncGameObject);
            }
        }
        else
        {
            transform.Find("Frame").transform.Find("TextBody").transform.GetComponent<Text>().text = "Unable to connect.  You may continue trying, or play off-line.\n\n  WARNING: You will not be awarded Idle Progress for your away time, unless Dimensional Time is synced!";
        }
    }

    /// <summary>
    /// Must run before RetrySystemTime can succeed usefully, because it stores the load time, the
    /// battle flag and the game object that ProcessAwayTime receives.
    /// </summary>
    public static void ShowTimeSyncPrefab(DateTime loadTime, bool loadedinbattle, bool byPassLoadTimeSync, GameObject gameobject)
    {
        TimeSyncGameObject = gameobject;
        BypassLoadTimeSync = byPassLoadTimeSync;
        LoadedInBattle = loadedinbattle;
        TextScript.loadTime = loadTime;

        GameObject obj = Instantiate(Resources.Load("TimeSyncPrefab")) as GameObject;
        obj.transform.SetParent(GameObject.Find("Canvas").transform, false);
    }

    /// <summary>
    /// Loads each shared prefab only while its cached handle is null, so repeated calls cost one
    /// null check each; callers invoke it before they instantiate from these handles.
    /// </summary>
    public static void PrefabObjectCheck()
    {
        if (ExclamTextObject == null)
        {
            ExclamTextObject = Resources.Load("ExclamText");
        }
        if (TempLabelObject == null)
        {
            TempLabelObject = Resources.Load("TempLabelPrefab");
        }
        if (DamagePrefab == null)
        {
            DamagePrefab = Resources.Load("DamagePrefab");
        }
    }

    // Example call: TextScript.ShowText("Korvos", "Hmm.  That's interesting.");
    public static void ShowText(string title, string body)
    {
        // SetParent with false keeps the prefab's local layout relative to the canvas instead of
        // preserving its world position; every panel builder below does the same.
        Open = true;
        GameObject obj = Instantiate(Resources.Load("StaticTextPrefab")) as GameObject;
        obj.transform.SetParent(GameObject.Find("Canvas").transform, false);
        obj.transform.Find("Frame").transform.Find("TextTitle").transform.GetComponent<Text>().text = title;
        obj.transform.Find("Frame").transform.Find("TextBody").transform.GetComponent<Text>().text = body;
    }

    // Example call: TextScript.ShowScrollText("Korvos", "Hmm.  That's interesting.");
    public static void ShowScrollText(string title, string body)
    {
        Open = true;
        // Same as ShowText but the body sits inside a scroll view, so long text can scroll within
        // the frame.
        GameObject obj = Instantiate(Resources.Load("ScrollTextPrefab")) as GameObject;
        obj.transform.SetParent(GameObject.Find("Canvas").transform, false);
        obj.transform.Find("Frame").transform.Find("TextTitle").transform.GetComponent<Text>().text = title;
        obj.transform.Find("Frame").transform.Find("Scroll View").transform.Find("Viewport/Grid").transform.Find("TextBody").transform.GetComponent<Text>().text = body;
    }

    public void ClickAdTextHelp()
    {
        string body = "Every ad viewed, each day, up to a daily maximum of 10, will count toward Ad Rewards that you may claim!  Ads may still be viewed beyond the daily maximum - they just won't count toward your next Ad Reward.  ";
        body += "If you own the Ad Remover store option, you can still claim up to the maximum for Ad Rewards, each day!";
        ShowText("Ad Rewards", body);
    }

    /// <summary>
    /// Adds one row to the reward list grid of the ad panel; used both for rewards already earned
    /// and for the next reward once its requirement is met.
    /// </summary>
    static void AddAdRewardItem(Transform grid, string text)
    {
        GameObject obj = Instantiate(Resources.Load("AdAchievementItem")) as GameObject;
        obj.transform.SetParent(grid, false);
        obj.transform.Find("Text").GetComponent<Text>().text = text;
    }

    /// <summary>
    /// Records one ad view, shows the ad-reward panel with progress stars, and grants the next
    /// reward when this view completes its requirement. When 10 ads are already counted today it
    /// shows only a 3-second label and creates no panel.
    /// </summary>
    public static void ShowAdText(string NewBenefit)
    {
        Open = true;

        if (IdleTime.TimeSet())
        {
            // Starts a new daily count when the synced date is later than the date of the last
            // counted ad.
            if (IdleTime.GetTime().Date > AdScript.lastAdDateTime)
            {
                AdScript.dailyAdsUsed = 0;
                AdScript.lastAdDateTime = IdleTime.GetTime().Date;
            }
        }
        if (AdScript.dailyAdsUsed >= 10)
        {
            ShowTempLabel(NewBenefit, 3f);
            return;
        }
        GameObject obj = Instantiate(Resources.Load("AdTextPrefab")) as GameObject;
        obj.transform.SetParent(GameObject.Find("Canvas").transform, false);
        obj.transform.Find("Frame/TextBody").transform.GetComponent<Text>().text = NewBenefit;

        // A view is counted only while server time is set; without it the panel is still shown,
        // but totals are unchanged and nothing is granted.
        bool updatePoints = false;
        // Pre-Check for earning ad bonus, because we need to put aside items for next screen load
        if (IdleTime.TimeSet())
        {
            if (AdScript.dailyAdsUsed < 10 || AdScript.lastAdDateTime.Date < IdleTime.GetTime().Date)
            {
                AdScript.totalAdsViewed++;
                AdScript.dailyAdsUsed++;
                AdScript.lastAdDateTime = IdleTime.GetTime().Date;
                updatePoints = true;
            }
        }

        if (!IdleTime.TimeSet())
        {
            obj.transform.Find("Frame/TextAdsRemaining").transform.GetComponent<Text>().text = "( Server Time Not Verified! )";
        }
        else if (AdScript.dailyAdsUsed >= 10)
        {
            obj.transform.Find("Frame/TextAdsRemaining").transform.GetComponent<Text>().text = "( Daily Maximum Reached! )";
        }
        else
        {
            // The count shown already includes this view; for example 3 used gives "Daily Ad
            // Points Remaining: 7".
            obj.transform.Find("Frame/TextAdsRemaining").transform.GetComponent<Text>().text = "( Daily Ad Points Remaining: " + (10 - AdScript.dailyAdsUsed) + " )";
        }

        // Walks the reward tiers, taking each tier's requirement from the running total, and lists
        // every tier the total has passed. The loop stops when the remainder is at most the next
        // requirement, so an exact match stays as the current tier. With requirements of 5 each
        // and 12 views: 12-5=7 lists tier 0, 7-5=2 lists tier 1, then 2-5<=0 stops, leaving count
        // 2 and NumViewedLeft 2.
        int count = 0;
        int NumViewedLeft = AdScript.totalAdsViewed;

        while (NumViewedLeft > 0)
        {
            if (NumViewedLeft - AdScript.AdRewardRequirement(count) <= 0)
            {
                break;
            }
            // Earned Rewards will be stored within the AdScript class as back-end changes to characters might be needed
            string line = AdScript.AdReward(count);
            //buff # Best Stone Skin Chance # 5
            if (line.StartsWith("Buff"))
            {
                string buff = line.Split('#')[1];
                string amount = line.Split('#')[2];
                AddAdRewardItem(obj.transform.Find("Frame/Scroll View/Viewport/Grid").transform, "+" + amount + "% " + buff);
            }
            else
            {
                // Item reward lines use fields 1 to 6 as the Item constructor's arguments and
                // field 7 as the quantity; int.Parse throws if any of these is not an integer.
                int qty = int.Parse(line.Split('#')[7]);
                Item item = new Item(line.Split('#')[1], line.Split('#')[2], line.Split('#')[3], Color.white, int.Parse(line.Split('#')[4]), int.Parse(line.Split('#')[5]), int.Parse(line.Split('#')[6]));
                //string type, string color, string UpgradeCode, Color ColorTag, int ID, int rarity, int level
                AddAdRewardItem(obj.transform.Find("Frame/Scroll View/Viewport/Grid").transform, item.Name() + " x" + qty);
            }
            NumViewedLeft -= AdScript.AdRewardRequirement(count);
            count++;
        }
        // Stars past the current tier's requirement are hidden, and stars up to the remaining
        // views get the lit sprite. With a requirement of 5 and 3 views left, stars 6 to 10 are
        // hidden, 1 to 3 are lit and 4 to 5 stay unlit.
        for (int i = 1; i <= 10; i++)        // i <= 10 because there are currently 10 lit(and off) stars on the screen Prefab to activate or deactivate
        {
            if (i > AdScript.AdRewardRequirement(count))
            {
                obj.transform.Find("Frame/star" + i).gameObject.SetActive(false);
            }
            else if (NumViewedLeft >= i)
            {
                obj.transform.Find("Frame/star" + i).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Achievement Star");
            }
        }
        // Describes the current tier. Because the loop above stops on an exact match,
        // NumViewedLeft equal to the requirement means this view's total completed the tier.
        string NextReward = AdScript.AdReward(count);
        if (NextReward.StartsWith("Buff"))
        {
            string buff = NextReward.Split('#')[1];
            string amount = NextReward.Split('#')[2];
            obj.transform.Find("Frame/TextNextReward").transform.GetComponent<Text>().text = "+" + amount + "% " + buff;
            if (NumViewedLeft >= AdScript.AdRewardRequirement(count))
            {
                AddAdRewardItem(obj.transform.Find("Frame/Scroll View/Viewport/Grid").transform, "+" + amount + "% " + buff);
            }
        }
        else
        {
            int qty = int.Parse(NextReward.Split('#')[7]);
            Item item = new Item(NextReward.Split('#')[1], NextReward.Split('#')[2], NextReward.Split('#')[3], Color.white, int.Parse(NextReward.Split('#')[4]), int.Parse(NextReward.Split('#')[5]), int.Parse(NextReward.Split('#')[6]));
            // Item rewards show the item's sprite and colour, and a quantity line only when more
            // than one is given.
            obj.transform.Find("Frame/ImageNextReward").GetComponent<Image>().sprite = item.Image();
            obj.transform.Find("Frame/ImageNextReward").GetComponent<Image>().color = item.SpriteColor();
            if (qty > 1)
            {
                obj.transform.Find("Frame/TextNextReward").transform.GetComponent<Text>().text = "\nx" + qty;
            }
            else
            {
                obj.transform.Find("Frame/TextNextReward").transform.GetComponent<Text>().text = String.Empty;
            }

            // Items go into the inventory only when this call counted a view, so reopening the
            // panel without a counted view lists the reward without granting it again. Buff
            // rewards are only listed here; nothing is added for them in this method.
            if (NumViewedLeft >= AdScript.AdRewardRequirement(count))
            {
                AddAdRewardItem(obj.transform.Find("Frame/Scroll View/Viewport/Grid").transform, item.Name() + " x" + qty);
                if (updatePoints)
                {
                    for (int i = 0; i < qty; i++)
                    {
                        InventoryScript.AddItem(item.Copy(), false);
                    }
                }
            }
        }
        // Runs once for the view that completes a tier, buff or item. It announces the reward,
        // updates AdScript's reward count and recalculates hero stats.
        if ((updatePoints) && (NumViewedLeft >= AdScript.AdRewardRequirement(count)))
        {
            ShowTempLabel("New Ad Reward Earned!", 2f);
            SoundEffectScript.PlayAchievement();
            AdScript.SetAdRewardCount();
            PrimaryData.CalculateAllHeroStats();
        }
    }

    // Example call: TextScript.ShowScrollText("Korvos", objects);     // Works only for single-level lists for now
    public static void ShowScrollText(string title, List<GameObject> objects)
    {
        Open = true;
        GameObject obj = Instantiate(Resources.Load("ScrollTextPrefab")) as GameObject;
        obj.transform.SetParent(GameObject.Find("Canvas").transform, false);
        obj.transform.Find("Frame").transform.Find("TextTitle").transform.GetComponent<Text>().text = title;
        obj.transform.Find("Frame").transform.Find("Scroll View").transform.Find("Viewport/Grid").transform.Find("TextBody").gameObject.SetActive(false);
        foreach (GameObject go in objects)
        {
            go.transform.SetParent(obj.transform.Find("Frame").transform.Find("Scroll View").transform.Find("Viewport/Grid").transform);
        }
    }

    /// <summary>
    /// Shows a speaker bubble with the hero's icon sprite and destroys it after time seconds; it
    /// does not touch Open and needs no ClickClose.
    /// </summary>
    static public void ShowSpeakerText(string text, HeroData character, float time)
    {
        GameObject obj = Instantiate(Resources.Load("SpeakerTextPrefab")) as GameObject;
        obj.transform.SetParent(GameObject.Find("Canvas").transform, false);
        obj.transform.Find("Frame/TextBody").transform.GetComponent<Text>().text = text;
        obj.transform.Find("Frame/SpeakerImage").transform.GetComponent<Image>().sprite = character.sprites[(int)Sprites.Icon];
        Destroy(obj, time);
    }

    /// <summary>
    /// The idle earnings are stored on the new panel's own TextScript so that the bonus handler on
    /// that panel can later add half of them again.
    /// </summary>
    public static void ShowIdleText(string title, string body, double gp, double tm, bool inBattle)
    {
        Open = true;
        GameObject obj = Instantiate(Resources.Load("IdleTextPrefab")) as GameObject;
        obj.transform.SetParent(GameObject.Find("Canvas").transform, false);
        obj.transform.Find("Frame").transform.Find("TextTitle").transform.GetComponent<Text>().text = title;
        obj.transform.Find("Frame").transform.Find("Scroll View").transform.Find("Grid").transform.Find("TextBody").transform.GetComponent<Text>().text = body;

        // The bonus button is hidden when no ad is ready, so ClickIdleBoost can only be reached
        // when AdScript reports an ad available.
        if (!AdScript.AdReady())
        {
            obj.transform.Find("IdleBonusButton").gameObject.SetActive(false);
        }
        obj.transform.GetComponent<TextScript>().idleGP = gp;
        obj.transform.GetComponent<TextScript>().idleTM = tm;
        obj.transform.GetComponent<TextScript>().idleInBattle = inBattle;
    }

    public void ClickIdleBoost()
    {
        // Passes this panel's game object to AdScript.ShowAd, which is given the "IdleBonus" key.
        transform.GetComponent<AdScript>().ShowAd("IdleBonus", gameObject);
    }

    /// <summary>
    /// Closes the panel and adds half the stored idle gold and time mana again. For example, 1000
    /// gold earned while idle adds 500 more. In battle the bonus goes to the current run's totals;
    /// outside battle it goes to the main totals and the town resource text is refreshed.
    /// </summary>
    public void AddIdleBonus()
    {
        ClickClose();
        if (idleInBattle)
        {
            PrimaryData._currentRunGold.AddNumber(idleGP / 2);
            PrimaryData._currentRunTimeMana.AddNumber(idleTM / 2);
        }
        else
        {
            PrimaryData._gold.AddNumber(idleGP / 2);
            PrimaryData._timeMana.AddNumber(idleTM / 2);
            TownScript.SetResourceTextGlobal();
        }
    }

    // Example call: TextScript.ShowText("Korvos", "Hmm.  That's interesting.", sortingLayer, sortingZ);
    public static void ShowText(string title, string body, string sortingLayer, float sortingZ)
    {
        Open = true;
        GameObject obj = Instantiate(Resources.Load("StaticTextPrefab")) as GameObject;
        obj.transform.SetParent(GameObject.Find("Canvas").transform, false);
        obj.transform.Find("Frame").transform.Find("TextTitle").transform.GetComponent<Text>().text = title;
        obj.transform.Find("Frame").transform.Find("TextBody").transform.GetComponent<Text>().text = body;
        obj.transform.GetComponent<Canvas>().sortingLayerName = sortingLayer;
        obj.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, sortingZ);
    }

    /// <summary>
    /// Opens the store page, grants 25 gems, marks the rating as handled for this session and
    /// permanently, saves, then closes this prompt. The thank-you panel is opened before ClickClose
    /// runs on this panel.
    /// </summary>
    public void ClickRatingYes()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.wheelgame");
        ShowText("Thank you!", "+25 Gems Rewarded!\n\nWe hope you continue to enjoy Wizard's Wheel.");
        PrimaryData._gems.AddNumber(25);
        TownScript.SetResourceTextGlobal();
        TownScript.ratingShownThisSession = true;
        Stats.RatingClicked = true;
        new SaveData().Save();
        ClickClose();
    }
    /// <summary>
    /// Declining is recorded permanently and saved, the same as accepting, but with no reward.
    /// </summary>
    public void ClickRatingNo()
    {
        TownScript.ratingShownThisSession = true;
        Stats.RatingClicked = true;
        new SaveData().Save();
        ClickClose();
    }
    /// <summary>
    /// Only suppresses the prompt for the current session; nothing is saved, so the prompt can come
    /// back in a later session.
    /// </summary>
    public void ClickRatingLater()
    {
        TownScript.ratingShownThisSession = true;
        ClickClose();
    }

    public static void ShowTempLabel(string text, float time)
    {
        // The label is skipped only when dataMode and inBattle are both true; either one alone
        // still shows it.
        if ((!PrimaryData.dataMode) || (!PrimaryData.inBattle))
        {
            PrefabObjectCheck();
            GameObject obj = Instantiate(TempLabelObject) as GameObject;
            obj.transform.SetParent(GameObject.Find("Canvas").transform, false);
            obj.transform.Find("Text").transform.GetComponent<Text>().text = text;
            Destroy(obj, time);
        }
    }

    // Called by Daily Achievement Incremental Timer
    public static void ShowTempLabelOnBottom(string text, float time)
    {
        if ((!PrimaryData.dataMode) || (!PrimaryData.inBattle))
        {
            PrefabObjectCheck();
            GameObject obj = Instantiate(TempLabelObject) as GameObject;
            // The position is set before parenting, and SetParent with false keeps local values,
            // so the label stays 560 units below the canvas anchor.
            obj.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -560);
            obj.transform.SetParent(GameObject.Find("Canvas").transform, false);
            obj.transform.Find("Text").transform.GetComponent<Text>().text = text;
            Destroy(obj, time);
        }
    }

    /// <summary>
    /// A reusable floating-text entry. Its object is created inactive and re-shown on each Show
    /// call instead of being instantiated each time.
    /// </summary>
    class ExclamTextClass
    {
        public static List<ExclamTextClass> ExclamTexts;

        static int nextNum = 0;
        public GameObject go;
        Animator animator;
        Text text;

        public ExclamTextClass()
        {
            PrefabObjectCheck();
            go = Instantiate(ExclamTextObject) as GameObject;
            animator = go.transform.GetComponent<Animator>();
            text = go.transform.GetComponent<Text>();
            go.SetActive(false);
        }

        public void Show(string text, Color color, Transform parent)
        {
            // If this entry's object has been destroyed, every entry in the pool whose object is
            // null is rebuilt, this one included, before it is reused.
            if (go == null)
            {
                foreach (ExclamTextClass i in ExclamTexts)
                {
                    if (i.go == null)
                    {
                        i.go = Instantiate(ExclamTextObject) as GameObject;
                        i.animator = i.go.transform.GetComponent<Animator>();
                        i.text = i.go.transform.GetComponent<Text>();
                        i.go.SetActive(false);
                    }
                }
            }
            go.SetActive(true);
            go.transform.SetParent(parent, false);
            this.text.text = text;
            this.text.color = color;
            // Deactivating and reactivating the animator's object resets it, so Play restarts the
            // animation from time 0 even while a previous run is still playing.
            animator.gameObject.SetActive(false);
            animator.gameObject.SetActive(true);
            animator.Play("ExclamText", 5, 0f);
        }

        /// <summary>
        /// Round-robin pick: the index moves forward before use and wraps to 0, so the first call
        /// returns entry 1. ExclamTexts must be non-null and non-empty.
        /// </summary>
        public static ExclamTextClass NextAvailableClass()
        {
            nextNum++;
            if (nextNum >= ExclamTexts.Count)
            {
                nextNum = 0;
            }

            return ExclamTexts[nextNum];
        }
    }

    /// <summary>
    /// The hero takes precedence over the enemy; when both are null nothing is shown.
    /// </summary>
    public static void ShowExclamText(string text, Color color, Transform parent, HeroScript hero, EnemyScript enemy = null)
    {
        if (hero != null)
        {
            hero.ShowExclamText(text, color);
        }
        else if (enemy != null)
        {
            enemy.ShowExclamText(text, color);
        }
    }

    /// <summary>
    /// Pool entry for floating damage numbers; it works like ExclamTextClass but also keeps the
    /// RectTransform so each hit gets a random horizontal offset.
    /// </summary>
    class DamageClass
    {
        public static List<DamageClass> DamageTexts;

        static int nextNum = 0;
        public GameObject go;
        Animator animator;
        Text text;
        RectTransform rt;

        public DamageClass()
        {
            PrefabObjectCheck();
            go = Instantiate(DamagePrefab) as GameObject;
            animator = go.transform.GetComponent<Animator>();
            text = go.transform.Find("Text").transform.GetComponent<Text>();
            rt = go.transform.GetComponent<RectTransform>();
            go.SetActive(false);
        }

        public void Show(string text, Color color, Transform parent)
        {
            if (go == null)
            {
                foreach (DamageClass i in DamageTexts)
                {
                    if (i.go == null)
                    {
                        i.go = Instantiate(DamagePrefab) as GameObject;
                        i.animator = i.go.transform.GetComponent<Animator>();
                        i.text = i.go.transform.Find("Text").transform.GetComponent<Text>();
                        i.rt = i.go.transform.GetComponent<RectTransform>();
                        i.go.SetActive(false);
                    }
                }
            }
            go.SetActive(true);
            go.transform.SetParent(parent, false);
            // Random.Next(100) yields 0 to 99, so the x offset ranges from -50 to 49.
            rt.anchoredPosition = new Vector2(-50 + PrimaryData.Rand.Next(100), 0);
            // Speed is SpeedMultiplier divided by 4; a multiplier of 2 plays the animation at half
            // speed.
            animator.speed = 0.5f * PrimaryData.SpeedMultiplier / 2f;
            this.text.text = text;
            this.text.color = color;
            animator.gameObject.SetActive(false);
            animator.gameObject.SetActive(true);
            animator.Play("DamageAnimation", 6, 0f);
        }

        /// <summary>
        /// Same wrap rule as ExclamTextClass; with 40 entries a 41st number on screen reuses the
        /// oldest entry and restarts its animation.
        /// </summary>
        public static DamageClass NextAvailableClass()
        {
            nextNum++;
            if (nextNum >= DamageTexts.Count)
            {
                nextNum = 0;
            }

            return DamageTexts[nextNum];
        }
    }

    /// <summary>
    /// Creates the 40-entry pool on first use, then cycles through it. Entries that were destroyed
    /// along with their parent are rebuilt inside Show.
    /// </summary>
    public static void ShowDamage(string text, Color color, Transform parent)
    {
        if (DamageClass.DamageTexts == null)
        {
            DamageClass.DamageTexts = new List<DamageClass>();
            for (int i = 0; i < 40; i++)
            {
                DamageClass.DamageTexts.Add(new DamageClass());
            }
        }

        DamageClass.NextAvailableClass().Show(text, color, parent);
    }

    // Called by the Close Button of a text prefab.
    // It causes the destruction of the entire prefab, after a second of the close animation.
    public void ClickClose()
    {
        Open = false;       // Clears this variable that is used to detect an open prefab.
        transform.gameObject.GetComponent<Animator>().SetTrigger("Close");
        Destroy(gameObject, 1f);
    }

    /// <summary>
    /// Fills the tutorial body and, when a target is given, attaches an arrow to it. Turn clicks
    /// stay blocked until RemoveTutorialTarget runs.
    /// </summary>
    public void SetTutorialText(string text, GameObject arrowObject)
    {
        transform.Find("Frame").transform.Find("TextBody").transform.GetComponent<Text>().text = text;
        if (arrowObject != null)
        {
            ArrowObject = Instantiate(Resources.Load("TutorialArrow")) as GameObject;
            ArrowObject.transform.SetParent(arrowObject.transform, false);
            ArrowTarget = arrowObject;
        }
        TutorialTextObject = gameObject;
        TownScript.clickBlocked = true;     // Prevents Turn Clicking when tutorial is visible!!!
    }

    /// <summary>
    /// Undoes SetTutorialText: destroys the arrow and the tutorial panel, clears the static
    /// references and unblocks clicking.
    /// </summary>
    public static void RemoveTutorialTarget()
    {
        if (ArrowObject != null)
        {
            Destroy(ArrowObject);
        }
        ArrowTarget = null;
        Destroy(TutorialTextObject);
        TutorialTextObject = null;
        TownScript.clickBlocked = false;
    }

    public void ClickLeaderboards()
    {
        // The leaderboard opens only for an authenticated Play Games user; otherwise a short label
        // tells the player to sign in.
        if (GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI();
        }
        else { TextScript.ShowTempLabel("Not signed in!  (Check Settings.)", 1.25f); }
    }

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // Escape closes each panel running this Update. The tutorial panel first clears its arrow
        // and click block so they do not outlive it.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if (TutorialTextObject != null && gameObject == TutorialTextObject)
            {
                RemoveTutorialTarget();
            }
            ClickClose();
        }
	}
}
