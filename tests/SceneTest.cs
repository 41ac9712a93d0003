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
        Environment.CurrentDirectory = dir;
    }

    public void Dispose()
    {
        Engine.Reset();
        Environment.CurrentDirectory = AppContext.BaseDirectory;
        Directory.Delete(dir, true);
    }

    protected static void Play(string scene, params string[] commands)
    {
        if (scene != null) Engine.LoadScene(scene);
        foreach (string line in commands) Commands.Execute(line);
    }

    protected static bool Printed(string text) { return Engine.Output.Any(line => line.Contains(text)); }

    protected static T Find<T>(string name) { return Obj(name).GetComponent<T>(); }

    /// <summary>The scene object of that name, active or not.</summary>
    protected static GameObject Obj(string name) { return Engine.SceneObjects.Last(o => o.name == name); }

    protected static string Text(string label) { return Find<UILabel>(label).text; }

    /// <summary>How many frames the capture stand-in listed in its output file.</summary>
    protected static int CapturedFrames(string video) { return File.ReadAllLines(video).Count(l => l.StartsWith("frame ")); }

    /// <summary>A frames folder holding count copies of a small JPEG, named as the host names them.</summary>
    protected string Frames(int count)
    {
        string frames = Path.Combine(dir, "frames");
        Directory.CreateDirectory(frames);
        for (int i = 1; i <= count; i++)
            File.Copy(Path.Combine(AppContext.BaseDirectory, "data", "face.jpg"), Path.Combine(frames, "img" + i.ToString("D6") + ".jpg"));
        Engine.Settings["framesPath"] = frames;
        return frames;
    }
}
