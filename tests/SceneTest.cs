using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine is global: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on a fresh engine with the player's scenes and its own data folder.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly string dir = Directory.CreateTempSubdirectory("scene").FullName;

    protected SceneTest()
    {
        Engine.Reset();
        Scenes.Register();
        Engine.Settings["persistentDataPath"] = dir;
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(dir, true);
    }

    protected static void Play(string scene, params string[] commands)
    {
        if (scene != null) Engine.LoadScene(scene);
        foreach (string line in commands) Commands.Execute(line);
    }

    protected static bool Printed(string text) { return Engine.Output.Any(line => line.Contains(text)); }

    protected static T Find<T>(string name) { return Engine.Find(name).GetComponent<T>(); }
}
