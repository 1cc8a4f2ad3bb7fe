/*
 * A weapon pickup that sends OnGetWeapon with itself to the collector, turns off its collect box,
 * and destroys itself.
 */
using UnityEngine;

[AddComponentMenu("Drop/WeaponItem")]
public class WeaponItem : Drop
{
	void Start()
	{
		InitDrop();
	}

	protected override void CustomCollect(GameObject go)
	{
		go.SendMessage("OnGetWeapon", this,SendMessageOptions.DontRequireReceiver);
		m_collectBox.SetActive(false);
		Destroy(gameObject);
	}
}
