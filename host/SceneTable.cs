// The scene table: what each scene named in the game's code holds (root objects and the components and
// named children that the game's code looks for), and the prefabs it loads from Resources. It stands in
// for the Unity scenes and prefabs, which are not part of the source; art stays blank.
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

    // Named children below parent, by paths such as "PnlLogin/LInputAccount".
    static void Children(GameObject parent, params string[] paths)
    {
        foreach (var path in paths) parent.transform.Find(path);
    }

    static void RegisterPrefabs()
    {
        MenuPrefabs();
        RunPrefabs();
    }
}
