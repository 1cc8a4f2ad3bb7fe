/*
 * A result screen for the finite-mode stage indexed by GameRuntimeData.stageIDFinite. Start does
 * all the work in one pass. It reads the mission progress count and compares it to the stage's
 * three star thresholds to set success, star sprites and music. It then records the best star
 * count, may unlock the next stage, and grants and lays out one item reward per earned star, or
 * gold when none was earned. The stars then animate in one by one, and disabling the screen saves
 * the user data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GSMissionSituation : SceneState
{
	public GameObject[] stars;
	/// <summary>
	/// Start always increments rewardNumber and starNum together, so both end as the number of
	/// thresholds reached, 0 to 3.
	/// </summary>
	int rewardNumber = 0;
	int starNum = 0;

	void Start(){
		GameObject anchon = GenericHelper.FindChildByName (gameObject, "AnchorScale", true);
		GenericHelper.IpadScale (anchon);

		int index = GameRuntimeData.stageIDFinite;
		
		var config = GameDataMng.GameInfo.StageFiniteMissionConfigs[index];
		
		UILabel success = GenericHelper.FindChildWidgetByName<UILabel>(gameObject, "Success", true);
		UILabel description = GenericHelper.FindChildWidgetByName<UILabel>(gameObject, "Description", true);
		
		GameObject returnButton = GenericHelper.FindChildByName(gameObject, "Button - Return", true);
		GameObject restart = GenericHelper.FindChildByName(gameObject, "Button - Restart", true);
		GameObject fail = GenericHelper.FindChildByName (gameObject, "Button - Return2", true);

		UIEventListener.Get(returnButton).onClick = go =>
		{
			ReturnToMainMenu();
		};
		
		UIEventListener.Get(restart).onClick = go =>
		{
			RestartGame();
		};

		UIEventListener.Get(fail).onClick = go => {
			ReturnToMainMenu();
		};

		var mission = GameDataMng.UserInfo.StageMission[index];
		// Distance missions are fed this run's mileage before the count is read below.
		if (GSStageMission.Share.IsDistanceContidion()) GSStageMission.Share.MissionCount("Distance", (int)GameScore.Mileage);
		
		var count = GSStageMission.Share.GetMissionNumber();
		// Every X in the configured description becomes the count, so with a count of 7 "Run X"
		// reads "Run 7".
		description.text = config.description.Replace("X", count.ToString());
		bool isSuccess = false;
		
		GameObject score1 = GenericHelper.FindChildByName(gameObject, "StarOne", true);
		GameObject score2 = GenericHelper.FindChildByName(gameObject, "StarTwo", true);
		GameObject score3 = GenericHelper.FindChildByName(gameObject, "StarThree", true);
		
		GameDataMng.UserInfo.treasureInGame += GameRuntimeData.freeTreasureInGame;
		
		// Success depends only on starOne, and the other two thresholds are tested on their own.
		// With thresholds 10, 20 and 30, a count of 25 gives two stars.
		if (count >= config.starOne){
			if(success) success.text = "通关成功";
			isSuccess = true;
			score1.GetComponent<UISprite>().spriteName = "MissionStarbg1";
            score1.transform.Find("SpriteStarM").gameObject.SetActive(true);

			starNum++;
			
			rewardNumber ++;
			
			ShootManager.instance.SetMusicAndVoice(ShootManager.instance.successMusic);

			mission.Flag = 1;

			// numba counts missions with a nonzero Flag, in enumeration order, up to the first one
			// whose Flag is 0, and becomes the amount of the first task.
			int sum = 0;
			int numba = 0;
			foreach(var item in GameDataMng.UserInfo.StageMission){
				sum ++;
				if(item.Value.Flag == 0){
					break;
				}
				numba ++;
			}

			GameDataMng.UserInfo.taskInfos[0].SetAmount(numba);

			// On success the retry button and the second return button are hidden. On failure only
			// the first return button is hidden.
			if(restart){
				restart.SetActive(false);

			}
			if(fail){
				fail.SetActive(false);
			}
		}
		else{
			if(success) success.text = "通关失败";
			ShootManager.instance.SetMusicAndVoice(ShootManager.instance.missionFailMusic);
			score1.GetComponent<UISprite>().spriteName = "StageFiniteSelectStarbg";
			if(returnButton){
				returnButton.SetActive(false);
			}
		}
		
		if (count >= config.starTwo){
			score2.GetComponent<UISprite>().spriteName = "MissionStarbg1";
			
			starNum++;
			
			rewardNumber ++;
		}
		else{
			score2.GetComponent<UISprite>().spriteName = "StageFiniteSelectStarbg";
		}
		
		if (count >= config.starThree){
			score3.GetComponent<UISprite>().spriteName = "MissionStarbg1";
			
			starNum++;
			rewardNumber ++;
		}
		else
		{
			score3.GetComponent<UISprite>().spriteName = "StageFiniteSelectStarbg";
		}
		
		// Keeps the best result, so the stored star count never decreases.
		if ( rewardNumber >= mission.star)
			mission.star = rewardNumber;
		
		//unlock next 
		int totalStar = 0;
		var count1 = GameDataMng.GameInfo.StageFiniteConfigs.Count;
		for (int i = 0; i < count1; i++)
		{
			var data = UserInfoUtil.GetStageMissionInfo(i + 1);
			
			if (data.locked == 0)
			{
				break;
			}
			
			totalStar += data.star;
		}
		
		// The next stage opens only on success, when this stage id differs from the mission count,
		// and when totalStar reaches the next stage's starUnlockAmount.
		if (isSuccess && GameRuntimeData.stageIDFinite != GameDataMng.UserInfo.StageMission.Count)
		{
			StageMissionInfo nextMisson;
			StageFiniteConfig nextStageFiniteConfig;
			GameDataMng.UserInfo.StageMission.TryGetValue(GameRuntimeData.stageIDFinite + 1, out nextMisson);
			GameDataMng.GameInfo.StageFiniteConfigs.TryGetValue(GameRuntimeData.stageIDFinite + 1, out nextStageFiniteConfig);
			if (nextMisson != null && nextStageFiniteConfig != null && totalStar >= nextStageFiniteConfig.starUnlockAmount)
			{
				nextMisson.locked = (int)Utility.BOOLEANSTATE.True;
				// Stage ids are grouped in tens per map, so unlocking stage 11 gives (11 - 1) / 10
				// + 1 = 2.
				int stage = (nextMisson.stageId - 1) / 10 + 1;
				GameDataMng.UserInfo.stageMapFinite = stage;
			}
		}
		
		//reward
		var reward = GenericHelper.FindChildByName(gameObject, "Reward", true);
		var itemTemplate = GenericHelper.FindChildByName(reward, "Item_Template", true);
		
		var itemIds = new List<int>();
		var numbers = new List<int>();
		var pos = Vector3.zero;
		var offset = Vector3.zero;
		
		// The reward lists build up per star: starOne for one star, plus starTwo for two, plus
		// starThree for three. pos and offset spread the items, so with two stars they sit at x =
		// -180 and x = 180.
		if (rewardNumber == 1)
		{
			foreach (KeyValuePair<int, int> kv in GameDataMng.GameInfo.StageFiniteConfigs[GameRuntimeData.stageIDFinite].starOneReward)
			{
				itemIds.Add(kv.Key);
				numbers.Add(kv.Value);
			}
			pos = new Vector3(0, -180, 0);
			offset = Vector3.zero;
		}
		else if (rewardNumber == 2)
		{
			foreach (KeyValuePair<int, int> kv in GameDataMng.GameInfo.StageFiniteConfigs[GameRuntimeData.stageIDFinite].starOneReward)
			{
				itemIds.Add(kv.Key);
				numbers.Add(kv.Value);
			}
			
			foreach (KeyValuePair<int, int> kv in GameDataMng.GameInfo.StageFiniteConfigs[GameRuntimeData.stageIDFinite].starTwoReward)
			{
				itemIds.Add(kv.Key);
				numbers.Add(kv.Value);
			}

			pos = new Vector3(-180, -180, 0);
			offset = new Vector3(360, 0);
		}
		else if (rewardNumber == 3)
		{
			foreach (KeyValuePair<int, int> kv in GameDataMng.GameInfo.StageFiniteConfigs[GameRuntimeData.stageIDFinite].starOneReward)
			{
				itemIds.Add(kv.Key);
				numbers.Add(kv.Value);
			}
			
			foreach (KeyValuePair<int, int> kv in GameDataMng.GameInfo.StageFiniteConfigs[GameRuntimeData.stageIDFinite].starTwoReward)
			{
				itemIds.Add(kv.Key);
				numbers.Add(kv.Value);
			}
			
			foreach (KeyValuePair<int, int> kv in GameDataMng.GameInfo.StageFiniteConfigs[GameRuntimeData.stageIDFinite].starThreeReward)
			{
				itemIds.Add(kv.Key);
				numbers.Add(kv.Value);
			}
			pos = new Vector3(-280, -180, 0);
			offset = new Vector3(280, 0);
		}
		else
		{
			var goldReward = GenericHelper.FindChildWidgetByName<UILabel>(reward, "CoinReward", true);
			if (goldReward)
			{
				goldReward.text = string.Format("金币X{0}", GameScore.totalGold);
				goldReward.gameObject.SetActive(true);
			}

			UserInfoUtil.AddGold(GameScore.totalGold);
		}
		
		// Exactly rewardNumber entries are read, one per star. With three stars, items 0, 1 and 2
		// land at x = -280, 0 and 280.
		for (var i = 0; i < rewardNumber; i++)
		{
			UserInfoUtil.AddItem(itemIds[i], numbers[i]);

            if (itemIds[i] == 2)
            {
                TalkingDataHelper.OnReward(numbers[i], "闯关奖励");
            }

			var item = NGUITools.AddChild(reward, itemTemplate);
			item.SetActive(true);
			
			var itemName = GenericHelper.FindChildWidgetByName<UILabel>(item, "Content", true);
			var itemSprite = GenericHelper.FindChildWidgetByName<UISprite>(item, "SpriteName", true);
			item.transform.localPosition = pos + (float)i * offset;
			
			ItemConfig itemConfig;
			GameDataMng.GameInfo.ItemConfig.TryGetValue(itemIds[i], out itemConfig);
			// An item id with no ItemConfig is still granted but keeps the template's sprite and
			// text.
			if (itemConfig != null)
			{
				itemSprite.spriteName = itemConfig.ImageWithFrame;
				itemName.text = string.Format("{0}X{1}", itemConfig.Name, numbers[i]);
			}
		}
		
		StartCoroutine(StarsPlay());        
	}
	
	/// <summary>
	/// Plays one star per reached threshold, 0.8 seconds apart, so stars needs at least starNum
	/// entries.
	/// </summary>
	IEnumerator StarsPlay()
	{
		for (int i = 0; i < starNum; i++)
		{
			stars[i].SetActive(true);
			stars[i].GetComponent<Animation>().Play();
			yield return new WaitForSeconds(0.8f);
		}
	}

	void OnDisable(){
		UserInfoUtil.Save (null);
		OnLeave();
	}

	void ReturnToMainMenu()
	{
		GameRuntimeData.chooseModel = 5;
		SceneManager.Share.GotoNextSceneViaPreLoading("MainMenu");
	}

	void RestartGame()
	{
		// A retry costs one unit of finite energy, and the scene loads only from the save's
		// callback.
		if (GameDataMng.UserInfo.energyFinite < 1)
		{
			UIMessageBox.Create(gameObject, new MessageBoxData()
			{
				body = "您的闯关专属体力不足",
				Single = true,
			}, n =>
			{
				ReturnToMainMenu();
			});
		}
		else
		{
			UserInfoUtil.UseEnergyFinite(1);
			UserInfoUtil.Save (new System.Action(()=>{
				SceneManager.Share.GotoNextSceneViaPreLoading("ShootLevel_2_1");
			}));
		}
	}
}
