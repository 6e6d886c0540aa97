using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Resets the engine stand-in and points the saved data at a fresh temp folder before each test.</summary>
public abstract class GameTest : IDisposable
{
    private readonly string m_dir;

    protected GameTest()
    {
        m_dir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", m_dir);
        Engine.Reset();
    }

    public void Dispose()
    {
        PaymentManager.instance.AnswerPaidForTest(false);
        Engine.Reset();
        if (Directory.Exists(m_dir))
        {
            Directory.Delete(m_dir, true);
        }
    }
}
