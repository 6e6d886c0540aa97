/*
 * Writes a title and value or message to the Unity console as a log or error.
 */
using UnityEngine;

public static class DortanorLog
{
    public static void Log(string title, object value)
    {
        // A null value prints as "null" instead of failing on ToString.
        Debug.Log(title + ": " + (value == null ? "null" : value.ToString()));
    }

    public static void Error(string title, string message)
    {
        Debug.LogError(title + ": " + message);
    }
}
