/*
 * Only Default gets a working generator; any other type gets a None base generator whose
 * GeneratePoints returns null.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class TrackPointGeneratorFactory
{
    public static TrackPointGenerator GetGenerator(TrackPointGeneratorType type)
    {
        switch (type)
        {
            case TrackPointGeneratorType.Default:
                return new TrackPointGeneratorDefault();
        }

        return new TrackPointGenerator(TrackPointGeneratorType.None);
    }
}
