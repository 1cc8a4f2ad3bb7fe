/*
 * Stores a guide step id on a GameObject; Get returns that object's component, adding it when
 * absent.
 */
using UnityEngine;

public class GuideClickEvent : MonoBehaviour {
	public int id;
	
	public static GuideClickEvent Get(GameObject go)
	{
		GuideClickEvent evnt = go.GetComponent<GuideClickEvent>();
		if (evnt == null)
			evnt = go.AddComponent<GuideClickEvent>();
		return evnt;
	}
}
