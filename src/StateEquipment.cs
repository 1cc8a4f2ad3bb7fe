/*
 * Weapon equipment screen with a main-weapon tab and a sub-weapon tab. OnEnter activates the
 * object, which runs OnEnable and records the currently equipped main weapon as the selection. It
 * then runs the one-time button binding in Start and opens the main tab. weaponGameObject maps
 * each list entry object to a weapon id and drives the equip markers, the selection highlight and
 * the upgrade selection. Switching tabs destroys the entry objects, marks the equipped weapon for
 * that tab and rebinds the equip button to the matching main or sub handler.
 */
using UnityEngine;
using System.Collections.Generic;

public class StateEquipment : SceneState
{
    const string buttonNameReturn = "Button - Return";
    const string buttonNameSell = "Button - Sell";
    const string buttonNameDon = "ButtonDon";
    const string buttonNameUpgrade = "ButtonUpgrade";
    const string buttonNameWeaponMain = "ButtonWeaponMain";
    const string buttonNameWeaponSub = "ButtonWeaponSub";
    const string panelItemName = "Panel - EquipmentItemUpgrade";

    const string shopListName = "UIGrid";
    const string shopListItemName = "Template_Item";

    GameObject root;
    GameObject buttonReturn;                                        //返回按钮
    GameObject buttonDon;                                           //装备按钮
    GameObject buttonUpgrade;                                       //升级按钮
    GameObject buttonWeaponMain;                                    //主武器按钮
    GameObject buttonWeaponSub;                                     //副武器按钮
    GameObject panelItemContent;                                    //面板
    GameObject shopList;                                            //列表
    GameObject shopListItem;                                        //子列表
    /// <summary>
    /// Guards Start. OnEnter calls Start directly and Unity may call it again after activation, so
    /// the buttons are bound only once.
    /// </summary>
    bool m_start = false;

    /// <summary>
    /// List entry object to weapon id. Entries need "Don" and "Selected" children for
    /// UpdateWeaponList and OnButtonChoose.
    /// </summary>
    Dictionary<GameObject, int> weaponGameObject = new Dictionary<GameObject, int>();

    public override void OnEnter()
    {
        gameObject.SetActive(true);
        Start();
        // Opening always starts on the main tab. The handler ignores its argument, so null is
        // passed.
        OnButtonWeaponMain(null);
    }

    public override void OnLeave()
    {
        gameObject.SetActive(false);
    }

    void Start()
    {
        if (m_start)
        {
            return;
        }
        m_start = true;
        init();
    }

    void OnEnable()
    {
        // SetActive(true) in OnEnter runs this before Start and before the tab setup, so the
        // selection starts on the equipped main weapon.
        GameRuntimeData.currentselectEquipment = GameRuntimeData.GetPlayerWeaponSelected().id;
    }

    void init()
    {
        root = gameObject;
        buttonDon = GenericHelper.FindChildByName(root, buttonNameDon);
        buttonWeaponMain = GenericHelper.FindChildByName(root, buttonNameWeaponMain);
        buttonWeaponSub = GenericHelper.FindChildByName(root, buttonNameWeaponSub);
        buttonReturn = GenericHelper.FindChildByName(root, buttonNameReturn);
        buttonUpgrade = GenericHelper.FindChildByName(root, buttonNameUpgrade);
        UIEventListener.Get(buttonReturn).onClick = OnReturnMain;
        UIEventListener.Get(buttonDon).onClick = OnButtonMainDon;
        UIEventListener.Get(buttonUpgrade).onClick = OnButtonUpgrade;
        UIEventListener.Get(buttonWeaponMain).onClick = OnButtonWeaponMain;
        UIEventListener.Get(buttonWeaponSub).onClick = OnButtonWeaponSub;
    }

    void InitWeaponMainList()
    {
    }

    void InitWeaponSubList()
    {
    }

    void UpdateWeaponList(int weaponId)
    {
        foreach (KeyValuePair<GameObject, int> kvp in weaponGameObject)
        {
            GameObject objDon = GenericHelper.FindChildByName(kvp.Key, "Don");
            // Every marker is hidden first, so only entries with the given weapon id stay marked.
            objDon.SetActive(false);
            if (kvp.Value == weaponId)
            {
                objDon.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 返回
    /// </summary>
    void OnReturnMain(GameObject go)
    {
        mStateParent.ToStateLast();
    }

    /// <summary>
    /// 道具出售按钮效果
    /// </summary>
    void OnButtonSell(GameObject go)
    {

        UIMessageBox.Create(SceneState.mUIRoot, new MessageBoxData(), delegate (int n) {  });
    }

    /// <summary>
    /// 道具装备按钮效果
    /// </summary>
    void OnButtonMainDon(GameObject go)
    {
        // Equips whichever weapon is currently selected into the main slot.
        GameRuntimeData.SetPlayerWeaponMainSelected(GameRuntimeData.currentselectEquipment);
        // The marker is refreshed from the stored main weapon after the change, not from
        // currentselectEquipment.
        UpdateWeaponList(GameRuntimeData.GetPlayerWeaponSelected().id);
        // Writes the user info after the main weapon changes.
        UserInfoUtil.Save();
    }

    /// <summary>
    /// 副武器装备按钮效果
    /// </summary>
    void OnButtonSubDon(GameObject go)
    {
        // Bound to the equip button only while the sub tab is open.
        GameRuntimeData.SetPlayerWeaponSubSelected(GameRuntimeData.currentselectEquipment);
        UpdateWeaponList(GameRuntimeData.GetPlayerSubWeaponSelected().id);
    }

    /// <summary>
    /// 清除列表
    /// </summary>
    void ClearList()
    {
        foreach (KeyValuePair<GameObject, int> kvp in weaponGameObject)
        {
            if (kvp.Key != null)
            {
                // Unity destroys the object at the end of the frame, not immediately.
                GameObject.Destroy(kvp.Key);
            }
        }
    }

    /// <summary>
    /// 选中框效果
    /// </summary>
    void OnButtonChoose(GameObject go)
    {
        int weaponId = -1;

        // If go is not a list entry, the selection keeps its previous value, but the highlights
        // below are still updated.
        if (weaponGameObject.TryGetValue(go, out weaponId))
        {
            GameRuntimeData.currentselectEquipment = weaponId;
        }

        foreach (KeyValuePair<GameObject, int> kvp in weaponGameObject)
        {
            // Only the clicked entry shows its Selected child; every other entry's is hidden.
            GameObject objSelected = GenericHelper.FindChildByName(kvp.Key, "Selected");
            if (kvp.Key == go)
            {
                objSelected.SetActive(true);
            }
            else
            {
                objSelected.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 道具升级按钮效果
    /// </summary>
    void OnButtonUpgrade(GameObject go)
    {
        int weaponId = -1;

        if (weaponGameObject.TryGetValue(go, out weaponId))
        {
            GameRuntimeData.currentselectEquipment = weaponId;
        }
    }

    /// <summary>
    /// 点击武器切换武器选项
    /// </summary>
    void OnButtonWeaponMain(GameObject go)
    {
        ClearList();
        InitWeaponMainList();
        UpdateWeaponList(GameRuntimeData.GetPlayerWeaponSelected().id);
        // This rebinding decides which slot the shared equip button fills: main here, sub in
        // OnButtonWeaponSub.
        UIEventListener.Get(buttonDon).onClick = OnButtonMainDon;

        // The active tab gets "changelabel1" and the other tab gets "changelabel".
        buttonWeaponMain.GetComponent<UISprite>().spriteName = "changelabel1"; ;
        buttonWeaponSub.GetComponent<UISprite>().spriteName = "changelabel";
    }

    void OnButtonWeaponSub(GameObject go)
    {
        ClearList();
        InitWeaponSubList();
        // Mirrors the main tab: the marker follows the equipped sub weapon, and the equip button
        // now writes the sub slot.
        UpdateWeaponList(GameRuntimeData.GetPlayerSubWeaponSelected().id);
        UIEventListener.Get(buttonDon).onClick = OnButtonSubDon;

        buttonWeaponMain.GetComponent<UISprite>().spriteName = "changelabel";
        buttonWeaponSub.GetComponent<UISprite>().spriteName = "changelabel1";
    }

    //PlayerWeapons-WeaponUpgradeConfig
    WeaponUpgradeStage GetWeaponLevel(WeaponUpgradeConfig wuc, int level)
    {
        return null;
    }
}
