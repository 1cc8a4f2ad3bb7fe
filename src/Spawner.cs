using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns effects, bullets and projectiles by prefab or by prefab name (loaded once from Resources)
/// and removes them again, at once or after a delay (the delayed form runs as a coroutine).
/// </summary>
public static class Spawner
{
    private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    public static GameObject Spawn(string name, Vector3 position, Quaternion rotation)
    {
        GameObject prefab;
        if (!prefabs.TryGetValue(name, out prefab) || prefab == null)
        {
            prefab = Resources.Load<GameObject>(name);
            prefabs[name] = prefab;
        }
        return Spawn(prefab, position, rotation);
    }

    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return Object.Instantiate(prefab, position, rotation) as GameObject;
    }

    public static GameObject Spawn(GameObject prefab, Transform parent, Vector3 position, Quaternion rotation)
    {
        GameObject go = Spawn(prefab, position, rotation);
        go.transform.parent = parent;
        return go;
    }

    public static void Kill(GameObject go)
    {
        if (go != null)
        {
            Object.Destroy(go);
        }
    }

    public static IEnumerator Kill(GameObject go, float delay)
    {
        yield return new WaitForSeconds(delay);
        Kill(go);
    }
}
