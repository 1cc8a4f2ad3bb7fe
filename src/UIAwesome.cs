/*
 * Runs the bundle purchase popup, with Start wiring the cancel, not-enough-diamond and buy
 * buttons. A buy with at least 2888 diamonds spends them, plays the off animation and locks the
 * button. It then unlocks roles 0 to 3 at max level, adds weapons 0 to 3 at max level and grants
 * items, diamonds and gold before saving. With fewer diamonds, a message box offers the charge
 * screen, and every path that leaves the popup destroys it.
 */
using UnityEngine;
using System.Collections;

public class UIAwesome : SceneState
{
	void Start ()
	{
		GameObject buttonReturn = GenericHelper.FindChildByName(gameObject, "ButtonCancel", true);
		GameObject buttonBuyAwesome = GenericHelper.FindChildByName(gameObject, "ButtonBuyAwesome", true);
		GameObject notEnoughDiamond = GenericHelper.FindChildByName(gameObject, "NotEnoughDiamond", true);
		
		UIEventListener.Get(buttonReturn).onClick = OnButtonReturn;
		UIEventListener.Get(notEnoughDiamond).onClick=OnNotEnoughDiamond;
		UIEventListener.Get(buttonBuyAwesome).onClick = OnBuyAwesome;	
		
		
	}
	
	public void OnNotEnoughDiamond (GameObject go)
	{
		Destroy(gameObject);
		UIStateManager.share.ToStateCharge(ChargeType.NewDiamond);
	}
	public void OnBuyAwesome (GameObject go)
	{
		// The same constant is checked and spent, so the spend runs only when the balance covers
		// it.
		if( GameDataMng.UserInfo.Diamond >= 2888)
		{
			UserInfoUtil.UseDiamond(2888);
			
			GameObject buttonBuyAwesome = GenericHelper.FindChildByName(gameObject, "ButtonBuyAwesome", true);
			GameObject awesomeOff = GenericHelper.FindChildByName(gameObject, "Awesomeoff", true);
			awesomeOff.GetComponent<Animation>().animation.Play();
			// Started by name on this object, so AwesomeEffect stops if the popup is destroyed
			// before its delay ends.
			StartCoroutine("AwesomeEffect", awesomeOff);
				
			UILabel label = GenericHelper.FindChildWidgetByName<UILabel>(buttonBuyAwesome, "Label", true);	
			label.text = "已购买";
			buttonBuyAwesome.GetComponent<BoxCollider>().enabled = false;
			
			GameObject diamond = GenericHelper.FindChildByName(buttonBuyAwesome, "Spritediamond", true);
			if(diamond != null)
			{
				diamond.SetActive(false);
			}
			
			// Role indexes 0 to 3 are unlocked and their level is set to each role's max.
			for(int i=0; i<4; ++i)
			{
				RoleInfo info = UserInfoUtil.GetOneRoleInfo(i);
				info.UnLock();
				info.Level = info.GetMaxLevel();
			}
			
			// Each weapon is added and then read back by the same index i from userWeapons to
			// raise it to max level.
			for(int i=0; i<4; ++i)
			{
				UserInfoUtil.AddWeapon(WeaponInfo.Create(i));
				GameDataMng.UserInfo.userWeapons[i].ToMaxLevel();
			}
			
			UserInfoUtil.AddItem(3, 999);
            UserInfoUtil.AddBuyingItem(13, 99);
            UserInfoUtil.AddBuyingItem(7, 99);
            UserInfoUtil.AddBuyingItem(5, 99);
			UserInfoUtil.AddDiamond(388);
			UserInfoUtil.AddGold(18888);
			
			GameDataMng.UserInfo.BoughtAwesome = true;
			GameRuntimeData.diamondChange = true;
			UIStateManager.share.ShowCommon(true);
			UserInfoUtil.Save(null);
		}
		else
		{
			string message = "钻石不足,是否购买";
			MessageBoxData data = new MessageBoxData{body = message};
			UIMessageBox.Create(mUIRoot, data, delegate (int n)
			{
				// Any answer other than 0 closes the popup and opens the diamond charge screen.
				if (n != 0)
				{
					Destroy(gameObject);
					UIStateManager.share.ToStateCharge(ChargeType.NewDiamond);
				}
			});
		}
	}
	public void OnButtonReturn (GameObject go)
	{
		Destroy(gameObject);
	}
	
	/// <summary>
	/// After 0.8 seconds this hides the animated object and shows the FX_haohaohao child in its
	/// place.
	/// </summary>
	IEnumerator AwesomeEffect(GameObject go)
	{
		yield return new WaitForSeconds(0.8f);
		go.SetActive(false);
		GameObject goAlreadyBuy = GenericHelper.FindChildByName(gameObject, "FX_haohaohao", true);
		goAlreadyBuy.SetActive(true);

	}
}
