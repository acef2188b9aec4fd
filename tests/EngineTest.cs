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
        Application.persistentDataPath = dataPath;
    }

    public void Dispose()
    {
        Host.Reset("Main");
        Directory.Delete(dataPath, true);
    }
}
