using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game is one process-wide whole (singletons, GRoot, the frame loop): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Boots and drives the game through the player's own functions and returns what it printed.</summary>
public static class Game
{
    static readonly StringWriter output = new StringWriter();

    static Game()
    {
        Console.SetOut(TextWriter.Synchronized(output));
    }

    /// <summary>A fresh device: empty data folder, network up, a 1080x1920 420 dpi screen.</summary>
    public static string NewDevice()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory("localism").FullName;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Screen.width = 1080;
        Screen.height = 1920;
        Screen.dpi = 420;
        return Application.persistentDataPath;
    }

    public static string Boot(string scene = "Init")
    {
        NewDevice();
        return Capture(() => Player.Boot(scene));
    }

    public static string Do(params string[] commands)
    {
        return Capture(() => Array.ForEach(commands, Player.Run));
    }

    static string Capture(Action action)
    {
        output.GetStringBuilder().Clear();
        action();
        return output.ToString();
    }
}
