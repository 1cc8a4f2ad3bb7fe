// The scene table, the run: PreLoading and ShootLevel_2_1 with the HUD, player and map prefabs.
using UnityEngine;

public static partial class SceneTable
{
    static void PreLoading() { Root<PreLoading>("PreLoading"); }

    static void ShootLevel() { }

    static void RunPrefabs() { }
}
