// The scene table: what each scene named in the game's code holds (root objects and the components and
// named children that the game's code looks for), and the prefabs it loads from Resources. It stands in
// for the Unity scenes and prefabs, which are not part of the source; art stays blank.
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneTable
{
    public const string First = "GameStart";

    public static void Register()
    {
        EngineHost.RegisterScene("GameStart", GameStart);
        EngineHost.RegisterScene("MainMenu", MainMenu);
        EngineHost.RegisterScene("PreLoading", PreLoading);
        EngineHost.RegisterScene("ShootLevel_2_1", ShootLevel);
        RegisterPrefabs();
    }

    // A root object carrying T.
    static T Root<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    // Named children below parent (made on placeholders by Find), by paths such as "PnlLogin/LInputAccount";
    // a part starting with '-' is inactive.
    static GameObject Node(GameObject parent, string path)
    {
        var t = parent.transform;
        foreach (var part in path.Split('/'))
        {
            t = t.Find(part.TrimStart('-'));
            if (part[0] == '-') t.gameObject.SetActive(false);
        }
        return t.gameObject;
    }

    // Node for each path; groups "a/{b,c}" stand for "a/b" and "a/c".
    static void Build(GameObject parent, params string[] paths)
    {
        foreach (var path in paths)
        {
            int open = path.IndexOf('{');
            if (open >= 0)
            {
                int close = open, depth = 0, from = open + 1;
                var parts = new List<string>();
                for (; ; close++)
                    if (path[close] == '{') depth++;
                    else if (path[close] == '}' && --depth == 0 || path[close] == ',' && depth == 1)
                    {
                        parts.Add(path.Substring(from, close - from));
                        from = close + 1;
                        if (depth == 0) break;
                    }
                foreach (var part in parts) Build(parent, path.Substring(0, open) + part + path.Substring(close + 1));
                continue;
            }
            Node(parent, path);
        }
    }

    static void RegisterPrefabs()
    {
        MenuPrefabs();
        RunPrefabs();
    }
}
