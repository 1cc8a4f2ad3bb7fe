/*
 * A speed pickup. The first collection spawns fx_speedup under the collector's Effect child, sets
 * the map speed and marks speed as active. Collecting it while speed is already active finds the
 * existing effect and renews the timer instead.
 */
using UnityEngine;

public class SpeedUp : Drop 
{
	string kFx_runFast;
	private GameObject fxClone;

	void Start()
	{
		InitDrop();

		kFx_runFast = "fx_speedup";
	}
	
	protected override void CustomCollect(GameObject go)
	{
		GameObject Effect = GenericHelper.FindChildByName(go, "Effect");
		if(!PlayerSkill.Share.d_hasSpeed)
		{ 
			fxClone = Spawner.Spawn(kFx_runFast, Vector3.zero, Quaternion.identity);
			fxClone.transform.SetParent(Effect.transform, false);
			
			// When info is 0, ItemSpeed is left unchanged. For example, buff 3 with info 2 gives
			// 1.5.
			if(dropData.info != 0)
				MapLoop.instance.ItemSpeed = dropData.buff/dropData.info;
			
			PlayerSkill.Share.d_hasSpeed = true;
			PlayerSkill.Share.SpeedSap(dropData.duration, 1, fxClone);
		}
		else
		{
			fxClone = GenericHelper.FindChildByPartName(Effect, kFx_runFast);
			PlayerSkill.Share.SpeedSap(dropData.duration, 1, fxClone);
		}
	}
}
