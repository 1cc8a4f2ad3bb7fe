/*
 * Hides every ground slice when the player enters any of the kill-ground trigger boxes. Start
 * connects each box's TriggerBox to OnKillGround.
 */
using UnityEngine;

public class KillGround : MonoBehaviour {
	
	public GameObject[] killGroundBoxes;
	public GameObject[] groundSlice;
	
	void Start()
	{
        foreach (GameObject box in killGroundBoxes)
        {
            TriggerBox killGroundBox = box.GetComponent<TriggerBox>();
            killGroundBox.triggerSignals = new TriggerBox.VoidDelegate(OnKillGround);
        }
	}
	
	void OnKillGround(string tagName, GameObject other)
	{
		if (tagName == "KillGroundBox" && other.tag == "Player")
		{
			foreach (GameObject ground in groundSlice)
			{
				// Null slices are skipped.
				if (ground)
					ground.SetActive(false);
			}
		}
	}

}
