/*
 * Fills one decoration entry from the user's data and opens a detail panel when the entry is
 * clicked. Init calls Start itself, so the child lookups exist even when Init runs before Unity's
 * own Start. The isStart guard keeps the lookups and the click handler from being set up twice.
 * The click path sets GameRuntimeData.decorationState and then builds the panel under the
 * AnchorCenter ancestor.
 */
using System.Collections.Generic;
using UnityEngine;

public class FragmentItem : MonoBehaviour
{
    private GameObject nameLabel;
    private GameObject lvLabel;
    private GameObject itemInfo;
    private GameObject infoLabel;
    private GameObject equipIcon;
    private GameObject icon;
    private DecorationInfo info;
    private bool isStart = false;
    public GameObject guideBox;



    void Start()
    {
        if (isStart)
            return;
        isStart = true;

        icon = GenericHelper.FindChildByName(gameObject, "Icon");
        nameLabel = GenericHelper.FindChildByName(gameObject, "NameLabel");
        lvLabel = GenericHelper.FindChildByName(gameObject, "LvLabel");
        infoLabel = GenericHelper.FindChildByName(gameObject, "InfoLabel");
        itemInfo = GenericHelper.FindChildByName(gameObject, "ItemInfo");
        equipIcon = GenericHelper.FindChildByName(gameObject, "EquipBtn");
        UIEventListener.Get(gameObject).onClick = (go) =>
        {
            ShowDecorationInfo();
        };
    }


    public void Init(DecorationInfo info)
    {
        Start();
        this.info = info;
        int num = 0;
        nameLabel.GetComponent<UILabel>().text = info.GetBaseData().name;
        icon.GetComponent<UISprite>().spriteName = info.GetBaseData().fragmentIcon;
       
        //fragment num
        foreach (KeyValuePair<int, int> kv in GameDataMng.UserInfo.Fragment)
        {
            // Scans the fragment table for this decoration's id; num stays 0 when the user holds
            // none.
            if (kv.Key == info.GetBaseData().id)
                num = GameDataMng.UserInfo.Fragment[kv.Key];
        }
        // upgrade level
        foreach (KeyValuePair<int, DecorationInfo> kv in GameDataMng.UserInfo.decorationInfos)
        {
            // An entry in decorationInfos means the decoration is already owned. The progress
            // label then gives way to the equip icon, the status label and the level.
            if (kv.Key == info.GetBaseData().id)
            {
                itemInfo.SetActive(false);
                equipIcon.SetActive(true);

                infoLabel.SetActive(true);
                lvLabel.SetActive(true);
                lvLabel.GetComponent<UILabel>().text = "Lv." + info.Level;
            }
        }

        //if equiped 

        if (GameDataMng.UserInfo.EquipTrough.ContainsValue(info.GetBaseData().id))
            infoLabel.GetComponent<UILabel>().text = "装备中";
        else
            infoLabel.GetComponent<UILabel>().text = "已合成";

        // Progress reads held over required fragments; for example, 3 of 10 gives 进度3/10.
        int maxNum = info.GetBaseData().fragmentNum;

        itemInfo.GetComponent<UILabel>().text = "进度" + num + "/" + maxNum;

        // Only the entry with ID 12 starts the EnterDecorationInfo guide, pointing it at this
        // item, and only when a guide box is assigned.
        if (info.ID == 12)
        {
            if (guideBox)
            {
                if (PlayerGuideMain.share.InitData(guideBox.transform, new Transform[]{
                     gameObject.transform
                 }, GuideManager.GuideType.EnterDecorationInfo))
                {
                }
            }
        }
    }
    /// <summary>
    /// show Fragment Item info
    /// </summary>
    void ShowDecorationInfo()
    {
        SetEnum();
        // SetEnum has already run, so the state matches this item before the panel is built. If
        // the ancestor or the prefab is missing, nothing is shown.
        GameObject decorationNode = GenericHelper.GetParentByName(gameObject, "AnchorCenter");
        GameObject prefabNode = Resources.Load("UI/Prefab/UIprefab/Panel - ShowDecorationInfo") as GameObject;
        if (decorationNode != null && prefabNode != null)
        {
            GameObject chileNode = NGUITools.AddChild(decorationNode, prefabNode);
            StateShowDecorationInfo root = chileNode.AddComponent<StateShowDecorationInfo>();
            root.Init(info);
        }

    }

    void SetEnum()
    {
        if (GameDataMng.UserInfo.decorationInfos.ContainsKey(info.ID))
            GameRuntimeData.decorationState = DecorationState.complete;
        else
            GameRuntimeData.decorationState = DecorationState.fragement;
    }
}
