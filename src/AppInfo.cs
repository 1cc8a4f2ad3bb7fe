/*
 * Works out per-platform storage paths once in Init, then builds file paths under the chosen app
 * data folder. One lazily created instance is shared through Get.
 */
using System;
using System.IO;

public class AppInfo
{
    public const string kDevelopment = "Development";

    private static AppInfo instance;

    private string appDataPath;

    private string dataPath;

    private string persistentDataPath;

    private string streamingAssetsPath;

    public string Version;

    public string LoginServerUrl;

    public string StreamingAssetsPath
    {
        get { return streamingAssetsPath; }
    }

    /// <summary>
    /// Editor runs report kDevelopment; every player build returns the fixed string below.
    /// </summary>
    public string GetVersion()
    {
        if (UnityEngine.Application.isEditor)
        {
            return kDevelopment;
        }
        else
        {
            return "Product_ob";
        }
    }

    public static AppInfo Get()
    {
        return instance ?? (instance = new AppInfo());
    }

    public void Init()
    {
        dataPath = UnityEngine.Application.dataPath;
        persistentDataPath = UnityEngine.Application.persistentDataPath;

        // On iOS the path ending in /Documents is swapped for the sibling Library/Caches/ folder,
        // e.g. .../App/Documents becomes .../App/Library/Caches/. If /Documents is not found past
        // index 0, the path stays unchanged.
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
        {
            int index = persistentDataPath.LastIndexOf("/Documents");
            if (index > 0)
            {
                persistentDataPath = persistentDataPath.Substring(0, index) + "/Library/Caches/";
            }
        }

        streamingAssetsPath = UnityEngine.Application.streamingAssetsPath;

        // The editor uses the folder above Assets, Windows players use the data folder, and other
        // players use persistentDataPath.
        if (UnityEngine.Application.isEditor)
        {
            appDataPath = Path.Combine(dataPath, "..");
        }
        else
        {
            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsPlayer)
            {
                appDataPath = dataPath;
            }
            else
            {
                appDataPath = persistentDataPath;
            }   
        }

    }

    /// <summary>
    /// Init must run first, because appDataPath is null before it.
    /// </summary>
    public string GetPath(string path)
    {
        // Path.Combine returns a rooted second argument unchanged, so one leading slash is logged
        // and stripped: "/a.txt" becomes appDataPath/a.txt.
        if (path.StartsWith("/"))
        {
            UnityEngine.Debug.LogError("path cannot start with /: " + path);
            path = path.Substring(1);
        }

        string fullPath = Path.Combine(appDataPath, path);

        return fullPath;
    }

}
