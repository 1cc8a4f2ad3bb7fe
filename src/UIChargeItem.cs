/*
 * Drives one shop row. Start caches the row's widgets and wires the sell button, and Init looks up
 * the product and price item configs to set the icon, name, discount tag and price. The
 * parameterless Init replays this with the stored values. Selling product 2 shows a confirmation
 * and passes the price to the store helper, reporting a charge request first on a non-zero
 * platform. Any other product goes through the diamond check and a confirmation before it spends,
 * grants and saves.
 */
using UnityEngine;

public class UIChargeItem : MonoBehaviour
{
	
	ChargeConfig 	chargeConfig;
	ItemConfig  productInfo;
	ItemConfig  priceInfo;
	int idx;
	

	UISprite	pIconSprite;
	UILabel		pNameLabel;
	UISprite	moneySprite;
	UILabel		moneyLabel;
	GameObject sellBtn;

	GameObject firstBuyObj;
	GameObject discount;


	string			orderID;
	GameObject		parent;
	bool m_start = false;
	
	void Start()
	{
		// m_start makes the lookups run once, whether Init or Unity calls Start first.
		if(m_start)
			return;
		m_start = true;
		
		pIconSprite = GenericHelper.FindChildByName(gameObject,"pIcon",true).GetComponent<UISprite>();
		pNameLabel = GenericHelper.FindChildByName(gameObject, "pName",true).GetComponent<UILabel>();
		moneySprite = GenericHelper.FindChildByName(gameObject, "money",true).GetComponent<UISprite>();
		moneyLabel = GenericHelper.FindChildByName(gameObject, "price",true).GetComponent<UILabel>();
		discount = GenericHelper.FindChildByName(gameObject,"Discount",true);
		
		sellBtn = GenericHelper.FindChildByName(gameObject, "Button - Sell",true);
		firstBuyObj = GenericHelper.FindChildByName(gameObject, "Labelcharge",true);
		UIEventListener.Get(sellBtn).onClick = SellBtnCallback;
	}
	
	public void Init(  GameObject parent, ChargeConfig config,int index)
	{
		Start();
		
		this.parent = parent;
		chargeConfig = config;
		idx = index;
		firstBuyObj.SetActive(false);
		
		// TryGetValue leaves productInfo or priceInfo null when the id is missing; the asserts
		// below check for that.
		GameDataMng.GameInfo.ItemConfig.TryGetValue(config.ProductID, out productInfo);
		GameDataMng.GameInfo.ItemConfig.TryGetValue(config.PriceID, out priceInfo);
		
		MyDebug.Assert(productInfo != null, "productInfo is null!");
		MyDebug.Assert(priceInfo != null, "priceInfo is null!");

        // Icons are named image_index, but product 2 reuses the _5 icon for index 6 and above, so
        // index 7 becomes image_5.
        pIconSprite.spriteName = string.Format("{0}_{1}", productInfo.Image, index);
		if (productInfo.ID == 2 && index >= 6)
		{
			pIconSprite.spriteName = string.Format("{0}_{1}", productInfo.Image, 5);
		}
		if (productInfo.ID == 2 && GameDataMng.UserInfo.firstPayFlag == 0)
		{
			firstBuyObj.SetActive(false);
		}

		pNameLabel.text = string.Format("购买{0}{1}", chargeConfig.ProductNum, productInfo.Name);


		// The tag shows only while isFirstRecharge is true and the discount is non-zero, as
		// +discount%, so 20 shows +20%.
		if(GameDataMng.UserInfo.activityRecordInfo.isFirstRecharge && chargeConfig.discount!=0)
		{
			discount.SetActive(true);
			UILabel lb = GenericHelper.FindChildByName(discount,"Label",true).GetComponent<UILabel>();
			string temp = chargeConfig.discount.ToString();
			lb.text = "+" + temp + "%";
		}
		else
		{
			discount.SetActive(false);
		}
		
		moneySprite.spriteName = priceInfo.Image;
		moneyLabel.text = chargeConfig.PriceNum.ToString();
	}

    public void Init()
	{
		Init(parent, chargeConfig, idx);
	}
	
	public void SellItem(GameObject go)
	{
		SellBtnCallback(go);
	}
	
    void SellBtnCallback( GameObject go )
	{
        // The default tip names the price item; product 2 replaces it with an RMB wording and a
        // count that may be doubled.
        string tip = string.Format("是否花费[ff0000]{0}[-]{1}购买[ff0000]{2}[-]{3}？", chargeConfig.PriceNum, priceInfo.Name, chargeConfig.ProductNum, productInfo.Name);
		if(productInfo.ID == 2)
		{
			//首冲的时候翻倍
			int buyNum = chargeConfig.ProductNum;
			// Only the displayed count is doubled here, so ProductNum 60 shows 120; the purchase
			// itself goes through store.Buy with the price.
			if(GameDataMng.UserInfo.activityRecordInfo.isFirstRecharge == false)
			{
				buyNum = buyNum*2;
			}
			tip = string.Format("是否花费[ff0000]{0}[-]RMB购买[ff0000]{2}[-]{3}？", chargeConfig.PriceNum, priceInfo.Name, buyNum, productInfo.Name);

			// PlatType is cast to int, and 0 skips the charge request report.
			if((int)PlatformHelper.PlatType != 0)
			{
				TDChargeRequest();
			}

            UIMessageBox.Create(SceneState.mUIRoot,
				                new MessageBoxData{body = tip, OKString = "购买"},
				delegate (int n){
					if( n == MessageBoxData.OK )
					{
						StoreHelper store = StoreHelper.getInstance();
						string price = chargeConfig.PriceNum.ToString();

						UIStateManager.share.ShowCommon(true);
						// The store gets the price as a string, so PriceNum 6 passes "6".
						store.Buy(price);
					}
				});
		}
		else
		{
            // The confirmation box is built inside the callback handed to CheckDiamond; the spend,
            // grant, change flag and save follow only an OK answer.
            Utility.CheckDiamond(SceneState.mUIRoot, chargeConfig.PriceNum, delegate()
			{
                UIMessageBox.Create(SceneState.mUIRoot,
					                new MessageBoxData(tip),
					                delegate (int n)
				{
					if ( n == MessageBoxData.OK)
					{
						UserInfoUtil.UseDiamond(chargeConfig.PriceNum);
                        UserInfoUtil.AddItem(chargeConfig.ProductID, chargeConfig.ProductNum);
						JudgeItemType(chargeConfig.ProductID);
						UIStateManager.share.ShowCommon(true);
						string purchaseItemName="购买金币";
                        // Product 3 is reported under the energy purchase name and every other
                        // product under the gold name.
                        if (chargeConfig.ProductID == 3)
							purchaseItemName = "购买体力";
						//TDPurchase
						TalkingDataHelper.OnPurchaseItem(purchaseItemName,
							1 ,chargeConfig.PriceNum);
						UserInfoUtil.Save(null);
					}
				});
			});
		}

	}
	
	void TDChargeRequest()
	{
		string deviceId = TalkingDataHelper.GetDeviceId ();
		string strTime = ServerTime.CurrentSecond.ToString ();
		// The order id joins the device id, the current server second, "V" and the config id, so
		// device D, second 100 and config 4 give D100V4; it is also kept in
		// GameRuntimeData.orderId.
		orderID = deviceId + strTime + "V"+chargeConfig.ID;
		GameRuntimeData.orderId = orderID;
		string itemName = string.Format("{0}RMB购买{1}{2}", chargeConfig.PriceNum, chargeConfig.ProductNum, productInfo.Name);
		
		TalkingDataHelper.OnChargeRequest(orderID, itemName, chargeConfig.PriceNum, priceInfo.Name, chargeConfig.ProductNum, "SDK");
	}
	
	void TDChargeSuccess()
	{
		TalkingDataHelper.OnChargeSuccess(orderID);
	}
	/// <summary>
	/// Product ids 1, 2 and 3 raise the gold, diamond and energy change flags; any other id raises
	/// none.
	/// </summary>
	void JudgeItemType(int type)
	{
        if (type == 1) GameRuntimeData.goldChange = true;
        else if (type == 2) GameRuntimeData.diamondChange = true;
        else if (type == 3) GameRuntimeData.energyChange = true;
	}
}
