/*
 * Runs the top resource bar, which shows energy, gold and diamonds. After the tutorial it also
 * sends clicks to the charge screen or to the finite-energy purchase panel. Start resolves the
 * widgets once, and ShowCommon can call it directly when it activates a hidden bar. Each frame,
 * Update refreshes the energy count and the cooldown text. When ShowCommon shows the bar, it
 * replays the change effects flagged in GameRuntimeData, clears those flags and updates the three
 * totals.
 */
using UnityEngine;

public class UIMainCommon : SceneState
{
	UILabel energyLabel;
	UILabel goldLabel;
	UILabel diaLabel;

	UILabel labelLastCD;

	UITransition transExp;

	UITransition transGold;
	UITransition transDia;

	/// <summary>
	/// Guards Start, because ShowCommon can call it by hand and Unity also calls it.
	/// </summary>
	bool m_start = false;

	GameObject effectOfEnergy;
	GameObject effectOfGold;
	GameObject effectOfDiamond;

	GameObject expObj;
	GameObject exclusivePower;

	void Start()
	{
		if(m_start)
		{
			return;
		}

		m_start = true;

		GameObject energyObj = GenericHelper.FindChildByName(gameObject, "Energy", true);
		expObj = GenericHelper.FindChildByName(energyObj, "Button - Energy", true);
		exclusivePower = GenericHelper.FindChildByName(energyObj, "ExclusivePower", true);
		GameObject buttonGold = GenericHelper.FindChildByName(gameObject, "Button - Golden", true);
		GameObject buttonDia = GenericHelper.FindChildByName(gameObject, "Button - Diamond", true);

		if(GameDataMng.UserInfo.finishGuide)
		{
			// Charge tabs: 3 opens energy, 1 opens gold, 2 opens diamonds. Buttons get no handlers
			// until the tutorial is finished.
			UIEventListener.Get (expObj).onClick = delegate(GameObject go){
				OnEnterCharge(3);
			};
			
			UIEventListener.Get (buttonGold).onClick = delegate(GameObject go){
				OnEnterCharge(1);
			};
			
			UIEventListener.Get (buttonDia).onClick = delegate(GameObject go){
				OnEnterCharge(2);
			};

			UIEventListener.Get (exclusivePower).onClick = delegate(GameObject go){
				BuyEnergyFinite();
			};
		}
		UILabel labelK = GenericHelper.FindChildWidgetByName<UILabel>(exclusivePower, "Label", true);
		// Shows the finite-energy count out of 5, for example "2/5".
		labelK.text = string.Format ("{0}/5", GameDataMng.UserInfo.energyFinite);

		energyLabel = GenericHelper.FindChildByName(expObj, "Label", true).GetComponent<UILabel>();
		labelLastCD = GenericHelper.FindChildByName(expObj, "label - cd", true).GetComponent<UILabel>();

		goldLabel = buttonGold.GetComponentInChildren<UILabel>();
		diaLabel = buttonDia.GetComponentInChildren<UILabel>();

		transExp = expObj.GetComponent<UITransition>();
		transGold = buttonGold.GetComponent<UITransition>();
		transDia = buttonDia.GetComponent<UITransition>();

		effectOfEnergy = GenericHelper.FindChildByName(expObj, "fx_ui_buy01", true);
		effectOfGold = GenericHelper.FindChildByName(buttonGold, "fx_ui_buy01", true);
		effectOfDiamond = GenericHelper.FindChildByName(buttonDia, "fx_ui_buy01", true);

		effectOfEnergy.SetActive(false);
		effectOfGold.SetActive(false);
		effectOfDiamond.SetActive(false);

		// showEnergyFinite shows the finite-energy widget in place of the energy button.
		if (GameRuntimeData.showEnergyFinite)
		{
			ShowCommon(true, false);
		}
		else
		{
			ShowCommon(true, true);
		}
	}

	private void BuyEnergyFinite()
	{
		GameObject temp = GameObject.Instantiate(Resources.Load("UI/Prefab/UIprefab/PanelEnergyFinite")) as GameObject;
		temp.transform.SetParent(SceneState.mUIRoot.transform, false);

		// The click handler is removed so the panel cannot be opened twice. This class does not
		// set it again.
		UIEventListener.Get (exclusivePower).onClick = null;
	}

	void Update()
	{

		int cd = UserInfoUtil.GetCoolDownTime();
		if(cd > 0)
		{
			// A positive cooldown is shown formatted by TimeHelper. Zero or below clears the
			// label.
			labelLastCD.text = TimeHelper.Format(cd);
		}
		else
		{
			labelLastCD.text = string.Empty;
		}
		
		energyLabel.text = EnergyHelper.Energy.ToString();
	}
	
	/// <summary>
	/// enable false only hides the bar. flag true shows the energy button, and false shows the
	/// finite-energy widget.
	/// </summary>
	public void ShowCommon(bool enable, bool flag = true)
	{
		if(enable)
		{
			if(gameObject.activeSelf)
			{
				// While the bar is already active, the transitions are restarted by calling
				// OnEnable.
				transExp.OnEnable();
				transGold.OnEnable();
				transDia.OnEnable();
			}
			else
			{
				gameObject.SetActive(true);
				// Start is called at once because Unity would only call it later. Without this,
				// the fields used below would still be unset.
				Start();
			}

			expObj.SetActive (flag);
			exclusivePower.SetActive (!flag);

			if(GameRuntimeData.energyChange)
			{
				GameRuntimeData.energyChange = false;
				if(effectOfEnergy)
				{
					// Turning the effect off and on restarts it. Clearing the change flag first
					// makes it play once for each change.
					effectOfEnergy.SetActive(false);
					effectOfEnergy.SetActive(true);
				}
			}

			if(GameRuntimeData.goldChange)
			{
				GameRuntimeData.goldChange = false;
				if(effectOfGold)
				{
					effectOfGold.SetActive(false);
					effectOfGold.SetActive(true);
				}
			}

			if(GameRuntimeData.diamondChange)
			{
				GameRuntimeData.diamondChange = false;
				if(effectOfDiamond)
				{
					effectOfDiamond.SetActive(false);
					effectOfDiamond.SetActive(true);
				}
			}

			energyLabel.text = EnergyHelper.Energy.ToString();
			goldLabel.text = GameDataMng.UserInfo.Gold.ToString();
			diaLabel.text = GameDataMng.UserInfo.Diamond.ToString();
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	public void OnEnterCharge(int idx)
	{
		UIStateManager.share.ToStateCharge(idx);
	}
}
