/*
 * Sends messages to Unity's console: Log writes a title followed by a value, and Error logs a
 * message as an error. Log builds its text with Format, which prints null as "null", prints
 * strings as they are, and steps into any other enumerable recursively, so nested lists come out
 * as nested brackets.
 */
using System.Collections;
using System.Text;
using UnityEngine;

public class HowinLog
{
    /// <summary>
    /// Arrays and lists are printed element by element, e.g. "[1, 2.5]".
    /// </summary>
    public static void Log(string title, object value)
    {
        Debug.Log(title + Format(value));
    }

    public static void Error(string msg)
    {
        Debug.LogError(msg);
    }

    private static string Format(object value)
    {
        if (value == null)
        {
            return "null";
        }
        // Strings are IEnumerable of chars, so they must be checked first; otherwise they would
        // print as a bracketed list of single characters.
        if (value is string)
        {
            return (string) value;
        }
        // Anything that is not enumerable falls back to its own ToString.
        IEnumerable list = value as IEnumerable;
        if (list == null)
        {
            return value.ToString();
        }
        StringBuilder builder = new StringBuilder("[");
        bool first = true;
        foreach (object element in list)
        {
            if (!first)
            {
                builder.Append(", ");
            }
            builder.Append(Format(element));
            first = false;
        }
        builder.Append("]");
        return builder.ToString();
    }
}
