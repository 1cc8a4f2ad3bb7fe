using UnityEngine;

public class MapSpin : MonoBehaviour {
	
	public Vector3 spinDirection = new Vector3(0,1,0);
	public float spinSpeed;
	
	private Transform _transform;
	// Use this for initialization
	void Start () {
		if(_transform == null)
		{
			_transform = transform;
		}
	}
	
	// Update is called once per frame
	void Update (){
		// Rotation scales with frame time, so spinSpeed is in degrees per second about
		// spinDirection.
		transform.Rotate(spinDirection * Time.deltaTime * spinSpeed);
	}
}
