/*
 * Deletes the cached remote config JSON file under Application.persistentDataPath if it exists, so
 * a missing file does nothing.
 */
using System.IO;
using UnityEngine;

public class FileHelper
{
    public static string RemoteConfigCachePath
    {
        get { return Path.Combine(Application.persistentDataPath, "remote_config.json"); }
    }

    public static void DeleteRemoteConfigCacheFile()
    {
        if (File.Exists(RemoteConfigCachePath))
        {
            File.Delete(RemoteConfigCachePath);
        }
    }
}
