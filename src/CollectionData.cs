using System.Collections.Generic;

/// <summary>
/// The collection: how many of each enemy has been defeated and of each item looted, by quest.
/// An entry's rank (0 to 5) rises with its count; a rank reached for the first time lights the
/// town's Collection notice.
/// </summary>
public class CollectionData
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
}
