// Each test starts the engine afresh with its own data folder, and fails if a script threw.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string dataFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataFolder);
        Environment.SetEnvironmentVariable("UNITY_DEBUG_BUILD", null);
        Host.Reset();
    }

    public virtual void Dispose()
    {
        Assert.Empty(Host.Exceptions);
        if (Directory.Exists(dataFolder)) Directory.Delete(dataFolder, true);
    }
}
