using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Writes the game to save.binary in Application.persistentDataPath and reads it back. The game is
/// the public static fields of the classes below, kept by "Class.field" over one table of objects,
/// so an object held in two places (a party hero that also has a bed) stays one object.
/// </summary>
public class SaveData
{
    public const string FileName = "/save.binary";

    private static readonly string[] SavedClasses = { "PrimaryData", "Settings", "Stats", "GeneralData", "RecruitmentBuildingScript",
        "BuilderScript", "ShopScript", "InventoryScript", "StorageScript", "TrainingScript", "HatcheryScript", "AlternateTimeline",
        "StoryScript", "TempleTimeScript", "WizardPowerPanelScript", "AlchemistScript", "EndlessDungeonScript", "AdScript",
        "AccoladesScript", "AchievementsScript", "CollectionData", "PromoCode", "WhatsNew", "MapScript", "Level" };

    /// <summary>Fields that belong to one session: open panels, dev switches, the store's purchases.</summary>
    private static readonly string[] SessionFields = { "PrimaryData.Rand", "PrimaryData.dataMode",
        "PrimaryData.ANALYSIS_MODE", "PrimaryData.BACKGROUND_MODE", "PrimaryData.CHEAT_RESOURCES", "PrimaryData.LOOT_MODE",
        "PrimaryData.BalanceVersion", "PrimaryData.inBattle", "PrimaryData.loadedInBattle", "PrimaryData.dateTimeAtSceneLoad",
        "Settings.AdRemoverPurchased", "Settings.GoldBoostPurchased", "Settings.PlayGamesOff", "InventoryScript.Open",
        "StorageScript.Open", "StorageScript.sellingMultiple", "StorageScript.multiSellItems", "WizardPowerPanelScript.open",
        "MapScript.Open", "AccoladesScript.Open", "AccoladesScript.Clicked", "AchievementsScript.Clicked", "AdScript.ShowingAd",
        "AdScript.initialized", "AdScript.secondsSinceAd" };

    public void Save()
    {
        Packer packer = new Packer();
        Dictionary<string, object> data = new Dictionary<string, object>();
        foreach (FieldInfo f in SavedFields())
        {
            data[f.DeclaringType.Name + "." + f.Name] = packer.Pack(f.GetValue(null));
        }
        data["PrimaryData.loadedInBattle"] = PrimaryData.inBattle;
        data["TownScript.LoadTime"] = PrimaryData.dateTimeAtSceneLoad.AddSeconds(Time.timeSinceLevelLoad);
        data["TownScript.LoadTimeSynced"] = IdleTime.TimeSet();
        using (FileStream file = File.Create(Application.persistentDataPath + FileName))
        {
            new BinaryFormatter().Serialize(file, new object[] { data, packer.Rows });
        }
    }

    /// <summary>
    /// Reads the save (or cloudData when given). With none, the statics keep their new-game
    /// values. A save made in battle is resumed there when loaded from another scene.
    /// </summary>
    public void LoadData(byte[] cloudData, int scene)
    {
        string path = Application.persistentDataPath + FileName;
        if (cloudData == null && !File.Exists(path))
        {
            return;
        }
        object[] file;
        using (Stream stream = cloudData != null ? (Stream)new MemoryStream(cloudData) : File.OpenRead(path))
        {
            file = (object[])new BinaryFormatter().Deserialize(stream);
        }
        Packer packer = new Packer();
        packer.Make((List<Node>)file[1]);
        foreach (KeyValuePair<string, object> entry in (Dictionary<string, object>)file[0])
        {
            string[] name = entry.Key.Split('.');
            Type type = Type.GetType(name[0]);
            FieldInfo f = type == null ? null : type.GetField(name[1], BindingFlags.Public | BindingFlags.Static);
            if (f != null && !f.IsLiteral && !f.IsInitOnly)
            {
                f.SetValue(null, packer.Unpack(entry.Value));
            }
        }
        if (PrimaryData.loadedInBattle && scene != 2)
        {
            SceneManager.LoadScene(2);
        }
    }

    private static IEnumerable<FieldInfo> SavedFields()
    {
        foreach (string className in SavedClasses)
        {
            Type type = Type.GetType(className);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly))
            {
                if (!f.IsLiteral && !f.IsInitOnly && Array.IndexOf(SessionFields, className + "." + f.Name) < 0
                    && !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType))
                {
                    yield return f;
                }
            }
        }
    }

    /// <summary>
    /// The file holds a table of the objects the statics reach (each as its type and its fields,
    /// or its items for a list, array or dictionary), with references between them by their row,
    /// so the game's own classes and the engine's values need not be serializable, cycles (a skill
    /// and its hero) and shared objects are kept, and scene objects are left out (they come back
    /// null).
    /// </summary>
    [Serializable]
    private class Node
    {
        public string Type;
        public string[] Names;
        public object[] Values;
    }

    [Serializable]
    private class Ref
    {
        public int Row;
    }

    private class Packer
    {
        public List<Node> Rows = new List<Node>();
        private Dictionary<object, int> rowOf = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
        private List<object> objects = new List<object>();

        public object Pack(object v)
        {
            if (v == null || v is Component || v is GameObject || v is Delegate)
            {
                return null;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is DateTime || v is decimal)
            {
                return v;
            }
            int row;
            if (rowOf.TryGetValue(v, out row))
            {
                return new Ref { Row = row };
            }
            Node n = new Node { Type = t.AssemblyQualifiedName };
            if (!t.IsValueType)
            {
                rowOf[v] = Rows.Count;
                Rows.Add(n);
            }
            if (v is IDictionary d)
            {
                List<object> items = new List<object>();
                foreach (DictionaryEntry e in d)
                {
                    items.Add(Pack(e.Key));
                    items.Add(Pack(e.Value));
                }
                n.Values = items.ToArray();
            }
            else if (v is IList l)
            {
                n.Values = l.Cast<object>().Select(Pack).ToArray();
            }
            else
            {
                List<FieldInfo> fields = Fields(t).ToList();
                n.Names = fields.Select(f => f.DeclaringType.Name + "." + f.Name).ToArray();
                n.Values = fields.Select(f => Pack(f.GetValue(v))).ToArray();
            }
            return t.IsValueType ? (object)n : new Ref { Row = rowOf[v] };
        }

        /// <summary>
        /// Makes every row's object first, then fills them, so references can point ahead.
        /// </summary>
        public void Make(List<Node> rows)
        {
            Rows = rows;
            foreach (Node n in rows)
            {
                Type t = Type.GetType(n.Type);
                objects.Add(t.IsArray ? Array.CreateInstance(t.GetElementType(), n.Values.Length)
                    : typeof(IList).IsAssignableFrom(t) || typeof(IDictionary).IsAssignableFrom(t) ? Activator.CreateInstance(t)
                    : RuntimeHelpers.GetUninitializedObject(t));
            }
            for (int i = 0; i < rows.Count; i++)
            {
                Fill(objects[i], rows[i]);
            }
        }

        public object Unpack(object v)
        {
            if (v is Ref r)
            {
                return objects[r.Row];
            }
            if (v is Node n)
            {
                return Fill(RuntimeHelpers.GetUninitializedObject(Type.GetType(n.Type)), n);
            }
            return v;
        }

        private object Fill(object o, Node n)
        {
            if (o is Array a)
            {
                for (int i = 0; i < n.Values.Length; i++)
                {
                    a.SetValue(Unpack(n.Values[i]), i);
                }
            }
            else if (o is IDictionary d)
            {
                for (int i = 0; i < n.Values.Length; i += 2)
                {
                    d[Unpack(n.Values[i])] = Unpack(n.Values[i + 1]);
                }
            }
            else if (o is IList l)
            {
                foreach (object item in n.Values)
                {
                    l.Add(Unpack(item));
                }
            }
            else
            {
                foreach (FieldInfo f in Fields(o.GetType()))
                {
                    int i = Array.IndexOf(n.Names, f.DeclaringType.Name + "." + f.Name);
                    if (i >= 0)
                    {
                        f.SetValue(o, Unpack(n.Values[i]));
                    }
                }
            }
            return o;
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (; type != null && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    yield return f;
                }
            }
        }
    }
}
