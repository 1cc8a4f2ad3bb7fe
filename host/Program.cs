// The start: plays Unity's part. Registers the scene table, loads GameStart, then runs frames and reads
// typed commands from standard input, one a line (see README).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Commands and frames both run on this one thread, so a command never overlaps a frame; Main
    /// returns 0 once QuitRequested is set.
    /// </summary>
    public static int Main(string[] args)
    {
        // Only errors, exceptions and lines starting "TalkingData: " go to standard error; all
        // other log output is dropped, which leaves standard output to the commands.
        EngineHost.Log += (type, text) =>
        {
            if (type == LogType.Error || type == LogType.Exception || text.StartsWith("TalkingData: ")) Console.Error.WriteLine(type + ": " + text);
        };
        SceneTable.Register();
        Application.LoadLevel(SceneTable.First);
        // Input is read on a background thread so that the loop never blocks on it; that thread
        // stops when ReadLine returns null at the end of input.
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null) lines.Add(line);
        }) { IsBackground = true }.Start();
        while (!EngineHost.QuitRequested)
        {
            // TryTake waits up to 16 ms. A command that comes in runs in place of that turn's
            // frame, and the commands that need a frame call Frame themselves; with no command, a
            // frame runs.
            if (lines.TryTake(out var line, 16)) Run(line.Trim());
            else EngineHost.Frame();
        }
        return 0;
    }

    // One typed command; what it shows goes to standard output.
    public static void Run(string line)
    {
        // Three words at most: the third keeps the rest of the line, spaces and all, so "type
        // InputAccount my name" types "my name".
        var words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // arg is everything after the first space, so click can reach names with spaces such as
        // "Button - Return".
        string arg = words.Length > 1 ? line.Substring(line.IndexOf(' ') + 1).Trim() : "";
        switch (words[0])
        {
            case "click":
                Target(arg)?.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                EngineHost.Frame();
                break;
            case "type":
                // type reads its object from words[1] alone, so that name or path cannot contain a
                // space.
                var input = Target(words.Length > 1 ? words[1] : "")?.GetComponent<UIInput>();
                if (input != null) input.value = words.Length > 2 ? words[2] : "";
                EngineHost.Frame();
                break;
            case "key":
                if (Enum.TryParse(arg, true, out KeyCode key)) EngineHost.PressKey(key);
                else Console.WriteLine("no such key: " + arg);
                EngineHost.Frame();
                break;
            case "swipe":
                // The list has the same order as the keys below: "swipe up" gives 2, which is
                // UpArrow. The match is case-sensitive, so "Up" gets the usage line.
                var dir = new[] { "left", "right", "up", "down" }.ToList().IndexOf(arg);
                if (dir < 0) Console.WriteLine("swipe left|right|up|down");
                else EngineHost.PressKey(new[] { KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.DownArrow }[dir]);
                EngineHost.Frame();
                break;
            // A missing or non-numeric count runs one frame, and zero or a negative count runs
            // none.
            case "frames":
                // Four times real time, so that the server's replies come in on the way.
                for (int i = int.TryParse(arg, out int n) ? n : 1; i > 0; i--)
                {
                    EngineHost.Frame();
                    Thread.Sleep(4);
                }
                break;
            case "tree":
                foreach (var root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
                    Tree(root, 0);
                break;
            case "scene":
                Console.WriteLine(Application.loadedLevelName);
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("commands: click <object>, type <object> <text>, key <KeyCode>, swipe <dir>, frames N, tree, scene, quit");
                break;
        }
    }

    // An object by name or path; a part "name#N" picks the Nth (from 1) active object of that name there,
    // in the order of the hierarchy ("Grid/Template_Item(Clone)#2/ButtonItem": the second row's button).
    static GameObject Target(string name)
    {
        // Names with a '#' anywhere go through Nth and the rest go to GameObject.Find. Either way
        // only active objects are found, and null comes back after the message.
        var go = name.Contains('#') ? Nth(name) : GameObject.Find(name);
        if (go == null) Console.WriteLine("no active object " + name);
        return go;
    }

    /// <summary>
    /// The first part is matched among all objects in the scene, and each later part only among the
    /// direct children of the last part's matches. For the example above: every active Grid, then
    /// their Template_Item(Clone) children, the second of those, then its ButtonItem children. A
    /// step that matches nothing leaves every later step empty, and the result is null.
    /// </summary>
    static GameObject Nth(string path)
    {
        List<Transform> found = null;
        foreach (var part in path.Split('/'))
        {
            int hash = part.LastIndexOf('#');
            // A part means "name#N" only when the '#' is not its first character and N parses as
            // an int; otherwise the whole part, '#' included, is the name.
            string name = hash > 0 && int.TryParse(part.Substring(hash + 1), out _) ? part.Substring(0, hash) : part;
            var below = found == null ? UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).SelectMany(Below)
                : found.SelectMany(t => t.Cast<Transform>());
            found = below.Where(t => t.name == name && t.gameObject.activeInHierarchy).ToList();
            // N counts from 1, so this keeps the Nth match, or none when there are fewer than N.
            if (name != part) found = found.Skip(int.Parse(part.Substring(hash + 1)) - 1).Take(1).ToList();
        }
        return found.Count > 0 ? found[0].gameObject : null;
    }

    /// <summary>
    /// Pre-order in child order: this is the hierarchy order that #N counts in.
    /// </summary>
    static IEnumerable<Transform> Below(Transform t)
    {
        return new[] { t }.Concat(t.Cast<Transform>().SelectMany(Below));
    }

    /// <summary>
    /// An inactive object is skipped together with all its children; each line is indented two
    /// spaces per level of depth.
    /// </summary>
    static void Tree(Transform t, int depth)
    {
        if (!t.gameObject.activeInHierarchy) return;
        var labels = t.gameObject.GetComponents<UILabel>();
        string text = labels.Length > 0 ? labels[0].text : null;
        Console.WriteLine(new string(' ', depth * 2) + t.name + (string.IsNullOrEmpty(text) ? "" : " \"" + text + "\""));
        foreach (Transform c in t) Tree(c, depth + 1);
    }
}
