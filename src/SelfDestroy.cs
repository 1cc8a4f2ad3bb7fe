/*
 * Destroys its game object five seconds after Start.
 */
using UnityEngine;

[AddComponentMenu("Barrier/SelfDestroy")]
public class SelfDestroy : MonoBehaviour {

    void Start()
    {
        Destroy(gameObject, 5.0f);
    }
}
