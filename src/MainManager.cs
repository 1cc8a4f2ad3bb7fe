/*
 * Sets up the game's persistent services on one GameObject that survives scene loads, and pumps
 * the web request and message queues every frame. It forwards login, logout and payment results to
 * the platform and store helpers. When the app goes to the background it ends the analytics
 * session and saves server info; on quit it saves only if the pause did not already do so.
 */
using UnityEngine;

public class MainManager : MonoBehaviour 
{
	const string k_td_appid = "YOUR_TALKINGDATA_APP_ID";

	private static MainManager mShare;
	public static MainManager getInstance()
	{
		// mShare is assigned before the init calls, so a getInstance call made during them returns
		// this same object instead of building a second one.
		if ( null == mShare )
		{
			GameObject go = new GameObject();
			
			DontDestroyOnLoad(go);
			go.name = "MainManager";
			
			mShare = go.AddComponent <MainManager>();
			go.AddComponent<OnAndroidBack>();
			mShare.QueryMgr_ = go.AddComponent<QueryManager>();
			
			AppInfo.Get().Init ();
			GameDataMng.UserSetting = Setting.Load ();
			GameDataMng.GameInfo = new GameInfo ();
			GameDataMng.ServerInfo = ServerInfo.Create ();
			
			Database.instance.myInit();
			
			PlatformFactory.getPlatformHelper().Init();

			mShare.QueryMgr_.Init();
		}
		
		return mShare;
	}
	
	public QueryManager QueryMgr_;
	
	public bool webflag = true;
	
	private void Update()
	{
		WebRequestManager.getInstance().update(Time.deltaTime);		
		WebMessageDisposer.getInstance().update();
	}
	
	private void OnLoginFinish(string str)
	{
		Debug.Log ("login session : " + str);
		PlatformFactory.getPlatformHelper ().LoginFinish (str);
	}

	private void OnLoginFail(string str)
	{
		UIMessageBox.Create (new MessageBoxData (str, true), null);
	}
	
	private void OnLogoutFinish(string str)
	{
		PlatformFactory.getPlatformHelper().LogoutFinish(str);
	}
	
	private void OnPaySucceed(string note)
	{
		StoreHelper.getInstance().OnSucceed(note);
	}
	
	private void OnPayCanceled(string note)
	{
		StoreHelper.getInstance().OnCanceled(note);
	}
	
	private void OnPayFailed(string note)
	{
		StoreHelper.getInstance().OnFailed(note);
	}

	string channelId;
	void Start()
	{
		//set TD account channel
		channelId = "";
		TalkingDataHelper.OnStart (k_td_appid, channelId);
		m_saved = false;
	}
	
	bool m_saved = false;
	void OnApplicationPause(bool bPause)
	{
		MyDebug.Log ("OnApplicationPause : " + bPause);
		// m_saved records that the background save happened, so OnApplicationQuit does not save
		// again. Resuming clears it and restarts the analytics session with the device id as
		// account.
		if (bPause) { // to background
			TalkingDataHelper.OnEnd();
			m_saved = true;
			GameDataMng.ServerInfo.Save();
		} else {
			TalkingDataHelper.OnStart (k_td_appid, channelId);
			string deviceId = TalkingDataHelper.GetDeviceId ();
			TalkingDataHelper.SetAccount( deviceId);
			m_saved = false;
		}
	}
	void OnApplicationQuit()
	{
		if(!m_saved)
		{
			TalkingDataHelper.OnEnd();
			
			GameDataMng.ServerInfo.Save();
		}
	}
	
	void OnDisable()
	{
	}
}
