/*
 * A drop that initializes itself but does nothing when collected.
 */
using UnityEngine;

public class SmokeSignal : Drop 
{
	void Start(){
		InitDrop();
	}

	protected override void CustomCollect(GameObject go)
	{
	}
}
