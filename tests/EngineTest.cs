using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh engine and an empty persistentDataPath for each test, and the host's
/// way of building scene objects (components added and set up before the object wakes).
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

    /// <summary>A scene object with one component, set up by init before Awake runs, under an optional parent.</summary>
    protected static T Make<T>(string name, Action<T> init = null, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent, false);
        T c = go.GetComponent<T>() ?? go.AddComponent<T>();
        init?.Invoke(c);
        go.SetActive(true);
        return c;
    }
}
