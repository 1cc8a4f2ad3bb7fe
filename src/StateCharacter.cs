/*
 * Shows the selected role's name, hp and armor in one cloned grid row and wires the return and
 * upgrade buttons found under root. Init checks m_start, so controls are looked up and the row is
 * built only once per component even if Init runs again. Upgrade hides root and activates the
 * upgrade panel found under root's parent.
 */
using UnityEngine;

//角色状态
public class StateCharacter : SceneState
{

    GameObject buttonReturn;
    GameObject buttonGolden;
    GameObject buttonDiamond;
    GameObject buttonUp;		//属性升级
    GameObject buttonUpgrade;  //等级升级
    GameObject characterList;
    GameObject characterListItem;

    public GameObject root;

    /// <summary>
    /// Set by the first Init; later calls return early, so no second row is cloned and no handlers
    /// are rebound.
    /// </summary>
    bool m_start;

    string buttonNameReturn = "Button - Return";		//返回键
    string buttonNameUp = "Button - Up";				//属性界面
    string buttonNameUpgrade = "Button - Upgrade";		//升级界面 
    string shopListName = "UIGrid";
    string shopListItemName = "Template_Item";
    string labelCharacterName = "名字 ";
    string labelCharacterHp = "生命值：";				//动态刷新
    string labelCharacterDefence = "护甲值：";			//动态刷新


    void Start()
    {
        base.gameObject.SetActive(true);

        UIStateManager.share.ShowCommon(false);
        Init();
    }

    void Init()
    {
        if (m_start)
        {
            return;
        }
        m_start = true;
        init();
    }

    void init()
    {
        buttonReturn = GenericHelper.FindChildByName(root, buttonNameReturn, true);
        buttonUp = GenericHelper.FindChildByName(root, buttonNameUp, true);
        buttonUpgrade = GenericHelper.FindChildByName(root, buttonNameUpgrade, true);

        UIEventListener.Get(buttonReturn).onClick = OnReturnMain;
        UIEventListener.Get(buttonUpgrade).onClick = OnUpgrade;
        // The attribute button is left with no click handler.
        UIEventListener.Get(buttonUp).onClick = null;

        InitCharacterList();
    }

    // 初始化角色列表
    void InitCharacterList()
    {
        // One row is built, for the role UserInfoUtil.GetRoleSelected returns.
        int count = 1;

        characterList = GenericHelper.FindChildByName(root, shopListName, true);
        characterListItem = GenericHelper.FindChildByName(characterList, shopListItemName, true);
        for (int i = 0; i < count; i++)
        {
            // 创建角色 item  

            GameObject obj = NGUITools.AddChild(characterList, characterListItem);

            obj.SetActive(true);

            PlayerData val = UserInfoUtil.GetRoleSelected();

            GameObject name = GenericHelper.FindChildByName(obj, "CharacterName", true);
            // Each label is a fixed prefix plus the value, e.g. hp 100 shows the hp prefix
            // followed by 100.
            name.GetComponentInChildren<UILabel>().text = labelCharacterName + val.name;
            GameObject hp = GenericHelper.FindChildByName(obj, "CharacterHp", true);
            hp.GetComponentInChildren<UILabel>().text = labelCharacterHp + val.hp;
            GameObject defence = GenericHelper.FindChildByName(obj, "CharacterDefence", true);
            defence.GetComponentInChildren<UILabel>().text = labelCharacterDefence + val.armor;

        }
        characterList.GetComponent<UIGrid>().repositionNow = true;
    }

    // 回到上级菜单
    void OnReturnMain(GameObject go)
    {
        // Goes back through the parent state machine to whichever state it records as last.
        this.mStateParent.ToStateLast();
    }

    //跳转到能力升级
    void OnUpgrade(GameObject go)
    {
        root.SetActive(false);

        // Searched recursively under root's parent after root itself is hidden.
        GameObject upgrade = GenericHelper.FindChildByName(root.transform.parent.gameObject, "Panel - CharacterUpgrade", true);

        upgrade.SetActive(true);
    }
}
