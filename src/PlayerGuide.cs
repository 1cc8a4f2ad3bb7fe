/*
 * Shows one tutorial step: an arrow with a text bubble, an optional mask, and click, press and key
 * hooks that report to GuideManager.Share. Awake loads the arrow and mask prefabs, and
 * GuidePlayerStep instantiates them when needed and places them under the given parent at each
 * step. ShowView turns them back on, and OnLeave destroys them, after which the next step creates
 * new copies.
 */
using UnityEngine;
using System;
/// <summary>
/// The Guide Object
/// </summary>
public class PlayerGuide : MonoBehaviour {
	
	public int id;
	GameObject mRoot;
	
	GameObject arrowObj;
	GameObject SquMaskObj;
	public GameObject clickobj;
	private GameObject guideArrow;
	private GameObject guideMask;
	private void Awake() {
		guideMask = Resources.Load<GameObject>("UI/Prefab/GuideMask");
		guideArrow = Resources.Load<GameObject>("UI/Prefab/GuideArrow");
	}
	/// <summary>
	/// create the prefab
	/// </summary>
	void CreateUI() {
		// Instantiate needs guideArrow, which Awake loads, so steps must run after Awake.
		arrowObj = Instantiate(guideArrow) as GameObject;
	}

	/// <summary>
	/// guide step
	/// </summary>
	public void GuidePlayerStep(int typeID, GameObject _mRoot, string guideContentStr,
			Transform parentTF, Transform[] onClickEventTF,
			Vector3 PositionVect, Vector3 RotateVect,
			Vector3 dialogPostion, Vector3 dialogScale,
			Vector3 maskPosition, Vector3 maskScale,
			bool needFullBtn = false, float yPosition = 0,int maskKind =1,Action callback = null,bool isPress=false)
	{
		mRoot = _mRoot;
		if (arrowObj == null)
		{
			CreateUI();
		}

		if (arrowObj != null)
		{
            arrowObj.SetActive(true);
        }
		arrowObj.GetComponent<UIPanel>().enabled = true;
		mRoot.SetActive(true);
		arrowObj.transform.parent = parentTF;
		arrowObj.transform.localPosition = PositionVect;
		arrowObj.transform.eulerAngles = RotateVect;
		arrowObj.transform.localScale = Vector3.one;

		// for no_normal mask only 1
		if (maskKind == 1) {
	        if (SquMaskObj == null)
			{
				
				SquMaskObj = Instantiate(guideMask) as GameObject;
			}
			UITexture texture = GenericHelper.FindChildWidgetByName<UITexture>(SquMaskObj,"Texture",true);
			// The mask texture's alpha is driven through this callback by the pTween.RealtimeTo
			// coroutine.
			StartCoroutine(pTween.RealtimeTo(0.5f,0,.5f,(t)=>{
				texture.alpha = t;
			}));
			SquMaskObj.transform.parent = parentTF;
			SquMaskObj.transform.localPosition = maskPosition;
			SquMaskObj.transform.localScale = maskScale;
			// Steps 10 to 12 position the mask but keep it hidden.
			if(typeID==10||typeID==11||typeID==12)
				SquMaskObj.SetActive(false);
			else 
				SquMaskObj.SetActive(true);
		}
		//set the content From table gameguide
		ShowGuideContent(typeID,guideContentStr,dialogPostion,dialogScale);
		foreach (Transform keyTF in onClickEventTF)
		{
			GameObject keyObj = keyTF.gameObject;
			if (!isPress)
			{
				// The old delegate is saved, replaced by the guide handler and then appended back,
				// so GuideManager hears about the step before the button's own handlers run.
				UIEventListener.VoidDelegate onClickDele = UIEventListener.Get(keyObj).onClick;
				UIEventListener.Get(keyObj).onClick = (go) => {
					GuideManager.Share.OnClick(typeID);
				};
				
				UIEventListener.Get(keyObj).onClick += onClickDele;
				//deal with Escape press key
				UIEventListener.KeyCodeDelegate onEscapeDele = UIEventListener.Get(keyObj).onKey;
				UIEventListener.Get(keyObj).onKey = GuideManager.Share.OnKeyEvent;
				UIEventListener.Get(keyObj).onKey += onEscapeDele;
			}else
			{
				//在每次Press中状态goose
				UIEventListener.BoolDelegate onBoolDele = UIEventListener.Get(keyObj).onPress;
				UIEventListener.Get(keyObj).onPress = GuideManager.Share.OnPress;
				UIEventListener.Get(keyObj).onPress += onBoolDele;

				UIEventListener.KeyCodeDelegate onEscapeDele = UIEventListener.Get(keyObj).onKey;
				UIEventListener.Get(keyObj).onKey = GuideManager.Share.OnKeyEvent;
				UIEventListener.Get(keyObj).onKey += onEscapeDele;
			}
		}

		//wait for 1.5s to auto do the callback-use for the item update.
		if (callback!=null)
		{
			// If a callback is given, it runs once, 1.5 seconds after the step is set up.
			StartCoroutine(pTween.RealtimeWait(1.5f, (t)=>{
				callback();
			}));
		}
		
	}
	/// <summary>
	/// turn the arrow, the mask and the root on again
	/// </summary>
	public void ShowView()
	{
		arrowObj.SetActive(true);
		if(SquMaskObj!=null)
			SquMaskObj.SetActive(true);
		mRoot.SetActive(true);
		
	}
	/// <summary>
	/// Reads the content of the guide.
	/// </summary>
	/// <param name="contentStr">Content of the guide.</param>
	/// <param name="dialogPosition">Dialog position.</param>
	/// <param name="dialogScale">Dialog scale.</param>
	void ShowGuideContent(int typeID,string contentStr,Vector3 dialogPosition,Vector3 dialogScale)
	{
		if(arrowObj!=null)
		{
			GameObject go = GenericHelper.FindChildByName(arrowObj,"Content",true);
			go.transform.localPosition = dialogPosition;
			go.transform.localScale = dialogScale;
			go.GetComponent<UILabel>().text = contentStr;

			// The text bubble is shown only for steps 13 to 25.
			if (typeID >= 13 && typeID <= 25)
			{
				go.SetActive(true);
			}else
				go.SetActive(false);
		}
	}
		/// <summary>
	/// close the Guide Step
	/// </summary>
	public void OnLeave() {
		// In Unity, destroyed objects compare equal to null, so the next step recreates the arrow
		// and mask.
		if(arrowObj != null)
		{
			Destroy(arrowObj);
		}
		if(SquMaskObj != null)
		{
            Destroy(SquMaskObj);
		}
	}
	
	public void SetArrowSize(int size)
	{
		if (arrowObj != null)
		{
			arrowObj.transform.localScale = new Vector3(size, size);
        }
    }
	
	public void SetSquMaskPos(float x, float y)
	{
		if(SquMaskObj != null)
		{
			SquMaskObj.transform.localPosition = new Vector3(x,y,0);
		}
	}
}
