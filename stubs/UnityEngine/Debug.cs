// Engine stand-in: Debug writes to standard output.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            // A null message prints an empty line; Unity prints Null.
            Console.Out.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Out.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Out.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.Out.WriteLine("Exception: " + exception);
        }

        /// <summary>Nothing is drawn.</summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }
}
