using UnityEngine;

/// <summary>
/// Level progress kept in PlayerPrefs; configs come from the table RemoteConfig.init() loaded.
/// </summary>
public class OneLevelMode
{
    public static int getLevelCurrent()
    {
        return PlayerPrefs.GetInt("level_current", 0);
    }

    public static void saveLevelCurrent(int level)
    {
        PlayerPrefs.SetInt("level_current", level);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The highest playable level index; level 0 is always playable.
    /// </summary>
    public static int getUnlockedLevel()
    {
        return PlayerPrefs.GetInt("level_unlocked", 0);
    }

    public static void unlockLevel(int level)
    {
        PlayerPrefs.SetInt("level_unlocked", level);
        PlayerPrefs.Save();
    }

    public static int getLevelStar(int level)
    {
        return PlayerPrefs.GetInt("level_star_" + level, 0);
    }

    public static void saveLevelStar(int level, int star)
    {
        PlayerPrefs.SetInt("level_star_" + level, star);
        PlayerPrefs.Save();
    }

    public static LevelConfig getConfig(int level)
    {
        return RemoteConfig.levels[level];
    }

    public static int getLevelCount()
    {
        return RemoteConfig.levels.Count;
    }

    public static string getSceneName()
    {
        return "OneLevel_gaint";
    }
}
