// Stand-in for the Runtime Mesh Batcher asset: "combining" hides the renderers of the chosen layer (or tag)
// under rmbGameObjectOfLayerOrTag behind one new parent object; uncombining shows them again.
using System.Collections.Generic;
using UnityEngine;

public enum MeshBatcherGridType { NxN }

public static class RuntimeMeshBatcher
{
    public static GameObject rmbGameObjectOfLayerOrTag;
    public static Dictionary<GameObject, GameObject[]> originalObjectReferences = new Dictionary<GameObject, GameObject[]>();

    public static GameObject CombineMeshes(bool useTag, string tag, bool useLayer, int layer, bool option1, bool option2, bool option3, MeshBatcherGridType gridType, float gridSize)
    {
        List<GameObject> parts = new List<GameObject>();
        foreach (Renderer r in rmbGameObjectOfLayerOrTag.GetComponentsInChildren<Renderer>())
        {
            if (useTag ? !r.CompareTag(tag) : useLayer && r.gameObject.layer != layer) continue;
            r.enabled = false;
            parts.Add(r.gameObject);
        }
        GameObject combined = new GameObject("Combined Mesh");
        combined.transform.parent = rmbGameObjectOfLayerOrTag.transform;
        originalObjectReferences = new Dictionary<GameObject, GameObject[]> { { combined, parts.ToArray() } };
        return combined;
    }

    public static void UncombineMeshes(GameObject combined)
    {
        foreach (GameObject go in originalObjectReferences[combined]) go.GetComponent<Renderer>().enabled = true;
        originalObjectReferences.Remove(combined);
        Object.Destroy(combined);
    }
}
