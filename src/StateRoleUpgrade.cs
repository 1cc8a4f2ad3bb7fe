/*
 * Shows the selected role's upgrade screen: portrait, name, current and max level, and four stat
 * pairs with progress bars, all read from the RoleInfo for GameRuntimeData.currentSelectPeople.
 * SetAllProps redraws everything on start and after each upgrade. Upgrading looks up the price's
 * item in the config; for gold it spends it, raises the level, redraws and saves. The max button
 * sends the player to the diamond charge screen when diamonds fall short of the max cost. Nodes
 * are found by name, so scene renames break the lookups.
 */
using UnityEngine;
using System;
using System.Globalization;

public class StateRoleUpgrade : SceneState
{

    private GameObject Prop1;
    private GameObject Prop2;
    private GameObject Prop3;
    private GameObject Prop4;

    private GameObject buttonReturn;
    private GameObject buttonUpgrade;
    private GameObject buttonMax;

    private GameObject MaxPicture;
    /// <summary>
    /// Checked only by Init, which runs init at most once through that path; Start calls init
    /// directly without it.
    /// </summary>
    private bool m_start = false;
    void Start()
    {
        gameObject.SetActive(true);
        init();
    }


    private void Init()
    {
        if (m_start)
        {
            return;
        }

        m_start = true;
        init();
    }



    private void init()
    {
        // Buttons are found before handlers are wired, and SetAllProps needs buttonUpgrade and
        // buttonMax already set.
        buttonReturn = GenericHelper.FindChildByName(gameObject, "ButtonReturn", true);
        buttonUpgrade = GenericHelper.FindChildByName(gameObject, "ButtonUpgrade", true);
        buttonMax = GenericHelper.FindChildByName(gameObject, "ButtonMAX", true);
        MaxPicture = GenericHelper.FindChildByName(gameObject, "SpriteMAX", true);

        UIEventListener.Get(buttonReturn).onClick = OnReturnCharacter;
        UIEventListener.Get(buttonUpgrade).onClick = OnButtonUpgrade;
        UIEventListener.Get(buttonMax).onClick = OnButtonRoleMax;

        SetAllProps();
    }

    private void SetAllProps()
    {
        RoleInfo roleInfo = UserInfoUtil.GetOneRoleInfo(GameRuntimeData.currentSelectPeople);
        // The upgrade button hides once the role reports max level.
        buttonUpgrade.SetActive(!roleInfo.IsMaxLevel());
        GameObject buttonMaxLabel = GenericHelper.FindChildByName(buttonMax, "Label", true);
        // The max button's label shows the cost from GetMaxCost.
        buttonMaxLabel.GetComponent<UILabel>().text = roleInfo.GetMaxCost().ToString();

        GameObject Item = GenericHelper.FindChildByName(gameObject, "Item", true);

        // The name label is a sibling of Item, so it is searched from Item's parent.
        GameObject label = GenericHelper.FindChildByName(Item.transform.parent.gameObject, "LabelRoleName", true);
        label.GetComponent<UILabel>().text = roleInfo.GetNameUI();

        GameObject Picture = GenericHelper.FindChildByName(Item, "Picture", true);
        Picture.GetComponent<UISprite>().spriteName = roleInfo.GetName();

        // Both branches write the same level labels; they differ only in showing the MAX sprite
        // instead of the max button.
        if (!isMaxValue())
        {

            GameObject MaxLevel = GenericHelper.FindChildByName(Item, "LabelMaxLevel", true);
            MaxLevel.GetComponent<UILabel>().text = "/" + roleInfo.GetMaxLevel();

            GameObject CurrentLevel = GenericHelper.FindChildByName(Item, "LabelCurrentLevel", true);
            CurrentLevel.GetComponent<UILabel>().text = "LV" + roleInfo.Level;

            MaxPicture.SetActive(false);
            buttonMax.SetActive(true);
        }
        else
        {
            GameObject MaxLevel = GenericHelper.FindChildByName(Item, "LabelMaxLevel", true);
            MaxLevel.GetComponent<UILabel>().text = "/" + roleInfo.GetMaxLevel();

            GameObject CurrentLevel = GenericHelper.FindChildByName(Item, "LabelCurrentLevel", true);
            CurrentLevel.GetComponent<UILabel>().text = "LV" + roleInfo.Level;

            MaxPicture.SetActive(true);
            buttonMax.SetActive(false);
        }



        Prop4 = GenericHelper.FindChildByName(Item, "Prop4", true);
        if (!isMaxValue())
        {
            // Format F1 gives one decimal place, so 12.34 shows as 12.3; the second label shows
            // the cap after a slash.
            SetProps(Prop4, roleInfo.GetExpAdd().ToString("F1") + "%", "/" + roleInfo.GetExpAddMax() + "%".ToString(CultureInfo.InvariantCulture));
        }
        else
        {
            SetProps(Prop4, roleInfo.GetExpAdd().ToString("F1") + "%", "/" + roleInfo.GetExpAddMax() + "%".ToString(CultureInfo.InvariantCulture));
        }

        GameObject bar4 = GenericHelper.FindChildByName(Item, "Progress Bar4", true);
        UISlider slider4 = bar4.GetComponent<UISlider>();
        slider4.value = roleInfo.GetExpAdd() / roleInfo.GetExpAddMax();

        Prop2 = GenericHelper.FindChildByName(Item, "Prop2", true);
        if (!isMaxValue())
        {
            SetProps(Prop2, roleInfo.GetArmor().ToString(CultureInfo.InvariantCulture), "/" + roleInfo.GetArmorMax().ToString(CultureInfo.InvariantCulture));
        }
        else
        {
            SetProps(Prop2, roleInfo.GetArmor().ToString(CultureInfo.InvariantCulture)
                , "/" + roleInfo.GetArmorMax().ToString(CultureInfo.InvariantCulture));
        }

        GameObject bar2 = GenericHelper.FindChildByName(Item, "Progress Bar2", true);
        UISlider slider2 = bar2.GetComponent<UISlider>();
        // The float cast keeps the ratio fractional: armor 30 of 120 gives 0.25, the slider's 0 to
        // 1 fill.
        slider2.value = (float)roleInfo.GetArmor() / roleInfo.GetArmorMax();

        Prop1 = GenericHelper.FindChildByName(Item, "Prop1", true);
        if (!isMaxValue())
        {
            SetProps(Prop1, roleInfo.GetHp().ToString(CultureInfo.InvariantCulture), "/" + roleInfo.GetHpMax().ToString(CultureInfo.InvariantCulture));
        }
        else
        {
            SetProps(Prop1, roleInfo.GetHp().ToString(CultureInfo.InvariantCulture), "/" + roleInfo.GetHpMax().ToString(CultureInfo.InvariantCulture));
        }

        GameObject bar1 = GenericHelper.FindChildByName(Item, "Progress Bar1", true);
        UISlider slider1 = bar1.GetComponent<UISlider>();
        slider1.value = (float)(roleInfo.GetHp()) / roleInfo.GetHpMax();

        Prop3 = GenericHelper.FindChildByName(Item, "Prop3", true);
        if (!isMaxValue())
        {
            SetProps(Prop3, roleInfo.GetScoreAdd().ToString() + "%", "/" + roleInfo.GetScoreAddMax() + "%".ToString(CultureInfo.InvariantCulture));
        }
        else
        {
            SetProps(Prop3, roleInfo.GetScoreAdd().ToString(CultureInfo.InvariantCulture) + "%", "/" + roleInfo.GetScoreAddMax() + "%".ToString(CultureInfo.InvariantCulture));
        }



        GameObject bar3 = GenericHelper.FindChildByName(Item, "Progress Bar3", true);
        UISlider slider3 = bar3.GetComponent<UISlider>();
        slider3.value = roleInfo.GetScoreAdd() / roleInfo.GetScoreAddMax();


        GameObject UpgradeButtonSprite = GenericHelper.FindChildByName(buttonUpgrade, "Sprite", true);
        GameObject UpgradeButtonLabel = GenericHelper.FindChildByName(buttonUpgrade, "Label", true);
        int ID;
        int cost;
        // The price comes as an item ID and amount; the ID picks the icon from ItemConfig, and a
        // missing config only logs, leaving the button's previous icon and text.
        roleInfo.GetUpgradePrice(out ID, out cost);
        ItemConfig itemConfig;
        if (GameDataMng.GameInfo.ItemConfig.TryGetValue(ID, out itemConfig) && itemConfig != null)
        {
            UpgradeButtonSprite.GetComponent<UISprite>().spriteName = itemConfig.Image;
            UpgradeButtonLabel.GetComponent<UILabel>().text = cost.ToString();
        }
        else
        {
            Debug.LogError("cannot find item by id: " + ID);
        }
    }

    /// <summary>
    /// Writes the current value to LabelOld and the cap to LabelNew inside the given stat node.
    /// </summary>
    private void SetProps(GameObject prop, string oldValue, string newValue)
    {
        GameObject labelOld = GenericHelper.FindChildByName(prop, "LabelOld", true);
        labelOld.GetComponent<UILabel>().text = oldValue;
        GameObject labelNew = GenericHelper.FindChildByName(prop, "LabelNew", true);
        labelNew.GetComponent<UILabel>().text = newValue;
    }

    private bool isMaxValue()
    {
        // Re-reads the role on each call, so a level change made just before is seen.
        RoleInfo roleInfo = UserInfoUtil.GetOneRoleInfo(GameRuntimeData.currentSelectPeople);
        return roleInfo.Level >= roleInfo.GetMaxLevel();
    }

    private void OnButtonUpgrade(GameObject go)
    {
        //检查是否有足够金币
        RoleInfo roleInfo = UserInfoUtil.GetOneRoleInfo(GameRuntimeData.currentSelectPeople);
        int ID;
        int cost;
        roleInfo.GetUpgradePrice(out ID, out cost);
        ItemConfig itemConfig;
        if (GameDataMng.GameInfo.ItemConfig.TryGetValue(ID, out itemConfig) && itemConfig != null)
        {

            bool enough = false;
            //道具为 金币
            if (ID == 1)
            {
                enough = GameDataMng.UserInfo.Gold >= cost;
            }
            //道具为钻石
            else if (ID == 2)
            {
                enough = GameDataMng.UserInfo.Diamond >= cost;
            }

            if (!enough)
            {
                // Single-button message built from the item's configured name; its callback does
                // nothing.
                MessageBoxData data = new MessageBoxData();
                data.body = itemConfig.Name + "不足";
                data.Single = true;
                UIMessageBox.Create(mUIRoot, data, delegate (int n) { });
            }
            else
            {
                //当为金币时

                if (ID == 1)
                {
                    // Gold is spent and the level raised before SetAllProps, so the redraw shows
                    // the new level and next price; goldChange is flagged, the common UI shown,
                    // and Save runs last to persist it all.
                    UserInfoUtil.UseGold(cost);
                    roleInfo.AddOneLevel();
                    GameRuntimeData.goldChange = true;
                    UIStateManager.share.ShowCommon(true);
                    SetAllProps();
                    UserInfoUtil.Save(null);
                }
                else if (ID == 2)
                {
                }
            }
        }
        else
        {
            Debug.LogError("Cannot find item by id " + ID);
        }
    }

    private void OnReturnCharacter(GameObject go)
    {
        // Returns to whichever state the parent recorded as the previous one.
        mStateParent.ToStateLast();
    }

    private void OnButtonRoleMax(GameObject go)
    {

        RoleInfo roleInfo = UserInfoUtil.GetOneRoleInfo(GameRuntimeData.currentSelectPeople);
        // When diamonds fall short of the max cost, the player is sent to the diamond charge
        // screen.
        if (GameDataMng.UserInfo.Diamond >= roleInfo.GetMaxCost())
        {
        }
        else
        {
            UIStateManager.share.ToStateCharge(ChargeType.NewDiamond);
        }

    }

    /// <summary>
    /// Locks the role again and shows a message whose close callback returns to the previous state.
    /// </summary>
    private void OnErrorUnlock(RoleInfo roleInfo)
    {
        roleInfo.Lock();
        UIMessageBox.Create(mUIRoot, new MessageBoxData { body = "请先解锁该角色" }, delegate (int n) { OnReturnCharacter(null); });
    }
}
