using System.IO;
using GooglePlayGames;
using UnityEngine;

/// <summary>
/// Copies the local save to the signed-in player's Play Games saved game, from where
/// SaveData.LoadData can read it back as cloud data.
/// </summary>
public class CloudSave
{
    public const string SavedGameName = "save";

    /// <summary>
    /// Hands the save file as last written by SaveData.Save to the saved-games store.
    /// </summary>
    public void Save()
    {
        byte[] data = File.ReadAllBytes(Application.persistentDataPath + SaveData.FileName);
        if (PlayGamesPlatform.Instance.SavedGame.Write(SavedGameName, data))
        {
            TextScript.ShowTempLabel("Game saved to the cloud.", 1.5f);
        }
    }
}
