/*
 * Shows the recharge shop with three tabs: experience, gold and diamond. Each tab filters the
 * charge configuration by product id. OnEnable wires the tab buttons and the return button, and
 * stores each tab button in a dictionary keyed by its index so the tab sprites can be switched
 * later. Clicking a tab calls SwitchPanel, which destroys the previous rows, highlights the tab
 * and clones a template row for every matching config. The static share field gives other code the
 * last enabled instance, through which Refresh or SwitchPanel can be called.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StateCharge : SceneState
{
    const string buttonNameReturn = "Button - Return";

    const string buttonNameGolden = "Button - BuyGolden";
    const string buttonNameDiamond = "Button - BuyDiamond";
    const string buttonNameExp = "Button - BuyExperience";

    const string shopListName = "UIGrid";
    const string shopListItemName = "Template_Item";
    const int IndexExp = 3;
    const int IndexGold = 1;
    const int IndexDiamond = 2;

    public static StateCharge share;

    public Action SetChooseItemId;
    GameObject shopList;
    GameObject shopListItem;
    GameObject tip;

    /// <summary>
    /// Rows created by SwitchPanel, in creation order. ClearList destroys their objects and empties
    /// this list before each rebuild.
    /// </summary>
    readonly List<UIChargeItem> itemList = new List<UIChargeItem>();
    readonly Dictionary<int, GameObject> tabs = new Dictionary<int, GameObject>();

    void OnEnable()
    {
        share = this;
        tip = GenericHelper.FindChildByName(gameObject, "Tip");
        var scale = GenericHelper.FindChildByName(gameObject, "AnchorScale");
        GenericHelper.IpadScale(scale, false);
        GameObject buttonReturn = GenericHelper.FindChildByName(gameObject, buttonNameReturn);
        GameObject buttonExp = GenericHelper.FindChildByName(gameObject, buttonNameExp);
        GameObject buttonGolden = GenericHelper.FindChildByName(gameObject, buttonNameGolden);
        GameObject buttonDiamond = GenericHelper.FindChildByName(gameObject, buttonNameDiamond);
        UIEventListener.Get(buttonReturn).onClick = OnReturnMain;
        UIEventListener.Get(buttonExp).onClick = (go) =>
        {
            SwitchPanel(IndexExp);
        };
        UIEventListener.Get(buttonGolden).onClick = (go) =>
        {
            SwitchPanel(IndexGold);
        };
        UIEventListener.Get(buttonDiamond).onClick = (go) =>
        {
            SwitchPanel(IndexDiamond);
        };
        // Indexer assignment overwrites on every enable, so enabling the screen again never adds
        // duplicate tabs.
        tabs[IndexExp] = buttonExp;
        tabs[IndexGold] = buttonGolden;
        tabs[IndexDiamond] = buttonDiamond;
    }

    public int GetIndexExp()
    {
        return IndexExp;
    }
    public int GetIndexGold()
    {
        return IndexGold;
    }
    public int GetIndexDiamond()
    {
        return IndexDiamond;
    }


    public void OnReturnMain(GameObject go)
    {

		Background.share.PlayReverseCloud();
		UIStateManager.share.ShowCommon(false);
        // mStateLast is saved before ToStateMainMenu and written back after it. ToStateLast then
        // goes to the state that was last before this call, not to whatever the main-menu
        // transition left there.
        UIStateManager.share.mStateSave = UIStateManager.share.mStateLast;
        UIStateManager.share.ToStateMainMenu();
        UIStateManager.share.mStateLast = UIStateManager.share.mStateSave;
        UIStateManager.share.ToStateLast();
    }

    public void SwitchPanel(int id)
    {
		// The tip shows only on the diamond tab (2) while the user's isFirstRecharge flag is
		// false. Every other case hides it.
		if(!(GameDataMng.UserInfo.activityRecordInfo.isFirstRecharge) && id == 2)
		{
			tip.SetActive(true);
		}
		else
		{
			tip.SetActive(false);
		}
      
        shopList = GenericHelper.FindChildByName(gameObject, shopListName);
        // Old rows are destroyed before new ones are cloned, so switching tabs never mixes rows
        // from two tabs.
        ClearList();

        // to change tab status
        ChangeTabState(id);

        shopListItem = GenericHelper.FindChildByName(shopList.gameObject, shopListItemName);
        foreach (KeyValuePair<int, ChargeConfig> kvp in GameDataMng.GameInfo.ChargeConfig)
        {
            // A config becomes a row only if its ProductID equals the tab index and its ID is
            // below 100005.
            if (kvp.Value.ProductID == id && kvp.Value.ID < 100005)
            {
                var child = NGUITools.AddChild(shopList, shopListItem);
                child.SetActive(true);
                UIChargeItem itemInfo = child.AddComponent<UIChargeItem>();
                // itemList.Count, read before Add, gives each row a 0-based position: the first
                // matching config gets 0, the second gets 1.
                itemInfo.Init(gameObject, kvp.Value, itemList.Count);
                itemList.Add(itemInfo);
            }
        }
        // The cloned rows are only parented under the grid. Setting repositionNow makes the NGUI
        // grid lay them out again.
        shopList.GetComponent<UIGrid>().repositionNow = true;
    }

    public void Refresh()
    {
        foreach (var item in itemList)
        {
            // Calls the parameterless Init on the rows that already exist, without rebuilding the
            // list.
            item.Init();
        }
    }


    void ChangeTabState(int id)
    {

        foreach (KeyValuePair<int, GameObject> kvp in tabs)
        {
            UISprite tab = kvp.Value.GetComponent<UISprite>();
            // The selected tab gets "changelabel1" and the others get "changelabel". With id 3,
            // only the experience button shows the selected sprite.
            tab.spriteName = id == kvp.Key ? "changelabel1" : "changelabel";
        }
    }

    void ClearList()
    {
        foreach (UIChargeItem item in itemList)
        {
            if (item && item.gameObject)
            {
                GameObject.Destroy(item.gameObject);
            }
        }
        itemList.Clear();
    }

}
