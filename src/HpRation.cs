/*
 * A pickup that heals the player by its float buff value when collected and then removes itself.
 */
using UnityEngine;

[AddComponentMenu("Drop/Hp Ration")]
public class HpRation : Drop 
{
	void Start(){
		InitDrop();
	}

	protected override void CustomCollect(GameObject go)
	{
		// 調用治療功能
		PlayerSkill.Share.OnCure(dropData.buff);
		Destroy(gameObject);
	}
}
