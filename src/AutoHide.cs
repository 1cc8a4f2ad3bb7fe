/*
 * Deactivates its game object once m_lifeTime seconds pass after each enable; re-enabling restarts
 * the timer.
 */
using UnityEngine;

[AddComponentMenu("General/Auto Hide")]
public class AutoHide : MonoBehaviour
{
    public float m_lifeTime = 0.5f;
    private float d_spawnTime;
	
	void OnEnable()
	{
        d_spawnTime = Time.time;
	}
    
	void Update()
	{
        if (Time.time > d_spawnTime + m_lifeTime)
		    gameObject.SetActive(false);
	}
}
