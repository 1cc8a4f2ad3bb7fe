/*
 * Shows the selected weapon on the equipment upgrade panel. OnEnter activates the object, then
 * calls Start and Init directly. Start looks up the buttons under root once. Init fills the item's
 * icon and name sprites from the current weapon and hides all six grade groups. Leaving
 * deactivates the object, and the return button goes back through the parent state's ToStateLast.
 */
using UnityEngine;

public class StateEItemUpgrade : SceneState
{
    const string buttonNameUpgrade = "Button - Upgrade";
    /// <summary>
    /// Must be assigned before OnEnter, because every lookup in this class searches under it.
    /// </summary>
    public GameObject root;                                        //父节点  

    WeaponUpgradeStage wl;

    GameObject buttonUpgrade;                                       //升级按钮
    GameObject buttonReturn;                                        //返回按钮

    /// <summary>
    /// Guards Start. OnEnter calls Start explicitly and Unity may call it again after activation,
    /// so the button lookup and handler binding happen only once.
    /// </summary>
    bool m_start = false;

    public override void OnEnter()
    {
        gameObject.SetActive(true);
        // Start must run before Init, since the buttons are found and bound there.
        Start();
        Init();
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
        buttonReturn = GenericHelper.FindChildByName(root, "Button - Return");
        buttonUpgrade = GenericHelper.FindChildByName(root, buttonNameUpgrade);
        UIEventListener.Get(buttonUpgrade).onClick = OnButtonUpgrade;
        UIEventListener.Get(buttonReturn).onClick = OnReturn;
    }

    void Init()
    {
        // The weapon is chosen by GameRuntimeData.currentselectEquipment, which the equipment
        // screen sets when it is enabled and when an entry is chosen.
        WeaponData wd = GameRuntimeData.GetPlayerWeapon(GameRuntimeData.currentselectEquipment);
        GameObject Item = GenericHelper.FindChildByName(root, "Item");           //道具      
        GameObject Icon = GenericHelper.FindChildByName(Item, "Icon");            //头像   
        Icon.GetComponent<UISprite>().spriteName = wd.picture;

        GameObject Spritename = GenericHelper.FindChildByName(Item, "Spritename");      //道具图片
        // The name sprite is the picture name with "name" appended: picture "sword" gives
        // "swordname".
        Spritename.GetComponent<UISprite>().spriteName = wd.picture + "name";

        GameObject GroupA = GenericHelper.FindChildByName(Item, "GroupA");       //道具显示A
        // Every grade group is hidden each time Init runs.
        GroupA.SetActive(false);
        GameObject GroupB = GenericHelper.FindChildByName(Item, "GroupB");       //道具显示B
        GroupB.SetActive(false);
        GameObject GroupC = GenericHelper.FindChildByName(Item, "GroupC");       //道具显示C
        GroupC.SetActive(false);
        GameObject GroupS = GenericHelper.FindChildByName(Item, "GroupS");       //道具显示S
        GroupS.SetActive(false);
        GameObject GroupSS = GenericHelper.FindChildByName(Item, "GroupSS");       //道具显示SS
        GroupSS.SetActive(false);
        GameObject GroupSSS = GenericHelper.FindChildByName(Item, "GroupSSS");       //道具显示SSS
        GroupSSS.SetActive(false);

        GameObject Prop1 = GenericHelper.FindChildByName(Item, "Prop1");       //道具显示 属性1
       
        GameObject Prop1PropOld = GenericHelper.FindChildByName(Prop1, "PropOld");
        string oldGrade2 = "C";
        int weaponValue2 = 0;
        if (weaponValue2 > 10)
        {
            weaponValue2 = 1;
        }
        Prop1PropOld.GetComponent<UILabel>().text = oldGrade2 + weaponValue2;
    }

    void SetPropItem(GameObject item, string newGrade, string propName, string propUI,
                     float Value, float perValue)
    {
        GameObject Prop = GenericHelper.FindChildByName(item, propUI);             //道具属性1

        GameObject PropName = GenericHelper.FindChildByName(Prop, "PropName");    //道具属性显示名
        PropName.GetComponent<UILabel>().text = propName;
        GameObject PropNew = GenericHelper.FindChildByName(Prop, "PropNew");      //道具属性升级变化值
        GameObject PropOld = GenericHelper.FindChildByName(Prop, "PropOld");      //道具属性值
        PropOld.GetComponent<UILabel>().text = string.Format("{0:F2}", Value);

        if (newGrade == "Max")
            PropNew.GetComponent<UILabel>().text = newGrade;
        else
            PropNew.GetComponent<UILabel>().text = string.Format("{0:F2}", (Value + perValue));
    }

    string SetGrade(int gradeId, int maxId)
    {
        if (gradeId == maxId + 1)
            return "Max";

        string rtnString = null;
        switch (gradeId)
        {
            case 1:
                rtnString = "C";
                break;
            case 2:
                rtnString = "B";
                break;
            case 3:
                rtnString = "A";
                break;
            case 4:
                rtnString = "S";
                break;
            case 5:
                rtnString = "SS";
                break;
            case 6:
                rtnString = "SSS";
                break;
            case 7:
                rtnString = "Max";
                break;
            default:
                rtnString = "C";
                break;
        }
        return rtnString;
    }

    void OnButtonUpgrade(GameObject go)
    {
       
    }

    void OnReturn(GameObject go)
    {
        mStateParent.ToStateLast();
    }

    WeaponUpgradeStage GetWeaponLevel(WeaponUpgradeConfig wuc, int level)
    {
        return null;
    }
}
