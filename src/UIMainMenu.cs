/*
 * Drives the main menu scene. On first enable it wires its buttons and fills a friend ranking, and
 * every frame it copies the user's experience, gold and diamond counts into the top-bar labels.
 * Most buttons hide the shared root and show one sub-panel. The prepare panel builds a list of
 * items for sale whose rows map back to skill ids through a dictionary, and its start button runs
 * an async scene load behind a progress overlay. UIMessageBox builds a confirm/cancel dialog from
 * a prefab and reports the choice through a callback, which the menu uses for purchases and role
 * unlocks. UIMilestoneContent fills a shared milestone panel and lets each reward be claimed once,
 * in order.
 */
using UnityEngine;

using System.Collections;
using System.IO;
using System;
using System.Collections.Generic;

using System.Runtime.InteropServices;
using System.Linq;

/// <summary>
/// Main menu.
/// </summary>
[AddComponentMenu("UI/Main Menu")]
public class UIMainMenu : MonoBehaviour
{
    /// <summary>
    /// 已经有多少个道具的字符串，单例字符串不能被修改
    /// </summary>
    private const string numberOfItem = "已拥有0个";
    /// <summary>
    /// Set only in Init, so instance stays null until a menu's first OnEnable has run.
    /// </summary>
    private static UIMainMenu s_share = null;
    public static UIMainMenu instance { get { return s_share; } }
    public static bool s_firstLoding = true;
    /// <summary>
    /// Cache GameObject reference
    /// </summary>
    public GameObject m_enterMission;
    public GameObject m_enterPrepare;
    public GameObject m_enterShop;
    public GameObject m_enterSettings;
    public GameObject m_ButtonNotice;
    public GameObject m_BtnExp;
    public GameObject m_myEquipment;
    public GameObject m_panelEquipment;
    public GameObject m_panelShop;
    public GameObject m_panelCharge;
    public GameObject m_panelSettings;
    public GameObject m_panelMain;
    public GameObject m_panelPrepare;
    public GameObject m_panelMission;
    public GameObject m_panelCharacter;
    public GameObject m_panelNotice;
    public GameObject m_BtnGold;
    public GameObject m_BtnDiamond;
    /// <summary>
    /// Holds one spawned model per entry of d_characterName; InitCharacter indexes the two arrays
    /// together, so their lengths must match.
    /// </summary>
    private readonly GameObject[] d_characterModel = new GameObject[4];
    public TweenAlpha m_tweenLoading;
    public UISlider m_sliderLoading;
    public GameObject m_buyRole;
    private readonly string[] d_characterName = new string[] { "Prefabs/Players/Character", "Prefabs/Players/CharacterYing", "Prefabs/Players/CharacterHui" , "Prefabs/Players/CharacterBeiLiLi"};
    /// <summary>
    /// Indexed by the selected weapon's typeId, so that id must be 0, 1 or 2.
    /// </summary>
    private readonly string[] characterAnimations = new string[] { "SH_Standby", "BH_Standby", "SPH_Standby" };
    /// <summary>
    /// Guards Init so that button handlers and friend rows are added only once, even though
    /// OnEnable runs on every activation.
    /// </summary>
    bool m_start = false;
    public GameObject pivot;
    public GameObject root;
    GameObject weapon;
    GameObject leftWeapon;
    UITempLoading tempLoading;
    AsyncOperation ao;
    /// <summary>
    /// Fill amount of the loading bar, stepped by SetProgress from 0 towards 1.
    /// </summary>
    float progressValue = 0;

    /// <summary>
    /// Set by ShowWeaponUpgrade and ShowUpgrade respectively; this class only stores them.
    /// </summary>
    public WeaponData weaponUpgradeData { get; set; }
    public PlayerData playerUpgradeData { get; set; }

    // Use this for initialization
    void Start()
    {
        Application.targetFrameRate = 60; // 设置游戏每秒钟60桢
    }

    private void Init()
    {
        if (m_start)
            return;
        m_start = true;
        // Publishes this instance through UIMainMenu.instance.
        s_share = this;
        MainMenuManager.isLoading = false;
        // Starts with the main panel shown and the prepare panel hidden, so OnEnterPrepare and
        // OnReturnMain can swap between the two.
        m_panelMain.SetActive(true);        
        m_panelPrepare.SetActive(false);
        InitFriendList();
        InitButtonEvent();
    }

    private void OnEnable()
    {
        // Init does its work only on the first enable, but the label refresh below runs on every
        // enable, so values changed while the menu was hidden show at once.
        Init();
        m_BtnExp.GetComponentInChildren<UILabel>().text = GameDataMng.UserInfo.Exp.ToString();
        m_BtnGold.GetComponentInChildren<UILabel>().text = GameDataMng.UserInfo.Gold.ToString();
        m_BtnDiamond.GetComponentInChildren<UILabel>().text = GameDataMng.UserInfo.Diamond.ToString();
        StopAllCoroutines();
    }

    private void OnDisable()
    {
        // Disabling only the component would let coroutines such as LoadNewScene keep running in
        // Unity, so they are stopped here.
        StopAllCoroutines();
    }

    /// <summary>
    /// 初始化按钮事件
    /// </summary>
    private void InitButtonEvent()
    {
        // Each handler is assigned with '=', which replaces any earlier one; the experience, gold
        // and diamond buttons all open the charge panel.
        UIEventListener.Get(m_enterMission).onClick = OnEnterMission;
        UIEventListener.Get(m_enterShop).onClick = OnEnterShop;
        UIEventListener.Get(m_enterPrepare).onClick = OnEnterPrepare;
        UIEventListener.Get(m_ButtonNotice).onClick = OnEnterNotice;
        // '+=' appends to any handler already on the settings button instead of replacing it; the
        // m_start guard in Init keeps it from being added again on re-enable.
        UIEventListener.Get(m_enterSettings).onClick += OnEnterSettings;
        UIEventListener.Get(m_myEquipment).onClick = OnMyEquipment;
        UIEventListener.Get(m_BtnExp).onClick = OnEnterCharge;
        UIEventListener.Get(m_BtnGold).onClick = OnEnterCharge;
        UIEventListener.Get(m_BtnDiamond).onClick = OnEnterCharge;
        UIEventListener.Get(m_buyRole).onClick = OnbuyRole;
    }
    /// <summary>
    /// 初始化好友列表
    /// </summary>
    private void InitFriendList()
    {
        // Expects a 'Grid' under the main panel holding an inactive 'Template_Item', which each
        // row copies.
        var parent = GenericHelper.FindChildByName(m_panelMain, "Grid", true);
        var item = GenericHelper.FindChildByName(parent, "Template_Item", true);
        // Exactly ten rows are made, one per friendName entry, so that array must hold at least
        // ten names.
        for (int i = 0; i < 10; i++)
        {
            var newItem = NGUITools.AddChild(parent, item);
            newItem.SetActive(true);
            // Medal sprites are named girl1 to girl10.
            GenericHelper.FindChildByName(newItem, "Medal", true).GetComponent<UISprite>().spriteName = string.Format("{0}{1}", "girl", i + 1);
            GenericHelper.FindChildByName(newItem, "Name", true).GetComponent<UILabel>().text = friendName[i];
            GenericHelper.FindChildByName(newItem, "PeopleNo", true).GetComponent<UILabel>().text = (i + 1).ToString();
            // Scores fall by 1000 per rank, minus a random 100 to 999 (Random.Range excludes its
            // int upper bound), so row i=2 shows a value from 97001 to 97900.
            GenericHelper.FindChildByName(newItem, "Number", true).GetComponent<UILabel>().text = (100000 - i * 1000 - UnityEngine.Random.Range(100, 1000)).ToString();
        }
        // Asks the UIGrid to lay out the new children on its next update.
        parent.GetComponent<UIGrid>().repositionNow = true;
    }

    private readonly string[] friendName = new string[] { "郭MM", "蝙蝠侠", "森爷很浪漫", "魔鬼二大爷", "我是醉了", "叫我太后", "灵灵", "郭从的儿媳", "馨儿", "我是姐姐" };

    /// <summary>
    /// 道具和控制界面对应信息
    /// </summary>
    Dictionary<GameObject, SkillDB.SkillEnum> itemGameObjectList = new Dictionary<GameObject, SkillDB.SkillEnum>();

    /// <summary>
    /// 初始化道具列表
    /// </summary>
    private void InitItemList()
    {
        var parent = GenericHelper.FindChildByName(m_panelPrepare, "Grid", true);
        var item = GenericHelper.FindChildByName(parent, "Template_Item", true);
        // Builds one row per item from GameRuntimeData.GetAllItems; an empty list leaves the grid
        // with only its template.
        var itemList = GameRuntimeData.GetAllItems();
        for (int i = 0; i < itemList.Count; i++)
        {
            var newItem = NGUITools.AddChild(parent, item);
            newItem.SetActive(true);
            var name = GenericHelper.FindChildByName(newItem, "Name", true);
            name.GetComponent<UILabel>().text = itemList[i].showName;
            var content = GenericHelper.FindChildByName(newItem, "Content", true);
            content.GetComponent<UILabel>().text = itemList[i].showIntroduction;
            var image = GenericHelper.FindChildByName(newItem, "Image", true);
            // The sprite name is the item's internal name, so the atlas needs a sprite under that
            // name.
            image.GetComponent<UISprite>().spriteName = itemList[i].name;
            var number = GenericHelper.FindChildByName(newItem, "Number", true);
            number.GetComponent<UILabel>().text = itemList[i].buyCoin.ToString();
            var buttonBuy = GenericHelper.FindChildByName(newItem, "ButtonItem", true);
            // The buy button must be a direct child of the row, because OnButtonBuy maps a click
            // back to its row through the button's parent.
            UIEventListener.Get(buttonBuy).onClick = OnButtonBuy;
            var ownNumber = GenericHelper.FindChildByName(newItem, "PlayerNumber", true);
            // Replaces the template's single '0' with the owned count, so a count of 3 gives
            // '已拥有3个' and 12 gives '已拥有12个'.
            ownNumber.GetComponent<UILabel>().text = numberOfItem.Replace("0", GameRuntimeData.GetPlayerSkill(itemList[i].id).ToString());
            // Records which skill id this row sells, for OnButtonBuy and UpdateItemList; each row
            // is a new object, so keys never repeat.
            itemGameObjectList.Add(newItem, itemList[i].id);
        }
        parent.GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// 按下购买按钮
    /// </summary>
    /// <param name="go"></param>
    private void OnButtonBuy(GameObject go)
    {
        SkillDB.SkillEnum id;
        // Only clicks from rows registered by InitItemList are handled; any other parent is
        // ignored without a message.
        if (itemGameObjectList.TryGetValue(go.transform.parent.gameObject, out id))
        {
            SkillDB.SkillData skilldata;
            if (Database.instance.skillDB.skillData.TryGetValue(id, out skilldata))
            {
                // With enough gold a confirm dialog opens; otherwise a single-button notice says
                // gold is short. For example, 300 gold against an item with buyCoin 500 takes the
                // else branch.
                if (GameDataMng.UserInfo.Gold >= skilldata.buyCoin)
                {
                    MessageBoxData msg = new MessageBoxData();
                    msg.body = "确认购买";
                    var camera = GenericHelper.FindChildByName(root, "3dCamera", true);
                    // Pushes the 3D character camera behind the UI while the dialog is open; the
                    // callback sets it back to depth 0 whichever button is chosen.
                    camera.GetComponent<Camera>().depth = -1;
                    bool canBuy = true;
                    int shu = UserInfoUtil.GetItemNum(id);
                    // At the hold limit the dialog still opens, but it shows the limit, and canBuy
                    // blocks the purchase even if OK is pressed.
                    if (shu >= skilldata.hold)
                    {
                        msg.body = string.Format("道具数量已经达到最大值({0})", skilldata.hold);
                        canBuy = false;
                    }
                    UIMessageBox.Create(SceneState.mUIRoot, msg, (n) =>
                    {
                        if (n == MessageBoxData.OK && canBuy)
                        {
                            // Gold is taken first, then SaveInfo adds the item and refreshes the
                            // counts and gold label, and only then is user data saved.
                            UserInfoUtil.UseGold((int)skilldata.buyCoin);
                            SaveInfo((int)id);
                            UserInfoUtil.Save(null);
                        }
                        camera.GetComponent<Camera>().depth = 0;
                    });
                }
                else
                {
                    MessageBoxData msg = new MessageBoxData();
                    msg.body = "金币不足";
                    msg.Single = true;
                    UIMessageBox.Create(SceneState.mUIRoot, msg, (n) =>
                    { });
                }
            }
        }
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    /// <param name="id"></param>
    private void SaveInfo(int id)
    {
        UserInfoUtil.AddItem(id);
        // Refreshes the owned count on every row, not just the one bought, before updating the
        // gold label.
        UpdateItemList();
        m_BtnGold.GetComponentInChildren<UILabel>().text = GameDataMng.UserInfo.Gold.ToString();
    }

    private IEnumerator InitCharacter()
    {
        for (int i = 0; i < d_characterModel.Length; i++)
        {
            // Loads character prefab i into the slot named Player_1 to Player_4 under pivot.
            var prefab = Resources.Load<GameObject>(d_characterName[i]);
            var heroPositon = GenericHelper.FindChildByName(pivot, "Player_" + (i + 1), true);
            // An existing model in the slot is reused. Only empty slots get a new instance, and
            // that includes slots whose model was destroyed, because Unity's == reports destroyed
            // objects as null.
            if (d_characterModel[i] == null)
                d_characterModel[i] = NGUITools.AddChild(heroPositon, prefab);
            var model = GenericHelper.FindChildByName(d_characterModel[i], "Model", true);
            var animation = model.GetComponent<Animation>();
            // All four models receive the same selected weapon; with no selection they get no
            // animation call and no weapon.
            var wd = GameRuntimeData.GetPlayerWeaponSelected();
            if (wd != null)
            {
                animation.Play(characterAnimations[wd.typeId]);
                bool isBoth = wd.offHand;
                var weaponPrefab = Resources.Load<GameObject>(wd.prefabUI);
                var rightHand = GenericHelper.FindChildByName(d_characterModel[i], "main_hand", true);
                rightHand = GenericHelper.FindChildByName(rightHand, "weaponScale", true);
                var leftHand = GenericHelper.FindChildByName(d_characterModel[i], "off_hand", true);
                leftHand = GenericHelper.FindChildByName(leftHand, "weaponScale", true);
                if (rightHand != null)
                {
                    // weapon and leftWeapon keep only the last instances made; OnDestroy removes
                    // those.
                    weapon = NGUITools.AddChild(rightHand, weaponPrefab);
                }
                if (leftHand != null)
                {
                    // A weapon with offHand set gets a second copy in the left hand; otherwise the
                    // left weaponScale object is destroyed.
                    if (isBoth)
                    {
                        leftWeapon = NGUITools.AddChild(leftHand, weaponPrefab);
                    }
                    else
                    {
                        Destroy(leftHand);
                    }
                }
            }
        }
        yield return new WaitForSeconds(2);
    }



    // Update is called once per frame
    void Update()
    {
        // Copies the three currencies into their labels every frame, so changes made elsewhere
        // appear without any explicit refresh.
        m_BtnExp.GetComponentInChildren<UILabel>().text = GameDataMng.UserInfo.Exp.ToString();
        m_BtnGold.GetComponentInChildren<UILabel>().text = GameDataMng.UserInfo.Gold.ToString();
        m_BtnDiamond.GetComponentInChildren<UILabel>().text = GameDataMng.UserInfo.Diamond.ToString();
    }

    private void SetProgress()
    {
        // Each call adds 0.01, so filling from 0 to 1 takes about 100 calls; the load loops make
        // one call per frame.
        progressValue += 0.01f;
        tempLoading.setProgress(progressValue);
    }

    #region 界面相关函数
    private void OnEnterMission(GameObject go)
    {
        // Hides root, which also holds the 3dCamera, before showing the mission panel; the other
        // navigation handlers follow the same pattern.
        root.SetActive(false);
        m_panelMission.SetActive(true);
    }
    private void OnEnterShop(GameObject go)
    {
        root.SetActive(false);
        m_panelShop.SetActive(true);
    }
    private void OnEnterSettings(GameObject go)
    {
        root.SetActive(false);
        m_panelSettings.SetActive(true);
    }

    private void OnEnterAchievement(GameObject go)
    {

    }


    private void OnEnterPrepare(GameObject go)
    {
        m_panelMain.SetActive(false);
        m_panelPrepare.SetActive(true);

        // The return and start handlers are assigned with '=' on every visit, so repeated visits
        // do not stack them.
        var returnButton = GenericHelper.FindChildByName(m_panelPrepare, "ButtonReturn", true);
        UIEventListener.Get(returnButton).onClick = OnReturnMain;

        var startButton = GenericHelper.FindChildByName(m_panelPrepare, "ButtonStart", true);
        UIEventListener.Get(startButton).onClick = OnStartFight;

        // Old rows are destroyed before new ones are built, so the catalog and owned counts are
        // rebuilt on each visit.
        ClearList();
        InitItemList();
    }

    /// <summary>
    /// 清除道具列表
    /// </summary>
    private void ClearList()
    {
        foreach (var item in itemGameObjectList)
        {
            // Rows already destroyed elsewhere read as null in Unity and are skipped; the map is
            // cleared either way.
            if (item.Key != null)
                GameObject.Destroy(item.Key);
        }
        itemGameObjectList.Clear();
    }

    /// <summary>
    /// 更新道具列表
    /// </summary>
    private void UpdateItemList()
    {
        foreach (var item in itemGameObjectList)
        {
            var ownNumber = GenericHelper.FindChildByName(item.Key, "PlayerNumber", true);
            // Uses the same template replacement as InitItemList, with the current count for each
            // row's skill id.
            ownNumber.GetComponent<UILabel>().text = numberOfItem.Replace("0", GameRuntimeData.GetPlayerSkill(item.Value).ToString());
        }
    }

    private void OnEnterCharacter(GameObject go)
    {
        root.SetActive(false);
        m_panelCharacter.SetActive(true);
    }

    private void OnEnterNotice(GameObject go)
    {
        root.SetActive(false);
        m_panelNotice.SetActive(true);
    }

    private void OnStartFight(GameObject go)
    {
        var camera = GenericHelper.FindChildByName(root, "3dCamera", true);
        // The camera stays behind the loading overlay for the whole load.
        camera.GetComponent<Camera>().depth = -1;
        StartCoroutine(LoadNewScene());
    }

    IEnumerator LoadNewScene()
    {
        // The overlay is created under root's parent, so hiding root at the end does not hide it,
        // and DontDestroyOnLoad is applied so the scene change does not remove it.
        tempLoading = UITempLoading.create(root.transform.parent.gameObject);
        tempLoading.root.SetActive(true);
        GenericHelper.FindChildByName(tempLoading.root, "HejinSprite", true).SetActive(false);
        DontDestroyOnLoad(tempLoading);
        
        ao = Application.LoadLevelAsync("ShootLevel_2_1");
        // With activation withheld, Unity's load progress stops at 0.9, and the new scene waits
        // until allowSceneActivation is set back to true.
        ao.allowSceneActivation = false;
        if (ao.progress < 0.9)
        {
            // The bar advances 0.01 per frame but never past the real load progress; once it
            // catches up, the next loop carries it to 1. For example, at progress 0.5 the bar
            // takes about 50 frames to catch up.
            while (progressValue < ao.progress)
            {
                SetProgress();
                yield return new WaitForEndOfFrame();
            }
        }
        while (progressValue < 1)
        {
            SetProgress();
            yield return new WaitForEndOfFrame();
        }
        // Activation is allowed only after the bar is full; after that the overlay is hidden and
        // released and root is hidden.
        ao.allowSceneActivation = true;
        tempLoading.root.SetActive(false);
        tempLoading.DestoryMe();

        root.SetActive(false);
    }


    private void OnReturnMain(GameObject go)
    {
        // Toggling root off and then on re-runs OnDisable and OnEnable on the active components
        // beneath it; the prepare panel is then swapped back for the main panel.
        root.SetActive(false);
        root.SetActive(true);
        m_panelPrepare.SetActive(false);
        m_panelMain.SetActive(true);
    }

    private void OnMyEquipment(GameObject go)
    {
        root.SetActive(false);
        // Calls OnDestroy directly to remove the character models and weapons before the equipment
        // panel opens; this object itself stays alive.
        OnDestroy();
        m_panelEquipment.SetActive(true);
    }

    /// <summary>
    /// 显示确认按钮
    /// </summary>
    /// <param name="text"></param>
    /// <param name="del"></param>
    public void ShowConfirm(string text, UIEventListener.VoidDelegate del)
    {

    }

    /// <summary>
    /// 显示升级按钮
    /// </summary>
    /// <param name="pd"></param>
    public void ShowUpgrade(PlayerData pd)
    {
        // Only stores pd; this method changes no UI.
        playerUpgradeData = pd;
    }

    /// <summary>
    /// 显示武器按钮
    /// </summary>
    public void ShowWeapon()
    {
    }

    /// <summary>
    ///  显示武器默认
    /// </summary>
    public void ShowWeaponDefault()
    {

    }

    /// <summary>
    /// 显示武器升级
    /// </summary>
    /// <param name="wd"></param>
    public void ShowWeaponUpgrade(WeaponData wd)
    {
        weaponUpgradeData = wd;
    }

    #endregion

    private void OnEnterCharge(GameObject go)
    {
        root.SetActive(false);
        m_panelCharge.SetActive(true);
    }

    private void OnDestroy()
    {
        // Runs when Unity destroys the menu and also from OnMyEquipment; destroyed entries stay in
        // the array and read as null afterwards.
        foreach (var item in d_characterModel)
        {
            if (item != null)
            {
                Destroy(item);
            }
        }
        if (weapon != null)
        {
            Destroy(weapon);
        }
        if (leftWeapon != null)
        {
            Destroy(leftWeapon);
        }
    }

    private void OnbuyRole(GameObject go)
    {
        var characterId = GameRuntimeData.currentSelectPeople;
        RoleInfo role = UserInfoUtil.GetOneRoleInfo(characterId);
        // IsLock 0 is treated as locked. Confirming sets it to 1, hides the slot's 'locked' marker
        // and saves; an unlocked role gets no dialog.
        if (role.IsLock == 0)
        {
            MessageBoxData msg = new MessageBoxData();
            msg.body = "解锁角色";
            UIMessageBox.Create(SceneState.mUIRoot, msg, (n) =>
            {
                if (n == MessageBoxData.OK)
                {
                    // Slot names are one-based, so characterId 2 looks up Player_3, and the search
                    // runs under this object's parent rather than under pivot.
                    GameObject heroPositon = GenericHelper.FindChildByName(this.transform.parent.gameObject, "Player_" + (characterId + 1), true);
                    GenericHelper.FindChildByName(heroPositon, "locked", true).SetActive(false);
                    role.IsLock = 1;
                    UserInfoUtil.AddCharacter(role);
                    UserInfoUtil.Save(null);
                }
            });
        }
    }
}



/// <summary>
/// message box.
/// </summary>
public class UIMessageBox : MonoBehaviour
{
    public GameObject root;
    GameObject buttonConfirm;
    GameObject buttonCancel;
    GameObject labelContent;
    public MessageBoxData mdata;
    public Action<int> mcallback;
    /// <summary>
    /// The confirm button's world position before any single-button centring; OnConfirm restores
    /// it.
    /// </summary>
    Vector3 buttonFistPosition;
    /// <summary>
    /// 确认取消，0取消，1确认
    /// </summary>
    int eventid = 1;
    /// <summary>
    /// 创建一个简单的Box，回调函数为空，标题为系统提示
    /// </summary>
    /// <param name="Body"></param>
    /// <param name="isSingle"></param>
    /// <returns></returns>
    public static UIMessageBox Create(string Body, bool isSingle = true, Action<int> callback = null)
    {
        // Sets only body and Single on the data and parents the box under SceneState.mUIRoot.
        MessageBoxData data = new MessageBoxData
        {
            body = Body,
            Single = isSingle
        };
        return Create(SceneState.mUIRoot, data, callback);
    }

    /// <summary>
    /// 在smScene场景中构建MessageBox,目前在一个场景中统一使用
    /// </summary>
    /// <param name="data"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    public static UIMessageBox Create(MessageBoxData data, Action<int> callback = null)
    {
        return Create(SceneState.mUIRoot, data, callback);
    }

    public static UIMessageBox Create(GameObject parent, MessageBoxData data, Action<int> callback = null)
    {
        // The returned component lives on a new bare GameObject, while the visible panel is a
        // prefab instance under parent. Start wires the panel only before the component's first
        // update, so callers can still change mdata or mcallback after Create returns.
        GameObject go = new GameObject();
        go.name = "MessageBox";
        UIMessageBox box = go.AddComponent<UIMessageBox>();
        Transform tf = parent.transform;
        GameObject prefab = Resources.Load<GameObject>("UI/Prefab/UIprefab/Panel - Confirm");
        box.mdata = data;
        box.root = Instantiate(prefab) as GameObject;
        // worldPositionStays false keeps the prefab's local layout under the new parent.
        box.root.transform.SetParent(tf, false);
        box.mcallback = callback;
        return box;
    }

    void Start()
    {
        // Instantiate names the copy '<prefab>(Clone)', so Contains matches a panel made by
        // Create; any other root is only activated, with no buttons wired.
        if (this.root.name.Contains("Panel - Confirm"))
        {
            buttonConfirm = GenericHelper.FindChildByName(this.root, "Button - Confirm", true);
            buttonCancel = GenericHelper.FindChildByName(this.root, "Button - Cancel", true);
            labelContent = GenericHelper.FindChildByName(this.root, "Label - Confirm", true);
            UILabel buttonCTitle = buttonConfirm.GetComponentInChildren<UILabel>();
            UILabel buttonCTitleCancel = buttonCancel.GetComponentInChildren<UILabel>();
            labelContent.GetComponent<UILabel>().text = this.mdata.body;
            buttonFistPosition = buttonConfirm.transform.position;
            UIEventListener.Get(buttonConfirm).onClick = OnConfirm;
            UIEventListener.Get(buttonCancel).onClick = OnCancel;
            UIEventListener.Get(buttonConfirm).onKey += OnKeyConfirm;

            if (this.mdata != null)
            {
                //显示按钮上的文字信息
                if (mdata.Single)
                {
                    // Single mode centres the confirm button at local x=0, swaps its texture and
                    // hides cancel; button captions come from the data in both modes.
                    Vector3 localTarget = buttonConfirm.transform.localPosition;
                    localTarget.x = 0;
                    buttonConfirm.transform.localPosition = localTarget;
                    SetTexturePixelPerfect(buttonConfirm.GetComponent<UITexture>());
                    buttonCancel.SetActive(false);
                }
                buttonCTitle.text = mdata.OKString;
                buttonCTitleCancel.text = mdata.CancelString;
            }
        }
        this.root.SetActive(true);

    }

    private void SetTexturePixelPerfect(UITexture texture)
    {
        Texture texbg = Resources.Load("UI/MainMenu/Deadbutton2") as Texture;
        // Skips the swap when either texture is missing or the new one is already applied, so
        // MakePixelPerfect resizes only on a real change.
        if (texture != null && texbg != null && texture.mainTexture != texbg)
        {
            texture.mainTexture = texbg;
            texture.MakePixelPerfect();
        }
    }

    //空格键或手柄按键确认
    private void OnKeyConfirm(GameObject go, KeyCode code)
    {
        // Only Space and joystick button 0 confirm; other keys are ignored.
        if (code == KeyCode.Space || code == KeyCode.JoystickButton0)
        {
            OnConfirm(this.gameObject);
        }
    }

    public void OnConfirm(GameObject go)
    {
        eventid = 1;
        // Cancel visibility and the confirm position are reset before teardown; the callback then
        // receives 1, and DestroyMe removes both the panel and the host object.
        buttonCancel.SetActive(true);
        Destroy(this.root);
        buttonConfirm.transform.position = buttonFistPosition;
        if (mcallback != null)
        {
            mcallback(eventid);
        }
        DestroyMe();
    }

    void OnCancel(GameObject go)
    {
        eventid = 0;
        // The panel is hidden before the callback receives 0; it is then destroyed together with
        // its host.
        this.root.SetActive(false);
        if (mcallback != null)
        {
            mcallback(eventid);
        }
        DestroyMe();
    }

    void DestroyMe()
    {
        Destroy(this.root);
        Destroy(this.gameObject);
    }
}

public class UIMilestoneContent : MonoBehaviour
{
    /// <summary>
    /// Format string filled with the milestone's condition1, so 500 gives '累计奔跑500米'.
    /// </summary>
    const string conditionName = "累计奔跑{0}米";
    public GameObject mRoot;
    public int mMileageId;

    public Action<int> mCallback;
    /// <summary>
    /// 建立一个里程碑内容展示区
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="MilesageId"></param>
    /// <param name="callback">Action0取消，Action1领取</param>
    /// <returns></returns>
    public static UIMilestoneContent Create(GameObject parent, int MilesageId, Action<int> callback)
    {
        GameObject go = new GameObject();
        go.name = "MilestoneMessageBox";
        UIMilestoneContent box = go.AddComponent<UIMilestoneContent>();
        // The panel is looked up from the top of parent's hierarchy, so every milestone box shares
        // the one 'Panel - MilesContent', and each new box rewires its buttons.
        box.mRoot = GenericHelper.FindChildByName(parent.transform.root.gameObject, "Panel - MilesContent", true);
        box.mMileageId = MilesageId;
        box.mCallback = callback;
        return box;
    }

    void Start()
    {
        GameObject rewardPanel = GenericHelper.FindChildByName(mRoot, "Reward", true);
        GameObject conditionPanel = GenericHelper.FindChildByName(mRoot, "Condition", true);
        GameObject cancelBtn = GenericHelper.FindChildByName(mRoot, "ButtonCancel", true);
        GameObject acquireBtn = GenericHelper.FindChildByName(mRoot, "ButtonAcquire", true);
        mRoot.SetActive(true);
        // The acquire button starts hidden and is shown only when the checks at the end of Start
        // pass.
        acquireBtn.SetActive(false);
        // Cancel hides the shared panel rather than destroying it, reports 0, and then removes
        // only this host object.
        UIEventListener.Get(cancelBtn).onClick = go =>
        {
            mRoot.SetActive(false);
            if (mCallback != null)
            {
                mCallback(0);
            }
            DestroyMe();
        };
        UIEventListener.Get(acquireBtn).onClick = OnButtonAcquire;

        //初始化界面元素
        MilestoneConfig milestonConfig = GameRuntimeData.GetMilestoneConfig(this.mMileageId);
        if (milestonConfig != null)
        {
            // This local hides the const of the same name, which is why the format below names the
            // const through the class.
            var conditionName = GenericHelper.FindChildByName(conditionPanel, "Content", true);
            if (conditionName != null)
            {
                conditionName.GetComponent<UILabel>().text = string.Format(UIMilestoneContent.conditionName, milestonConfig.condition1);
            }

            // Reward i goes into slot Item{i+1}, and slots missing from the panel are skipped. The
            // sprite name appends the index, so an Image of 'coin' at i=0 becomes 'coin_0'.
            for (int i = 0; i < milestonConfig.rewardType.Count; i++)
            {
                if (rewardPanel != null)
                {
                    var item = GenericHelper.FindChildByName(rewardPanel, string.Format("Item{0}", i + 1), true);
                    if (item != null)
                    {
                        var image = GenericHelper.FindChildByName(item, "reward", true);
                        var itemConfig = GameDataMng.GameInfo.ItemConfig[milestonConfig.rewardType[i]];
                        image.GetComponent<UISprite>().spriteName = string.Format("{0}_{1}", itemConfig.Image, i);
                        var name = GenericHelper.FindChildByName(item, "number", true);
                        name.GetComponent<UILabel>().text = string.Format("{0}", milestonConfig.rewardNumber[i]);
                    }
                }
            }
            // A milestone can be claimed only when the distance run reaches condition1, its id is
            // not yet in MileageList, and it is either milestone 0 or the one before it has been
            // claimed. For example, id 3 with enough distance still needs id 2 to be recorded.
            if (GameDataMng.UserInfo.Mileages >= milestonConfig.condition1 && !GameDataMng.UserInfo.MileageList.ContainsKey(milestonConfig.id))
            {
                if (milestonConfig.id == 0 || GameDataMng.UserInfo.MileageList.ContainsKey(milestonConfig.id - 1))
                    acquireBtn.SetActive(true);
            }
        }
    }

    public void OnButtonAcquire(GameObject go)
    {
        // MileageList.Add throws if the id is already present; Start keeps the button hidden for
        // claimed ids. The value stored is the claim time as invariant-culture text.
        GameDataMng.UserInfo.MileageList.Add(mMileageId, DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
        var milestonConfig = GameRuntimeData.GetMilestoneConfig(mMileageId);
        // Each reward is granted as rewardType[i] with count rewardNumber[i], so the two lists
        // must line up index by index.
        for (int i = 0; i < milestonConfig.rewardNumber.Count; i++)
        {
            UserInfoUtil.AddItem(milestonConfig.rewardType[i], milestonConfig.rewardNumber[i]);
        }
        mRoot.SetActive(false);
        if (mCallback != null)
        {
            // The callback receives 1 before the data is saved and this host object is destroyed.
            mCallback(1);
        }
        UserInfoUtil.Save(null);
        DestroyMe();
    }

    public void DestroyMe()
    {
        // Only the host object is destroyed; the shared panel stays in the scene for the next box.
        Destroy(this.gameObject);
    }
}
