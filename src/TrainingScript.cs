/*
 * Runs a two-slot training feature in which heroes earn Training Points (TP) from elapsed time.
 * The static slots hero1 and hero2 are shared by the static methods and by every panel instance.
 * SetHero fills a slot and redraws the sparring display under the Canvas, RemoveHero empties a
 * slot, and Init re-applies both slots to that display. UpdateTime turns elapsed seconds into
 * fractional progress and whole TP, but only while both slots are filled. The panel instance shows
 * the level, upgrade cost, rate and per-hero progress, rebuilds those texts when TP changes, and
 * lets the player pay gold to upgrade or open a hero's panel.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Purchasing;
using TapjoyUnity;

public class TrainingScript : MonoBehaviour {
    /// <summary>
    /// Guards ClickClose so the close animation and the delayed Destroy start only once, even if
    /// close is clicked again or Escape is pressed during the one-second fade.
    /// </summary>
    private bool clicked;
    /// <summary>
    /// Looked up lazily on the first Update and reused on later frames.
    /// </summary>
    private Text infoText;
    public static HeroData hero1;
    public static HeroData hero2;
    /// <summary>
    /// TP values seen when Start last ran; Update compares against them to detect a gain and redraw
    /// the panel texts.
    /// </summary>
    private float oldHero1TP;
    private float oldHero2TP;
    /// <summary>
    /// Scales TP gain in UpdateTime and the rate shown in Start: 100 while the training timeline is
    /// active, otherwise 1.
    /// </summary>
    public static float TPSpeedMultiplier()
    {
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_TRAINING))
        {
            return 100;
        }
        return 1f;

    }
    /// <summary>
    /// Computes floor(360 / level^0.33). Level 1 gives 360 seconds per TP. Level 8 gives 8^0.33 ≈
    /// 1.986, so 360 / 1.986 ≈ 181.3, which floors to 181. At level 0, Pow returns 0 and 1/0 is
    /// infinity, so UpdateTime adds no progress.
    /// </summary>
    private static float SecondsPerTPReward()
    {
        return (float)Math.Floor(360 * (1 / Math.Pow((float)BuilderScript.TrainingLevel, .33)));
    }

    /// <summary>
    /// Pushes the current static slots back into the scene display, using the same path as a fresh
    /// assignment; this also sets each present hero's training flag again.
    /// </summary>
    public static void Init()
    {
        SetHero(hero1, 1);
        SetHero(hero2, 2);
    }
    /// <summary>
    /// Any slot value other than 1 is treated as slot 2. The hero previously in the slot is not
    /// changed here; RemoveHero is what clears a hero's training flag. Passing null empties the
    /// slot and hides both sparring figures.
    /// </summary>
    public static void SetHero(HeroData h, int slot)
    {
        Transform canvas = GameObject.Find("Canvas").transform;
        Transform prefabT = canvas.transform.Find("ScrollRect").transform.Find("Background").transform.Find("TrainingGroundsButton").transform;
        if (h != null)
        {
            h.training = true;
        }
        if (slot == 1)
        {
            hero1 = h;
            if (h != null)
            {
                // Weapons whose name contains "Claw" or "Paw" get no weapon overlay, and the
                // overlay is also hidden when there is no weapon.
                if (h.weapon != null && !h.weapon.Name().Contains("Claw") && !h.weapon.Name().Contains("Paw"))
                {
                    prefabT.Find("TrainingGroundsBattlePrefab").transform.Find("Char1").transform.Find("Weapon").gameObject.SetActive(true);
                    prefabT.Find("TrainingGroundsBattlePrefab").transform.Find("Char1").transform.Find("Weapon").transform.GetComponent<UnityEngine.UI.Image>().sprite = h.weapon.Image();
                }
                else
                {
                    prefabT.Find("TrainingGroundsBattlePrefab").transform.Find("Char1").transform.Find("Weapon").gameObject.SetActive(false);
                }
                // Slot 1 frames use sprite indices 7, 6 and 8, while slot 2 uses 4, 3 and 5. Start
                // uses the first index of each set (7 and 4) for the portrait images.
                prefabT.Find("TrainingGroundsBattlePrefab").transform.Find("Char1").transform.Find("Frame1").transform.GetComponent<UnityEngine.UI.Image>().sprite = h.sprites[7];
                prefabT.Find("TrainingGroundsBattlePrefab").transform.Find("Char1").transform.Find("Frame2").transform.GetComponent<UnityEngine.UI.Image>().sprite = h.sprites[6];
                prefabT.Find("TrainingGroundsBattlePrefab").transform.Find("Char1").transform.Find("Frame3").transform.GetComponent<UnityEngine.UI.Image>().sprite = h.sprites[8];
                // Dragon-class heroes are drawn at double size, 110×138 instead of 55×69, across
                // all three frames.
                if (HeroData.ClassType(h.classNum) == HeroData.DRAGON)
                {
                    prefabT.Find("TrainingGroundsBattlePrefab").transform.Find("Char1").transform.Find("Frame1").transform.GetComponent<RectTransform>().sizeDelta = new Vector2(110, 138);
                    prefabT.Find("TrainingGroundsBattlePrefab").transform.Find("Char1").transform.Find("Frame2").transform.GetComponent<RectTransform>().sizeDelta = new Vector2(110, 138);
                    prefabT.Find("TrainingGroundsBattlePrefab").transform.Find("Char1").transform.Find("Frame3").transform.GetComponent<RectTransform>().sizeDelta = new Vector2(110, 138);
                }
                else
                {
                    prefabT.Find("TrainingGroundsBattlePrefab").transform.Find("Char1").transform.Find("Frame1").transform.GetComponent<RectTransform>().sizeDelta = new Vector2(55, 69);
                    prefabT.Find("TrainingGroundsBattlePrefab").transform.Find("Char1").transform.Find("Frame2").transform.GetComponent<RectTransform>().sizeDelta = new Vector2(55, 69);
                    prefabT.Find("TrainingGroundsBattlePrefab").transform.Find("Char1").transform.Find("Frame3").transform.GetComponent<RectTransform>().sizeDelta = new Vector2(55, 69);
                }
            }
            // The sparring figures are shown only when both slots are filled, which matches
            // UpdateTime's rule that training needs both heroes.
            if (h == null || hero2 == null)
            {
                prefabT.Find("TrainingGroundsBattlePrefab").transform.Find("Char1").gameObject.SetActive(false);
                prefabT.Find("TrainingGroundsBattlePrefab").transform.Find("Char2").gameObject.SetActive(false);
            }
            else
            {
                prefabT.Find("TrainingGroundsBattlePrefab").transform.Find("Char1").gameObject.SetActive(true);
                prefabT.Find("TrainingGroundsBattlePrefab").transform.Find("Char2").gameObject.SetActive(true);
            }
        }
        else {
            hero2 = h;
            if (h != null)
            {
                if (h.weapon != null && !h.weapon.Name().Contains("Claw") && !h.weapon.Name().Contains("Paw"))
                {
                    prefabT.Find("TrainingGroundsBattlePrefab").transform.Find("Char2").transform.Find("Weapon").gameObject.SetActive(true);
                    prefabT.Find("TrainingGroundsBattlePrefab").transform.Find("Char2").transform.Find("Weapon").transform.GetComponent<UnityEngine.UI.Image>().sprite = h.weapon.Image();
                }
                else
                {
                    prefabT.Find("TrainingGroundsBattlePrefab").transform.Find("Char2").transform.Find("Weapon").gameObject.SetActive(false);
                }
                prefabT.Find("TrainingGroundsBattlePrefab").transform.Find("Char2").transform.Find("Frame1").transform.GetComponent<UnityEngine.UI.Image>().sprite = h.sprites[4];
                prefabT.Find("TrainingGroundsBattlePrefab").transform.Find("Char2").transform.Find("Frame2").transform.GetComponent<UnityEngine.UI.Image>().sprite = h.sprites[3];
                prefabT.Find("TrainingGroundsBattlePrefab").transform.Find("Char2").transform.Find("Frame3").transform.GetComponent<UnityEngine.UI.Image>().sprite = h.sprites[5];
                if (HeroData.ClassType(h.classNum) == HeroData.DRAGON)
                {
                    prefabT.Find("TrainingGroundsBattlePrefab").transform.Find("Char2").transform.Find("Frame1").transform.GetComponent<RectTransform>().sizeDelta = new Vector2(110, 138);
                    prefabT.Find("TrainingGroundsBattlePrefab").transform.Find("Char2").transform.Find("Frame2").transform.GetComponent<RectTransform>().sizeDelta = new Vector2(110, 138);
                    prefabT.Find("TrainingGroundsBattlePrefab").transform.Find("Char2").transform.Find("Frame3").transform.GetComponent<RectTransform>().sizeDelta = new Vector2(110, 138);
                }
                else
                {
                    prefabT.Find("TrainingGroundsBattlePrefab").transform.Find("Char2").transform.Find("Frame1").transform.GetComponent<RectTransform>().sizeDelta = new Vector2(55, 69);
                    prefabT.Find("TrainingGroundsBattlePrefab").transform.Find("Char2").transform.Find("Frame2").transform.GetComponent<RectTransform>().sizeDelta = new Vector2(55, 69);
                    prefabT.Find("TrainingGroundsBattlePrefab").transform.Find("Char2").transform.Find("Frame3").transform.GetComponent<RectTransform>().sizeDelta = new Vector2(55, 69);
                }
            }
            if (h == null || hero1 == null)
            {
                prefabT.Find("TrainingGroundsBattlePrefab").transform.Find("Char1").gameObject.SetActive(false);
                prefabT.Find("TrainingGroundsBattlePrefab").transform.Find("Char2").gameObject.SetActive(false);
            }
            else
            {
                prefabT.Find("TrainingGroundsBattlePrefab").transform.Find("Char1").gameObject.SetActive(true);
                prefabT.Find("TrainingGroundsBattlePrefab").transform.Find("Char2").gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Can take a large offline span in one call because the while loops convert any number of
    /// whole units. Example at level 1 with multiplier 1: 900 seconds adds 900/360 = 2.5. With 0.2
    /// already stored the total is 2.7, giving +2 TP and leaving 0.7. Stats are recalculated after
    /// each hero's update.
    /// </summary>
    public static void UpdateTime(float seconds)
    {
        // Without a sparring partner neither hero gains progress, so a single assigned hero keeps
        // its stored fraction unchanged.
        if (hero1 == null || hero2 == null)
        {
            return;
        }
        hero1.percentToTP += seconds * TPSpeedMultiplier() / SecondsPerTPReward();
        while (hero1.percentToTP >= 1)
        {
            hero1.TP++;
            hero1.percentToTP--;
        }
        hero1.CalculateStats();
        hero2.percentToTP += seconds * TPSpeedMultiplier() / SecondsPerTPReward();
        while (hero2.percentToTP >= 1)
        {
            hero2.TP++;
            hero2.percentToTP--;
        }
        hero2.CalculateStats();
    }
    /// <summary>
    /// Destroy is delayed by one second so the "Close" animation can play. The town's objectClicked
    /// flag is released right away.
    /// </summary>
    public void ClickClose()
    {
        if (!clicked)
        {
            clicked = true;
            transform.gameObject.GetComponent<Animator>().SetTrigger("Close");
            Destroy(gameObject, 1f);
            TownScript.objectClicked = false;
        }
    }
    /// <summary>
    /// A hero that is not hero1 clears slot 2, even if that hero sits in neither slot.
    /// </summary>
    public static void RemoveHero(HeroData h)
    {
        h.training = false;
        if (h == hero1)
        {
            SetHero(null, 1);
        }
        else
        {
            SetHero(null, 2);
        }
        // Under the heroes-destiny timeline the released hero joins the first empty primary party
        // slot, checked from 1 to 4. If all four are filled, the hero is placed nowhere.
        if (AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_HEROES_DESTINY))
        {
            if (PrimaryData.hero1 == null)
            {
                PrimaryData.hero1 = h;
                TownScript.SetHero(h, 1);
            }
            else if (PrimaryData.hero2 == null)
            {
                PrimaryData.hero2 = h;
                TownScript.SetHero(h, 2);
            }
            else if (PrimaryData.hero3 == null)
            {
                PrimaryData.hero3 = h;
                TownScript.SetHero(h, 3);
            }
            else if (PrimaryData.hero4 == null)
            {
                PrimaryData.hero4 = h;
                TownScript.SetHero(h, 4);
            }
        }
    }
    public void ClickHelp()
    {
        TextScript.ShowText("Training Grounds", "By assigning 2 Heroes to the Training Grounds, you can have them spar with one-another, gaining Training Points (TP) over time.  Each TP grants a .1% bonus to all stats for a Hero.  These points will accrue, even while not actively playing!");
    }
    /// <summary>
    /// The cost of the next level is computed both for the check and for the subtraction. If gold
    /// is short, nothing happens and the panel stays open. On success the panel closes.
    /// </summary>
    public void ClickUpgrade()
    {
        if (PrimaryData._gold.IsGreaterThanOrEqualTo(UpgradeCost(BuilderScript.TrainingLevel + 1)))
        {
            PrimaryData._gold.SubtractNumber(UpgradeCost(BuilderScript.TrainingLevel + 1));
            BuilderScript.TrainingLevel++;
            TownScript.SetResourceTextGlobal();
            ClickClose();
        }
    }
    /// <summary>
    /// Computes 5^(level+3) × 100, so level 2 costs 5^5 × 100 = 312,500. Results above 1000^100,
    /// including the infinity returned when Pow overflows, are capped at 1000^100 before being
    /// wrapped in an IdleNumber.
    /// </summary>
    private IdleNumber UpgradeCost(int level)
    {
        double d = Math.Pow(5, level + 3) * 100;
        if (d < 0 || d > Math.Pow(1000, 100))
        {
            d = Math.Pow(1000, 100);
        }
        IdleNumber cost = new IdleNumber(d);
        return cost;
    }
    /// <summary>
    /// Index 2 selects hero2; any other index selects hero1. A filled slot opens that hero's
    /// character panel, while an empty slot closes this panel and opens the tavern building
    /// instead.
    /// </summary>
    public void ClickHero(int index)
    {
        HeroData hero = hero1;
        if (index == 2)
        {
            hero = hero2;
        }
        if (hero != null)
        {
            // The shared heroClicked flag stops a second character panel from opening while one is
            // already up.
            if (TownScript.heroClicked)
            {
                return;
            }
            TownScript.heroClicked = true;
            var gObject = ((GameObject)Instantiate(Resources.Load("Characters/CharacterPanelPrefab")));
            gObject.transform.SetParent(GameObject.Find("Canvas").transform, false);
            // The panel gets -1 as its second argument and is marked as coming from the tavern
            // before this panel closes.
            gObject.transform.GetComponent<HeroPanelScript>().SetData(hero, -1);
            HeroPanelScript.SourceIsTavern = true;
            ClickClose();
        }
        else
        {
            ClickClose();
            TownScript.GlobalClickBuilding("TavernPrefab");
        }
    }

    /// <summary>
    /// Update also calls this again whenever either hero's TP changes, so all panel texts and the
    /// stored old TP values are refreshed together.
    /// </summary>
    void Start () {
        transform.Find("Frame").transform.Find("TitleText/Text").transform.GetComponent<Text>().text = "Training Grounds, Lvl. " + BuilderScript.TrainingLevel;
        transform.Find("UpgradeButton").transform.Find("Text").transform.GetComponent<Text>().text = "Upgrade: " + UpgradeCost(BuilderScript.TrainingLevel + 1).StringVersionC();
        // Shows seconds per TP after the speed multiplier. For example, 360 / 100 = 3.6 s at level
        // 1 while the training timeline is active.
        transform.Find("Frame").transform.Find("TextRate").transform.GetComponent<Text>().text = "Currently earning TP/" + (SecondsPerTPReward() / TPSpeedMultiplier()) + "s.";
        if (hero1 != null)
        {
            oldHero1TP = hero1.TP;
            Transform TrainingPanel = transform.Find("Frame").transform.Find("HeroPanel").transform.Find("Hero1").transform;
            TrainingPanel.Find("Image").transform.Find("Image").transform.GetComponent<Image>().sprite = hero1.sprites[7];
            TrainingPanel.Find("textClass").transform.GetComponent<Text>().text = "TP: " + hero1.TP;
            TrainingPanel.Find("textLevel").transform.GetComponent<Text>().text = "Lv. " + hero1.Level;
        }
        else
        {
            // An empty slot hides the portrait and reads "Hero" / "Awaiting".
            Transform TrainingPanel = transform.Find("Frame").transform.Find("HeroPanel").transform.Find("Hero1").transform;
            TrainingPanel.Find("Image").transform.Find("Image").transform.GetComponent<Image>().gameObject.SetActive(false);
            TrainingPanel.Find("textClass").transform.GetComponent<Text>().text = "Hero";
            TrainingPanel.Find("textLevel").transform.GetComponent<Text>().text = "Awaiting";
        }
        if (hero2 != null)
        {
            oldHero2TP = hero2.TP;
            Transform TrainingPanel = transform.Find("Frame").transform.Find("HeroPanel").transform.Find("Hero2").transform;
            TrainingPanel.Find("Image").transform.Find("Image").transform.GetComponent<Image>().sprite = hero2.sprites[4];
            TrainingPanel.Find("textClass").transform.GetComponent<Text>().text = "TP: " + hero2.TP;
            TrainingPanel.Find("textLevel").transform.GetComponent<Text>().text = "Lv. " + hero2.Level;
        }
        else
        {
            Transform TrainingPanel = transform.Find("Frame").transform.Find("HeroPanel").transform.Find("Hero2").transform;
            TrainingPanel.Find("Image").transform.Find("Image").transform.GetComponent<Image>().gameObject.SetActive(false);
            TrainingPanel.Find("textClass").transform.GetComponent<Text>().text = "Hero";
            TrainingPanel.Find("textLevel").transform.GetComponent<Text>().text = "Awaiting";
        }
	}
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ClickClose();
        }
        // The info text component is found once, on the first frame, and cached for later frames.
        if (infoText == null)
        {
            infoText = transform.Find("Frame").transform.Find("InfoPanel").transform.Find("Text").transform.GetComponent<Text>();
        }
        string s = string.Empty;
        if (hero1 != null)
        {
            // Progress is shown as a percentage with two decimals, so a stored fraction of 0.4567
            // displays as 45.67.
            s += hero1.characterName + ", % to +1 TP: " + (hero1.percentToTP * 100).ToString("0.00") + "\n\n";
        }
        if (hero2 != null)
        {
            s += hero2.characterName + ", % to +1 TP: " + (hero2.percentToTP * 100).ToString("0.00");
        }
        infoText.text = s;
        // A redraw is checked only when both slots are filled, since TP cannot change otherwise.
        // Start records the new TP values, so each gain triggers only one rebuild.
        if (hero1 != null && hero2 != null)
        {
            if (hero1.TP != oldHero1TP || hero2.TP != oldHero2TP)
            {
                //Recalculate text
                Start();
            }
        }
    }
}
