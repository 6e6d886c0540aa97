/*
 * Filters log messages by severity and sends the ones kept to Unity's console and, when enabled,
 * to a timestamped file. SetLogType sets the shared threshold and the file switch. Each level
 * method checks IsLogged first, so only messages that pass the level are written to the file.
 */
using System;
using System.IO;
using UnityEngine;

namespace ZPStudio
{
    /// <summary>
    /// The game's log. Messages below the level set by SetLogType are dropped; with writing to file
    /// on, what is logged is also appended to log.txt in the persistent data folder.
    /// </summary>
    public class Logger
    {
        public enum LogType
        {
            DEBUG,
            INFO,
            WARNING,
            ERROR,
            CRITICAL,
        }

        /// <summary>
        /// DEBUG is the lowest value, so by default every level is logged. Writing to the file
        /// stays off until SetLogType turns it on.
        /// </summary>
        private static LogType s_logType = LogType.DEBUG;
        private static bool s_isWriteToFile;

        public static void SetLogType(LogType type, bool isWriteToFile)
        {
            s_logType = type;
            s_isWriteToFile = isWriteToFile;
        }

        public static void Info(string msg)
        {
            if (IsLogged(LogType.INFO))
            {
                Debug.Log(msg);
                WriteToFile(msg);
            }
        }

        public static void Warning(string msg)
        {
            if (IsLogged(LogType.WARNING))
            {
                Debug.LogWarning(msg);
                WriteToFile(msg);
            }
        }

        public static void Warning(string format, params object[] args)
        {
            Warning(string.Format(format, args));
        }

        public static void Error(string msg)
        {
            if (IsLogged(LogType.ERROR))
            {
                Debug.LogError(msg);
                WriteToFile(msg);
            }
        }

        public static void Error(string format, params object[] args)
        {
            Error(string.Format(format, args));
        }

        /// <summary>
        /// Logged at ERROR level, using the exception's full text, which includes the stack trace.
        /// </summary>
        public static void Exception(Exception e)
        {
            Error(e.ToString());
        }

        /// <summary>
        /// This call is not filtered by level.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
            Debug.DrawLine(start, end, color);
        }

        private static bool IsLogged(LogType type)
        {
            // Compares enum order: with WARNING set, Info (1) is dropped and Error (3) is kept.
            return type >= s_logType;
        }

        private static void WriteToFile(string msg)
        {
            if (s_isWriteToFile)
            {
                // Each line starts with the local time and a space; AppendAllText creates the file
                // if it is missing.
                File.AppendAllText(Path.Combine(Application.persistentDataPath, "log.txt"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + msg + Environment.NewLine);
            }
        }
    }
}
