/*
 * A pickup that, when collected, heals the player by its buff cut to a whole number, reports the
 * reward, then destroys itself.
 */
using UnityEngine;

[AddComponentMenu("Drop/Hp Percentage")]
public class HpPercentage : Drop 
{
	void Start(){
		InitDrop();
	}

	protected override void CustomCollect(GameObject go)
	{
		// 調用治療功能
		PlayerSkill.Share.OnCureOfHeartHp((int)dropData.buff);
		GSModuleScore.instance.OnSetRewardNumber(dropData);
		Destroy(gameObject);
	}
}
