/*
 * A coin pickup scored like Score but keyed on 1001 and paying into Money, with its object name
 * choosing the daily mission it counts toward.
 */
using UnityEngine;

[AddComponentMenu("Drop/ScoreCash")]
public class ScoreCash : Drop {

	void Start()
	{
		InitDrop();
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

		// skillmoney is worked out as in Score, but the base below is added in every mode, so
		// parkour mode gets both. For example, base 5 with skate 10 and double off gives 5 plus
		// (int)(5 × 1.1) = 5, a total of 10.
		if(MapManager.Share.IsParkourMode())
		{
			if(GameScore.isContainsKey(1001))
			{
				skillmoney = (int)GameScore.GetDecorationValue(1001);
			}else{
				skillmoney = (int)dropData.buff;
			}
			
			//技能加成
			skillmoney = double_value * (int)((float)skillmoney * ((GameScore.GetSkateValue(GameDataMng.UserInfo.currentSkate) * 0.01f) + 1f));
		}

		if(GameScore.isContainsKey(1001))
		{
			GameScore.Score += double_value * (int)GameScore.GetDecorationValue(1001);
		}else{
			GameScore.Score += double_value * (int)dropData.buff;
		}

		if(skillmoney > 0)
			GameScore.Score += skillmoney;
		
		// 加金钱
		GameScore.Money += double_value;
		
		// Names containing Ring count toward the Ring daily mission; all others count toward
		// Silver.
		if(gameObject.name.Contains("Ring"))
		{

			GameRuntimeData.SetDailyMission("Ring",double_value);
		}else{
			GameRuntimeData.SetDailyMission("Silver",double_value);
		}
		if(GameDataMng.UserInfo.StageMode == StageModeType.Finite)
		{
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
