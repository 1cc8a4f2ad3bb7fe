/*
 * A purchase popup that trades 10 diamonds for one unit of finite-mode energy, with a return
 * button and a buy button found by child name in Start. Both paths end in DestroyMe, which removes
 * the popup and shows the common UI again. When diamonds are short, a dialog offers to open the
 * charge screen instead.
 */
using UnityEngine;

public class EnergyFiniteBuy : MonoBehaviour {
	public EnergyFiniteBuy () {
	}
	// Use this for initialization
	void Start () {
		GameObject buttonReturn = GenericHelper.FindChildByName (gameObject, "ButtonReturn", true);
		UIEventListener.Get (buttonReturn).onClick = go => {
			DestroyMe();
		};
		GameObject buttonBuy = GenericHelper.FindChildByName (gameObject, "ButtonBuy", true);
		UIEventListener.Get (buttonBuy).onClick = go => {
			BuyEnergyFinite();
		};
	}

	void DestroyMe(){
		GameObject.Destroy (gameObject);
		UIStateManager.share.ShowCommon(true);
	}

	void BuyEnergyFinite(){
		if(GameDataMng.UserInfo.Diamond >= 10){
			UserInfoUtil.UseDiamond(10);
			UserInfoUtil.AddEnergyFinite(1);
			TalkingDataHelper.OnPurchaseItem("购买1个闯关体力", 1, 10);
			var messageBox = new MessageBoxData()
			{
				body = "购买成功",
				Single = true,
			};
			UIMessageBox.Create(messageBox, n =>
			                    {
				if(n == MessageBoxData.OK){
					UIStateManager.share.ShowCommon(true);
					UserInfoUtil.Save(null);
				}
			}
			                   );
			// The popup is destroyed right after the dialog is created, so the OK callback runs
			// after this component is gone and calls only static helpers.
			DestroyMe();
		}
		else{
			var messageBox = new MessageBoxData()
			{
				body = "钻石不足，是否去充值钻石",
			};
			UIMessageBox.Create(messageBox, n =>
			                    {
				// The charge screen opens only when the popup's parent name contains AnchorCenter;
				// otherwise OK just closes the dialog and the popup stays.
				if(n == MessageBoxData.OK && gameObject.transform.parent.name.Contains("AnchorCenter")){
					UIStateManager.share.ToStateCharge(ChargeType.NewDiamond);
					DestroyMe();
				}
			}
			                   );
		}
	}
}
