/*
 * Destroys whatever GameObject is passed to DestroySpawns.
 */
using UnityEngine;


[AddComponentMenu("Barrier/DestroySpawns")]
public class DestroySpawn : MonoBehaviour {

    public void DestroySpawns(GameObject go) {
        Destroy(go);
    }
}
