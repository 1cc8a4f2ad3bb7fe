/*
 * Shows the in-stage mission card. On enable it picks a mission config for the current map,
 * registers it with BattleInfo and shows its progress. When progress reaches the target, it plays
 * a timed finish sequence, hides itself and clears the mission. unFinish makes sure that sequence
 * starts only once per enable, and disabling the panel clears the mission and the static instance.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GSPanelMission : MonoBehaviour {
	
	private const int MISSIONTYPE = 1;
	public static GSPanelMission instance;

	private List<MissionConfig> missionConfig=new List<MissionConfig>();
	private int randId;
	private bool unFinish = true;

	public GameObject m_missionFinish;
	public TweenAlpha m_missionFinishTween;
	
	void Awake()
	{
		instance = this;
	}
	
	void OnEnable()
	{
		// Rebinds instance, which Disable sets to null, and plays missionGet, then missionMailGet
		// once missionGet completes.
		instance = this;
		unFinish = true;
		Init();
		animation.Play("missionGet");
		animation.PlayQueued("missionMailGet", QueueMode.CompleteOthers);
	}
	
	void OnDisable()
	{
		Disable();
	}
	
	void Disable()
	{
		GameDataMng.BattleInfo.ClearMission();

		instance = null;
	}
	
	// 關卡任務欄_數字欄位秀數字
	public void SetMissionNumber(MissionInfo info)
	{
		if(info == null)
			return;

		// Updates the "Completion/Target" label, for example "2/5". The first call with completion
		// at or past the target starts ShowText, and later calls are ignored.
		if(unFinish){
			if(info.Completion < info.GetTarget()){ // 射完1輪沒結束
				GenericHelper.FindChildByName(gameObject, "MissionNumber", true).GetComponent<UILabel>().text = 
				string.Format("{0}/{1}", info.Completion, info.GetTarget());	
			}
			else{ // 射完1輪(目標/雷射/氣球/陰陽珠)結束了再進來,應該要讓動畫跑
				unFinish = false;
				StopAllCoroutines();
				StartCoroutine(ShowText(info));
			}
		}
	}

	/// <summary>
	/// Valid only after Init has chosen randId.
	/// </summary>
	public int GetMissionId()
	{
		return missionConfig[randId].id;
	}

	//初始化
	void Init()
	{
		GameObject mission = GenericHelper.FindChildByName(transform.gameObject, "Mission", true);

		missionConfig = GameRuntimeData.GetMission(MISSIONTYPE);
		
		mission.SetActive(true);
		m_missionFinish.SetActive(false);

		int iMapId = MapLoop.instance.MapId;
		Debug.Log("iMapId=" + iMapId);
		// Maps in the first two thirds pick among the first three configs, so at least three must
		// exist. With mapNumber 9, integer division gives 6, so map ids up to 6 use that range.
		if(iMapId <= (2 * MapLoop.instance.mapNumber/3))
		{
			randId = UnityEngine.Random.Range( 0, 3 );
		}
		else
		{
			randId = UnityEngine.Random.Range( 0, missionConfig.Count-1 );
		}
		GameDataMng.BattleInfo.AddMission( missionConfig[randId].id );

		SetMissionNumber ( GameDataMng.BattleInfo.CurrentMission ) ;

		GameObject labelMissionName = GenericHelper.FindChildByName(mission, "MissionName", true);
		labelMissionName.GetComponent<UILabel>().text = GameDataMng.BattleInfo.CurrentMission.GetDesc();
		
		GameObject buttonClose = GenericHelper.FindChildByName(mission, "ButtonClose", true);
		UIEventListener.Get(buttonClose).onClick = OnButtonClose;
	}
	
	/// <summary>
	/// Closing early deactivates the panel, and OnDisable clears the mission as well.
	/// </summary>
	void OnButtonClose(GameObject go)
	{
		this.gameObject.SetActive(false);

		GameDataMng.BattleInfo.ClearMission();
	}
	
	/// <summary>
	/// A sequence of about four seconds: fade out, swap to the finish card, play its animation,
	/// start the label tween and fade. It then restores the transform the animation moved and
	/// deactivates the panel, which also runs Disable.
	/// </summary>
	private IEnumerator ShowText(MissionInfo info)
	{
		// 秀射完1輪時的數字
		GenericHelper.FindChildByName(transform.gameObject, "MissionNumber", true).GetComponent<UILabel>().text = 
			string.Format("{0}/{1}", info.Completion, info.GetTarget());

		//第一個動畫:Main(1) fade
		animation.PlayQueued("missionFade", QueueMode.PlayNow);
		yield return new WaitForSeconds(1.0f);

		GameObject mission = GenericHelper.FindChildByName(transform.gameObject, "Mission", true);
		mission.transform.localScale = Vector3.one;
		mission.SetActive(false);

		//第二個動畫:Mainfinish(1)動畫播放
		GameObject missionFinish;
		Vector3 missionFinishVector;
		missionFinish = GenericHelper.FindChildByName(transform.gameObject, "MissionFinish", true);
		missionFinish.SetActive(true);
		missionFinishVector = missionFinish.transform.position;

		GenericHelper.FindChildByName(transform.gameObject, "LabelMissionFinish", true).SetActive(false);

		animation.PlayQueued("missionFinish", QueueMode.CompleteOthers);
		yield return new WaitForSeconds(2f);
	
		m_missionFinish.SetActive(true);
		m_missionFinishTween.enabled = true;
		m_missionFinishTween.SetOnFinished(OnMisSionFinish);

		animation.PlayQueued("missionFinishFade");

		yield return new WaitForSeconds(1f);

		missionFinish.SetActive(false);
		(GenericHelper.FindChildByName(transform.gameObject, "MissionFinish", true)).SetActive(false);
		missionFinish.transform.position = missionFinishVector;//動畫把transform設成新的改回来
		missionFinish.transform.rotation = Quaternion.identity;
		missionFinish.transform.localScale = Vector3.one;
		
		this.gameObject.SetActive(false);
		GameDataMng.BattleInfo.ClearMission();
	}

	/// <summary>
	/// Tween finish callback: hides the label, then rewinds the tween with a one-second duration
	/// and plays it forward again.
	/// </summary>
	public void OnMisSionFinish()
	{
		m_missionFinish.SetActive(false);
		m_missionFinishTween.enabled = false;
		m_missionFinishTween.duration = 1;
		m_missionFinishTween.ResetToBeginning();
		m_missionFinishTween.PlayForward();
	}
}
