/*
 * Each frame gives the flash a random uniform scale between 0.5 and 1.5 and a random local z
 * rotation between 0 and 90 degrees, keeping its x and y rotation.
 */
using UnityEngine;

[AddComponentMenu ("Weapon/Muzzle Flash Animate")]
public class MuzzleFlashAnimate : MonoBehaviour {
	
	Transform _transform;
	
	void Start () 
	{
		_transform = transform;
	}
	
	void Update () 
	{
		_transform.localScale = Vector3.one * Random.Range(0.5f, 1.5f);
		_transform.localEulerAngles = new Vector3(_transform.localEulerAngles.x, _transform.localEulerAngles.y, Random.Range(0f, 90f));
	}
}
