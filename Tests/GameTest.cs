using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Resets the engine stand-in and points the saved data at a fresh temp folder before each test.</summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        string dir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        Engine.Reset();
    }

    public void Dispose()
    {
        Engine.Reset();
    }
}
