/*
 * Drives the character upgrade screen. It picks the role to show from a mission hand-off or from
 * the saved costume id, then displays that role's model, level, stats, costumes and unlock or
 * upgrade controls, and lets the player page through roles, buy locked ones and spend gold or
 * diamonds on levels. Start either shows the entry guide and defers Init until the guide button is
 * clicked, or calls Init at once. Paging slides the old model out, builds a new one through
 * InitCharacterModel, and SetRoleInfo refreshes every label and button from roleInfo, the shared
 * field that upgrades and purchases modify. The chosen costume is kept in
 * GameRuntimeData.currentCostume and written back to user data on disable when it changed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StateCharacterUp : SceneState
{



	private GameObject guide1;
	private GameObject guide2;


	private GameObject locked;
	private GameObject fx_unlock;
	private GameObject buttonBuyRole;
	/// <summary>
	/// Slide direction for the next incoming model: 0 after paging left, 1 after paging right; read
	/// only once firstChange is false.
	/// </summary>
	private int judgeDirection;
	/// <summary>
	/// Number of roles in the player data, captured in Init; paging wraps the selected role within
	/// 0 to roleAmount - 1.
	/// </summary>
	private int roleAmount;
	private GameObject costumeIcon;
	private GameObject MainBackground;
	private GameObject arrow2;
	private GameObject New2;
	private GameObject arrow4;
	private GameObject New4;

	private GameObject roleIntroduce;
	private GameObject uiGrid;
	private GameObject mRoot;
	private GameObject buttonReturn;
	private GameObject buttonUpgrade;
	private GameObject buttonToStageFinite;
	private GameObject maskOne;
	private GameObject maskTwo;

	private GameObject characterPiot;
	private GameObject uiCharater;
	private GameObject weaponLeft;
	private GameObject weaponRight;
	
	private int selectRole;


	private GameObject m_locked;
	/// <summary>
	/// True until the first page change, so the first model slides in from the left and later ones
	/// use judgeDirection instead.
	/// </summary>
	private bool firstChange=true;

	/// <summary>
	/// Any objects held here are destroyed by ShowHeartHp on each call.
	/// </summary>
	private List<GameObject> hpList = new List<GameObject>();
	private List<GameObject> clothesList = new List<GameObject>();
	/// <summary>
	/// Grey tint, 150 of 255 per channel, applied to the model's skinned mesh by ShowCharater.
	/// </summary>
	private Color color = new Color(150f/255f,150f/255f,150f/255f);
	

	private GameObject spriteMax;
	private GameObject objGrid;
	private GameObject objTemplate;



	private UILabel roleName;
	private GameObject characterName;



	private UILabel labelMaxLevel;
	private UILabel labelCurrentLevel; 
	private RoleInfo roleInfo;


	private UILabel labelOld2;
	private UILabel labelNew2;
	private UILabel labelOld4;
	private UILabel labelNew4;
	
	/// <summary>
	/// Layer assigned to the model and all its children by ShowCharater.
	/// </summary>
	private string layer = "ModelUI";



	/// <summary>
	/// Costume entries built by ShowCostumes; ClearItemList destroys them before each rebuild so
	/// entries do not pile up across refreshes.
	/// </summary>
	private List<UICostumeItem> itemList = new List<UICostumeItem>();

	/// <summary>
	/// Scales the anchors for tablet screens, then either shows the entry guide and waits for its
	/// acknowledgment button, which leads to FinishGuide, or runs Init directly, so the screen is
	/// only built after the guide is dismissed.
	/// </summary>
	void Start()
	{
		guide1 = GenericHelper.FindChildByName(gameObject,"Guide1");
		guide2 = GenericHelper.FindChildByName(gameObject,"Guide2");

		GameObject[] anchors = GenericHelper.FindChildrenByPartName(gameObject, "AnchorScale");
		foreach(var i in anchors) 
		{
			GenericHelper.IpadScale(i);
		}

		GameObject[] anchorsg = GenericHelper.FindChildrenByPartName(gameObject, "AnchorScaleGuide");
		foreach(var i in anchorsg) 
		{
			GenericHelper.IpadScale(i,true);
		}


		if( GuideManager.Share.CheckGuide(GuideManager.GuideType.EnterCharacterUp))
		{
			if(guide1)
			{
				guide1.SetActive(true);
			}
			if(guide2)
			{
				guide2.SetActive(true);
			}

			GameObject buttonKnow = GenericHelper.FindChildByName(gameObject,"buttonknow");

			if(buttonKnow)
			{
				UIEventListener.Get(buttonKnow).onClick = delegate (GameObject go){
					FinishGuide();
				};

				PlayerGuideMain.share.InitData(buttonKnow.transform,new Transform[]{buttonKnow.transform},GuideManager.GuideType.EnterCharacterUp);
			}

		}
		else
		{
			Init();
		}


	}

	/// <summary>
	/// Reached from the guide button; hides both guide overlays before building the screen.
	/// </summary>
	void FinishGuide()
	{
		if(guide1)
		{
			guide1.SetActive(false);
		}
		if(guide2)
		{
			guide2.SetActive(false);
		}	

		Init();
	}

	/// <summary>
	/// Resolves the role to show, caches widget references, wires the buttons, then builds the
	/// model and stats; the lookups must come before InitCharacterModel because SetRoleInfo writes
	/// to those widgets.
	/// </summary>
	void Init()
	{
	
		UIStateManager.share.ShowCommon();

		SetBackGround();
		UIStateManager.share.SetMusicAndVoice();

		GameObject UIMain = GenericHelper.FindChildByName(transform.root.gameObject,"Main");
		if(UIMain!=null)
		{
			UIMain.SetActive(true);
		}

		// A mission hand-off takes precedence and is consumed by clearing the flag, so later
		// entries fall back to the saved costume.
		if(GameRuntimeData.isEnterFromMission)
		{
			GameRuntimeData.isEnterFromMission = false;
			selectRole = GameRuntimeData.selectFromMissionId;
			roleInfo = UserInfoUtil.GetOneRoleInfo(selectRole);

			if(roleInfo.IsUnLock())
			{
				// Only an unlocked role makes its selected costume current; a locked role leaves
				// the previous costume selection in place.
				GameDataMng.UserInfo.currentSelectCostume = GameDataMng.UserInfo.costumeSelectList[selectRole];
			}
		}
		else
		{
			//the proper calculate for the current selected role.
			selectRole = GameDataMng.UserInfo.currentSelectCostume / 1000 - 1;
			// Costume ids carry the role in their thousands: costume 3002 gives 3002 / 1000 - 1 =
			// 2, the third role.
			roleInfo = UserInfoUtil.GetOneRoleInfo(selectRole);
		}

		characterName = GenericHelper.FindChildByName(gameObject,"CharacterName");
		roleName = GenericHelper.FindChildWidgetByName<UILabel> (gameObject,"roleName");
		roleName.text = roleInfo.GetNameUI();
		labelMaxLevel = GenericHelper.FindChildWidgetByName<UILabel> (characterName,"LabelMaxLevel");
		labelCurrentLevel = GenericHelper.FindChildWidgetByName<UILabel> (characterName,"LabelCurrentLevel");

		GameObject objProp2 = GenericHelper.FindChildByName(gameObject,"Prop2");
		GameObject objProp4 = GenericHelper.FindChildByName(gameObject,"Prop4");

		//arrow and new
		arrow2 = GenericHelper.FindChildByName(objProp2,"Arrow");
		New2 = GenericHelper.FindChildByName(objProp2,"LabelNew");
		arrow4 = GenericHelper.FindChildByName(objProp4,"Arrow");
		New4 = GenericHelper.FindChildByName(objProp4,"LabelNew");

		//lables change
		labelOld2 = GenericHelper.FindChildWidgetByName<UILabel> (objProp2,"LabelOld");
		labelNew2 = GenericHelper.FindChildWidgetByName<UILabel> (objProp2,"LabelNew");
		labelOld4 = GenericHelper.FindChildWidgetByName<UILabel> (objProp4,"LabelOld");
		labelNew4 = GenericHelper.FindChildWidgetByName<UILabel> (objProp4,"LabelNew");

		roleIntroduce = GenericHelper.FindChildByName(gameObject,"roleIntroduceLabel");
		uiGrid = GenericHelper.FindChildByName(gameObject,"UIGrid");
		mRoot = GenericHelper.FindChildByName(gameObject,"Test");


		MainBackground = GenericHelper.FindChildByName(transform.root.gameObject,"RoleInfoBG");
		MainBackground.SetActive(true);
		buttonReturn = GenericHelper.FindChildByName(gameObject,"Button - Return");
		buttonUpgrade = GenericHelper.FindChildByName(gameObject,"ButtonUpgrade");
		characterPiot = GenericHelper.FindChildByName(gameObject,"PivotOfRole");
		spriteMax = GenericHelper.FindChildByName(gameObject,"SpriteMax");


		maskOne = GenericHelper.FindChildByName(gameObject,"SpriteMask");
		maskTwo = GenericHelper.FindChildByName(gameObject, "LabelExpect");
		
		// The costume preview masks start hidden.
		if(maskOne)
		{
			maskOne.SetActive(false);			
		}
		if(maskTwo)
		{
			maskTwo.SetActive(false);
		}
		buttonToStageFinite = GenericHelper.FindChildByName(gameObject,"Button - ToStageFinite");

		m_locked = GenericHelper.FindChildByName(gameObject,"locked");
		roleAmount = GameDataMng.UserInfo.userRoles.Count;
		fx_unlock = GenericHelper.FindChildByName (gameObject,"fx_ui_unlock_y");
		buttonBuyRole = GenericHelper.FindChildByName (gameObject,"Button - RoleBuy");

		UIEventListener.Get(buttonBuyRole).onClick = OnBuyRole;

		GameObject buttonR = GenericHelper.FindChildByName(gameObject,"ButtonRight");
		GameObject buttonL = GenericHelper.FindChildByName(gameObject,"ButtonLeft");
		UIEventListener.Get(buttonR).onClick = OnChangeRoleRight;
		UIEventListener.Get(buttonL).onClick = OnChangeRoleLeft;
		UIEventListener.Get(buttonReturn).onClick = OnReturnCharacter;
		UIEventListener.Get(buttonUpgrade).onClick = OnButtonUpgrade;

		// 获取当前角色套装描述数据库
		int index = GameDataMng.UserInfo.costumeSelectList[selectRole];
		// costumeSelectList maps a role index to its selected costume id, which keys
		// CostumeConfigs.
		roleIntroduce.GetComponent<UILabel>().text = GameDataMng.GameInfo.CostumeConfigs[index].showDescription;
		InitCharacterModel();
		ShowHeartHp ();

		// 保存套装
		GameRuntimeData.currentCostume = GameDataMng.UserInfo.currentSelectCostume;
	}

	/// <summary>
	/// Pays for one level with the currency named by the role's upgrade price: item 1 is checked
	/// against and taken from gold, item 2 from diamonds. A shortfall opens a prompt offering the
	/// matching charge page; an item id other than 1 or 2 counts as short and shows no prompt.
	/// Roles at max level do nothing, and ids missing from ItemConfig only log an error.
	/// </summary>
	public void OnButtonUpgrade(GameObject go)
	{
		if (roleInfo.Level >= roleInfo.GetMaxLevel())
		{
			return;
		}

		int itemId;
		int priceNum;

		roleInfo.GetUpgradePrice(out itemId,out priceNum);

		ItemConfig item;
		if (GameDataMng.GameInfo.ItemConfig.TryGetValue(itemId, out item) && item != null)
		{
			bool isEnough = false;

			if (itemId == 1)
			{
				isEnough = GameDataMng.UserInfo.Gold >= priceNum;
			}
			else if (itemId == 2)
			{
				isEnough = GameDataMng.UserInfo.Diamond >= priceNum;
			}
		
			if (!isEnough)
			{
				if (itemId == 1)
				{
					createInforTalkLabel("金币不足，是否去购买金币？", 1);
				}
				else if (itemId == 2)
				{
					createInforTalkLabel("钻石不足，是否去购买钻石？", 2);
				}

				//to state shop
				return;
			}

			//任务列表
			UserInfoUtil.SetTaskRoleUpgrade();
			// Task and daily-mission progress is recorded before the currency is spent.
			GameRuntimeData.SetDailyMission("UpgradeRole", 1);//任务升级角色
			GameDataMng.UserInfo.activeAmountInfos[4].isFinish = true;

			if(itemId ==  1)
			{
				// Gold is spent before UpgradeInfo raises the level and refreshes the panel, and
				// the save comes last so it captures both changes.
				UserInfoUtil.UseGold(priceNum);
				UpgradeInfo(itemId);
				UserInfoUtil.Save(null);
			}
			else if ((itemId == 2))
			{
				UserInfoUtil.UseDiamond(priceNum);
				// Diamond spending is also reported to analytics with the role's display name and
				// the price.
				TalkingDataHelper.OnPurchaseItem("升级角色： " + roleInfo.GetNameUI() , 1 , priceNum);
				UpgradeInfo(itemId);
				UserInfoUtil.Save(null);
			}
		}
		else
		{
			Debug.LogError("Cannot find item by id " + itemId);
		}
		
	}


	
	/// <summary>
	/// Flags which currency display needs refreshing, adds one level, then refreshes the common
	/// header, the daily mission, the role panel and the max-level event in that order; SetRoleInfo
	/// reads the new level, so it must follow AddOneLevel.
	/// </summary>
	private void UpgradeInfo(int itemID)
	{
		if(itemID == 1)
		{
			GameRuntimeData.goldChange = true;			
		}
		else if(itemID == 2)
		{
			GameRuntimeData.diamondChange = true;		
		}
		
		roleInfo.AddOneLevel();	
		UIStateManager.share.ShowCommon();
		SetDialyMission();
		SetRoleInfo(selectRole);
		SetMaxLevelTalkingData();
	}

	/// <summary>
	/// Sends the event only when the level equals the maximum, which after a one-level upgrade
	/// means the role has just reached it; the event data maps the role's name to the text
	/// MaxLevel.
	/// </summary>
	private void SetMaxLevelTalkingData(){
		if (roleInfo.Level == roleInfo.GetMaxLevel ()) {
			Dictionary<string,object> maxLevelDic = new Dictionary<string, object> ();
			string maxLevelEvent = roleInfo.GetName();
			maxLevelDic.Add(maxLevelEvent,"MaxLevel");
			TalkingDataHelper.OnEvent("RoleMaxLevel",maxLevelDic);
		}
	}

	/// <summary>
	/// Counts one daily-mission step keyed by the role's internal name.
	/// </summary>
	private void SetDialyMission()
	{
		GameRuntimeData.SetDailyMission(roleInfo.GetName(), 1);
	}


	public void OnReturnCharacter(GameObject go)
	{		
		UIStateManager.share.ToStateMainMenu ();
	}

	#region private
	


	
	private bool IsOneRoleMax()
	{
		foreach (KeyValuePair<int, RoleInfo> r in GameDataMng.UserInfo.userRoles)
		{
			if (r.Value.IsMaxLevel())
			{
				return true;
			}
		}

		return false;
	}
	#endregion


	#region main init part
	/// <summary>
	/// Loads the UI prefab of the role's selected costume, parents it under the role pivot and
	/// slides it into place over one second with iTween. When the tween ends, iTween calls
	/// SetRoleInfo by name with the role index, so the panel is refreshed again after the immediate
	/// call below. A missing prefab returns before anything is refreshed.
	/// </summary>
	private void InitCharacterModel()
	{
		int index =  GameDataMng.UserInfo.costumeSelectList[SelectRole];
		string uiPrefab = GameDataMng.GameInfo.CostumeConfigs[index].uiPrefab;
		
		GameObject ui = Resources.Load<GameObject>(uiPrefab);
		
		if (!ui)
		{
			return;
		}

		// Resets the pivot rotation so each new model starts facing the same way.
		characterPiot.transform.rotation = Quaternion.identity;

		uiCharater = NGUITools.AddChild(characterPiot,ui);

		Vector3 ToPosition;
		ToPosition = new Vector3();

		// First display: the model starts 2 units left of its prefab position and moves back, e.g.
		// prefab x 0 starts at -2 and ends at 0.
		if(firstChange)
		{	
			 ToPosition = uiCharater.transform.localPosition;				
			uiCharater.transform.localPosition -= new Vector3(2f,0f,0f);
			iTween.MoveTo(uiCharater,iTween.Hash("position",ToPosition,"time",1f,"islocal",true,"oncompletetarget",gameObject,"oncomplete","SetRoleInfo","oncompleteparams",SelectRole));
		}
		else if(!firstChange)
		{
			// Paging left brings the new model in from the right and paging right from the left,
			// the side opposite the old model's exit; the target keeps the original x but sets y
			// and z to 0.
			if(judgeDirection == 0)
			{
				uiCharater.transform.localPosition += new Vector3(2f,0f,0f);
				ToPosition = new Vector3(uiCharater.transform.localPosition.x - 2f,0f,0f);
			}
			else if(judgeDirection == 1)
			{
				uiCharater.transform.localPosition -= new Vector3(2f,0f,0f);
				ToPosition = new Vector3(uiCharater.transform.localPosition.x + 2f,0f,0f);
			}
			iTween.MoveTo(uiCharater,iTween.Hash("position",ToPosition,"time",1f,"islocal",true,"oncompletetarget",gameObject,"oncomplete","SetRoleInfo","oncompleteparams",SelectRole));
		}

		SetRoleInfo (SelectRole);
		// Costume 2001 gets an extra effect attached to the model and blinked by PlayFx.
		if(index == 2001)
		{
			GameObject fx = Resources.Load("Effects/Player/fx_typhoon_UI") as GameObject;
			GameObject fx_tong = Spawner.Spawn(fx,Vector3.zero,Quaternion.identity);
			fx_tong.transform.SetParent(uiCharater.transform,false);
			StartCoroutine(PlayFx(fx_tong));
		}
		ShowCharater();
	}
	

	/// <summary>
	/// Blinks an effect in step with the model's looping animation: each cycle waits 0.2 seconds,
	/// shows it for loopAnimationTime - 0.2 seconds, then hides it. With loopAnimationTime 2 it is
	/// hidden 0.2 s and shown 1.8 s per cycle. It stops once the effect is destroyed along with its
	/// model, or when ChangeRole calls StopAllCoroutines.
	/// </summary>
	private IEnumerator PlayFx(GameObject fx)
	{
		while(true)
		{
			yield return new WaitForSeconds(0.2f);
			if(fx == null)
			{
				yield break;
			}		
			fx.SetActive(true);
			yield return new WaitForSeconds(GameRuntimeData.loopAnimationTime-0.2f);
			if(fx == null)
			{
				yield break;
			}			
			fx.SetActive(false);
		}
		
	}
	/// <summary>
	/// Rebuilds the role panel from the given role index: name, level over max, hearts, description
	/// and costume list, then the controls for the role's state, namely the max sprite, the upgrade
	/// button, the buy button or the unlock-route button. It reloads the roleInfo field first, so
	/// callers that just changed the role's level or ownership see the new state.
	/// </summary>
	private void SetRoleInfo(int selectRole)
	{

		ClearItemList();

		// Stats use the extra skill of the selected costume; that skill's cooling time is the base
		// for the cooldown labels.
		int index = GameDataMng.UserInfo.costumeSelectList[selectRole];
		int skillID = GameDataMng.GameInfo.CostumeConfigs[index].additionalSkillID;
		
		WeaponData weaponData = GameRuntimeData.GetWeapon(skillID);
		roleInfo = UserInfoUtil.GetOneRoleInfo(selectRole);	

		roleName.text = roleInfo.baseData().nameUI;

		labelMaxLevel.text = string.Format("/{0}",roleInfo.GetMaxLevel().ToString());
		labelCurrentLevel.text = roleInfo.Level.ToString();

		ShowHeartHp();
		roleIntroduce.GetComponent<UILabel>().text = GameDataMng.GameInfo.CostumeConfigs[index].showDescription;

		ShowCostumes(selectRole);

		// At max level only the current values are shown, and the arrows and next-level values are
		// hidden.
		if(roleInfo.Level >= roleInfo.GetMaxLevel())
		{
			m_locked.SetActive(false);
			buttonBuyRole.SetActive(false);
			buttonUpgrade.SetActive(false);
			spriteMax.SetActive(true);
			SetUpgradeInfo(false);
			// The score bonus is a fraction shown as a percent, e.g. 0.15 becomes 15%.
			labelOld2.text = (roleInfo.GetCurrentScoreAdd() * 100f).ToString("0") + "%";
			// Cooldown falls by timeCD for each level above 1: coolingTime 10, level 3 and timeCD
			// 1 give 10 - 2 = 8 seconds.
			float timeAdd = (weaponData.coolingTime - (roleInfo.Level -1) * roleInfo.baseData().timeCD);
			labelOld4.text = timeAdd.ToString("0") + "秒";
		}
		else if(roleInfo.Level < roleInfo.GetMaxLevel())
		{			
			spriteMax.SetActive(false);

			// Below max, unlocked roles get the upgrade button and locked ones the buy button; the
			// unlock check further down may still replace the buy button.
			if(roleInfo.IsUnLock())
			{		
				m_locked.SetActive(false);
				buttonBuyRole.SetActive(false);
				buttonUpgrade.SetActive(true);
			}
			else
			{
				m_locked.SetActive(true);
				buttonBuyRole.SetActive(true);
				buttonUpgrade.SetActive(false);
			}

			int itemId;
			int priceNum;
			float upgradeScore;
			
			GameObject buttonS =  GenericHelper.FindChildByName (buttonUpgrade,"Sprite");
			GameObject buttonL =GenericHelper.FindChildByName (buttonUpgrade,"Label");
			roleInfo.GetUpgradePrice(out itemId,out priceNum);
			roleInfo.GetUpgradeScore(out upgradeScore);
			
			ItemConfig item;
			if (GameDataMng.GameInfo.ItemConfig.TryGetValue(itemId, out item) && item != null)
			{						
					// The upgrade button shows the price item's image and amount, and the
					// new-value labels preview the next level: the score from GetUpgradeScore and
					// a cooldown one timeCD lower, e.g. 8 becomes 7 seconds.
					SetUpgradeInfo(true);
					buttonS.GetComponent<UISprite>().spriteName = item.Image;
					buttonL.GetComponent<UILabel>().text = priceNum.ToString();	
					labelOld2.text = (roleInfo.GetCurrentScoreAdd() * 100f).ToString("0") + "%";			
					labelNew2.text = (upgradeScore * 100f).ToString("0") + "%";
					float timeAdd;
					timeAdd = (weaponData.coolingTime - (roleInfo.Level -1) * roleInfo.baseData().timeCD);
					labelOld4.text = timeAdd.ToString("0") + "秒";
					labelNew4.text = (timeAdd - roleInfo.baseData().timeCD).ToString("0") + "秒";

			}
			else
			{
				Debug.LogError("cannot find item by id: " + itemId);
			}			
		}
		
		// A locked role's unlock condition picks the route: 0 means it is bought with currency, a
		// value under 1000 is shown as a challenge-mode stage and opens the challenge screen, and
		// 1000 or more opens the star reward screen.
		if(!roleInfo.IsUnLock())
		{
			int stageId=roleInfo.GetUnlockCondition();

			

			if(stageId != 0)
			{ 
				m_locked.SetActive(false);
				buttonBuyRole.SetActive(false);
					

				buttonToStageFinite.SetActive(true);
				UILabel number = GenericHelper.FindChildWidgetByName <UILabel>(buttonToStageFinite,"Stage");


				if(stageId<1000)
				{
					if(number)
					{
						number.text = string.Format("通过挑战模式第{0}关后点击礼包解锁",stageId);
					}




					// Assigning onClick replaces the previous handler, so repeated refreshes leave
					// a single click action.
					UIEventListener.Get(buttonToStageFinite).onClick = delegate (GameObject go){
						UIStateManager.share.ToStateChallenge();
					};
				}
				else
				{
					int num = stageId%1000;
					if(number)
					{
						number.text = string.Format("在闯关模式的兑换奖品界面中获得",num);
					}


					UIEventListener.Get(buttonToStageFinite).onClick = delegate (GameObject go){
						UIStateManager.share.ToStateStarReward();
					};
				}
				
			}
			else
			{
				m_locked.SetActive(true);
				buttonBuyRole.SetActive(true);
				buttonToStageFinite.SetActive(false);

				UISprite spriteBuy = GenericHelper.FindChildWidgetByName<UISprite>(buttonBuyRole,"Sprite");
				UILabel labelBuy = GenericHelper.FindChildWidgetByName<UILabel>(buttonBuyRole,"Labelcost");

				// A positive diamond price takes precedence, otherwise the gold price is shown,
				// matching the order in which OnBuyRole charges.
				if(roleInfo.GetPriceDiamond() > 0)
				{
					spriteBuy.spriteName = "diamond";
					labelBuy.text = roleInfo.GetPriceDiamond().ToString();

				}
				else
				{
					spriteBuy.spriteName = "money";
					labelBuy.text = roleInfo.GetPriceGold().ToString();
				}
				


				// Arrows and next-level values stay visible for a role that can be bought.
				SetUpgradeInfo(true);


			}

		}
		else
		{
			buttonToStageFinite.SetActive(false);
		}
		


		
	}
	
	
	
	/// <summary>
	/// Shows or hides the two arrows and the two next-level labels together.
	/// </summary>
	private void SetUpgradeInfo(bool flag)
	{
		arrow2.SetActive(flag);		
		New2.SetActive(flag);
		arrow4.SetActive(flag);
		New4.SetActive(flag);
	}

	
	
	
	// 显示爱心
	private void ShowHeartHp()
	{
		// Reads the heart count through the selectRole field rather than the roleInfo field and
		// writes it to the HP label under Prop1.
		RoleInfo roleInfo = UserInfoUtil.GetOneRoleInfo(selectRole);
		PlayerData data = roleInfo.baseData();
		int hp = data.heart;
		
		if (hpList.Count > 0)
		{
			// Walks backwards so that removing entries does not skip any.
			for (int i = hpList.Count - 1; i >= 0; i--)
			{
				GameObject.Destroy(hpList[i]);
				hpList.Remove(hpList[i]);
			}
		}
		
		hpList.Clear();

		GameObject objProp1 = GenericHelper.FindChildByName(gameObject,"Prop1");
		GameObject objHP = GenericHelper.FindChildByName(objProp1, "HP");
		
		objHP.GetComponent<UILabel>().text = hp.ToString();

	}


	
#endregion

	/// <summary>
	/// Runs after every model spawn; moves the model onto the model UI layer and tints its first
	/// skinned mesh grey.
	/// </summary>
	private void ShowCharater()
	{

		GenericHelper.SetLayer(uiCharater,layer);
		uiCharater.GetComponentInChildren<SkinnedMeshRenderer>().material.color = color;
	}

	private void InitClothesList()
	{


		objGrid = GenericHelper.FindChildByName(gameObject, "UIGrid");
		objTemplate = GenericHelper.FindChildByName(objGrid, "Template_Item");

		clothesList.Clear();

		for (int i = 0; i < 5; i++)
		{
			GameObject itemObject = NGUITools.AddChild(objGrid, objTemplate);
			

			GameObject objSelect = GenericHelper.FindChildByName(itemObject, "Spriteselect");

			GameObject objShopName = GenericHelper.FindChildByName(itemObject, "ShopName");
			GameObject objLabel = GenericHelper.FindChildByName(objShopName, "Label");
			GameObject objCover = GenericHelper.FindChildByName(itemObject, "SuitMask");
			
			
			objSelect.SetActive(false);
			if (i == 0)
			{
				objSelect.SetActive(true);
				objLabel.GetComponent<UILabel>().text = "初始套装";
			}
			else
			{
							
				objCover.SetActive(true);				
				objLabel.GetComponent<UILabel>().text = string.Empty;
			}
			
			itemObject.SetActive(true);
			
			clothesList.Add(itemObject);
		}
		
		objGrid.GetComponent<UIGrid>().repositionNow = true;
	}
	
	private void OnSelectState(GameObject go)
	{
		for (int i = 0; i < clothesList.Count; i++)
		{
			GameObject objSelect = GenericHelper.FindChildByName(clothesList[i],"Spriteselect");
			
			if (clothesList[i] == go)
			{
				objSelect.SetActive(true);
				maskOne.SetActive(i != 0);
				maskTwo.SetActive(i != 0);
			}
			else
			{
				objSelect.SetActive(false);
			}
		}
	}
	
	private void clearClothList()
	{
		for (int i = 0; i < clothesList.Count; i++)
		{
			Destroy(clothesList[i]);
		}
		
		clothesList.Clear();
	}

	/// <summary>
	/// Opens a message box with the given text; on OK, type 1 opens the gold charge page and type 2
	/// the diamond page, while any other type or answer does nothing.
	/// </summary>
	public void createInforTalkLabel(string str, int type)
	{
		MessageBoxData data = new MessageBoxData ();
		data.body = str;
		UIMessageBox.Create (mUIRoot, data, (n) => {
			if (n == MessageBoxData.OK) {
				if(type == 1)
				{
					UIStateManager.share.ToStateCharge(ChargeType.NewGold);
				}
				else if(type == 2)
				{
					UIStateManager.share.ToStateCharge(ChargeType.NewDiamond);
				}
			}
		});
	}

	/// <summary>
	/// Replaces the shared costume icon, then adds one UICostumeItem for each costumeList entry
	/// belonging to the role, meaning keys whose thousands part equals role + 1, so role 1 takes
	/// keys 2000 to 2999. Each item receives the shared widgets it updates and is initialised with
	/// its key and its flag; the grid is repositioned once at the end.
	/// </summary>
	void ShowCostumes (int selectRole)
	{
		if (costumeIcon)
		{
			Destroy(costumeIcon);
		}
		// Each call destroys the old icon and creates a new one; every item built below references
		// this instance.
		costumeIcon = Instantiate(Resources.Load("UI/Prefab/CostumeIcon")) as GameObject;

		GameObject tmpObj = GenericHelper.FindChildByName(uiGrid , "Template_Item");
		

		GameRuntimeData.costumeIconID = GameDataMng.UserInfo.costumeSelectList[selectRole];
		
		GameObject AwesomeUnlock = GenericHelper.FindChildByName (gameObject,"AwesomeUnlock");
		foreach (KeyValuePair<int, bool> c in GameDataMng.UserInfo.costumeList) {
			int itemNum = c.Key / 1000;
			if (itemNum == selectRole + 1)
			{
				GameObject itemObject = NGUITools.AddChild(uiGrid , tmpObj);
				itemObject.SetActive(true);
				UICostumeItem costumeComponent = itemObject.AddComponent<UICostumeItem>();

				costumeComponent.mRoot = mRoot;
				costumeComponent.skillIntroduction = roleIntroduce;
				costumeComponent.characterPiot = characterPiot;
				costumeComponent.costumeIcon = costumeIcon;
				costumeComponent.buttonUpgrade = buttonUpgrade;
				costumeComponent.buttonBuyRole = buttonBuyRole;
				costumeComponent.AwesomeUnlock = AwesomeUnlock;

				costumeComponent.init(c.Key, c.Value);				
				itemList.Add(costumeComponent);
			}
		}
		
		uiGrid.GetComponent<UIGrid>().repositionNow = true;
	}
	
	/// <summary>
	/// Destroys each costume item's object, skipping ones already destroyed, then empties the list.
	/// </summary>
	private void ClearItemList()
	{
		foreach (var item in itemList)
		{
			if (item && item.gameObject)
			{
				GameObject.Destroy(item.gameObject);
			}
		}

		itemList.Clear();
	}
	
	void SetBackGround()
	{
		Background.share.SetBackGround();
	}

	/// <summary>
	/// Steps to the previous role, wrapping 0 to roleAmount - 1, then sends the current model 1000
	/// units left over 2 seconds; iTween destroys it on completion through DestroyPastRole.
	/// </summary>
	public void OnChangeRoleLeft(GameObject go)
	{				
		SelectRole--;
		if(SelectRole < 0)
		{			
			SelectRole = roleAmount - 1;
		}
		
		firstChange = false;
		
		// The old model is moved out from under the pivot first, so it slides on its own and later
		// lookups under the pivot find only the new model.
		GameObject lastRole = GenericHelper.FindChildByPartName(characterPiot,"Character");
		GameObject RolePiot = GenericHelper.FindChildByName(gameObject,"RolePiot");
		lastRole.transform.parent = RolePiot.transform;

		
		Vector3 ToPosition = new Vector3(lastRole.transform.localPosition.x - 1000f,0f,0f);
		
		iTween.MoveTo(lastRole,iTween.Hash("position",ToPosition,"time",2f,"islocal",true,"oncompletetarget",gameObject,"oncomplete","DestroyPastRole","oncompleteparams",lastRole));
		// Set before ChangeRole because InitCharacterModel reads it to choose the entry side.
		judgeDirection = 0;
		
		ChangeRole();
	}

	/// <summary>
	/// Mirror of the left handler: wraps roleAmount - 1 back to 0 and sends the old model out to
	/// the right.
	/// </summary>
	public void OnChangeRoleRight(GameObject go)
	{		
		SelectRole++;
		if(SelectRole >= roleAmount)
		{
			SelectRole = 0;
		}
		
		firstChange = false;
		
		GameObject lastRole = GenericHelper.FindChildByPartName(characterPiot,"Character");
		GameObject RolePiot = GenericHelper.FindChildByName(gameObject,"RolePiot");
		lastRole.transform.parent = RolePiot.transform;
		
		Vector3 ToPosition = new Vector3(lastRole.transform.localPosition.x + 1000f,0f,0f);
		
		iTween.MoveTo(lastRole,iTween.Hash("position",ToPosition,"time",2f,"islocal",true,"oncompletetarget",gameObject,"oncomplete","DestroyPastRole","oncompleteparams",lastRole));
		
		judgeDirection = 1;
		
		ChangeRole();
	}
	

	/// <summary>
	/// Hides every role control so nothing from the previous role shows during the slide, reloads
	/// roleInfo, records the role as selected, then builds the new model. The role's costume
	/// becomes current only if the role is unlocked.
	/// </summary>
	private void ChangeRole()
	{
		m_locked.SetActive(false);
		buttonBuyRole.SetActive(false);
		buttonUpgrade.SetActive(false);
		spriteMax.SetActive(false);
		buttonToStageFinite.SetActive(false);

		roleInfo = UserInfoUtil.GetOneRoleInfo(SelectRole);

		if(roleInfo.IsUnLock())
		{
			GameRuntimeData.currentCostume = GameDataMng.UserInfo.costumeSelectList[SelectRole];
		}

		UserInfoUtil.SelectRole (SelectRole);
		
		// Stops PlayFx and any other coroutine on this component before the background transition
		// starts.
		StopAllCoroutines();
		StartCoroutine(Background.share.OnChangeBackGround());
		GameRuntimeData.currentSelectPeople = SelectRole;//the general state.	

		InitCharacterModel();
		ClearItemList();



	}
	
	/// <summary>
	/// Every write through the property also updates GameRuntimeData.currentSelectPeople; the
	/// direct field writes in Init bypass this.
	/// </summary>
	public int SelectRole{
		get
		{
			
			return this.selectRole;
		}
		set
		{
			this.selectRole = value;
			GameRuntimeData.currentSelectPeople = selectRole;
		}
	}

	/// <summary>
	/// Buys a locked role whose IsLock is 0, charging diamonds when a diamond price is set and gold
	/// otherwise; a shortfall shows the charge prompt. Currency is spent and its change flag set
	/// before BuyRoleInAllSituation, and the save follows.
	/// </summary>
	private void OnBuyRole(GameObject go)
	{
		if(roleInfo.IsUnLock()) 
		{
			return;
		}

		if(roleInfo.IsLock==0) 
		{
			if(roleInfo.GetPriceDiamond() > 0)
			{
				if(GameDataMng.UserInfo.Diamond >= roleInfo.GetPriceDiamond())
				{
					UserInfoUtil.UseDiamond(roleInfo.GetPriceDiamond());
					GameRuntimeData.diamondChange = true;
					BuyRoleInAllSituation(roleInfo);
					UserInfoUtil.Save(null);
				}
				else
				{
					createInforTalkLabel("钻石不足，是否去购买钻石？", 2);
					return ;
				}
			}
			else
			{
				if(GameDataMng.UserInfo.Gold >= roleInfo.GetPriceGold())
				{
					UserInfoUtil.UseGold(roleInfo.GetPriceGold());
					GameRuntimeData.goldChange = true;
					BuyRoleInAllSituation(roleInfo);
					UserInfoUtil.Save(null);
				}
				else
				{
					createInforTalkLabel("金币不足，是否去购买金币？", 1);
					return ;
				}
			}

		}
	}				
	
	/// <summary>
	/// Grants the role unless its base costume, key (role + 1) * 1000, is already owned, e.g. 1000
	/// for role 0. Switching the unlock effect off and then on restarts it; the role gets its first
	/// level, the panel is rebuilt and the base costume is marked owned.
	/// </summary>
	private void BuyRoleInAllSituation(RoleInfo roleInfo)
	{
		// 装备按钮判断
		if (GameDataMng.UserInfo.costumeList[(SelectRole + 1) * 1000]) {
			return;
		}

		fx_unlock.SetActive(false);
		fx_unlock.SetActive(true);
		m_locked.SetActive (false);
		buttonBuyRole.SetActive (false);
		buttonUpgrade.SetActive (true);
		
		UserInfoUtil.AddCharacter(roleInfo);
		
		roleInfo.AddOneLevel();
		SetRoleInfo (selectRole);
		UIStateManager.share.ShowCommon();
		
		GameRuntimeData.currentCostume = GameDataMng.UserInfo.costumeSelectList[SelectRole];

		GameDataMng.UserInfo.costumeList[(SelectRole+1)*1000] = true;

		// Only diamond unlocks are reported as purchases.
		if(roleInfo.GetPriceDiamond() > 0)
		{
			TalkingDataHelper.OnPurchaseItem("解锁角色： " + roleInfo.GetNameUI() , 1 , roleInfo.GetPriceDiamond());
		}

	}

	private void SetBuyRoleState()
	{

	}


	
	/// <summary>
	/// Called by name from iTween when the old model finishes sliding out.
	/// </summary>
	private void DestroyPastRole(GameObject go)
	{
		Destroy(go);
	}

	/// <summary>
	/// Writes the costume chosen on this screen back to user data and saves, but only when it
	/// differs, so an unchanged selection causes no save.
	/// </summary>
	private void OnDisable()
	{
		// 如果套装有变化
		if (GameDataMng.UserInfo.currentSelectCostume != GameRuntimeData.currentCostume) {
			GameDataMng.UserInfo.currentSelectCostume = GameRuntimeData.currentCostume;
			UserInfoUtil.Save(null);
		}
	}


}
