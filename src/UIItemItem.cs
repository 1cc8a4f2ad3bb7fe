/*
 * Drives one shop entry for a skill item. Start caches the widgets once, and Init fills them from
 * a SkillData, chooses diamond or gold pricing, and wires the buy button to OnButtonBuy or, for
 * the random-skill entry, to OnBuyRandomSkill. A normal purchase deducts currency, then
 * SetBuyingSituation adds items up to the hold cap. A random purchase deducts currency, then
 * SkillRandom and JudegRandom draw a weighted skill into UserInfo.randomSkillID and show it on the
 * BottomBuyAdd panel. buyingtype, set by Init, decides which currency every later purchase uses.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIItemItem : MonoBehaviour
{
	private UILabel				nameLabel				= null;
	private UILabel				contentLabel			= null;
	private UILabel				holdLabel				= null;	

	private UILabel				amountLabel				= null;
	private UISprite			iconSprite				= null;

	private GameObject			itemButton				= null;
	private GameObject			reward					= null;
	private GameObject			itemNumber				= null;
	private GameObject			itemPlayerNumber		= null;
	private GameObject			wishButton				= null;
	private GameObject			buyingAmount			= null;
	private GameObject			buyingEffect			= null;
	private GameObject			buttomBuyAdd			= null;
	private GameObject			mutiplyLabel			= null;
	/// <summary>
	/// Set from outside; when present, buying the extra-heart item hands it to the prepare state
	/// for the next guide step.
	/// </summary>
	[HideInInspector]
	public GameObject			buttonStart				= null;

	private SkillDB.SkillData 	info 					= null;
	/// <summary>
	/// The weight of every random-eligible skill, filled only for the random-skill entry.
	/// </summary>
	private Dictionary<SkillDB.SkillEnum, int> randomSkill = new Dictionary<SkillDB.SkillEnum, int>();
	/// <summary>
	/// Guards Start so the widget lookups run once, although both Unity and Init call it.
	/// </summary>
	private bool 				m_start                 = false;
	private int					buyingtype				= 0;

	public GameObject 			mRoot;
	void Start()
	{
		if ( m_start )
			return;
		m_start = true;

		GameObject name 			= GenericHelper.FindChildByName( gameObject , "Name" ,true );
		GameObject content 			= GenericHelper.FindChildByName( gameObject , "Content" ,true );
		itemNumber 					= GenericHelper.FindChildByName( gameObject , "Number" ,true );
		itemPlayerNumber			= GenericHelper.FindChildByName( gameObject , "PlayerNumber" ,true );
		wishButton					= GenericHelper.FindChildByName( gameObject , "WishButton" ,true );
		GameObject image 			= GenericHelper.FindChildByName( gameObject , "Image" ,true );
		 
		itemButton 					= GenericHelper.FindChildByName( gameObject , "ButtonItem" ,true );
		reward 						= GenericHelper.FindChildByName( gameObject , "Reward" ,true );
		buyingAmount 				= GenericHelper.FindChildByName( gameObject , "BuyingAmount" ,true );
		buyingEffect 				= GenericHelper.FindChildByName( gameObject , "FX_ui_buy03" ,true );
		mutiplyLabel 				= GenericHelper.FindChildByName( gameObject , "MutiplyLabel" ,true );

		nameLabel 					= name.GetComponent<UILabel>();
		contentLabel 				= content.GetComponent<UILabel>();
		holdLabel 					= itemPlayerNumber.GetComponent<UILabel>();
		amountLabel					= buyingAmount.GetComponent<UILabel>();
		iconSprite 					= image.GetComponent<UISprite>();
	}
	
	public void Init( SkillDB.SkillData skillInfo )
	{
		info = skillInfo;
		Start ();
		// A positive diamond price means diamond pricing (buyingtype 0). Otherwise the coin price
		// is shown and gold is used (buyingtype 1), even when that price is zero.
		if( info.buyDiamond > 0 )
		{
			reward.GetComponent<UISprite>().spriteName = "diamond";
			buyingtype = 0;
			itemNumber.GetComponent<UILabel>().text = info.buyDiamond.ToString();
		}
		else
		{
			reward.GetComponent<UISprite>().spriteName = "money";
			buyingtype = 1;
			itemNumber.GetComponent<UILabel>().text = info.buyCoin.ToString();
		}
		wishButton.SetActive (false);
		itemPlayerNumber.SetActive (true);
		nameLabel.text 				= skillInfo.showName;
		contentLabel.text 			= skillInfo.showIntroduction;
		holdLabel.text 				= string.Format( "{0}", UserInfoUtil.GetItemNum(skillInfo.id));
		amountLabel.text = info.buyingAmountOnce.ToString();

		// When locked is false, the wish button replaces the price, the buy button and the held
		// count.
		if(!skillInfo.locked)
		{
			wishButton.SetActive(true);
			itemButton.SetActive(false);
			reward.SetActive(false);
			itemNumber.SetActive(false);
			itemPlayerNumber.SetActive(false);
		}

		// Update icon
		iconSprite.spriteName 		= skillInfo.name;
		if (info.id == SkillDB.SkillEnum.Skill_RandomSkill) 
		{
			// The BottomBuyAdd panel is found in the main-menu prepare panel, outside this entry.
			// Other entries leave buttomBuyAdd null, so the block further down runs only for the
			// random-skill entry.
			GameObject mainMenuPortraint = GameObject.Find("pfMainMenu_Portrait");
			GameObject perpareInTheGame = GenericHelper.FindChildByPartName(mainMenuPortraint,"Panel - Prepare",true);
			buttomBuyAdd = GenericHelper.FindChildByName(perpareInTheGame,"BottomBuyAdd",true);
			// Entries are set on every Init, so a second Init for the random skill overwrites them.
			foreach(KeyValuePair<SkillDB.SkillEnum,SkillDB.SkillData> pair in Database.instance.skillDB.skillData)
			{
				if(pair.Value.isRandomSkill)
				{
					randomSkill[pair.Key] = pair.Value.weight;
				}
			}
			UIEventListener.Get(itemButton).onClick = OnBuyRandomSkill;
			itemPlayerNumber.SetActive(false);
			buyingAmount.SetActive(false);
			mutiplyLabel.SetActive(false);
		}
		else
		{UIEventListener.Get( itemButton ).onClick = OnButtonBuy;}

		// The extra-heart entry starts the first-buy guide pointing at its buy button.
		if (info.id == SkillDB.SkillEnum.Skill_ExtraHeart) 
		{
			PlayerGuideMain.share.InitData(itemButton.transform,new Transform[]{itemButton.transform},GuideManager.GuideType.FirstBuyItem,null,true);
		}

		// A randomSkillID above Skill_Invalid means a random skill is already held, so its
		// introduction is shown.
		if (GameDataMng.UserInfo.randomSkillID > SkillDB.SkillEnum.Skill_Invalid && buttomBuyAdd) 
		{
			buttomBuyAdd.SetActive (true);
			UILabel textLabel = GenericHelper.FindChildWidgetByName<UILabel> (buttomBuyAdd, "TextLabel", true);
			SkillDB.SkillData skillData = Database.instance.skillDB.getSkillData (GameDataMng.UserInfo.randomSkillID);
			if(textLabel)
			{
				textLabel.text = skillData.showIntroduction;
			}
		}
	}

	/// <summary>
	/// flag shows the buy controls and hides the Sprite head tip, or the reverse.
	/// </summary>
	void SetButtons(bool flag)
	{
		itemButton.SetActive (flag);
		reward.SetActive (flag);
		itemNumber.SetActive (flag);

		GameObject HeadTip = GenericHelper.FindChildByName(gameObject,"Sprite",true);
		HeadTip.SetActive (!flag);
	}

	/// <summary>
	/// Because of the guard in Start, only the data is redrawn.
	/// </summary>
	public void Refresh()
	{
		Init (info);
	}

	public void OnButtonBuy( GameObject go )
	{
		// The cap is checked before any charge: holding at least hold items shows the limit
		// message and spends nothing.
		if (UserInfoUtil.GetItemNum(info.id) >= info.hold)
		{
			UIMessageBox.Create(SceneState.mUIRoot,new MessageBoxData(){ body = string.Format("道具数量已经达到最大值({0})", info.hold),Single = true},delegate(int n) {
				StatePrepare.Share.SetGuideInit();
			});
		}
		else if (buyingtype == 0) 
		{
			if (GameDataMng.UserInfo.Diamond >=  info.buyDiamond) 
			{
				// A successful purchase marks the second activeAmountInfos entry finished before
				// charging.
				GameDataMng.UserInfo.activeAmountInfos[1].isFinish = true;
				UserInfoUtil.UseDiamond ((int)info.buyDiamond);
				SetBuyingSituation(buyingtype);
				UserInfoUtil.Save(null);
			}
			else
			{
				// Too few diamonds shows a message box whose OK opens the diamond charge screen;
				// the gold branch below does the same for gold.
				UIMessageBox.Create(mRoot,new MessageBoxData(){body = "钻石不足"}, delegate(int n){
					if(n == MessageBoxData.OK)
					{
						UIStateManager.share.ToStateCharge(ChargeType.NewDiamond);
					}
				});
			}
		} 
		else if(buyingtype == 1)
		{
			if(	GameDataMng.UserInfo.Gold  >= info.buyCoin   )
			{ 
				GameDataMng.UserInfo.activeAmountInfos[1].isFinish = true;
				UserInfoUtil.UseGold((int)info.buyCoin);
				SetBuyingSituation (buyingtype);
				UserInfoUtil.Save (null);
			}
			else
			{
				UIMessageBox.Create(mRoot,new MessageBoxData(){body = "金币不足"}, delegate(int n){
					if(n == MessageBoxData.OK)
					{
						UIStateManager.share.ToStateCharge(ChargeType.NewGold);
					}
				});
			}
			
		}
		// Runs after whichever branch above was taken.
		if(info.id == SkillDB.SkillEnum.Skill_ExtraHeart && buttonStart)
		{
			StatePrepare.Share.SetButtonStart(buttonStart);
			PlayerGuideMain.share.InitData(buttonStart.transform,new Transform[]{buttonStart.transform},GuideManager.GuideType.StartInfiniteGame,null,false);
		}
	}

	/// <summary>
	/// itemID receives buyingtype, so 0 means paid with diamonds and 1 with gold. The caller has
	/// already taken the currency.
	/// </summary>
	private void SetBuyingSituation(int itemID)
	{
		if (itemID == 0) 
		{
			GameRuntimeData.diamondChange = true;
			TalkingDataHelper.OnPurchaseItem (info.showName, 1, info.buyDiamond);
		}
		else if(itemID == 1)
		{GameRuntimeData.goldChange = true;}
		// Deactivating and then reactivating the effect restarts it.
		buyingEffect.SetActive (false);
		buyingEffect.SetActive (true);
		UIStateManager.share.ShowCommon (true);
		int itemNum = UserInfoUtil.GetItemNum(info.id);
		// At or over the cap no item is added.
		if (itemNum >= info.hold) 
		{
			UIMessageBox.Create(SceneState.mUIRoot,new MessageBoxData(){ body = string.Format("道具数量已经达到最大值({0})", info.hold),Single = true},delegate(int n) {
				StatePrepare.Share.SetGuideInit();
			});
		}
		else
		{
			UserInfoUtil.AddBuyingItem ((int) info.id, info.buyingAmountOnce);
			// Overshoot is clamped: with hold 10, 8 held and 5 bought, the count reaches 13, is
			// reset to 10 and the limit message is shown.
			if(UserInfoUtil.GetItemNum(info.id) > info.hold)
			{
				GameDataMng.UserInfo.userItems[(int)info.id] = info.hold;
				UIMessageBox.Create(SceneState.mUIRoot,new MessageBoxData(){ body = string.Format("道具数量已经达到最大值({0})", info.hold),Single = true},delegate(int n) {
					StatePrepare.Share.SetGuideInit();

				});

			}
			holdLabel.text 	= string.Format( "{0}", UserInfoUtil.GetItemNum(info.id));
			StatePrepare.Share.SetGuideInit();
			// Items limited to one purchase swap the buy controls for the head tip afterwards.
			if (info.buyingTimes == 1)
			{
				GameObject HeadTip = GenericHelper.FindChildByName(gameObject,"Sprite",true);
				HeadTip.SetActive (true);
				itemButton.SetActive (false);
				reward.SetActive (false);
				itemNumber.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Unlike OnButtonBuy there is no hold check, and each successful charge triggers a new draw.
	/// </summary>
	void OnBuyRandomSkill(GameObject go)
	{
		if (buyingtype == 0) 
		{
			if (GameDataMng.UserInfo.Diamond >=  info.buyDiamond) 
			{
				GameDataMng.UserInfo.activeAmountInfos[1].isFinish = true;
				UserInfoUtil.UseDiamond ((int)info.buyDiamond);
				GameRuntimeData.diamondChange = true;
				SkillRandom();
				UIStateManager.share.ShowCommon(true);
				TalkingDataHelper.OnPurchaseItem (info.showName, 1, info.buyDiamond);
				UserInfoUtil.Save(null);
			}
			else
			{
				UIMessageBox.Create(mRoot,new MessageBoxData(){body = "钻石不足"}, delegate(int n){
					if(n == MessageBoxData.OK)
					{
						UIStateManager.share.ToStateCharge(ChargeType.NewDiamond);
					}
				});
			}
		} 
		else if(buyingtype == 1)
		{
			if(	GameDataMng.UserInfo.Gold  >= info.buyCoin   )
			{ 
				GameDataMng.UserInfo.activeAmountInfos[1].isFinish = true;
				UserInfoUtil.UseGold((int)info.buyCoin);
				GameRuntimeData.goldChange = true;
				SkillRandom();
				UIStateManager.share.ShowCommon(true);
				UserInfoUtil.Save (null);
			}
			else
			{
				UIMessageBox.Create(mRoot,new MessageBoxData(){body = "金币不足"}, delegate(int n){
					if(n == MessageBoxData.OK)
					{
						UIStateManager.share.ToStateCharge(ChargeType.NewGold);
					}
				});
			}
		}
	}
	/// <summary>
	/// Sums the weights of all random skills except the one held; with weights A 5, B 3, C 2 and B
	/// held, the total is 7.
	/// </summary>
	private void SkillRandom()
	{
		int weightTotal = 0;
		foreach (KeyValuePair<SkillDB.SkillEnum,int> pair in randomSkill) 
		{
			if (pair.Key != GameDataMng.UserInfo.randomSkillID)
				weightTotal = weightTotal + pair.Value;
		}
		JudegRandom (weightTotal);
	}

	private void JudegRandom(int weightTotal)
	{
		// Random.Range with int arguments excludes the upper bound, so the roll runs from 1 to
		// weightTotal inclusive.
		int randomNumber = Random.Range (1, weightTotal + 1);
		int number = 0;
		// The skill already held is left out of the draw unless it is the only one with weight.
		bool keepHeld = weightTotal == 0;
		// Walks the cumulative weights: with total 7 and roll 6, A brings the sum to 5, B is
		// skipped, and C brings it to 7 and is chosen.
		foreach (KeyValuePair<SkillDB.SkillEnum,int> pair in randomSkill) 
		{
			if (!keepHeld && GameDataMng.UserInfo.randomSkillID == pair.Key)
				continue;
			number = number + pair.Value;
			if (randomNumber <= number) 
			{
				// The panel found in Init shows the drawn skill's introduction.
				buttomBuyAdd.SetActive(true);
				UILabel textLabel = GenericHelper.FindChildWidgetByName<UILabel>(buttomBuyAdd, "TextLabel", true);
				SkillDB.SkillData skillData = Database.instance.skillDB.getSkillData (pair.Key);
				if(textLabel)
				{
					textLabel.text = skillData.showIntroduction;
				}
				// Drawing the skill already held happens only when it is the only one with weight;
				// it is then kept.
				if(GameDataMng.UserInfo.randomSkillID == pair.Key)
				{break;}
				else
				{
					GameDataMng.UserInfo.randomSkillID = pair.Key;
					UserInfoUtil.Save(null);
					break;
				}
			}
		}
	}
}
