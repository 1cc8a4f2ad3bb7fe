/*
 * Runs the weapon-selection screen: it clones one list row per general weapon from a hidden
 * template, lets the player step through the rows with the left and right buttons, and stores the
 * centered weapon as the selected main weapon. Init builds the rows once and records, for each
 * row, its weapon id in a lookup, and the Don button later reads that lookup. On the first Update
 * after Start, the row matching the stored selection is centered. Upgrade and ToMain hide this
 * panel and show a sibling panel found under the same parent.
 */
using UnityEngine;
using System.Collections.Generic;

public class StateEquipmentItem : SceneState {
    public  GameObject              root;
    private GameObject              buttonConfirm;
    private GameObject              buttonReturn;
    private GameObject              buttonUpgrade;
    private GameObject              buttonDon;//穿上
    private GameObject              buttonRight;
    private GameObject              buttonLeft;
    private GameObject              buttonGolden;
    private GameObject              buttonDiamond;
    private GameObject              buttonToMain;
    private GameObject              itemList;
    private GameObject              itemListItem;
    private UICenterOnChild         mScrollViewCenter;
    /// <summary>
    /// Index into equipmentList driven only by the left and right buttons; it starts at 0 and is
    /// not updated when a row is centered by dragging or by InitListItemPosition.
    /// </summary>
    private int                     scrollviewIndex = 0;
    private string itemTitleName     = "枪械属性";
    private string itemProp1Name     = "火力值";
    private string itemProp2Name     = "金币加成";
    private string itemProp3Name     = "得分加成";
    /// <summary>
    /// Weapons in the order GameRuntimeData.GetGeneralWeapons returns them; equipmentList holds the
    /// matching rows at the same indices.
    /// </summary>
    private List<WeaponData> weaponList = new List<WeaponData>();
    private List<GameObject> equipmentList = new List<GameObject>();
    /// <summary>
    /// Maps each cloned row to its weapon's id, so the centered GameObject can be turned back into
    /// a weapon id.
    /// </summary>
    private Dictionary<GameObject, int> weaponGameObject = new Dictionary<GameObject, int>();
    private bool            m_start = false;
    
    /// <summary>
    /// Start re-arms this flag so that the next Update centers the stored selection once, after the
    /// rows have been built by Init.
    /// </summary>
    private              bool   isEnableSetPosition = true;

    public void Start()
    {
        gameObject.SetActive(true);
        isEnableSetPosition = true;
        UIStateManager.share.ShowCommon(false);
        Init();
    }

    public override void OnLeave()
    {
        gameObject.SetActive(false);
    }
    void Init()
    {
        // Guards the one-time build: a second run would clone another full set of rows under the
        // grid.
        if (m_start == true)
        {
            return;
        }

        m_start = true;

        init();
    }
    void Update()
    {
        if (isEnableSetPosition == true)
        {
            isEnableSetPosition = false;

            // GameRuntimeData.currentselectEquipment holds a weapon id, as set in OnButtonDon, and
            // is matched against each row's weapon id.
            InitListItemPosition();
        }
    }
    void init()
    {
        buttonUpgrade   = GenericHelper.FindChildByName(root,"Button - Upgrade",true);
        buttonReturn =  GenericHelper.FindChildByName(root,"Button - Return",true);
        buttonDon =  GenericHelper.FindChildByName(root,"Button - Up",true);
        buttonRight =    GenericHelper.FindChildByName(root,"Button - Right",true);
        buttonLeft =    GenericHelper.FindChildByName(root,"Button - Left",true);
        buttonToMain =    GenericHelper.FindChildByName(root,"Button - ToMain",true);
        UIEventListener.Get(buttonReturn).onClick = OnReturn;
        UIEventListener.Get(buttonUpgrade).onClick = OnUpgrade;
        UIEventListener.Get(buttonDon).onClick = OnButtonDon;
        UIEventListener.Get(buttonRight).onClick = OnButtonRight;
        UIEventListener.Get(buttonLeft).onClick = OnButtonLeft;
        UIEventListener.Get(buttonToMain).onClick = OnButtonToMain;
        GameObject itemTitle                        =   GenericHelper.FindChildByName(root,"Title",true);
        itemTitle.GetComponentInChildren<UILabel>().text = itemTitleName;
        InitItemList();
    }
    void InitItemList()
    {
        itemList            =  GenericHelper.FindChildByName(root,"UIGrid",true);
        itemListItem        =  GenericHelper.FindChildByName(itemList,"Template_Item",true);
        mScrollViewCenter   =  itemList.GetComponent<UICenterOnChild>();
        weaponList.Clear();
        weaponList          =  GameRuntimeData.GetGeneralWeapons();
        weaponGameObject.Clear();
        equipmentList.Clear();
        for(int i = 0; i < weaponList.Count; i++)
        {
            // NGUITools.AddChild instantiates the template under the grid; the template itself
            // stays inactive, so the clone is switched on.
            GameObject weaponListItem                   =   NGUITools.AddChild(itemList,itemListItem);
            weaponListItem.SetActive(true);
            GameObject itemIcon                         =   GenericHelper.FindChildByName(weaponListItem,"Icon",true);
            itemIcon.GetComponentInChildren<UISprite>().spriteName   =   weaponList[i].picture;
            GameObject itemName                         =   GenericHelper.FindChildByName(weaponListItem,"Name",true);
            itemName.GetComponentInChildren<UILabel>().text  =   weaponList[i].name;
            GameObject prop1                            =   GenericHelper.FindChildByName(weaponListItem,"Prop1",true);
            // Each label is its prefix followed by damage times frequency; for example, damage 5
            // and frequency 2 shows the prefix followed by 10.
            prop1.GetComponentInChildren<UILabel>().text     =   itemProp1Name + weaponList[i].damage * weaponList[i].frequency;
            GameObject prop2                            =   GenericHelper.FindChildByName(weaponListItem,"Prop2",true);
            prop2.GetComponentInChildren<UILabel>().text     =   itemProp2Name + weaponList[i].damage * weaponList[i].frequency;
            GameObject prop3                            =   GenericHelper.FindChildByName(weaponListItem,"Prop3",true);
            prop3.GetComponentInChildren<UILabel>().text     =   itemProp3Name + weaponList[i].damage * weaponList[i].frequency;
            equipmentList.Add(weaponListItem);
            weaponGameObject.Add(weaponListItem,weaponList[i].id);
        }
        // Asks the UIGrid to lay out the new rows.
        itemList.GetComponent<UIGrid>().repositionNow = true;
    }
    void InitListItemPosition()
    {
        // Only the first row whose id matches is centered.
        if(mScrollViewCenter != null)
        {
            // Centers the row whose weapon id matches the stored selection; nothing is centered if
            // no row matches.
            foreach (GameObject row in equipmentList)
            {
                if (weaponGameObject[row] == GameRuntimeData.currentselectEquipment)
                {
                    mScrollViewCenter.CenterOn(row.transform);
                    break;
                }
            }
        }
    }
    void OnConfirm(GameObject go)
    {
        root.SetActive(false);
    }
    void OnReturn(GameObject go)
    {
        mStateParent.ToStateLast();
    }
    void OnButtonDon(GameObject go)
    {
        // Falls back to the first weapon when nothing is centered, so weaponList must hold at
        // least one weapon or the index throws.
        int id              =  weaponList[0].id;
        GameObject obj      =  mScrollViewCenter.centeredObject;
        if(obj != null)
        {
            if(weaponGameObject.TryGetValue(obj,out id))
            {
                GameRuntimeData.currentselectEquipment = id;
            }
        }
        // The id is written to the main-weapon setting and then saved.
        GameRuntimeData.SetPlayerWeaponMainSelected(id);
        UserInfoUtil.Save(null);
    }
    void OnButtonRight(GameObject go)
    {
        // Moves one row right, clamped to the last row: with 3 rows and index 2, the increment
        // gives 3 and Min returns 2. The list must not be empty, because Count - 1 would then be
        // -1 and the indexing would throw.
        scrollviewIndex     =   Mathf.Min(scrollviewIndex += 1,equipmentList.Count - 1);
        mScrollViewCenter.CenterOn(equipmentList[scrollviewIndex].transform);

    }
    void OnButtonLeft(GameObject go)
    {
        // Moves one row left, clamped at 0: from index 0 the decrement gives -1 and Max returns 0.
        scrollviewIndex     =   Mathf.Max(scrollviewIndex -= 1,0);
        mScrollViewCenter.CenterOn(equipmentList[scrollviewIndex].transform);
    }
    void OnUpgrade(GameObject go)
    {
        root.SetActive(false);
        // The target panel is searched for under root's parent, so it has to be a sibling or a
        // descendant of a sibling of this panel.
        GameObject panel =   GenericHelper.FindChildByName(this.root.transform.parent.gameObject,"Panel - EquipmentItemUpgrade",true);
        panel.SetActive(true);
    }
    void OnButtonToMain(GameObject go)
    {
        root.SetActive(false);  
        GameObject panel =   GenericHelper.FindChildByName(this.root.transform.parent.gameObject,"Panel - MainMenu",true);
        panel.SetActive(true);
    }
}
