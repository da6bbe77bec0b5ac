/*
 * Wipes either the cached remote config file or every PlayerPrefs key, logging each step.
 */
using UnityEngine;

public class CacheClear
{
    public static void ClearCachesLevelData()
    {
        Debug.Log("清除缓存远程配置数据成功!!");
        FileHelper.DeleteRemoteConfigCacheFile();
    }   

    public static void ClearPref()
    {
        PlayerPrefs.DeleteAll();
        Debug.Log("清除缓存数据成功!!");
    }
}
