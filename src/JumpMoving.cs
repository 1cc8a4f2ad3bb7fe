/*
 * A pickup that makes the player jump, using its buff as the height; collecting it does not
 * destroy the object.
 */
using UnityEngine;

[AddComponentMenu("Drop/JumpMoving")]
public class JumpMoving: Drop 
{
	public GameObject effect;
	public GameObject spawnerObject;

	void Start()
	{
		InitDrop();
	}
	
	protected override void CustomCollect(GameObject go)
	{
		float jumpHight = dropData.buff;
		// 控制角色跳躍
		PlayerShoot.instance.OnJump(jumpHight);
	}
}
