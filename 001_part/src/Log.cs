/*
 * Routes debug and error messages, or an exception's full text, to the Unity console.
 */
using System;
using UnityEngine;

public class Log
{
    public static void d(string msg)
    {
        Debug.Log(msg);
    }

    public static void e(string msg)
    {
        Debug.LogError(msg);
    }

    public static void e(Exception exception)
    {
        Debug.LogError(exception.ToString());
    }
}
