using UnityEngine;

[AddComponentMenu("Barrier/Null Enemy")]
public class NullEnemy : Barrier {

	// Use this for initialization
	void Start () {
		// Only the transform is cached; InitBarrier is not called.
		_transform = transform;
	}
}
