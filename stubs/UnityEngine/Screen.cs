// Engine stand-in: the screen, quality levels and device facts. The stand-in's screen is a fixed portrait
// 720 x 1280; the device's memory is this machine's.
using System;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width
        {
            get { return 720; }
        }

        public static int height
        {
            get { return 1280; }
        }

        public static int sleepTimeout { get; set; }
    }

    public static class QualitySettings
    {
        private static int s_level = 2;

        public static void SetQualityLevel(int index)
        {
            s_level = Math.Max(0, index);
        }

        /// <summary>The old name of the level, as the QualityLevel enum.</summary>
        public static QualityLevel currentLevel
        {
            get { return (QualityLevel)s_level; }
        }
    }

    public enum QualityLevel
    {
        Fastest,
        Fast,
        Simple,
        Good,
        Beautiful,
        Fantastic,
    }

    public static class SystemInfo
    {
        /// <summary>This machine's memory in megabytes.</summary>
        public static int systemMemorySize
        {
            get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
        }
    }
}
