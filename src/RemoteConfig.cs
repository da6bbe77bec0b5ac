using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads the level table: the cached remote config when there is one, else the shipped file.
/// </summary>
public class RemoteConfig
{
    [System.Serializable]
    private class LevelTable
    {
        public List<LevelConfig> levels;
    }

    public static List<LevelConfig> levels;

    public static void init()
    {
        string json;
        if (File.Exists(FileHelper.RemoteConfigCachePath))
        {
            json = File.ReadAllText(FileHelper.RemoteConfigCachePath);
        }
        else
        {
            json = Resources.Load<TextAsset>("Config/levels").text;
        }
        levels = JsonUtility.FromJson<LevelTable>(json).levels;
    }
}
