/*
 * A heart pickup that first flies off along a fixed diagonal until it is more than d_runAwayDis
 * from its start, then homes in on a point 1.35 units above the player. Within d_attractedDis it
 * adds m_HPValue to GameScore.Hp and destroys itself. The first switch handles state changes and
 * the second sets direction and speed, so a change takes effect on the same frame's single
 * Translate.
 */
using UnityEngine;

public class FlyingHeart : MonoBehaviour
{
    // HeartState
    private HeartState d_state;

    private Vector3 d_startPosition;

    private float d_moveSpeed;

    private Vector3 d_moveDirection;
	public float m_HPValue=5.0f;

    //You can read the parameters from barrier_data (barrier_001)
    private float d_runAwayDis = 5.0f;
    private float d_attractedDis = 0.5f;
	private Transform _transform;
    // HeartState
    private enum HeartState
    {
        /// <summary>
        /// RunAway is value 0, so it is the starting state of a new heart.
        /// </summary>
        RunAway = 0,
        BeingAttracted = 10,
        GetAttracted = 20,
    }

    // Use this for initialization
    void Start()
    {
		_transform=transform;
        d_startPosition = _transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 playerCenter = ShootManager.instance.playerTransform.position + Vector3.up * 1.35f; //定位泡泡  运动方向
        switch (d_state)
        {
	        case HeartState.RunAway:
	            if (Vector3.Distance(d_startPosition, _transform.position) > d_runAwayDis)
	            {
	                d_state = HeartState.BeingAttracted;
	            }
	            break;
	
	        case HeartState.BeingAttracted:
	            if (Vector3.Distance(playerCenter, _transform.position) < d_attractedDis)
	            {
	                d_state = HeartState.GetAttracted;
					//泡泡值
					GameScore.Hp+=m_HPValue;
					Destroy(this.gameObject);
	            }
	            break;

			case HeartState.GetAttracted:
				break;
        }
        switch (d_state)
        {
	        case HeartState.RunAway:
	            // (2, 1, 2) has length 3 and normalizes to about (0.667, 0.333, 0.667); at 30
	            // units per second this moves about 0.6 units per 0.02 s frame along the object's
	            // own axes.
	            d_moveDirection = Vector3.forward * 2 + Vector3.right * 2 + Vector3.up;
	            d_moveDirection = d_moveDirection.normalized;
	            d_moveSpeed = 15 * 2;
	    
	            break;
	
	        case HeartState.BeingAttracted:
	            d_moveDirection = playerCenter - _transform.position ;
	            d_moveDirection = d_moveDirection.normalized;
	            d_moveSpeed = 15 * 2;
	            break;

			case HeartState.GetAttracted:
				d_moveSpeed = 0;
				break;
        }		

		_transform.Translate(d_moveDirection * d_moveSpeed * Time.deltaTime);
    }
}
