/*
 * Keeps a process-wide list of name#value strings that acts as a simple key-value store. AddValue
 * writes entries, HasData and DataValue look them up by the text before the first '#', and
 * LoadValue parses a stored value into an int or bool only when one is present.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GeneralData {

	/// <summary>
	/// Static and shared by every caller; entries are matched by splitting on '#', and AddValue
	/// swaps any '#' in a value for '*' so the value stays in one segment.
	/// </summary>
	public static List<string> Data = new List<string>();

    public GeneralData()
    {

    }

    

    public static bool HasData(string dataName)
    {
        foreach (string s in Data)
        {
            if (s.Split('#')[0] == dataName)
            {
                return true;
            }
        }
        return false;
    }

    public static void LoadValue(string name, ref int num)
    {
        if (!GeneralData.HasData(name))
        {
            return;
        }
        try
        {
            // On a missing name or a parse failure, num keeps its previous value, so callers can
            // preset a default.
            num = int.Parse(GeneralData.DataValue(name));
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
        }
    }

    public static void LoadValue(string name, ref bool value)
    {
        if (!GeneralData.HasData(name))
        {
            return;
        }
        try
        {
            value = bool.Parse(GeneralData.DataValue(name));
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
        }
    }

    public static string DataValue(string dataName)
    {
        foreach (string s in Data)
        {
            if (s.Split('#')[0] == dataName)
            {
                return s.Split('#')[1];
            }
        }
        return string.Empty;
    }

    public static List<string> DataValues(string dataName)
    {
        List<string> result = new List<string>();
        foreach (string s in Data)
        {
            if (s.Split('#')[0] == dataName)
            {
                // Whole entries are returned, name and separator included, unlike
                // DataValuesStartingWith, which returns only values.
                result.Add(s);
            }
        }
        return result;
    }

    public static List<string> DataValuesStartingWith(string dataName)
    {
        List<string> result = new List<string>();
        foreach (string s in Data)
        {
            // The prefix test runs on the raw entry, so a short prefix can match several names or
            // reach into a value.
            if (s.StartsWith(dataName))
            {
                result.Add(s.Split('#')[1]);
            }
        }
        return result;
    }

    public static void ClearAllStartingWith(string startsWith)
    {
        for(int i = 0; i < Data.Count; i++)
        {
            if (Data[i].StartsWith(startsWith))
            {
                Data.RemoveAt(i);
                // Stepping back re-checks the entry that shifted into the removed slot.
                i--;
            }
        }
    }

    /// <summary>
    /// Adds a new unique value (parameter 1) with a corresponsing piece of data (parameter 2)
    /// </summary>
    public static void AddValue(string dataName, string dataValue, bool replaceExisting)
    {
        // Only the first entry with this name is overwritten; without replaceExisting a second
        // entry is appended, and DataValue keeps returning the first.
        if (replaceExisting)
        {
            for (int i = 0; i < Data.Count; i++)
            {
                if (Data[i].Split('#')[0] == dataName)
                {
                    Data[i] = dataName + "#" + dataValue.Replace('#','*');
                    return;
                }
            }
        }
        
        Data.Add(dataName + "#" + dataValue.Replace('#', '*'));
    }
}
