/*
 * Turns each typed line into input for the engine host: advancing time, pointer clicks, presses
 * and drags on named scene objects, held keys, IMGUI clicks, or a printed tree of one object. Run
 * splits the line at its first space into a command and an argument. Find resolves a
 * slash-separated path against every scene object. Show walks the hierarchy depth-first, using
 * Describe, F and Name to format each line. Format, argument and index errors are caught inside
 * Run, so a bad line prints one message instead of escaping to the caller.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Typed lines as the player's input: time, touches, keys, IMGUI clicks, and a view of objects.
/// </summary>
public static class Commands
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static void Run(string line)
    {
        // The echo comes before trimming, so the transcript shows every input line, including
        // blank and '#' lines.
        Console.WriteLine("> " + line);
        var s = line.Trim();
        if (s.Length == 0 || s[0] == '#')
        {
            return;
        }
        int sp = s.IndexOf(' ');
        // For example, "hold Space 0.5" gives cmd "hold" and arg "Space 0.5"; a line with no space
        // gives an empty arg.
        string cmd = sp < 0 ? s : s.Substring(0, sp), arg = sp < 0 ? "" : s.Substring(sp + 1).Trim();
        try
        {
            switch (cmd)
            {
                case "wait":
                    // The invariant culture makes "0.5" parse the same under any locale; a
                    // non-number throws FormatException, which the catch below reports.
                    EngineHost.Run(float.Parse(arg, Inv));
                    break;
                case "click":
                case "press":
                case "drag":
                    // When a path matches several objects, the first one in SceneObjects order
                    // that Pointer.Reaches accepts is used.
                    var go = Find(arg).FirstOrDefault(Pointer.Reaches);
                    if (go == null)
                    {
                        Console.WriteLine("nothing to point at: " + arg);
                    }
                    else if (cmd == "click")
                    {
                        Pointer.Click(go);
                    }
                    else if (cmd == "press")
                    {
                        Pointer.Press(go);
                    }
                    else
                    {
                        Pointer.Drag(go);
                    }
                    break;
                case "release":
                    Pointer.Release();
                    break;
                case "key":
                    // key holds the key down for exactly one frame.
                    Hold(arg, () => EngineHost.Frame());
                    break;
                case "hold":
                    // hold expects "key seconds"; with seconds missing, a[1] throws
                    // IndexOutOfRangeException and the line is reported as bad arguments.
                    var a = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    Hold(a[0], () => EngineHost.Run(float.Parse(a[1], Inv)));
                    break;
                case "gui":
                    EngineHost.ClickGui(arg);
                    EngineHost.Frame();
                    break;
                case "show":
                    var all = Find(arg).ToList();
                    // An active match is preferred, with a fallback to the first inactive one, so
                    // hidden panels can still be inspected.
                    var shown = all.FirstOrDefault(g => g.activeInHierarchy) ?? all.FirstOrDefault();
                    if (shown == null)
                    {
                        Console.WriteLine("nothing to show: " + arg);
                    }
                    else
                    {
                        Show(shown.transform, "");
                    }
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("bad arguments: " + line);
        }
    }

    static void Hold(string key, Action during)
    {
        // Parsing ignores case, so "space" and "Space" both give KeyCode.Space; an unknown name
        // throws ArgumentException.
        var k = Enum.Parse<KeyCode>(key, true);
        EngineHost.SetKey(k, true);
        during();
        EngineHost.SetKey(k, false);
    }

    /// <summary>
    /// Scene objects whose path (names joined by '/') is the given path or ends with it.
    /// </summary>
    static IEnumerable<GameObject> Find(string path) => EngineHost.SceneObjects.ToList().Where(g =>
    {
        // The slash before the suffix keeps matches on whole names: "Canvas/Input/Left" matches
        // "Input/Left" and "Left", but not "nput/Left".
        var p = Path(g.transform);
        return p == path || p.EndsWith("/" + path);
    });

    /// <summary>
    /// Built recursively, root first, from the GameObject names.
    /// </summary>
    static string Path(Transform t) => t.parent == null ? t.gameObject.name : Path(t.parent) + "/" + t.gameObject.name;

    static void Show(Transform t, string indent)
    {
        var go = t.gameObject;
        // Rounding can give 360 for an angle just under it; adding 360 and taking the remainder
        // maps 359.6 to 360 + 360 = 720 % 360 = 0.
        var line = indent + go.name + (go.activeSelf ? "" : " (inactive)") + " (" + F(t.position.x) + ", " + F(t.position.y) + ") rot " + (Math.Round(t.eulerAngles.z) + 360) % 360;
        // Only components that Describe knows add a bracketed part; the rest return null and are
        // left out.
        foreach (var c in go.GetComponents<Component>())
        {
            var d = Describe(c);
            if (d != null)
            {
                line += " [" + d + "]";
            }
        }
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++)
        {
            // Each level of children is indented two more spaces.
            Show(t.GetChild(i), indent + "  ");
        }
    }

    /// <summary>
    /// Components from the "Game" assembly show only their type name; other engine components not
    /// listed here are omitted.
    /// </summary>
    static string Describe(Component c) => c switch
    {
        Text x => "Text \"" + x.text + "\"",
        Image x => "Image fill " + F(x.fillAmount) + " sprite " + Name(x.sprite),
        Slider x => "Slider " + F(x.value) + "/" + F(x.maxValue),
        Button x => "Button interactable " + x.interactable,
        CanvasGroup x => "CanvasGroup alpha " + F(x.alpha) + " raycasts " + x.blocksRaycasts,
        AudioSource x => "AudioSource clip " + Name(x.clip) + " volume " + F(x.volume) + " playing " + x.isPlaying,
        SpriteRenderer x => "SpriteRenderer sprite " + Name(x.sprite),
        _ => c.GetType().Assembly.GetName().Name == "Game" ? c.GetType().Name : null
    };

    /// <summary>
    /// -0.001 rounds to negative zero, and adding 0.0 turns it into positive zero, so it prints
    /// "0.00" rather than "-0.00".
    /// </summary>
    static string F(float v) => (Math.Round(v, 2) + 0.0).ToString("0.00", Inv);

    /// <summary>
    /// Uses the engine's null comparison, so a missing asset prints "none".
    /// </summary>
    static string Name(Object o) => o == null ? "none" : o.name;
}
