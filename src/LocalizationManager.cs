using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Gives the text of the chosen language. Each language is a plain file Languages/NAME.txt of
/// "KEY=text" lines, read when the language is chosen; a key it lacks gives the key itself, so
/// English needs no file. The chosen language is kept in language.binary, which the title screen
/// reads.
/// </summary>
public class LocalizationManager : MonoBehaviour
{
    public static LocalizationManager instance;
    public int currentLanguageID;
    private int savedLanguageID;
    private static readonly string[] languages = { "English", "Spanish", "French", "German" };
    private Dictionary<string, string> localizedText = new Dictionary<string, string>();

    private void Awake()
    {
        // One manager lives across the scenes; a title screen built again brings a second one.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public static string LanguageName(int id)
    {
        return languages[id];
    }

    public void LoadLocalizedText(string languageName)
    {
        localizedText = new Dictionary<string, string>();
        string path = Path.Combine(AppContext.BaseDirectory, "Languages", languageName + ".txt");
        if (File.Exists(path))
        {
            foreach (string line in File.ReadAllLines(path))
            {
                int split = line.IndexOf('=');
                if (split > 0)
                {
                    localizedText[line.Substring(0, split)] = line.Substring(split + 1);
                }
            }
        }
    }

    /// <summary>
    /// A new choice is written on the next frame: the title screen holds language.binary open
    /// while it applies the saved one.
    /// </summary>
    private void Update()
    {
        if (currentLanguageID != savedLanguageID)
        {
            LanguageSave save = new LanguageSave();
            save.Language = currentLanguageID;
            using (FileStream file = File.Create(Application.persistentDataPath + "/language.binary"))
            {
                new BinaryFormatter().Serialize(file, save);
            }
            savedLanguageID = currentLanguageID;
        }
    }

    public string GetText(string key)
    {
        string text;
        return localizedText.TryGetValue(key, out text) ? text : key;
    }
}
