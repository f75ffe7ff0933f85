using System;
using System.IO;
using System.Linq;
using FairyGUI;
using UI.Localism;
using UnityEngine;
using Xunit;

// The game is one process-wide whole (singletons, GRoot, the frame loop): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Boots and drives the game through the player's own functions and returns what it printed.</summary>
public static class Game
{
    static readonly StringWriter output = new StringWriter();
    // Console's writer locks itself; a request still open when a command ends may write from its thread.
    static readonly TextWriter console = TextWriter.Synchronized(output);

    static Game()
    {
        Console.SetOut(console);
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

    /// <summary>From Welcome: Area, the level's row, the subject's button (progress set so it is enabled).</summary>
    public static string Open(int level, int subject)
    {
        if (GameModel.inst.GetLastSubNum(level) < subject - 1)
            GameModel.inst.SetLastSubNum(level, subject - 1);
        return Do("click btnPlay", "click lstStage." + (level - 1), "click lstStage." + (subject - 1));
    }

    /// <summary>Touches, for each character, the first visible one in Challenge's lstWordMix.</summary>
    public static string Answer(string characters)
    {
        var said = string.Empty;
        foreach (var ch in characters)
        {
            var mix = ((UIChallengeFrame)Player.Frame).lstWordMix;
            var index = Enumerable.Range(0, mix.numChildren)
                .First(i => mix.GetChildAt(i).visible && mix.GetChildAt(i).text == ch.ToString());
            said += Do("click lstWordMix." + index);
        }
        return said;
    }

    public static int Page { get { return Player.Frame.GetController("ctrlState").selectedIndex; } }

    static string Capture(Action action)
    {
        lock (console)
            output.GetStringBuilder().Clear();
        action();
        lock (console)
            return output.ToString();
    }
}
