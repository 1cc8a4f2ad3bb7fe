/*
 * A transform pickup that turns on its collect box at Start and appears once the player is within
 * display distance while the game runs. When collected, it passes its data to the player's shape
 * shift. Its CustomMagnet is empty, so magnets do nothing to it.
 */
using UnityEngine;

public class ShapeShift : Drop 
{
	void Start(){
		InitDrop();
		m_collectBox.SetActive(true);
	}
	
	/*-------------------------------------------------------
	 * 道具出場檢查
	 * 可視距離內，遊戲進行中時會檢查是否出現
	-------------------------------------------------------*/
	protected override void CustomInactive(Vector3 toward_drop)
	{
		if (toward_drop.magnitude < dropData.displayDistance && ShootManager.instance.IsRunning())
		{
			m_collectBox.SetActive(true);
			if (m_model != null)
			{
				m_model.SetActive(true);
			}
			d_state = DropState.Idle;
		}
	}

	protected override void CustomCollect(GameObject go)
	{
		// 道具變身系統
		PlayerShoot.instance.OnShapeShift(dropData);
		Destroy(gameObject);
	}

	protected override void CustomMagnet(GameObject go)
	{
	}
}
