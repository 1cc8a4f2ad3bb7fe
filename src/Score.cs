/*
 * A star pickup that, when collected, adds score and one gold (two when the double flag is on),
 * counts daily and stage missions, heals the collecting player by its buff, reports to the score
 * module and destroys itself.
 */
using UnityEngine;

[AddComponentMenu("Drop/Score")]
public class Score : Drop 
{
	public Vector3 scorePosition;
	void Start()
	{
		InitDrop();

		// The spawn position is kept in a public field at Start.
		scorePosition = transform.position;
	}
	
	protected override void CustomCollect(GameObject go)
	{
		// 加分
		int skillmoney = 0;

		int double_value = 1;
		if(GameRuntimeData.isParkourModeDouble)
		{
			double_value = 2;
		}

		// In parkour mode, the base is the decoration value for key 1000 if owned, otherwise buff;
		// it is raised by the skate's percent bonus and doubled, then added below. For example,
		// base 10 with skate 20 gives 12, or 24 with double on. Other modes add the doubled base
		// straight to Score.
		if(MapManager.Share.IsParkourMode())
		{
			if(GameScore.isContainsKey(1000))
			{
				skillmoney = (int)GameScore.GetDecorationValue(1000);
			}else{
				skillmoney = (int)dropData.buff;
			}
			
			//技能加成
			skillmoney = double_value * (int)((float)skillmoney * ((GameScore.GetSkateValue(GameDataMng.UserInfo.currentSkate) * 0.01f) + 1f));
		}
		else
		{
			if(GameScore.isContainsKey(1000))
			{
				GameScore.Score += double_value * (int)GameScore.GetDecorationValue(1000);
			}else{
				GameScore.Score += double_value * (int)dropData.buff;
			}
		}

		// skillmoney stays 0 outside parkour mode, so this adds only the parkour amount.
		if(skillmoney > 0)
			GameScore.Score += skillmoney;
		
		// 加金钱
		GameScore.Gold += double_value;

		GameRuntimeData.SetDailyMission("Gold",double_value);

		if(GameDataMng.UserInfo.StageMode == StageModeType.Finite)
		{
			// Stage missions are counted only in Finite stage mode.
			GSStageMission.Share.MissionCount(dropData.condition,double_value);
		}
		
		GSPanelMain.instance.DiamondEffect = true;

		// 因為獲得星星而加血
		PlayerShoot shoot = go.GetComponent<PlayerShoot>();
		if(shoot != null)
			shoot.OnGetStar((int)dropData.buff);

		// A buff of exactly 10 reports through OnSetRewardNumber, and any other buff through
		// OnSetRewardNumberStar.
		if((int)dropData.buff == 10)
		{
			GSModuleScore.instance.OnSetRewardNumber(dropData);
		}else{
			GSModuleScore.instance.OnSetRewardNumberStar(dropData);
		}

		Destroy(gameObject);

	}
}
