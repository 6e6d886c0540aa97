using System.IO;
using UnityEngine;

/// <summary>
/// Where config, image and asset-bundle files live on the device, all under
/// Application.persistentDataPath: the external (updated) copies in a folder per type, the
/// downloads in progress under "tmp", and the tables that tools write under "default".
/// </summary>
public class PathConfig
{
    private const string TMP_DIR = "tmp";
    private const string DEFAULT_DIR = "default";

    public static string getDirPath(ConfigType type)
    {
        return Path.Combine(Application.persistentDataPath, getTypeDir(type));
    }

    public static string getFilePath(ConfigType type, string file, bool external)
    {
        if (external)
        {
            return Path.Combine(getDirPath(type), file + getExtension(type));
        }
        return Path.Combine(Application.persistentDataPath, DEFAULT_DIR, getTypeDir(type), file + getExtension(type));
    }

    public static string getTmpFilePath(ConfigType type, string file)
    {
        return Path.Combine(Application.persistentDataPath, TMP_DIR, getTypeDir(type), file + getExtension(type));
    }

    private static string getTypeDir(ConfigType type)
    {
        switch (type)
        {
            case ConfigType.IMAGE:
                return "image";

            case ConfigType.PREFAB:
                return "prefab";
        }
        return "data";
    }

    private static string getExtension(ConfigType type)
    {
        switch (type)
        {
            case ConfigType.IMAGE:
                return ".png";

            case ConfigType.PREFAB:
                return ".assetbundle";
        }
        return ".xml";
    }
}
