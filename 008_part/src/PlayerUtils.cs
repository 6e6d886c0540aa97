/*
 * These are static wrappers over Unity's PlayerPrefs. Each Save sets one key and then calls
 * PlayerPrefs.Save. Each getter passes its default through for a key that holds no value.
 */
using UnityEngine;

/// <summary>
/// Saved player values. Every Save is written out at once, so a crash loses nothing.
/// </summary>
public class PlayerUtils
{
    public static void Save(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        // Because of this flush, every call writes the stored values to disk, not just the one
        // key.
        PlayerPrefs.Save();
    }

    public static void Save(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
        PlayerPrefs.Save();
    }

    public static void Save(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static float GetFloat(string key, float defaultValue = 0f)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    public static string GetString(string key, string defaultValue = "")
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static bool HasKey(string key)
    {
        // HasKey lets a caller tell a missing key apart from one that holds the default value.
        return PlayerPrefs.HasKey(key);
    }
}
