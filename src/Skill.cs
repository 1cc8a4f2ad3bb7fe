/*
 * A skill pickup that counts one, or two in double mode, toward the Magnet daily mission, grants
 * the skill from its data, and destroys itself.
 */
using UnityEngine;

[AddComponentMenu("Drop/Skill")]
public class Skill : Drop
{
	void Start()
	{
		InitDrop();
	}
	
	protected override void CustomCollect(GameObject go)
	{ 
		int value = 1;

		if(GameRuntimeData.isParkourModeDouble)
		{
			value = 2;
		}

		GameRuntimeData.SetDailyMission("Magnet",value);
		// 讓使用者獲得技能
		PlayerSkill.Share.OnSkill(dropData);
		m_collectBox.SetActive(false);
		Destroy(gameObject);
	}
}
