using UnityEngine;

namespace ZPStudio
{
    public class Logger
    {
        public static void Error(string msg)
        {
            Debug.LogError(msg);
        }
    }
}
