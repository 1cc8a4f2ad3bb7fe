/*
 * A mission pickup that appears only when no mission is running, the player is within display
 * distance and the game is running. When collected, it sends OnMission with itself to the
 * collector and destroys itself.
 */
using UnityEngine;

[AddComponentMenu("Drop/Mail")]
public class Mail : Drop
{
	void Start()
	{
		InitDrop();
	}

	protected override void CustomInactive(Vector3 toward_drop)
	{
		// 任务为进行中的时候不显示任务道具
		if(!GameDataMng.BattleInfo.HasMission() && toward_drop.magnitude < dropData.displayDistance && ShootManager.instance.IsRunning())
		{
			m_collectBox.SetActive(true);
			if(m_model != null)
			{
				m_model.SetActive(true);
			}
			// Idle is set only after the collect box and the model are shown.
			d_state = DropState.Idle;
		}
	}
	
	protected override void CustomCollect(GameObject go)
	{
		// 开始任务
		go.SendMessage("OnMission", this, SendMessageOptions.DontRequireReceiver);
		m_collectBox.SetActive(false);
		Destroy(gameObject);
	}
}
