using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The host's scene started as the program starts it, in a fresh folder (or a given one: a restart),
/// its log captured; Run types command lines and returns what they printed.
/// </summary>
sealed class Session : IDisposable
{
    public readonly string Dir;
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();
    readonly CultureInfo ui = CultureInfo.CurrentUICulture;

    /// <param name="prefs">PlayerPrefs.json written before the start, as a saved game.</param>
    /// <param name="culture">The system's UI culture, which sets Application.systemLanguage (invariant: English).</param>
    public Session(int seed = 3, string dir = null, string prefs = null, string culture = "")
    {
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        Dir = dir ?? Directory.CreateTempSubdirectory("drift").FullName;
        Directory.SetCurrentDirectory(Dir);
        if (prefs != null)
        {
            Directory.CreateDirectory("save");
            File.WriteAllText("save/PlayerPrefs.json", prefs);
        }
        EngineHost.Reset();
        AdsManager._inst = new AdsManager();
        UnityEngine.Random.InitState(seed);
        Console.SetOut(log);
        Scene.Build();
        EngineHost.StartScene();
        EngineHost.Run(1);
    }

    public string Log => log.ToString();

    public string Run(params string[] lines)
    {
        int from = log.GetStringBuilder().Length;
        foreach (var line in lines)
        {
            Commands.Run(line);
        }
        return Log.Substring(from);
    }

    public static GameObject Find(string path) => GameObject.Find(path);

    public static string Text(string path) => Find(path).GetComponent<Text>().text;

    public static int Gold => SaveManager._Inst.GetPlayerGold;

    /// <summary>Ends this session and starts the game again in its folder, which the new session then owns.</summary>
    public Session Restart(int seed = 3)
    {
        Console.SetOut(console);
        CultureInfo.CurrentUICulture = ui;
        return new Session(seed, Dir);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        CultureInfo.CurrentUICulture = ui;
        Directory.SetCurrentDirectory(Path.GetTempPath());
        Directory.Delete(Dir, true);
    }
}
