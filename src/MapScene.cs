/*
 * An empty component whose Start does nothing.
 */
using UnityEngine;

public class MapScene : MonoBehaviour {

	void Start()
	{
		
	}
}
