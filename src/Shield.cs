/*
 * Pickup that, when something tagged Player enters its trigger, adds one to
 * PlayerManager.instance.numberOfShield and destroys itself.
 */
using UnityEngine;

[AddComponentMenu("Props/Shield")]
public class Shield : MonoBehaviour {

    public Shield()
    { 
    }

    void Start()
    {
    
    }

    void Update()
    {
    
    }

    void OnTriggerEnter(Collider other)
    {
		if (other.tag.CompareTo("Player") == 0)
        {
            PlayerManager.instance.numberOfShield ++;
            Destroy(gameObject);
        }
    }
}
