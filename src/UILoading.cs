/*
 * Drives the game's opening screens. When MainMenuManager.isLoading is set, it shows a partner
 * logo, and after three seconds it replaces the logo with a start button. Pressing start hides
 * this object and opens the account panel. ToDailyReward is a separate entry point: it fills a
 * weekly sign-in grid from the user's login records and the reward config. The sign-in button then
 * grants today's item or reports that today was already claimed, and both paths end on the notice
 * screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class UILoading : MonoBehaviour 
{
	/// <summary>
	/// The login record for today's weekday, found by FillLoginReward and read by OnSignin. It
	/// stays null when no record matches today.
	/// </summary>
	LoginInfo todayInfo;

	public GameObject root;
	public GameObject cooperationLogo;
	public GameObject mainScene;

	public GameObject signinScene;
	public GameObject noticeScene;
	public GameObject accountPanel;
	public GameObject panelTemp;
	public GameObject buttonSignin;

	private TweenAlpha m_tweenLoading;

	private float	d_loadingTime;
	private bool	isLogoShow = true;

	private void Start () 
	{		
		if(MainMenuManager.isLoading)
		{
			isLogoShow = true;
			LoadingCooperationLogo();
		}
		else
		{
			root.SetActive(false);
			mainScene.SetActive(true);
		}
	}

	private void Update()
	{
		if(isLogoShow)
		{
			// Update adds frame time until it passes 3 seconds. LoadingProgress then clears
			// isLogoShow, so the switch happens once.
			d_loadingTime += Time.deltaTime;
			if(d_loadingTime > 3.0f)
			{
				LoadingProgress();
			}
		}
	}

	private void LoadingCooperationLogo()
	{
		iTween.FadeTo (cooperationLogo, 1.0f, 1.0f);
		cooperationLogo.SetActive (true);
	}

	private void LoadingProgress()
	{
		isLogoShow = false;
		d_loadingTime = 0;

		panelTemp.SetActive (true);

		GenericHelper.FindChildByName (panelTemp, "Slider", true).SetActive(false);
		GenericHelper.FindChildByName (panelTemp, "SpriteLoading", true).SetActive(false);
		GameObject obj = GenericHelper.FindChildByName (panelTemp, "SpriteStart", true);
		obj.SetActive(true);

		UIEventListener.Get (obj).onClick = OnStart;

		cooperationLogo.SetActive (false);
	}

	private void OnStart (GameObject go)
	{
		panelTemp.SetActive (false);

		ToLoadingPanel();

		// These run after panelTemp is hidden, so the panel is already in its loading look (slider
		// shown, start hidden) the next time it is shown.
		GenericHelper.FindChildByName (panelTemp, "Slider", true).SetActive(true);
		GenericHelper.FindChildByName (panelTemp, "SpriteStart", true).SetActive(false);
		GenericHelper.FindChildByName (panelTemp, "SpriteLoading", true).SetActive(true);
	}

	public void ToDailyReward()
	{
		Vector3 oriPos = mainScene.transform.position;
		// The main scene is moved 10000 units away at once (time 0), and its 3D camera is given
		// depth -1, so the sign-in screen shows without the scene behind it.
		Vector3 desPos = new Vector3 (oriPos.x+10000, oriPos.y+10000, 0);

		iTween.MoveTo (mainScene, iTween.Hash ("position", desPos,"time", 0.0f,"islocal",true));
		GameObject obj = GenericHelper.FindChildByName (mainScene, "3dCamera", true);
		obj.GetComponent<Camera> ().depth = -1;

		signinScene.SetActive(true);
		FillLoginReward ();

		UIEventListener.Get (buttonSignin).onClick = OnSignin;
	}

	private void FillLoginReward()
	{
		// Once the server time passes the end of the week of the last login, the stored login
		// records are cleared and a new week begins.
		if (ServerTime.CurrentSecond > ServerTime.WeekEndTime(GameDataMng.UserInfo.LastLoginTime))
		{
			UserInfoUtil.ClearLoginInfos();
		}
		int day = ServerTime.GetDayOfWeek (ServerTime.CurrentSecond);

		MyDebug.LogError ("sign day = " + day);

		foreach(KeyValuePair<int,LoginInfo> pair in GameDataMng.UserInfo.loginInfos)
		{
			int idx = pair.Key;
			GameObject day_object =  GenericHelper.FindChildByName(signinScene, "Day"+idx, true);
			GameObject mask = GenericHelper.FindChildByName(day_object, "mask", true);
			GameObject image = GenericHelper.FindChildByName(day_object, "image", true);
			GameObject number = GenericHelper.FindChildByName(day_object, "number", true);
			GameObject flag = GenericHelper.FindChildByName(day_object, "flag", true);

			// Past days are masked and flagged if already claimed. Today is unmasked and flagged
			// if claimed. Future days show neither.
			if(idx < day)
			{
				flag.SetActive(!pair.Value.CanGet());
				mask.SetActive(true);
			}
			else if(idx == day)
			{
				todayInfo = pair.Value;

				flag.SetActive(!pair.Value.CanGet());
				mask.SetActive(false);
			}
			else
			{
				mask.SetActive(false);
				flag.SetActive(false);
			}

			LoginRewordConfig config = null;
			if (GameDataMng.GameInfo.LoginRewardConfig.TryGetValue(idx, out config) && config != null)
			{
				ItemConfig itemConfig = null;
				if (GameDataMng.GameInfo.ItemConfig.TryGetValue(config.ItemID, out itemConfig) && itemConfig != null)
				{
					image.GetComponent<UISprite>().spriteName = itemConfig.Image;
				}
				else
				{
					image.SetActive(false);
				}

				number.GetComponent<UILabel> ().text = "x"+config.Num;
			}
		}

		// Saves, because the records may have been cleared above.
		UserInfoUtil.Save ();
	}

	private void ToLoadingPanel()
	{
		gameObject.SetActive(false);
		accountPanel.SetActive(true);
	}

	private void OnSignin (GameObject go)
	{
		// A missing or already claimed record only shows a message, and OK moves on to the notice
		// screen.
		if(todayInfo == null || !todayInfo.CanGet())
		{
			MessageBoxData data = new MessageBoxData();
			data.body = "今日已签到";
			data.Single = true;

			UIMessageBox.Create(SceneState.mUIRoot, data, (int n)=>{if(n==MessageBoxData.OK) ToSceneNotice();});
		}
		else
		{
			LoginRewordConfig config = null;
			// If today has no reward config, nothing is granted or marked, but the data is still
			// saved and the notice screen still opens.
			if (GameDataMng.GameInfo.LoginRewardConfig.TryGetValue(todayInfo.Day, out config) && config != null)
			{
				UserInfoUtil.SignIn( todayInfo.Day );
				UserInfoUtil.AddItem(config.ItemID, config.Num);
			}

			UserInfoUtil.Save();
			ToSceneNotice();
		}
	}

	private void ToSceneNotice()
	{
		signinScene.SetActive (false);
		signinScene.transform.parent.transform.gameObject.SetActive(false);

		mainScene.SetActive (true);
		noticeScene.SetActive (true);
	}
}
