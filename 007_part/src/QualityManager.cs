/*
 * Startup object that survives scene loads. It keeps the screen awake, asks for 60 frames per
 * second and chooses a quality level, storing whether the choice is a low one in the static isLow.
 */
using UnityEngine;

public class QualityManager : MonoBehaviour
{
    public static bool isLow = false;

    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        Screen.sleepTimeout = int.MaxValue;
        Application.targetFrameRate = 60;

        int sysMemSize = SystemInfo.systemMemorySize;
        float screenWidth = Screen.width;

        // A negative memory size falls back to screen width: under 500 gives level 1 and low, over
        // 1000 gives level 3, anything between gives level 2. Otherwise memory under 600 MB gives
        // level 0 and low, and more gives level 2.
        if (sysMemSize < 0)
        {
            if (screenWidth < 500)
            {
                isLow = true;
                QualitySettings.SetQualityLevel(1);
            }
            else if (screenWidth > 1000)
            {
                isLow = false;
                QualitySettings.SetQualityLevel(3);
            }
            else
            {
                isLow = false;
                QualitySettings.SetQualityLevel(2);
            }
        }
        else
        {
            if (sysMemSize < 600)
            {
                isLow = true;
                QualitySettings.SetQualityLevel(0);
            }
            else
            {
                isLow = false;
                QualitySettings.SetQualityLevel(2);
            }
        }

        Debug.LogError("QualityLevel=" + QualitySettings.currentLevel + ", IsLow=" + isLow + ", MemorySize=" + sysMemSize + ", ScreenWidth=" + screenWidth);
    }
}
