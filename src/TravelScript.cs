/*
 * Controls a travel screen. On start it resets a shared tap counter and the static clicked flag
 * and shows one of nine random tips. ClickProceed, when allowed, sets clicked and runs the
 * screen's animator and its four hero animators at four times normal speed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Purchasing;
using TapjoyUnity;

public class TravelScript : MonoBehaviour {
    public static bool clicked = false;
    public void ClickProceed()
    {
        // Proceeding is ignored until highestDimension reaches 2, and it is also ignored while the
        // current level is DW_BOSS.
        if (PrimaryData.highestDimension < 2 || Level.level == Level.DW_BOSS)
        {
            return;
        }
        clicked = true;
        transform.gameObject.GetComponent<Animator>().speed = 4;
        transform.transform.Find("Hero1").transform.GetComponent<Animator>().speed = 4;
        transform.transform.Find("Hero2").transform.GetComponent<Animator>().speed = 4;
        transform.transform.Find("Hero3").transform.GetComponent<Animator>().speed = 4;
        transform.transform.Find("Hero4").transform.GetComponent<Animator>().speed = 4;
    }
    private string RandomTipText()
    {
        // Next(9) returns 0 to 8, so each of the nine tips can be chosen and the empty fallback
        // string is never returned.
        int seed = PrimaryData.Rand.Next(9);
        string returnString = string.Empty;
        if (seed == 0)
        {
            return "Tip: Collect as many Heroes as you can!  Each one grants permanent, global stat upgrades.";
        }else if (seed == 1){
            return "Tip: Feeling stuck?  Try a Time-Warp, once unlocked, and upgrade with some new statues!";
        }else if (seed == 2){
            return "Tip: Combine 3 similar ores, ingots or gem stones at the alchemist to craft upgraded versions.";
        }
        else if (seed == 3)
        {
            return "Tip: Some weapons deal damage based on stats other than Strength.  Try different combinations!";
        }
        else if (seed == 4)
        {
            return "Tip: Upgrading equipment through the Blacksmith and Manasmith can drastically increase its power.";
        }
        else if (seed == 5)
        {
            return "Tip: Once unlocked, a gem hero will be available for mere gold from that point forward.";
        }
        else if (seed == 6)
        {
            return "Tip: Every alternate timeline contains either a reward item for completion, or a rare item modifier.";
        }
        else if (seed == 7)
        {
            return "Tip: Each Hero unlocks permanent global buffs, after reaching certain level milestones.";
        }
        else if (seed == 8)
        {
            return "Tip: If an Alternate Time-line feels too difficult, you can Revert the timeline at the Temple!";
        }
        return returnString;
    }
    void Start () {
        // The static clicked flag is reset on every start, so a previous proceed does not carry
        // into the next travel screen.
        DWPrefabScript.CurrentDWTaps = 0;
        clicked = false;
        transform.Find("TextTip").transform.GetComponent<Text>().text = RandomTipText();
    }
    void Update()
    {
    }
}
