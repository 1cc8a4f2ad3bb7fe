/*
 * Scrolls the object left at moveSpeed units per second and wraps it from x at or below -1136 back
 * to x = 1136, zeroing its local z.
 */
using UnityEngine;

public class CloudMove : MonoBehaviour
{

    public float moveSpeed = 10.0f;
    
    void Start ()
	{
	
	}

	void Update ()
	{
        transform.localPosition += Vector3.left * moveSpeed *Time.deltaTime;
        if (transform.localPosition.x <= -1136) transform.localPosition = new Vector3(1136, transform.localPosition.y, 0);
	}
}
