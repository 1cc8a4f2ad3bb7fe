/*
 * Drives one treasure-chest entry of a menu. init reads the chest's config by id, fills in icon,
 * name, price and description, and binds the button either to opening a free in-game chest or to
 * buying one with diamonds or gold. Both paths end in TreasureInUI, which draws rewards, flies a
 * chest prefab to the centre and, when that tween ends, plays an effect and reveals one reward
 * card per result. buttonAll then steps through skip, dismiss, an optional decoration panel and a
 * reset. The isTreasureTime flag blocks a second reveal until that reset.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UITreausre : MonoBehaviour 
{
	/// <summary>
	/// Values are the chest ids used as keys in treasureConfig; id % 1000 turns them into the index
	/// 0 to 3 used for effect names and draw ratios.
	/// </summary>
	private enum TreasureType
	{
		treasureInGame = 1000,
		normalTreasure = 1001,
		goldTreasure = 1002,
		diamondTreasure = 1003,
	}

	private UITexture pIcon;
	//icon背后的光效
	private UITexture pIconBG;
	private GameObject treasureName;
	private GameObject description;
	/// <summary>
	/// Config key of this chest; must be set before init, which reads treasureConfig[id] and
	/// compares it against TreasureType.
	/// </summary>
	[HideInInspector] public int id;
	private TreasureData treasureData;
	/// <summary>
	/// Panel root holding buttonAll, TreasureContent and the flying chest; must be set before Start
	/// or init runs, since both look up children under it.
	/// </summary>
	[HideInInspector] public GameObject mRoot;
	private UILabel todayTimes;							//今日限免
	private UILabel treasureAmount;						//宝箱数量
	private Vector3 positionFrom;
	private GameObject buttonAll;
	

	private Vector3 rewardItemPositionFrom;
	private GameObject treasureContent;
	
	private GameObject buttonSell;						//购买按钮
	/// <summary>
	/// Number of SetTreasureContents draws made for a diamond chest; every other chest draws once.
	/// </summary>
	private int loopTimes = 9;				//展示开启的时候循环的次数
	private float rewartItemPositionOffsetX;
	private float rewartItemPositionOffsetY;
	/// <summary>
	/// Seconds between reward cards appearing, and also each card's tween duration.
	/// </summary>
	private float effectOffset = 0.5f;
	/// <summary>
	/// Up to this many rewards use the small background and a single row; more use the big
	/// background and rows of four.
	/// </summary>
	private int kRowLimit = 4;					//每一行的数量限制
	private GameObject smallBackGround;
	private GameObject bigBackGround;
	private GameObject spriteBackGround;
	private float spriteWidth;			//background宽度
	private float spriteHeight;			//background高度
	/// <summary>
	/// Set when a draw produced decorations; makes ClearMRootChild show the decoration panel before
	/// resetting.
	/// </summary>
	private bool hasDecorationComposed;
	/// <summary>
	/// True from TreasureInUI until the result is dismissed; TreasureInUI returns early while it is
	/// set.
	/// </summary>
	private bool isTreasureTime;
	
	/// <summary>
	/// Caches child widgets; the description label falls back to the child "pName" when no
	/// "Description" is found.
	/// </summary>
	void Start()
	{
		GameObject icon = GenericHelper.FindChildByName(gameObject, "Icon", true);
		pIconBG = icon.GetComponent<UITexture>();
        pIcon = GenericHelper.FindChildWidgetByName<UITexture>(icon, "PIcon", true);
		treasureName = GenericHelper.FindChildByName(gameObject, "Name", true);
		description = GenericHelper.FindChildByName(gameObject, "Description", true);
        if (description == null)
        {
            description = GenericHelper.FindChildByName(gameObject, "pName", true);
        }

		buttonSell = GenericHelper.FindChildByName(gameObject, "Button - Sell", true);

		buttonAll = GenericHelper.FindChildByName(mRoot, "buttonAll", true);
	}

	/**
	 * 对宝箱数据的处理
	 * */
	public void init()
	{
		// Called directly so the cached widgets exist before init uses them; a later Unity call to
		// Start only repeats the lookups.
		Start();
		treasureData = GameDataMng.GameInfo.treasureConfig[id];
		
		//conifg配置的宝箱Icon image图片
		string treasureIcon = string.Format("UI/MainMenu/{0}", treasureData.treasureSpriteName);
		Texture treasure = Resources.Load(treasureIcon) as Texture;
		pIcon.mainTexture = treasure;
		
		//conifg配置的宝箱Icon背后的光效
		string treasureBGIcon = string.Format("UI/MainMenu/{0}", treasureData.treasureBGSpriteName);
		Texture treasureBG = Resources.Load(treasureBGIcon) as Texture;
		pIconBG.mainTexture = treasureBG;

		//background的图片资源
		treasureContent = GenericHelper.FindChildByName(mRoot, "TreasureContent", true);
		smallBackGround = GenericHelper.FindChildByName(treasureContent, "SmallBackGround", true);
		bigBackGround = GenericHelper.FindChildByName(treasureContent, "BigBackGround", true);

		string desInfo = treasureData.description;
		// Config text holds the two characters backslash and n; they become real line breaks for
		// the label.
		desInfo = desInfo.Replace("\\n", "\n");
			
		// The free in-game chest shows a stock count and opens on click; every other chest shows a
		// price and is bought on click.
		if (id == (int)TreasureType.treasureInGame)
		{
			treasureAmount = GenericHelper.FindChildWidgetByName<UILabel>(gameObject, "Amount", true);
			if (treasureAmount)
			{
				treasureAmount.text = GameDataMng.UserInfo.treasureInGame.ToString();
			}

			UIStateManager.share.ShowCommon(true);
			GameObject ogo = GenericHelper.FindChildByName(gameObject, "Button - Sell", true);
			UIEventListener.Get(ogo).onClick = OnOpenTreasure;
			description.GetComponent<UILabel>().text = desInfo;
		}
		else
		{
			// Only the normal chest has a daily limit, shown from normalTreasureTimes.
			if (id == (int)TreasureType.normalTreasure)
			{
				GameObject go = GenericHelper.FindChildByName(gameObject, "TodayReminder", true);
                go.SetActive(true);
				todayTimes = GenericHelper.FindChildWidgetByName<UILabel>(go, "Times", true);
				todayTimes.text = GameDataMng.UserInfo.normalTreasureTimes.ToString();
			}
			
			treasureName.GetComponent<UILabel>().text = treasureData.name;
			UISprite sprite = GenericHelper.FindChildWidgetByName<UISprite>(buttonSell, "money", true);
			// buyingType 0 shows the diamond icon and 1 the money icon; any other value leaves the
			// sprite unchanged.
			if (treasureData.buyingType == 0)
			{
				sprite.spriteName = "diamond";
			}
			else if (treasureData.buyingType == 1)
			{
				sprite.spriteName = "money";
			}
			
			UILabel label = GenericHelper.FindChildWidgetByName<UILabel>(buttonSell, "price", true);
			label.text = treasureData.buyingAmount.ToString();
			UIEventListener.Get(buttonSell).onClick = OnBuyTreasure;
			description.GetComponent<UILabel>().text = desInfo;
		}
	}

	/**
	 * 打开所有宝箱
	 * */
	void OnOpenTreasure(GameObject go)
	{
		// A stock of zero or less only shows a single-button message, and nothing is consumed.
		if (GameDataMng.UserInfo.treasureInGame <= 0)
		{
			string openTips = "没有剩余的免费宝箱， 可从游戏中获得";
			MessageBoxData msgData = new MessageBoxData()
			{
				body = openTips,
				Single = true
			};
			UIMessageBox.Create(mRoot, msgData);
		}
		else
		{
			ClearList();
			// One chest is consumed and saved here; e.g. a stock of 3 becomes 2 and the Amount
			// label shows 2.
			GameDataMng.UserInfo.treasureInGame--;
			if (GameDataMng.UserInfo.treasureInGame <= 0)
			{
				GameDataMng.UserInfo.treasureInGame = 0;
			}
			
			if (treasureAmount)
			{
				treasureAmount.text = GameDataMng.UserInfo.treasureInGame.ToString();
			}

			// Start point of the chest flight for this entry; normal chests start from y 135 and
			// gold or diamond ones from y -130, all ending at (0, 47).
			positionFrom = new Vector3(-340f, 400f, 0f);

			TreasureInUI(positionFrom);

			UserInfoUtil.Save();
		}
	}

	/**
	 * 购买宝箱的时候的费用
	 * */
	void OnBuyTreasure(GameObject go)
	{
		// Normal chests are also gated by the remaining daily count; the checks below split on
		// buyingType, where 0 pays in diamonds and any other value in gold.
		if (id == (int)TreasureType.normalTreasure)
		{
			if (GameDataMng.UserInfo.normalTreasureTimes > 0)
			{
				if (treasureData.buyingType == 0)
				{
					// The balance is checked before anything changes; on success the daily mission
					// is marked, the price deducted, and only diamond purchases raise
					// drawByDiamondTimes.
					if (GameDataMng.UserInfo.Diamond >= treasureData.buyingAmount)
					{
						//每日任务
                        GameDataMng.UserInfo.activeAmountInfos[6].isFinish = true;
                        GameRuntimeData.SetDailyMission("DrawTreasure", 1);
						//扣除钻石
						UserInfoUtil.UseDiamond(treasureData.buyingAmount);
						//用钻石抽取的宝箱累积次数加1
						GameDataMng.UserInfo.activityRecordInfo.drawByDiamondTimes++;
						SaveNormalTreasure(treasureData.buyingType);
					}
					else
					{
						// Not enough diamonds: a two-button box whose OK answer switches to the
						// diamond charge screen; nothing is deducted.
						MessageBoxData msgData = new MessageBoxData()
						{
							body = "钻石不足，是否去充值",
						};
						UIMessageBox.Create(mRoot, msgData, delegate (int n)
						{
							if (n == MessageBoxData.OK)
							{
								UIStateManager.share.ToStateCharge(ChargeType.NewDiamond);
							}
						});
					}
				}
				else
				{
					if (GameDataMng.UserInfo.Gold >= treasureData.buyingAmount)
					{
						//每日任务
                        GameDataMng.UserInfo.activeAmountInfos[6].isFinish = true;
                        GameRuntimeData.SetDailyMission("DrawTreasure", 1);
						//扣除金币
						UserInfoUtil.UseGold(treasureData.buyingAmount);
						SaveNormalTreasure(treasureData.buyingType);
					}
					else
					{
						MessageBoxData msgData = new MessageBoxData()
						{
							body = "金币不足，是否去充值",
						};
						UIMessageBox.Create(mRoot, msgData, delegate (int n)
						{
							if (n == MessageBoxData.OK)
							{
								UIStateManager.share.ToStateCharge(ChargeType.NewGold);
							}
						});
					}
				}
			}
			else
			{
				string buyTips = "已到今日购买次数上限， 无法购买";
				MessageBoxData msgData = new MessageBoxData()
				{
					body = buyTips,
					Single = true
				};
				// Daily limit reached; this box is parented to SceneState.mUIRoot instead of
				// mRoot.
				UIMessageBox.Create(SceneState.mUIRoot, msgData);
			}
		}
		else
		{
			// Gold, diamond and any other chest follow the same payment rules without a daily
			// limit, then continue in SaveOtherTreasure.
			if (treasureData.buyingType == 0)
			{
				if (GameDataMng.UserInfo.Diamond >= treasureData.buyingAmount)
				{
					//每日任务
                    GameDataMng.UserInfo.activeAmountInfos[6].isFinish = true;
                    GameRuntimeData.SetDailyMission("DrawTreasure", 1);
					//扣除钻石
					UserInfoUtil.UseDiamond(treasureData.buyingAmount);
					//用钻石抽取的宝箱累积次数加1
					GameDataMng.UserInfo.activityRecordInfo.drawByDiamondTimes++;
					SaveOtherTreasure(treasureData.buyingType);
				}
				else
				{
					MessageBoxData msgData = new MessageBoxData()
					{
						body = "钻石不足，是否去充值",
					};
					UIMessageBox.Create(mRoot, msgData, delegate (int n)
					{
						if (n == MessageBoxData.OK)
						{
							UIStateManager.share.ToStateCharge(ChargeType.NewDiamond);
						}
					});
				}
			}
			else
			{
				if (GameDataMng.UserInfo.Gold >= treasureData.buyingAmount)
				{
					//每日任务
                    GameDataMng.UserInfo.activeAmountInfos[6].isFinish = true;
                    GameRuntimeData.SetDailyMission("DrawTreasure", 1);

					//扣除金币
					UserInfoUtil.UseGold(treasureData.buyingAmount);
					SaveOtherTreasure(treasureData.buyingType);
				}
				else
				{
					MessageBoxData msgData = new MessageBoxData()
					{
						body = "金币不足，是否去充值",
					};
					UIMessageBox.Create(mRoot, msgData, delegate (int n)
					{
						if (n == MessageBoxData.OK)
						{
							UIStateManager.share.ToStateCharge(ChargeType.NewGold);
						}
					});
				}
			}
		}
		
	}

	/**
	 * 用普通宝箱抽取的抽取记录和UI展示
	 * */
	void SaveNormalTreasure(int buyingType)
	{
		// Purchase analytics are sent only for diamond payments, with quantity 1 and the price.
		if (buyingType == 0)
		{
			TalkingDataHelper.OnPurchaseItem(treasureData.name, 1, treasureData.buyingAmount);
		}
		// Decremented only after payment succeeded; e.g. 2 remaining becomes 1.
		GameDataMng.UserInfo.normalTreasureTimes--;
		
		SaveNomalTreasureTimes();
	}

	/**
	 * 保存普通宝箱的抽取次数
	 * */
	void SaveNomalTreasureTimes()
	{
		// todayTimes is set up by init only for the normal chest, and only the normal chest
		// reaches this method.
		todayTimes.text = GameDataMng.UserInfo.normalTreasureTimes.ToString();
		positionFrom = new Vector3(-340f, 135f, 0f);
		
		TreasureInAllSituation(positionFrom);
	}

	/**
	 * 用其他宝箱抽取的抽取记录和UI展示
	 * */
	void SaveOtherTreasure(int buyingType)
	{
		if (buyingType == 0)
		{
			TalkingDataHelper.OnPurchaseItem(treasureData.name, 1, treasureData.buyingAmount);
		}
		// Any other id keeps the previous positionFrom.
		if (id == (int)TreasureType.goldTreasure)
		{
			positionFrom = new Vector3(-340f, -130f, 0f);
		}
		else if (id == (int)TreasureType.diamondTreasure)
		{
			positionFrom = new Vector3(-340f, -130f, 0f);
		}
		
		TreasureInAllSituation(positionFrom);
	}

	/**
	 * 开启钻石宝箱和金币宝箱展示
	 * */
	void TreasureInAllSituation(Vector3 from)
	{
		// Lists are emptied before the draw, and user data is saved after TreasureInUI has made
		// the draw.
		ClearList();
		UIStateManager.share.ShowCommon(true);
		TreasureInUI(from);

		UserInfoUtil.Save();
	}

	/// <summary>
	/// Draws the rewards through GameInfo and sizes the result background; the reveal then reads
	/// uiNameList, uiSpriteNameList and uiPropAmountList by the same index.
	/// </summary>
	private void GetTreasureReward(int treasureID)
	{
		//静态类中对宝箱抽选奖励的list的权重的控制
		GameDataMng.GameInfo.ClearAllUIList();
		Dictionary<int, int> weight = new Dictionary<int, int>();
		int totalRate = 0;
		int index = 0;

		// Builds the plan id to weight table and its total for the matching entry, e.g. weights
		// 60, 30 and 10 give totalRate 100; Dictionary.Add throws if one entry lists a plan id
		// twice, and index stays 0 when no entry matches.
		foreach (KeyValuePair<int, TreasureDrawData> kvp in GameDataMng.GameInfo.treasureDrawConfig)
		{
			if (kvp.Key == treasureID)
			{
				index = kvp.Key % 1000;
				int plansCount = kvp.Value.Plans.Count;
				for (int i = 0; i < plansCount; i++)
				{
					int rate = kvp.Value.Plans[i].Weight;
					totalRate += rate;

					// This local id is the plan id and hides the chest id field inside the loop.
					int id = kvp.Value.Plans[i].ID;
					weight.Add(id, rate);
				}
				//此处需要break，保证weight中，同一种宝箱抽取只添加一次
				break;
			}
		}

		//抽取宝箱时增加水晶球
		if (treasureID > (int)TreasureType.treasureInGame && treasureID < 2000)
		{
			// Only ids 1001 to 1999 get crystal balls, so the in-game chest (1000) gets none; the
			// amount comes from entry 0's Ratios at this chest's index, e.g. Ratios[2] for the
			// gold chest.
			int ballNum = GameDataMng.GameInfo.treasureDrawConfig[0].Ratios[index].Number;
			UserInfoUtil.AddCrystalBall(ballNum);
			GameDataMng.GameInfo.SetAllUIList(GameDataMng.GameInfo.treasureDrawConfig[0], ballNum, false);			
		}

		//特殊处理，针对钻石宝箱可以多次抽选下载奖品
		if (treasureID == (int)TreasureType.diamondTreasure)
		{
			// The diamond chest also adds fragments from entry -7 and runs the weighted draw
			// loopTimes (9) times instead of once.
			int fragNum = GameDataMng.GameInfo.treasureDrawConfig[-7].Ratios[index].Number;
			UserInfoUtil.AddCommonFragment(fragNum);
			GameDataMng.GameInfo.SetAllUIList(GameDataMng.GameInfo.treasureDrawConfig[-7], fragNum, false);
			for (int i = 0; i < loopTimes; i++)
			{
				GameDataMng.GameInfo.SetTreasureContents(totalRate, weight, index);		
			}		
		}
		else
		{
			GameDataMng.GameInfo.SetTreasureContents(totalRate, weight, index);		
		}
		
		// Any decorations recorded during the draw mark both this view and the saved user data.
		if (GameRuntimeData.decorationID.Count > 0)
		{
			hasDecorationComposed = true;
			GameDataMng.UserInfo.hasDecorationComposed = true;
		}


		int count = GameRuntimeData.uiNameList.Count;

		// More than kRowLimit rewards, e.g. 9, use the big background; its sprite size drives the
		// card layout in SetTween and SkipRewardTween.
		if (count > kRowLimit)
		{
			//result background
			spriteBackGround = GenericHelper.FindChildByName(bigBackGround, "Spritebg", true);
			spriteWidth = spriteBackGround.GetComponent<UISprite>().width;
			spriteHeight = spriteBackGround.GetComponent<UISprite>().height;
		}
		else
		{
			spriteBackGround = GenericHelper.FindChildByName(smallBackGround, "Spritebg", true);
			spriteWidth = spriteBackGround.GetComponent<UISprite>().width;
			spriteHeight = spriteBackGround.GetComponent<UISprite>().height;
		}		
	}

	/// <summary>
	/// Entry point of every reveal; the draw runs before the chest prefab is created, so the reward
	/// count is known when cards are laid out.
	/// </summary>
	void TreasureInUI(Vector3 from)
	{
		if (isTreasureTime)
		{
			return;
		}
		
		isTreasureTime = true;

		buttonAll.SetActive(true);

		//开箱
		GetTreasureReward(id);

		//开箱子
		GameObject go = Instantiate(Resources.Load("UI/Prefab/TreasureBox")) as GameObject;
		UITexture texture = go.GetComponent<UITexture>();
		texture.mainTexture = pIcon.mainTexture;
		// Assigning a parent keeps world scale by changing localScale, so the prefab's own local
		// scale is saved and restored.
		Vector3 treasureScale = go.transform.localScale;
		go.transform.parent = mRoot.transform;
		go.transform.localScale = treasureScale;
		
		TweenPosition tweenPosition = go.GetComponent<TweenPosition>();
		tweenPosition.from = from;
        tweenPosition.to = new Vector3(0f, 47f, 0f);
		// When the flight ends NGUI sends the message "OnOpenTreasure1" to this object, so that
		// method name must not change.
		tweenPosition.eventReceiver = gameObject;
		tweenPosition.callWhenFinished = "OnOpenTreasure1";
	}


	//-------------打开宝箱的动画-----------------------
	void OnOpenTreasure1()
	{
		// Matched by part of the name because the instance is a clone of the TreasureBox prefab.
		GameObject mGo = GenericHelper.FindChildByPartName(mRoot, "TreasureBox", true);
		mGo.GetComponent<UITexture>().enabled = false;

		//播放宝箱动画
		int index = id % (int)TreasureType.treasureInGame;
		GameObject sGo = GenericHelper.FindChildByName(mGo, "fx_ui_treasure0" + index, true);
		sGo.SetActive(true);
		sGo.GetComponent<ParticleSystem>().Play();

		// Both coroutines start together: one spawns the cards, the other waits until they have
		// settled and then rebinds buttonAll.
		StartCoroutine(TreasureEffect(mGo));
		StartCoroutine(WaitForEffectEnd());
	}
	//-------------打开宝箱的动画end-----------------------

	/**
	 * 打开宝箱
	 * */
	IEnumerator TreasureEffect(GameObject go)
	{
		// Gives the opening effect 0.8 s, then starts one staggered SetTween per reward.
		yield return new WaitForSeconds(0.8f);
		
		int count = GameRuntimeData.uiNameList.Count;
		for (int i = 0; i < count; i++)
		{
			GameObject test = Resources.Load("UI/Prefab/Test1") as GameObject;
			test.transform.localScale = Vector3.one;
			test.transform.localPosition = go.transform.localPosition;
			
			StartCoroutine(SetTween(i, test, count));		

			// Only the diamond chest can skip the animation, and only when at least one reward
			// exists.
			if (i == 0 && id == (int)TreasureType.diamondTreasure)
			{
				UIEventListener.Get(buttonAll).onClick = delegate (GameObject tem)
				{
					SkipRewardTween();
				};
			}
		}
		if (count > kRowLimit)
		{
			bigBackGround.SetActive(true);
		}
		else
		{
			smallBackGround.SetActive(true);
		}
	}
	
	/**
	 * 动画期间点击屏幕跳转到结果页面
	 * */
	IEnumerator WaitForEffectEnd()
	{
		int count = GameRuntimeData.uiNameList.Count;
		// Card i appears at 0.8 + 0.5·i s and moves for 0.5 s, so the last lands at 0.8 +
		// 0.5·count; this waits 0.5 s longer, e.g. 6.3 s for 10 cards, then replaces any skip
		// binding with dismiss.
		yield return new WaitForSeconds((count + 1) * effectOffset + 0.8f);
		
		UIEventListener.Get(buttonAll).onClick = ClearMRootChild;
	}

	
	/// <summary>
	/// Adds card i under treasureContent after an i·0.5 s delay, fills sprite, amount and name from
	/// the lists at index i, and sets the shared layout fields SetTweenPosition reads.
	/// </summary>
	IEnumerator SetTween(int i, GameObject test, int count)
	{
		yield return new WaitForSeconds(effectOffset * i);
		GameObject tempItem = NGUITools.AddChild(treasureContent, test);
		tempItem.SetActive(true);

		UISprite sprite = tempItem.GetComponent<UISprite>();
		if (sprite)
		{
			sprite.spriteName = GameRuntimeData.uiSpriteNameList[i];
		}

		UILabel label = GenericHelper.FindChildWidgetByName<UILabel>(tempItem, "Info", true);
		UILabel nameLabel = GenericHelper.FindChildWidgetByName<UILabel>(tempItem, "Name", true);
		
		if (label)
		{  
			int number = GameRuntimeData.uiPropAmountList[i];
			label.text = string.Format("X {0}", number);
		}

		if (nameLabel)
		{
			string UIName = GameRuntimeData.uiNameList[i];
			nameLabel.text = UIName;			
		}

		//对奖品展示界面的调整改动rewardItemPositionFrom相关的变量
		float originX = spriteWidth / 2;
		float originY = spriteHeight / 2;
		if (count < kRowLimit)
		{
			rewartItemPositionOffsetX = spriteWidth / (count + 1);
			rewardItemPositionFrom = new Vector3(-originX + rewartItemPositionOffsetX, 0f, 0f);
		}
		else if (count == kRowLimit)
		{
			// Exactly four cards use width/5 spacing, shifted 35 to the left.
			rewartItemPositionOffsetX = spriteWidth / (count + 1);
			rewardItemPositionFrom = new Vector3(-originX + rewartItemPositionOffsetX - 35, 0f, 0f);
		}
		else if (count > kRowLimit)
		{
			// For more than four, spacing is (width-50)/6 plus 65, e.g. width 650 gives 165, and
			// each row of four sits 360 lower; count/kRowLimit is integer division and at least 1
			// here.
			rewartItemPositionOffsetX = (spriteWidth - 50) / (kRowLimit + 2);
            rewartItemPositionOffsetY = (spriteHeight - 50) / (count / kRowLimit);			
			float y = (i / kRowLimit) * 360;
			rewardItemPositionFrom = new Vector3(-originX + rewartItemPositionOffsetX, originY - rewartItemPositionOffsetY / 2 - y, 0f);
			rewartItemPositionOffsetX += 65;
		}

		SetTweenPosition(i, tempItem, count);
	}

	/**
	 * 给宝箱道具设置位移和Rotation动画
	 */
	void SetTweenPosition(int i, GameObject go, int count)
	{
		TweenPosition tweenPosition = go.GetComponent<TweenPosition>();
		tweenPosition.from = go.transform.localPosition;
		if (count <= kRowLimit)
		{
			tweenPosition.to = new Vector3(rewardItemPositionFrom.x + i * rewartItemPositionOffsetX, rewardItemPositionFrom.y, rewardItemPositionFrom.z);
		}
		else
		{
			if ((i % kRowLimit) != 0)
			{
				tweenPosition.to = new Vector3(rewardItemPositionFrom.x + (i % kRowLimit) * rewartItemPositionOffsetX, rewardItemPositionFrom.y, rewardItemPositionFrom.z);
			}
			else
			{
				tweenPosition.to = rewardItemPositionFrom;
				rewardItemPositionFrom = new Vector3(rewardItemPositionFrom.x, rewardItemPositionFrom.y - rewartItemPositionOffsetY, rewardItemPositionFrom.z);
			}
		}
		// Matches the stagger, so each card lands as the next one appears.
		tweenPosition.duration = effectOffset;
	}

	/**
	 * 关闭卡包的界面
	 * */
	void ClearMRootChild(GameObject go)
	{
		// Matched by substring so cloned card names still match.
		foreach (Transform transform in treasureContent.transform)
		{
			if (transform.name.Contains("Test1"))
			{
				Destroy(transform.gameObject);
			}
		}
		
		smallBackGround.SetActive(false);
		bigBackGround.SetActive(false);

		GameObject mGo = GenericHelper.FindChildByPartName(mRoot, "TreasureBox", true);
        Destroy(mGo);
        
		// With decorations, isTreasureTime stays set and buttonAll now leads to ClearDecoration,
		// which finishes the reset.
		if (hasDecorationComposed)
		{
			hasDecorationComposed = false;
			GameObject container = GenericHelper.FindChildByName(mRoot, "ComposeDecoration", true);
			GameObject grid = GenericHelper.FindChildByName(container, "DecorationGrid", true);
			GameObject decorationUI = GenericHelper.FindChildByName(grid, "DecorationUI", true);
			int count = GameRuntimeData.decorationID.Count;
			container.SetActive(true);
			for (int i = 0; i < count; i++)
			{
				// One clone of the DecorationUI template per decoration id, labelled and given a
				// sprite from treasureDrawConfig at that id.
				GameObject instance = NGUITools.AddChild(grid, decorationUI);
				instance.SetActive(true);

				GameObject nameUI = GenericHelper.FindChildByName(instance, "name", true);	
				int id = GameRuntimeData.decorationID[i];
				nameUI.GetComponent<UILabel>().text = GameDataMng.GameInfo.treasureDrawConfig[id].name;
				string spriteImage = GameDataMng.GameInfo.treasureDrawConfig[id].spriteName;
				UISprite sprite = GenericHelper.FindChildWidgetByName<UISprite>(nameUI,"Sprite", true);
				
				sprite.spriteName = spriteImage;
			}
			
			// Asks UIGrid to lay out the newly added entries.
			grid.GetComponent<UIGrid>().repositionNow = true;

			UIEventListener.Get(buttonAll).onClick = ClearDecoration;
			
			GameObject toStateDress = GenericHelper.FindChildByName(container, "ToStateDecoration", true);
			UIEventListener.Get(toStateDress).onClick = ToStateDecoration;
		}
		else 
		{
			// Without decorations the view is ready for the next chest: lists cleared, guard
			// lifted, buttonAll unbound and hidden.
			ClearList();
			isTreasureTime = false;
			UIEventListener.Get(buttonAll).onClick = null;
			buttonAll.SetActive(false);
		}
	}


	/// <summary>
	/// Second dismiss, reached only from the decoration panel.
	/// </summary>
	void ClearDecoration(GameObject go)
	{
		GameObject container = GenericHelper.FindChildByName(mRoot, "ComposeDecoration", true);
		GameObject grid = GenericHelper.FindChildByName(container, "DecorationGrid", true);	
		foreach (Transform transform in grid.transform)
		{
			// Only active entries are destroyed, so an inactive template with the same name stays
			// for the next draw.
			if (transform.name.Contains("DecorationUI") && transform.gameObject.activeInHierarchy)
			{
				Destroy(transform.gameObject);
			}
		}

		container.SetActive(false);
		UIEventListener.Get(buttonAll).onClick = null;
		buttonAll.SetActive(false);
		isTreasureTime = false;
		ClearList();
	}


	/**
	 * 如果在抽卡片总过程中突然点击按钮，需要直接跳转到最后展示的界面
	 * */
	private void SkipRewardTween()
	{
		// Stops pending SetTween calls and WaitForEffectEnd, so this method binds the dismiss
		// handler itself at the end.
		StopAllCoroutines();
		foreach (Transform transform in treasureContent.transform)
		{
			if (transform.name.Contains("Test1") || transform.name.Contains("TreasureBox"))
			{
				Destroy(transform.gameObject);
			}
		}

		int count = GameRuntimeData.uiNameList.Count;
		// Rebuilds every card with its tweens disabled and places it at once, always with the
		// multi-row formula whatever the count.
		for (int i = 0; i < count; i++)
		{
			GameObject test = Resources.Load("UI/Prefab/Test1") as GameObject;
			GameObject instItem = NGUITools.AddChild(treasureContent, test);
			instItem.transform.localScale = Vector3.one;

			UISprite mSprite = instItem.GetComponent<UISprite>();
			if (mSprite)
			{
				mSprite.spriteName = GameRuntimeData.uiSpriteNameList[i];
			}

			UILabel mLabel = GenericHelper.FindChildWidgetByName<UILabel>(instItem, "Info", true);
			UILabel nameLabel = GenericHelper.FindChildWidgetByName<UILabel>(instItem, "Name", true);
			if (mLabel)
			{ 
				int number = GameRuntimeData.uiPropAmountList[i];
				mLabel.text = string.Format("X {0}", number);
			}
			if (nameLabel)
			{
				string UIName = GameRuntimeData.uiNameList[i];
				nameLabel.text = UIName;			
			}

			TweenRotation mTweenRotation = instItem.GetComponent<TweenRotation>();
			if (mTweenRotation)
			{
				mTweenRotation.enabled = false;
			}
			
			TweenPosition mTweenPosition = instItem.GetComponent<TweenPosition>();
			if (mTweenPosition)
			{
				mTweenPosition.enabled = false;
			}

			TweenScale mTweenScale = instItem.GetComponent<TweenScale>();
			if (mTweenScale)
			{
				mTweenScale.enabled = false;
			}

			float originX = spriteWidth / 2;
			float originY = spriteHeight / 2;
			rewartItemPositionOffsetX = (spriteWidth - 50) / (kRowLimit + 2);
			rewartItemPositionOffsetY = (spriteHeight - 50) / (count / kRowLimit);
			float y = (i / kRowLimit) * 360;
			rewardItemPositionFrom = new Vector3(-originX + rewartItemPositionOffsetX, originY - rewartItemPositionOffsetY / 2 - y, 0f);
			rewartItemPositionOffsetX += 65;

			if ((i % kRowLimit) != 0)
			{
				instItem.transform.localPosition = new Vector3(rewardItemPositionFrom.x + (i % kRowLimit) * rewartItemPositionOffsetX, rewardItemPositionFrom.y, rewardItemPositionFrom.z);
			}
			else
			{
				instItem.transform.localPosition = rewardItemPositionFrom;
				rewardItemPositionFrom = new Vector3(rewardItemPositionFrom.x, rewardItemPositionFrom.y - rewartItemPositionOffsetY, rewardItemPositionFrom.z);
			}
		}

		UIEventListener.Get(buttonAll).onClick = ClearMRootChild;
	}

	void ClearList()
	{
		GameDataMng.GameInfo.ClearAllUIList();
	}

	/**
	 * 跳转到装扮界面
	 * */
	void ToStateDecoration(GameObject go)
	{
		UIStateManager.share.ToStateDecoration();
	}
}
