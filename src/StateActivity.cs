/*
 * Shows the activity screen. A scrolling title grid of buttons is centred on the first button, and
 * whenever the centred button changes, the content panel is refilled through UIActivity with that
 * button's activity list and the matching page dot is lit. Activity missions are grouped by key
 * divided by 100 into lists numbered 1 up to the number of activity configs, and list 7 is also
 * handed to GameRuntimeData.signInfos. Dragging the title grid hides the highlight on every button
 * until the next centring shows it on the centred one.
 */
using UnityEngine;
using System.Collections.Generic;

//活动界面
public class StateActivity : SceneState
{
    GameObject content;
    GameObject buttonReture;
    public List<GameObject> buttons = new List<GameObject>();
    GameObject gridTitle;
    GameObject gridItem;
    GameObject curCenter;
    Vector3 centerPos = new Vector3();
    public List<GameObject> point = new List<GameObject>();
    UIActivity activityScr;

    // 活动信息集合
    public Dictionary<int, List<ActivityInfo>> activityInfoList = new Dictionary<int, List<ActivityInfo>>();

    void Start()
    {
        //适配
        GameObject root = GenericHelper.FindChildByName(gameObject, "AnchorScale", true);
        GenericHelper.IpadScale(root);

        UIStateManager.share.ShowCommon(true);
        Background.share.PlayForwardCloud();

        //初始化活动信息集合
        activityInfoList.Clear();
        InitActivityInfoList();


        gridTitle = GenericHelper.FindChildByName(gameObject, "GridTitle", true);
        gridTitle.GetComponent<UIGrid>().Reposition();

        buttonReture = GenericHelper.FindChildByName(gameObject, "ReturnButton", true);
        content = GenericHelper.FindChildByName(gameObject, "Content", true);

         // The buttons list must hold at least one entry, because the first button is centred at
         // start.
         gridTitle.GetComponent<UICenterOnChild>().CenterOn(buttons[0].transform);
        //设置回调函数
        gridTitle.GetComponent<UICenterOnChild>().onCenter = (GameObject go) =>
        {
            ContentInit();
        };
        //滚动时光标消失
        UIScrollView gridParentScrollView = gridTitle.transform.parent.GetComponent<UIScrollView>();
        gridParentScrollView.onDragStarted = SetDragStarted;

        UIEventListener.Get(buttonReture).onClick = (go) =>
        {
            OnButtonReturn();
        };

        // Called once at start so no button shows its highlight before a centring event.
        SetDragStarted();
    }

    //拖拽滚动的时候没有光圈
    private void SetDragStarted()
    {
        foreach (GameObject button in buttons)
        {
            GameObject fx_ui_edge = GenericHelper.FindChildByName(button, "fx_ui_edge", true);
            fx_ui_edge.SetActive(false);
        }        
    } 

    //初始化筛选活动信息集合
    private void InitActivityInfoList()
    {
        int total = GameDataMng.GameInfo.ActivityConfigs.Count ;

        for (int i = 1; i <= total; i++)
        {
            List<ActivityInfo> tempList = new List<ActivityInfo>();
            foreach (KeyValuePair<int, ActivityInfo> pair in GameDataMng.UserInfo.activityMissionList)
            {
                // Missions are grouped by hundreds: key 305 divided by 100 gives 3, so it joins
                // list 3; keys below 100, or whose quotient exceeds the config count, join no
                // list.
                int key = pair.Key / 100;
                if (key == i)
                {
                    tempList.Add(pair.Value);
                }
            }
            activityInfoList.Add(i, tempList);
        }
		GameRuntimeData.signInfos.Clear();
        // Needs a list numbered 7, so at least seven activity configs; signInfos then refers to
        // the same list object this screen holds.
        GameRuntimeData.signInfos = activityInfoList[7];
    }

    void SetFx()
    {
        //显示fx
        GameObject fx_ui_edge = GenericHelper.FindChildByName(curCenter, "fx_ui_edge", true);
        fx_ui_edge.SetActive(true);

    }
    int GetCurButtonID()
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            if (curCenter.name == buttons[i].name)
            {
                // IDs are 1-based and matched by GameObject name; 0 means no button matched.
                return (i + 1);
            }
        }

        return 0;
    }

    void ContentInit()
    {
        // Re-centring on the same button only restores its highlight and skips rebuilding the
        // content.
        if (curCenter == gridTitle.GetComponent<UICenterOnChild>().centeredObject)
        {
            SetFx();
            return;
        }

        curCenter = gridTitle.GetComponent<UICenterOnChild>().centeredObject;
        centerPos = curCenter.transform.position;

        SetFx();

        // Every content child is hidden before UIActivity.Init fills the page for the new index.
        for (int i = 0; i < content.transform.childCount; i++)
        {
            content.transform.GetChild(i).gameObject.SetActive(false);
        }

        // 现在点击的按钮
        int index = GetCurButtonID();

        InitActivitycontent(index);
       
        for (int i = 0; i < point.Count; i++)
        { 
            point[i].SetActive(false);
        }

        // point is indexed from 0 while button IDs start at 1, so button ID 2 lights point[1].
        point[index - 1].SetActive(true);

    }

    //初始化每一个活动页面
    void InitActivitycontent(int index)
    {
        activityScr = content.GetComponent<UIActivity>();
        activityScr.Init(activityInfoList[index]);

    }

    void OnButtonReturn()
    {
        UIStateManager.share.ShowCommon(true);
        Background.share.PlayReverseCloud();
        UIStateManager.share.ToStateHomePage();
    }
}
