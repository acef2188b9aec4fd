using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh engine and an empty persistentDataPath for each test. Scene objects
/// are built as the start builds them (Scenes).
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected EngineTest()
    {
        Debug.toConsole = false;
        Host.Reset("Main");
        // The game's random choices repeat from run to run.
        UnityEngine.Random.generator = new System.Random(1);
        Application.persistentDataPath = dataPath;
    }

    public void Dispose()
    {
        Host.Reset("Main");
        Directory.Delete(dataPath, true);
    }
}
