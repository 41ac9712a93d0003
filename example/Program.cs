using System;
using UnityEngine;

/// <summary>
/// Starts the player: every "--name value" option is a player setting, "--scene" names the first scene.
/// Then one command a line from standard input until the host quits or the input ends.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string scene = "_LoadLevel";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            string name = args[i].TrimStart('-');
            if (name == "scene") scene = args[i + 1];
            else Engine.Settings[name] = args[i + 1];
        }
        Scenes.Register();
        Engine.LoadScene(scene);
        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            Commands.Execute(line);
        }
        Engine.Quit();
        return 0;
    }
}
