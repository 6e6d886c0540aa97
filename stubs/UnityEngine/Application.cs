// Engine stand-in: Application. persistentDataPath is UNITY_PERSISTENT_DATA_PATH, or a folder under the system temp folder.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static string dataPath
        {
            get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Path.GetTempPath(), "GamePersistentData");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>Frames run as fast as the loop steps them; the rate asked for is kept.</summary>
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Loads through the scene registry: see AsyncOperation.</summary>
        public static AsyncOperation LoadLevelAsync(int index)
        {
            return Engine.LoadSceneAsync(index);
        }
    }

    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
    }
}
