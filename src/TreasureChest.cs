using UnityEngine;

[AddComponentMenu("Drop/TreasureChest")]
public class TreasureChest : Drop 
{
	void Start()
	{
		InitDrop();
	}
	
	protected override void CustomCollect(GameObject go)
	{
		// Adds the raw buff with no double-mode or decoration bonus.
		GameScore.Score += (int)dropData.buff;
		// The chest counts for the run's chests (the HUD, the results) and for a stage that asks for chests.
		GameRuntimeData.freeTreasureInGame++;
		if(GameDataMng.UserInfo.StageMode == StageModeType.Finite)
			GSStageMission.Share.MissionCount(dropData.condition, 1);
		
		GSModuleScore.instance.OnSetRewardNumberStar(dropData);
		Destroy(gameObject);
	}
}
