/*
 * Shows the player's decoration fragments in a scrolling grid, split into an ordinary tab (quality
 * 0) and a legend tab (quality 1). Init wires the buttons and picks one of two list builders from
 * GameRuntimeData.enterType. Entering by button lists every configured decoration, using a fresh
 * DecorationInfo for those the player does not own. Any other entry lists only the decorations the
 * player owns. The selected quality is kept in a field so that RefreshItem can later rebuild or
 * re-initialise the rows of the tab that is showing, and refresh the crystal-ball and
 * collected-count labels.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StateFragment : SceneState
{
	//ui component begin
    private GameObject backBtn;

    private GameObject itemFragment;
    private GameObject grid;
    private GameObject ordinaryButton;
    private GameObject legendButton;
    private GameObject decorationNum;
    private GameObject ballNum;
    private GameObject getTreasureBoxButton;
    private GameObject scoll;
	//ui component end
    private int qulity;

    /// <summary>
    /// Row components currently in the grid; ClearList destroys them, and RefreshItem
    /// re-initialises them by index.
    /// </summary>
    private List<FragmentItem> listItems = new List<FragmentItem>();
    private Dictionary<int, GameObject> tabs = new Dictionary<int, GameObject>();
    private List<DecorationInfo> listDecoration = new List<DecorationInfo>();
    private List<DecorationInfo> listRefresh = new List<DecorationInfo>();

    void Start()
    {
        // Every descendant whose name contains "AnchorScale" is passed to IpadScale.
        GameObject[] listScaleObject = GenericHelper.FindChildrenByPartName(gameObject, "AnchorScale", true);
        foreach (GameObject scaleObject in listScaleObject)
        {
            GenericHelper.IpadScale(scaleObject, false);
        }
        UIStateManager.share.ShowCommon(true);
        Init();
    }
    void Init()
    {
        itemFragment = GenericHelper.FindChildByName(gameObject, "ItemFragment", true);
        grid = GenericHelper.FindChildByName(gameObject, "Grid", true);
        decorationNum = GenericHelper.FindChildByName(gameObject, "DecorationNum", true);
        backBtn = GenericHelper.FindChildByName(gameObject, "BackBtn", true);
        ordinaryButton = GenericHelper.FindChildByName(gameObject, "Normal", true);
        legendButton = GenericHelper.FindChildByName(gameObject, "Legend", true);
        ballNum = GenericHelper.FindChildByName(gameObject, "CrystalBallNum", true);
        getTreasureBoxButton = GenericHelper.FindChildByName(gameObject, "GetTreasureBox", true);
        scoll = GenericHelper.FindChildByPartName(gameObject, "Scroll View", true);
        // Init must run only once per instance: Dictionary.Add throws on a second call because
        // keys 0 and 1 would already exist.
        tabs.Add(0, ordinaryButton);
        tabs.Add(1, legendButton);
        UIEventListener.Get(backBtn).onClick = (GameObject go) =>
        {
            OnEnterDecoration();
        };
        UIEventListener.Get(getTreasureBoxButton).onClick = (GameObject go) =>
        {
            OnEnterTreature();
        };
        ballNum.GetComponent<UILabel>().text = GameDataMng.UserInfo.CrystalBall.ToString();

        // The enter type decides which builder both tab buttons use and which builder fills the
        // first view. The first view is always the ordinary tab.
        if (GameRuntimeData.enterType == EnterType.enterButton)
        {
            UIEventListener.Get(ordinaryButton).onClick = (GameObject go) =>
            {
                SwitchQuality(0);
            };
            UIEventListener.Get(legendButton).onClick = (GameObject go) =>
            {
                SwitchQuality(1);
            };
            SwitchQuality(0);
        }
        else
        {
            UIEventListener.Get(ordinaryButton).onClick = (GameObject go) =>
            {
                SwitchQualityByComplete(0);
            };
            UIEventListener.Get(legendButton).onClick = (GameObject go) =>
            {
                SwitchQualityByComplete(1);
            };
            SwitchQualityByComplete(0);
        }
    }

    void SwitchQuality(int qulity)
    {
        // Order of steps: remove the old rows, highlight the tab, then rebuild listDecoration from
        // scratch so rows from the other quality do not linger.
        int decorationCount = GameDataMng.GameInfo.decorationConfig.Count;
        this.ClearList();
        this.ChangeTabState(qulity);
        listDecoration.Clear();
        Dictionary<int, DecorationInfo> haveDecorationInfo = GameDataMng.UserInfo.decorationInfos;
        Dictionary<int, DecorationData> dataDecorationInfo = GameDataMng.GameInfo.decorationConfig;

        // Walks the configured decorations. An owned entry is used as it is, and a missing one
        // gets a new DecorationInfo created from its key, so every configured decoration appears
        // once.
        foreach (KeyValuePair<int, DecorationData> data in dataDecorationInfo)
        {
            if (haveDecorationInfo.ContainsKey(data.Key))
            {
                listDecoration.Add(haveDecorationInfo[data.Key]);
            }
            else
            {
                listDecoration.Add(DecorationInfo.Create(data.Key));
            }
        }
        GameObject guidePosition = GenericHelper.FindChildByName(gameObject,"GuidePosition",true);
        foreach (DecorationInfo item in listDecoration)
        {
            if (item.GetQuality() == qulity)
            {
                GameObject obj = NGUITools.AddChild(grid, itemFragment);
                obj.SetActive(true);
                FragmentItem fragmentItem = obj.AddComponent<FragmentItem>();
                // Every row receives the same GuidePosition object.
                fragmentItem.guideBox = guidePosition;
                fragmentItem.Init(item);
                listItems.Add(fragmentItem);
            }
        }
        // Shows owned decorations over all configured decorations, counting both qualities; for
        // example, 12 owned of 40 configured shows "12/40".
        decorationNum.GetComponent<UILabel>().text = GameDataMng.UserInfo.decorationInfos.Count + "/" + decorationCount;
        grid.GetComponent<UIGrid>().repositionNow = true;
        // Scrolls the view back to its start after the grid is rebuilt.
        scoll.GetComponent<UIScrollView>().ResetPosition();
    }
    void SwitchQualityByComplete(int qulity)
    {
        int decorationCount = GameDataMng.GameInfo.decorationConfig.Count;
        this.ClearList();
        this.ChangeTabState(qulity);
        listDecoration.Clear();
        // Unlike SwitchQuality, only owned decorations are listed here, so unowned ones never get
        // a row.
        foreach (KeyValuePair<int, DecorationInfo> i in GameDataMng.UserInfo.decorationInfos)
        {
            listDecoration.Add(i.Value);
        }
        GameObject guidePosition = GenericHelper.FindChildByName(gameObject, "GuidePosition", true);
        foreach (DecorationInfo item in listDecoration)
        {
            if (item.GetQuality() == qulity)
            {
                GameObject obj = NGUITools.AddChild(grid, itemFragment);
                obj.SetActive(true);
                FragmentItem fragmentItem = obj.AddComponent<FragmentItem>();
                fragmentItem.guideBox = guidePosition;
                fragmentItem.Init(item);
                listItems.Add(fragmentItem);
            }
        }
        decorationNum.GetComponent<UILabel>().text = GameDataMng.UserInfo.decorationInfos.Count + "/" + decorationCount;
        grid.GetComponent<UIGrid>().repositionNow = true;
        scoll.GetComponent<UIScrollView>().ResetPosition();
    }

    void ChangeTabState(int qulity)
    {
        this.qulity = qulity;
        foreach (KeyValuePair<int, GameObject> item in tabs)
        {
            UISprite sprite = item.Value.GetComponent<UISprite>();
            if (sprite)
            {
                // The selected tab gets "changelabel1" and the other gets "changelabel"; a tab
                // without a UISprite is skipped.
                sprite.spriteName = qulity == item.Key ? "changelabel1" : "changelabel";
            }
        }
    }
    void ClearList()
    {
        foreach (FragmentItem item in listItems)
        {
            // Unity's overloaded bool test skips rows whose component or object is already
            // destroyed. Destroy takes effect at the end of the frame.
            if (item && item.gameObject)
            {
                GameObject.Destroy(item.gameObject);
            }
        }
        listItems.Clear();
    }

    void OnEnterDecoration()
    {
        UIStateManager.share.ToStateDecoration();
    }
    void OnEnterTreature()
    {
        UIStateManager.share.ToStateTreasure();
    }
    public void RefreshItem()
    {
        listRefresh.Clear();
        listDecoration.Clear();
        Dictionary<int, DecorationInfo> haveDecorationInfo = GameDataMng.UserInfo.decorationInfos;
        Dictionary<int, DecorationData> dataDecorationInfo = GameDataMng.GameInfo.decorationConfig;

        // Builds the same merged list as SwitchQuality, then keeps only the entries of the current
        // tab's quality.
        foreach (KeyValuePair<int, DecorationData> data in dataDecorationInfo)
        {
            if (haveDecorationInfo.ContainsKey(data.Key))
            {
                listDecoration.Add(haveDecorationInfo[data.Key]);
            }
            else
            {
                listDecoration.Add(DecorationInfo.Create(data.Key));
            }
        }
        foreach (DecorationInfo item in listDecoration)
        {
            if (item.GetQuality() == qulity )
            {
                listRefresh.Add(item);
            }
        }
        // When the row count is unchanged, each row is re-initialised in place by index, which
        // relies on the merged list keeping the order used when the rows were built. For example,
        // 10 rows and 10 matches give 10 Init calls and no new objects.
        if (listRefresh.Count == listItems.Count)
        {
            for (int i = 0; i < listItems.Count; i++)
            {
                listItems[i].Init(listRefresh[i]);
            }
        }
        else
        {
            // When the count differs, the grid is rebuilt from the owned decorations of the
            // current quality.
            this.ClearList();

            foreach (KeyValuePair<int, DecorationInfo> item in GameDataMng.UserInfo.decorationInfos)
            {
                if (item.Value.GetQuality() == qulity )
                {
                    GameObject obj = NGUITools.AddChild(grid, itemFragment);
                    obj.SetActive(true);
                    FragmentItem fragmentItem = obj.AddComponent<FragmentItem>();
                    fragmentItem.Init(item.Value);
                    listItems.Add(fragmentItem);
                }
            }
            grid.GetComponent<UIGrid>().repositionNow = true;
        }
        ballNum.GetComponent<UILabel>().text = GameDataMng.UserInfo.CrystalBall.ToString();
        // Same owned/configured count format as SwitchQuality, for example "13/40" after one more
        // decoration is owned.
        int downloaded = GameDataMng.UserInfo.decorationInfos.Count;
        int totalCount = GameDataMng.GameInfo.decorationConfig.Count;
        decorationNum.GetComponent<UILabel>().text = downloaded + "/" + totalCount;
    }

}
