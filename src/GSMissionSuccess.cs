/*
 * A success screen with three gift cards that pays out either one chosen card for free or all
 * three for 10 diamonds; m_rewarded allows only one payout. Each card's reward is drawn through
 * Utility.Draw with a config id and shown on the card. The rewards are gathered into a BagReward,
 * and GetReward(int, ...) adds it to the user, saves, plays the card animations and swaps the
 * confirm button's labels. Once a reward has been taken, the confirm button leads to the main
 * menu. Init also sets the first-clear flag of the selected stage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sirius;

[AddComponentMenu("UI/GS MissionSuccess")]
public class GSMissionSuccess : MonoBehaviour
{
	private GameObject			mGameObject;
	private GameObject			labelGetAll;
	private GameObject			objSure;
	private GameObject          LabelGet;
	private List<GameObject> cards = new List<GameObject>();
	private bool m_rewarded = false;
	/// <summary>
	/// Grey tint applied to the cards that were not picked.
	/// </summary>
	private Color Color = new Color(0.47058824f,0.47058824f,0.47058824f);
	GameObject Firstreward;

	void OnEnable(){
		// Set here because OnEnable runs before Start, where Init reads it.
		mGameObject = gameObject;
	}

	void Awake ()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
		Init ();

		ShootManager.instance.SetMusicAndVoice(ShootManager.instance.successMusic);
	}

	private void Init ()
	{
		GameObject confirm = GenericHelper.FindChildByName (mGameObject, "ButtonConfirm", true); 
		UIEventListener.Get (confirm).onClick = go => 
		{ 
			MainBtnCallback ();
		};
		labelGetAll = GenericHelper.FindChildByName (confirm, "LabelAllgift", true);
		objSure = GenericHelper.FindChildByName (confirm, "LabelRestart", true);

		Firstreward = GenericHelper.FindChildByName (mGameObject, "SpriteFirstReward", true);
		LabelGet = GenericHelper.FindChildByName (gameObject,"LabelGetRd", true);
		LabelGet.SetActive (true);

		int missionid = GameDataMng.UserInfo.StageIdSelected;

		// The flag is set as soon as the screen opens, so the first-reward badge shows only on the
		// first clear.
		if (!UserInfoUtil.IsStageFirstRewarded (missionid)) {
			UserInfoUtil.SetStageFirstReward (missionid);
			Firstreward.SetActive (true);
		} else {
			Firstreward.SetActive (false);
		}

		GameObject g1 = GenericHelper.FindChildByName (gameObject, "GiftGroup1", true);
		GameObject g2 = GenericHelper.FindChildByName (gameObject, "GiftGroup2", true);
		GameObject g3 = GenericHelper.FindChildByName (gameObject, "GiftGroup3", true);
		cards.Add (g1);
		cards.Add (g2);
		cards.Add (g3);
		SetState (g1);
		SetState (g2);
		SetState (g3);
	}

	void SetState(GameObject parent){
		GameObject button = GenericHelper.FindChildByName (parent, "Button", true);
		UIEventListener.Get (button).onClick = go => {
			RewardOneCallback(parent);
		};
	}

	public void RewardOneCallback(GameObject obj){
		if(m_rewarded){
			return;
		}
		// Set before any drawing, so repeated clicks on any card do nothing.
		m_rewarded = true;
		var bagReward = new BagReward ();
		foreach (GameObject card in cards) {
			var image = GenericHelper.FindChildByName(card ,"image" , true);
			var number = GenericHelper.FindChildByName(card ,"number" , true);
			var bcg = GenericHelper.FindChildByName(card ,"card1" , true);
			if(card == obj){
				// The picked card is drawn with config 1001 and added to the bag. The others are
				// drawn with config 1003 only to show what they held, and are then greyed out.
				bagReward.AddReward (GetReward(card, 1001));
			} else{
				GetReward(card, 1003);
				bcg.GetComponent<UITexture>().color = Color;
				image.GetComponent<UISprite>().color = Color;
				number.GetComponent<UILabel>().color = Color;
			}
		}
		GetReward (1, bagReward,obj);
	}

	BagReward GetReward(GameObject parent, int config){
		var image = GenericHelper.FindChildByName(parent ,"image" , true);
		var number = GenericHelper.FindChildByName(parent ,"number" , true);

		int type = 0;
		// Draw returns the count and writes the item id into type. An id with no ItemConfig leaves
		// the card unchanged and returns null.
		int count = Utility.Draw (config, ref type);

		ItemConfig it;
		GameDataMng.GameInfo.ItemConfig.TryGetValue(type, out it);
		if(it != null){
			image.GetComponent<UISprite>().spriteName = it.Image;
			number.GetComponent<UILabel>().text = count.ToString();
			
			var bag = new BagReward();
			bag.AddItem(type, count);

			return bag;
		}

		return null;
	}

	System.Collections.IEnumerator PlayAnimation(GameObject obj, float time){
		if(time > 0)
			yield return new WaitForSeconds(time);
		var effect = GenericHelper.FindChildByName(obj, "effect", true);
		effect.SetActive(true);
	}

	void GetReward(int cnt, BagReward reward, GameObject obj){
		// cnt 3 turns on the effect of every card; cnt 1 turns on only the picked card's effect,
		// one second after the animations start.
		if (cnt == 3) {
			foreach(GameObject parent in cards){
				Animation animation = parent.GetComponent<Animation>();
				animation.Play();
				StartCoroutine(PlayAnimation(parent, 1));
			}
		}else if(cnt == 1){
			foreach(GameObject parent in cards){
				Animation animation = parent.GetComponent<Animation>();
				animation.Play();
				if(parent == obj){
					StartCoroutine(PlayAnimation(parent, 1));
				}
			}
		}

		UserInfoUtil.AddReward (reward);
		UserInfoUtil.Save (null);

		ChangeLabelState();
	}

	public void MainBtnCallback ()
	{
		if (m_rewarded) {
			GameRuntimeData.chooseModel = 4;

			SceneManager.Share.GotoNextSceneViaPreLoading ("MainMenu");
		} else {
			var bagReward = new BagReward();
			// With at least 10 diamonds, all three cards are drawn with config 1003 and added,
			// then 10 diamonds are spent. Otherwise a single-button dialog appears and nothing
			// changes.
			if(GameDataMng.UserInfo.Diamond >= 10){
				foreach (var card in cards) {
					bagReward.AddReward(GetReward(card, 1003));
				}
				GetReward(3, bagReward, null);
				m_rewarded = true;
				UserInfoUtil.UseDiamond(10);
				UserInfoUtil.Save(null);
			}
			else{
				GameObject objectMessageBox = GenericHelper.FindChildByName (gameObject, "Sprite2", true);
				UIMessageBox.Create(objectMessageBox, new MessageBoxData()
				                    {
					body = "钻石不足",
					Single = true,
				}, null
				                   );
			}
		}
	}

	void ChangeLabelState(){
		objSure.SetActive (true);
		labelGetAll.SetActive (false);
		LabelGet.SetActive (false);
	}
}
