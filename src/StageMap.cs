/*
 * Drives one stage card in the stage list. init fills the name, description and background texture
 * from a StageMissionConfig and shows the card as locked, selected or selectable. Clicking the
 * choose button resets every sibling card to selectable, marks this one as chosen and saves its
 * stage id as the selected stage.
 */
using UnityEngine;

public class StageMap : MonoBehaviour
{
	public MapType mType = MapType.EMPTY;

	GameObject mapName;
	GameObject mapDescription;
	GameObject btnChoose;
	GameObject sprChoose;

	GameObject cover;

	GameObject lockSpr;

	UILabel mapNameLabel;
	UILabel mapDescriptionLabel ;
	GameObject spriteMapbg ;
	int stageID;

	void Start ()
	{
		mapName = GenericHelper.FindChildByName (this.gameObject, "MapName");
		mapDescription = GenericHelper.FindChildByName (this.gameObject, "MapDescription");
		btnChoose = GenericHelper.FindChildByName (this.gameObject, "BtnChoose");
		sprChoose = GenericHelper.FindChildByName (this.gameObject, "SprChoose");
		lockSpr = GenericHelper.FindChildByName (this.gameObject, "LockSprite");
		cover = GenericHelper.FindChildByName (this.gameObject, "Cover");
		mapNameLabel = GenericHelper.FindChildWidgetByName<UILabel> (mapName, "MapNameLabel");
		mapDescriptionLabel = GenericHelper.FindChildWidgetByName<UILabel> (mapDescription, "MapDescriptionLabel");	
		spriteMapbg = GenericHelper.FindChildByName (this.gameObject, "SpriteMapbg");
		
	}
	public void init (StageMissionConfig info)
	{
		// Runs the child lookups directly so init works before Unity calls Start.
		Start ();
		stageID = info.stageID;
		if (mapNameLabel)
			mapNameLabel.text = string.Format ("第{0}关", info.stageID);
		if (mapDescriptionLabel)
			mapDescriptionLabel.text = info.description;
		// stagePicture is treated as a path under a Resources folder.
		var texture = Resources.Load (info.stagePicture) as Texture;		
		spriteMapbg.GetComponent<UITexture> ().mainTexture = texture;
		//判断是否可选中
		if (!info.isLocked) {
			cover.SetActive (true);
			GameObject.Destroy (sprChoose);
			GameObject.Destroy (btnChoose);
			lockSpr.SetActive (true);
		} else {
			if (stageID == GameDataMng.UserInfo.StageIdSelected) {
				sprChoose.SetActive (true);
				btnChoose.SetActive (false);
			}else{
				sprChoose.SetActive (false);
				btnChoose.SetActive (true);
			}
		}

		if (btnChoose) {
			UIEventListener.Get (btnChoose).onClick = ChooseMap;
		}
	}

	void ChooseMap (GameObject go)
	{
		//取消所有已经被选中的地图,点亮BtnChoose
		foreach (Transform trans in gameObject.transform.parent) {
			GameObject btn = GenericHelper.FindChildByName (trans.gameObject, "BtnChoose");
			if (btn) {
				btn.SetActive (true);
			}

			GameObject spr = GenericHelper.FindChildByName ( trans.gameObject, "SprChoose");
			if (spr) {
				spr.SetActive (false);
			}			
		}
		//显示Chosen
		btnChoose.SetActive (false);
		sprChoose.SetActive (true);

		// Saves the choice without a completion callback.
		GameDataMng.UserInfo.StageIdSelected = stageID;
		UserInfoUtil.Save (null);
	}
}
