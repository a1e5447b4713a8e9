using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The collection: how many of each enemy has been defeated and of each item looted, by quest.
/// An entry's rank (0 to 5) rises with its count; a rank reached for the first time lights the
/// town's Collection notice. On the town's CollectionPrefab it lists the collection.
/// </summary>
public class CollectionData : MonoBehaviour
{
    public enum QUEST_ID
    {
        ENEMIES = 1,
        ITEMS = 5,
    }

    /// <summary>
    /// Counts kept with the save, keyed by quest id and name ("5#Excalibur").
    /// </summary>
    public static Dictionary<string, int> Counts = new Dictionary<string, int>();

    /// <summary>
    /// The count each rank from 1 to 5 needs.
    /// </summary>
    static readonly int[] RankCounts = { 1, 10, 50, 200, 1000 };

    public static void AddCollectionObject(int questID, string name)
    {
        int oldRank = Rank(questID, name);
        Counts.TryGetValue(questID + "#" + name, out int count);
        Counts[questID + "#" + name] = count + 1;
        if (Rank(questID, name) > oldRank)
        {
            TownScript.CollectionNoticeOn = true;
            if (TownScript.NewCollectionItems == null)
            {
                TownScript.NewCollectionItems = new List<string>();
            }
            TownScript.NewCollectionItems.Add(name);
        }
    }

    public static int Rank(int questID, string name)
    {
        Counts.TryGetValue(questID + "#" + name, out int count);
        int rank = 0;
        while (rank < RankCounts.Length && count >= RankCounts[rank])
        {
            rank++;
        }
        return rank;
    }

    /// <summary>
    /// Lists each entry with its rank and each hero class unlocked, the new ones marked; having
    /// been seen, they are no longer new and the town's notice stays off.
    /// </summary>
    void Start()
    {
        int i = 0;
        foreach (string key in Counts.Keys)
        {
            int questID = int.Parse(key.Split('#')[0]);
            string name = key.Split('#')[1];
            transform.Find("Frame/Entry" + i++).GetComponent<Text>().text = (questID == (int)QUEST_ID.ENEMIES ? "Enemy: " : "Item: ") + name + "  Rank " + HeroData.intToRoman(Rank(questID, name)) + NewMark(name);
        }
        foreach (int classNum in PrimaryData.unlockedHeroClasses)
        {
            transform.Find("Frame/Entry" + i++).GetComponent<Text>().text = "Hero: " + HeroData.ClassName(classNum) + NewMark(HeroData.ClassName(classNum));
        }
        TownScript.NewCollectionItems = null;
        TownScript.CollectionNoticeOn = false;
    }

    static string NewMark(string name)
    {
        return TownScript.NewCollectionItems != null && TownScript.NewCollectionItems.Contains(name) ? "  (new)" : "";
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ClickClose();
        }
    }

    public void ClickClose()
    {
        SoundEffectScript.PlayClose();
        TownScript.objectClicked = false;
        Destroy(gameObject);
    }
}
