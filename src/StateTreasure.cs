/*
 * Builds the treasure screen. On Start it scales the anchor children, shows both guide overlays
 * when the enter-treasure guide check passes, and then fills the grid with one cloned template per
 * treasure config entry. Each clone gets a UITreausre component that has its id and the shared
 * mRoot set before its init runs. Return goes home when the last state is itself a treasure panel,
 * otherwise to the last state, and disabling the object clears the game info's UI lists.
 */
using UnityEngine;
using System.Collections.Generic;
public class StateTreasure : SceneState {
	GameObject template;
	GameObject mRoot;
	GameObject guide1;
	GameObject guide2;
	void Start() {
		guide1 = GenericHelper.FindChildByName(gameObject, "Guide1", true);
		guide2 = GenericHelper.FindChildByName(gameObject, "Guide2", true);
		// Matching is by part of the name, so every child whose name contains AnchorScale is
		// scaled, not just one.
		GameObject[] list = GenericHelper.FindChildrenByPartName(gameObject,"AnchorScale", true);
		foreach(GameObject go in list) {
			GenericHelper.IpadScale(go, false);
		}
		if(GuideManager.Share.CheckGuide(GuideManager.GuideType.EnterTreasure)) {
			if(guide1)	guide1.SetActive(true);
			if(guide2)	guide2.SetActive(true);

			GameObject guildeKnow = GenericHelper.FindChildByName(gameObject, "buttonknow", true);
			if(guildeKnow) {
				// Tapping the know button only hides the two overlays; the guide itself is handed
				// the same transform through InitData below.
				UIEventListener.Get(guildeKnow).onClick = delegate(GameObject go) {
					FinishGuide();
				};
				
				PlayerGuideMain.share.InitData(
					guildeKnow.transform, new Transform[]{guildeKnow.transform}, 
					GuideManager.GuideType.EnterTreasure, null, false);
			}
		}
		Init();
	}
	
	void FinishGuide() {
		if(guide1)	guide1.SetActive(false);
		if(guide2)	guide2.SetActive(false);
	}
	
	void Init(){
		GameObject buttonReturn = GenericHelper.FindChildByName(gameObject, "Button - Return", true);
		UIEventListener.Get(buttonReturn).onClick = OnReturn;
		mRoot = GenericHelper.FindChildByName(gameObject, "mRoot", true);
		
		GameObject mGrid = GenericHelper.FindChildByName(gameObject, "UIGrid", true);
		template = GenericHelper.FindChildByName(mGrid, "Template", true);
		foreach(KeyValuePair<int,TreasureData> kv in GameDataMng.GameInfo.treasureConfig){
			
			GameObject go = NGUITools.AddChild(mGrid, template);
			GameObject icon;
			// Key 1000 activates the item child of the clone and any other key the treasure child,
			// so each row shows exactly one of the two.
			if(kv.Key == 1000)
				icon = GenericHelper.FindChildByName(go, "Template_Item", true);
			else
				icon = GenericHelper.FindChildByName(go, "Template_Treasure", true);
			go.SetActive(true);

			icon.SetActive(true);
			UITreausre ui=icon.AddComponent<UITreausre>();
			ui.id =kv.Key;
			ui.mRoot = mRoot;
			ui.init();
		}
	}
	
	/// <summary>
	/// Checking the last state's name keeps return from landing back on a treasure panel; in that
	/// case it goes to the home page instead.
	/// </summary>
	void OnReturn(GameObject go) {
		Background.share.PlayReverseCloud();
		//返回上一个场景
		if(UIStateManager.share.mStateLast.name.Contains("Panel - Treasure"))
			UIStateManager.share.ToStateHomePage();
		else
			UIStateManager.share.ToStateLast();
	}
	
		void OnDisable() {
        GameDataMng.GameInfo.ClearAllUIList();
    }
}
