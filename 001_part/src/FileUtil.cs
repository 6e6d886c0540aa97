/*
 * Reads, writes and moves the game's XML config tables and other files. loadConfig registers the
 * caller's reload handler in s_reloadCallbacks, then tries the external copy and falls back to the
 * Resources copy, both parsed by LTool.OpenSerializedInfoByContent. ReloadConfig later fires the
 * handlers stored for a table name, so a handler that calls loadConfig again picks up the new
 * file. The writers go through makesureFileExist so that the target folder exists before they
 * write.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// XML config tables: an updated copy under PathConfig (external) overrides the table shipped in
/// Resources/data. The callbacks given to loadConfig for a table are called with its name by
/// ReloadConfig, once an update has replaced it.
/// </summary>
public class FileUtil
{
    private const string RESOURCES_DIR = "data/";

    /// <summary>
    /// One delegate per table name, possibly combining several handlers; addReloadCallback keeps
    /// out duplicates, and nothing here removes an entry.
    /// </summary>
    private static Dictionary<string, CallBack_Void_S> s_reloadCallbacks = new Dictionary<string, CallBack_Void_S>();

    /// <summary>
    /// The handler is registered before loading, so it stays registered even when loading fails.
    /// Returns false when neither copy parses, and obj then keeps the value it came in with.
    /// </summary>
    public static bool loadConfig<T>(string name, ref T obj, CallBack_Void_S onReload, bool fromDefault = false)
    {
        if (onReload != null)
        {
            addReloadCallback(name, onReload);
        }
        if (!fromDefault)
        {
            string path = PathConfig.getFilePath(ConfigType.XML, name, true);
            if (File.Exists(path))
            {
                // LTool catches its own parse errors, so this catch covers failures in reading the
                // file itself.
                try
                {
                    if (LTool.OpenSerializedInfoByContent<T>(File.ReadAllText(path, Encoding.UTF8), ref obj))
                    {
                        return true;
                    }
                }
                catch (Exception exception)
                {
                    Log.e(exception);
                }
                Log.e("external config is broken, load default : " + name);
            }
        }
        // Resources paths carry no extension: the table "PayConfig" loads
        // Resources/data/PayConfig.
        TextAsset asset = Resources.Load<TextAsset>(RESOURCES_DIR + name);
        if (asset == null)
        {
            Log.d("config not found : " + name);
            return false;
        }
        return LTool.OpenSerializedInfoByContent<T>(asset.text, ref obj);
    }

    public delegate void OnLoadResResult<T>(T ret, bool isNewVerResDirty = false);

    /// <summary>
    /// A picture by name from Resources, handed to the callback at once (null when there is none).
    /// </summary>
    public static void getImg(string name, OnLoadResResult<Texture> callback)
    {
        Texture texture = Resources.Load<Texture>(name);
        if (callback != null)
        {
            callback(texture, false);
        }
    }

    /// <summary>
    /// With external false the path is persistentDataPath/default/data/&lt;name&gt;.xml. The empty
    /// file that makesureFileExist may create is overwritten at once, and UTF8Encoding(false)
    /// writes no byte-order mark.
    /// </summary>
    public static void writeConfigToFile<T>(string name, T obj, bool external = false)
    {
        string path = PathConfig.getFilePath(ConfigType.XML, name, external);
        makesureFileExist(path, false);
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        using (StreamWriter writer = new StreamWriter(path, false, new UTF8Encoding(false)))
        {
            serializer.Serialize(writer, obj);
        }
    }

    public static void MoveFile(string sourcePath, string targetPath)
    {
        // File.Move needs the target folder to exist.
        makesureFileExist(Path.GetDirectoryName(targetPath), true);
        // File.Move throws when the target file already exists, so an older copy is deleted first.
        if (File.Exists(targetPath))
        {
            File.Delete(targetPath);
        }
        File.Move(sourcePath, targetPath);
    }

    public static void ReloadConfig(string fileName)
    {
        CallBack_Void_S callback;
        // Names with no registered handler are ignored.
        if (s_reloadCallbacks.TryGetValue(fileName, out callback) && callback != null)
        {
            callback(fileName);
        }
    }

    /// <summary>
    /// For a file, its folder is created and then an empty file if there is none.
    /// </summary>
    public static void makesureFileExist(string path, bool isDir)
    {
        if (isDir)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return;
        }
        string dir = Path.GetDirectoryName(path);
        // A bare file name has an empty directory part, and Directory.CreateDirectory rejects an
        // empty path, so this check skips it.
        if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
        if (!File.Exists(path))
        {
            File.WriteAllBytes(path, new byte[0]);
        }
    }

    public static void writeToFile(byte[] data, string path)
    {
        makesureFileExist(path, false);
        File.WriteAllBytes(path, data);
    }

    private static void addReloadCallback(string name, CallBack_Void_S onReload)
    {
        CallBack_Void_S callbacks;
        if (!s_reloadCallbacks.TryGetValue(name, out callbacks) || callbacks == null)
        {
            // This is the first handler for the name, or the stored entry was null.
            s_reloadCallbacks[name] = onReload;
            return;
        }
        // Delegate equality compares target and method. PayConfigManager.OnCfgReload is passed
        // again on every reload through LoadConfig, yet it is still stored once, and each reload
        // runs it once.
        foreach (Delegate registered in callbacks.GetInvocationList())
        {
            if (registered.Equals(onReload))
            {
                return;
            }
        }
        s_reloadCallbacks[name] = callbacks + onReload;
    }
}
