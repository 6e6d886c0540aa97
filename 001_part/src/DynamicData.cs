/*
 * Holds run statistics as static floats that are each stored minus a random per-process offset and
 * have the offset added back on read. The static constructor draws the offsets once, and Clear
 * resets every exposed value to 0.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

public class DynamicData
{
    private static int RandomDistance;
    private static int RandomPropTime;
    private static int RandomScore;
    private static int RandomTime;
    private static float runDistance;
    private static float runScore;
    private static float runTime;
    private static float usePropTime;

    /// <summary>
    /// The constant assignments are replaced at once by random draws, such as a score offset in
    /// [584, 1258).
    /// </summary>
    static DynamicData()
    {
        RandomDistance = 3;
        RandomPropTime = 4;
        RandomScore = 2;
        RandomTime = 1;
        RandomTime = UnityEngine.Random.Range(105, 666);
        RandomScore = UnityEngine.Random.Range(584, 1258);
        RandomDistance = UnityEngine.Random.Range(0x20, 0x3d9);
        RandomPropTime = UnityEngine.Random.Range(0x55, 0x36b);
    }

    public static void Clear()
    {
        // Going through the setters stores minus each offset, so the getters then return 0.
        RunTime = 0f;
        RunScore = 0f;
        RunDistance = 0f;
        UsePropTime = 0f;
    }

    public static float RunDistance
    {
        get
        {
            return (runDistance + RandomDistance);
        }
        set
        {
            // For example, with an offset of 100, setting 250 stores 150 and reading returns 250.
            runDistance = value - RandomDistance;
        }
    }

    public static float RunScore
    {
        get
        {
            return (runScore + RandomScore);
        }
        set
        {
            runScore = value - RandomScore;
        }
    }

    public static float RunTime
    {
        get
        {
            return (runTime + RandomTime);
        }
        set
        {
            runTime = value - RandomTime;
        }
    }

    /// <summary>
    /// Write-only: the stored value is the given time minus the offset.
    /// </summary>
    public static float UsePropTime
    {
        set
        {
            usePropTime = value - RandomPropTime;
        }
    }
}
