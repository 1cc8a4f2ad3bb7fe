/*
 * A pickup that slides the player left when collected, then after half a second turns off its own
 * collect box and shows its WallBox child if it has one.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Drop/LeftMoving")]
public class LeftMoving: Drop 
{
	private GameObject wallBox;

	void Start()
	{
		InitDrop();
		// Stays null when no child named WallBox exists, and ShowWall checks for that.
		wallBox = GenericHelper.FindChildByName(gameObject, "WallBox");
	}
	
	protected override void CustomCollect(GameObject go)
	{
		// 讓角色左滑移動
		PlayerShoot.instance.SlideLeft();
		StartCoroutine(ShowWall());
	}

	private IEnumerator ShowWall()
	{
		yield return new WaitForSeconds(0.5f);
		m_collectBox.SetActive(false);
		if(wallBox)
		{
			wallBox.SetActive(true);
		}
	}
}
