/*
 * Each frame, keeps this camera matched to the main camera's rotation and field of view, tilted 10
 * degrees about its own X axis.
 */
using UnityEngine;

[AddComponentMenu("General/Follow Main Camera")]
public class FollowMainCamera : MonoBehaviour
{
    private Transform _transform;
    private Camera _camera;
    
	void Start()
	{
        _transform = transform;
        _camera = GetComponent<Camera>();
	}
    
    void Update()
    {
        if (Camera.main != null)
        {
            _transform.rotation = Camera.main.transform.rotation;
            _transform.Rotate(new Vector3(-10, 0, 0));

            _camera.fieldOfView = Camera.main.fieldOfView;
        }
    }
}
