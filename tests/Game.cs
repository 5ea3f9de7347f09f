using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Boots the game through the host on a data folder of its own and types commands.</summary>
static class Game
{
    public static string DataDir { get; private set; }

    /// <summary>
    /// A fresh start: new data folder, the given language, optional PlayerPrefs written before the
    /// start scene runs (e.g. "guide" = 1 to skip the tutorial, then what before writes), then the
    /// host's start scene.
    /// </summary>
    public static void Boot(string language = "English", bool skipGuide = true, Action before = null)
    {
        DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataDir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        Environment.SetEnvironmentVariable("GAME_LANGUAGE", language);
        ResetAsNewProcess();
        if (skipGuide) PlayerPrefs.SetInt("guide", 1);
        if (before != null) before();
        Program.Boot();
        Run("wait 3");
        Assert.Equal("HomeScene", EngineHost.LoadedScene);
    }

    static void ResetAsNewProcess()
    {
        EngineHost.Reset();
        // A new process would open the new folder's database and read the new language's table.
        Forget(typeof(ZendaRa.WriteableScriptableObject), "dbAccess");
        Forget(typeof(ZendaRa.LTLocalization), "languageData");
        Output = new StringWriter();
        Console.SetOut(TextWriter.Synchronized(Output));
    }

    static void Forget(Type type, string field)
    {
        type.GetField(field, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
    }

    /// <summary>What the program printed since the last Boot (audio, billing, ads, leaderboard).</summary>
    public static StringWriter Output { get; private set; }

    public static void Run(params string[] commands)
    {
        foreach (var c in commands) Program.Run(c);
    }

    public static GameObject Find(string path) { return EngineHost.Find(path); }

    public static bool Shown(string path)
    {
        var go = Find(path);
        return go != null && go.activeInHierarchy;
    }

    public static string Text(string path) { return Find(path).GetComponent<Text>().text; }

    public static string Sprite(string path)
    {
        var s = Find(path).GetComponent<Image>().sprite;
        return s == null ? null : s.name;
    }
}
