/*
 * Shows a popup with the details of one decoration: its level, its attribute text, its upgrade
 * costs and its equip and fragment controls. It then handles upgrading it, equipping it and
 * spending common fragments on it. Init must run before any handler, because it finds the child
 * widgets, stores the info, wires the clicks and picks which widgets show from
 * GameRuntimeData.enterType and decorationState. Upgrade and UseCommonFragment change
 * GameDataMng.UserInfo through UserInfoUtil and then call Init again, through SaveUpgradeInfo or
 * SaveCommonFragmentInfo, so the same popup redraws with the new values. A failed upgrade check
 * opens a message box whose OK switches to the treasure state and whose other answer closes the
 * popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StateShowDecorationInfo : MonoBehaviour 
{
#region GameObject
    GameObject icon;
    GameObject nameLabel;
    GameObject lvLabel;
    GameObject lvLabelAdd;
    GameObject arrow;
    GameObject descriptionLabel1;
    GameObject descriptionLabel2;
    GameObject updateBtn;
    GameObject crystalBallNum;
    GameObject equipBtn;
    GameObject fullLvDescriptionLabel;
    GameObject moreFrame;
    GameObject moreFrameUse;
    GameObject remainderNum;
    GameObject cover;
    GameObject equipLabel;
    GameObject point;
    GameObject frame;
    GameObject flagMax;
    GameObject fx_Upgrade;
    GameObject crystalBallTotal;
    GameObject curCommonNum;
    GameObject curFragmentNum;
    GameObject needFragmentNum;
    GameObject toggle;
    GameObject needFragmentIcon;
    GameObject curFragmentIcon;
#endregion

    /// <summary>
    /// The decoration on display, set by Init and read by every handler, so no handler may run
    /// before Init.
    /// </summary>
    DecorationInfo info;
    int key;
    /// <summary>
    /// Runs on every Init, so each redraw repeats all the lookups. Children under UpdateBtn,
    /// CurCommonNum, NeedFragmentNum and CurFragmentNum are searched only inside those parents.
    /// </summary>
    void InitButton()
    {
        GameObject[] anchorScale = GenericHelper.FindChildrenByPartName(gameObject,"AnchorScale",true);
        if(anchorScale.Length > 0)//符合分辨率的Scale;
        {
            for(int i = 0; i < anchorScale.Length; i++)
            {
                GenericHelper.IpadScale(anchorScale[i],false);
            }
        }

        icon = GenericHelper.FindChildByName(gameObject, "Icon", true);
        nameLabel = GenericHelper.FindChildByName(gameObject, "NameLabel", true);
        lvLabel = GenericHelper.FindChildByName(gameObject, "LvLabel", true);
        lvLabelAdd = GenericHelper.FindChildByName(gameObject, "LvLabelAdd", true);
        arrow = GenericHelper.FindChildByName(gameObject, "Arrow", true);
        descriptionLabel1 = GenericHelper.FindChildByName(gameObject, "DescriptionLabel1", true);
        descriptionLabel2 = GenericHelper.FindChildByName(gameObject, "DescriptionLabel2", true);
        updateBtn = GenericHelper.FindChildByName(gameObject, "UpdateBtn", true);
        curCommonNum = GenericHelper.FindChildByName(updateBtn, "CurCommonNum", true);
        curFragmentNum = GenericHelper.FindChildByName(updateBtn, "CurFragmentNum", true);
        needFragmentNum = GenericHelper.FindChildByName(updateBtn, "NeedFragmentNum", true);
        toggle = GenericHelper.FindChildByName(curCommonNum, "ToggleButton", true);
        crystalBallNum = GenericHelper.FindChildByName(gameObject, "CrystalBallNum", true);
        equipBtn = GenericHelper.FindChildByName(gameObject, "EquipBtn", true);
        fullLvDescriptionLabel = GenericHelper.FindChildByName(gameObject, "FullLvDescriptionLabel", true);
        moreFrame = GenericHelper.FindChildByName(gameObject, "MoreFrame", true);
        moreFrameUse = GenericHelper.FindChildByName(gameObject, "MoreFrameUse", true);
        remainderNum = GenericHelper.FindChildByName(gameObject, "RemainderNum", true);
        cover = GenericHelper.FindChildByName(gameObject, "Cover", true);
        equipLabel = GenericHelper.FindChildByName(gameObject, "EquipLabel", true);
        point = GenericHelper.FindChildByName(gameObject, "Point", true);
        flagMax = GenericHelper.FindChildByName(gameObject, "FlagMax", true);
        frame = GenericHelper.FindChildByName(gameObject, "Frame", true);
        crystalBallTotal = GenericHelper.FindChildByName(gameObject, "CrystalBallTotal", true);
        fx_Upgrade = GenericHelper.FindChildByName(gameObject, "fx_ui_upup", true);
        // Both icons are named SpriteCrystal, so each is looked up under its own label to tell the
        // two apart.
        needFragmentIcon = GenericHelper.FindChildByName(needFragmentNum, "SpriteCrystal", true);
        curFragmentIcon = GenericHelper.FindChildByName(curFragmentNum, "SpriteCrystal", true);
    }

    public void Init(DecorationInfo info)
    {
        InitButton();
        this.info = info;
        // Handlers are assigned with =, not added, so calling Init again replaces them instead of
        // stacking a second call per click.
        UIEventListener.Get(cover).onClick = delegate (GameObject go)
        {
            DestorySelf();
        };
        UIEventListener.Get(updateBtn).onClick = delegate (GameObject go)
        {
            Upgrade();
        };

        // The indexer throws if the upgrade config table has no entry for this decoration ID.
        DecorationUpgradeData upgradeInfo = GameDataMng.GameInfo.decorationUpgradeConfigs[info.ID];
        float addition1 = upgradeInfo.GetUpgradeAttributeAddtion1(info.Level);
        float addition2 = upgradeInfo.GetUpgradeAttributeAddtion2(info.Level);
        string description1 = info.GetDescription1();
        string description2 = info.GetDescription2();

        bool hasSecondAttribute = false;
        // The second attribute label shows only when the config gives a positive second attribute
        // ID at the current level.
        int id = upgradeInfo.GetGetUpgradeAttributeID2(info.Level);
        hasSecondAttribute = id > 0;
        descriptionLabel1.SetActive(true);
        if( hasSecondAttribute ) {
            descriptionLabel2.SetActive(true);
        } else {
            descriptionLabel2.SetActive(false);
        }

        float upNum1 = 0; float upNum2 = 0;
        upNum1 = upgradeInfo.GetUpgradeAttributeAddtion1(info.Level+1);
        upNum2 = upgradeInfo.GetUpgradeAttributeAddtion2(info.Level+1);

        // Each description holds the placeholder x, which is replaced by the current and
        // next-level values. For example, 5 now and 8 at Level+1 give "5 → 8".
        descriptionLabel1.GetComponent<UILabel>().text = description1.Replace("x", addition1 + " → " + upNum1);
        descriptionLabel2.GetComponent<UILabel>().text = description2.Replace("x", addition2 + " → " + upNum2);

        // At max level there is no next step, so these lines overwrite the arrow text with the
        // current value alone.
        if(info.IsMaxLevel())
        {
            descriptionLabel1.GetComponent<UILabel>().text = description1.Replace("x", addition1.ToString());
            descriptionLabel2.GetComponent<UILabel>().text = description2.Replace("x", addition2.ToString());
        }

        // The crystal ball total is filled in only when its holder is already active in the
        // prefab.
        if(crystalBallTotal.activeSelf)
        {
            GameObject ballNum = GenericHelper.FindChildByName(gameObject,"ballNum",true);
            ballNum.GetComponent<UILabel>().text = GameDataMng.UserInfo.CrystalBall + "";
        }

        // Opened from the plain entry button: equipping is hidden, and decorationState picks
        // between fragment collection and the upgrade layout.
        if(GameRuntimeData.enterType == EnterType.enterButton)
        {
            equipBtn.SetActive(false);

            // The fragment state shows collection progress and the common fragment option instead
            // of upgrade controls. The descriptions fall back to current values only.
            if(GameRuntimeData.decorationState == DecorationState.fragement)
            {
                updateBtn.SetActive(false);
                moreFrame.SetActive(true);
                remainderNum.SetActive(true);
                lvLabel.SetActive(true);
                lvLabelAdd.SetActive(false);
                arrow.SetActive(false);

                remainderNum.GetComponent<UILabel>().text = GameDataMng.UserInfo.CommonFragment + "";
                UIEventListener.Get(moreFrameUse).onClick = delegate(GameObject go)
                {
                    UseCommonFragment();
                };

                // A missing key means nothing has been collected yet, so the progress reads 0/max.
                if(GameDataMng.UserInfo.Fragment.ContainsKey(info.ID))
                {
                    lvLabel.GetComponent<UILabel>().text = "碎片进度 " + GameDataMng.UserInfo.Fragment[info.ID] + "/" + info.GetMaxFragmentNum();
                }
                else
                {
                    lvLabel.GetComponent<UILabel>().text = "碎片进度 " + 0 + "/" + info.GetMaxFragmentNum();
                }

                descriptionLabel1.GetComponent<UILabel>().text = description1.Replace("x", addition1.ToString());
                descriptionLabel2.GetComponent<UILabel>().text = description2.Replace("x", addition2.ToString());
            }
            else
            {
                moreFrame.SetActive(false);
                lvLabel.SetActive(true);

                if(info.IsMaxLevel())
                {
                    flagMax.SetActive(true);
                    updateBtn.SetActive(false);
                    lvLabelAdd.SetActive(false);
                    arrow.SetActive(false);
                }
                else
                {
                    arrow.SetActive(true);
                    updateBtn.SetActive(true);
                    lvLabelAdd.SetActive(true);
                    SetUpgradeInfo();
                    lvLabelAdd.GetComponent<UILabel>().text = "Lv." + (info.Level + 1);
                }

                lvLabel.GetComponent<UILabel>().text = "Lv." + info.Level;
            }
        }
        else if(GameRuntimeData.enterType == EnterType.choose)
        {
            equipBtn.SetActive(true);
            lvLabel.SetActive(true);
            moreFrame.SetActive(false);

            if(info.IsMaxLevel())
            {
                updateBtn.SetActive(false);
                flagMax.SetActive(true);
                lvLabelAdd.SetActive(false);
                arrow.SetActive(false);
            }
            else
            {
                updateBtn.SetActive(true);
                lvLabelAdd.SetActive(true);
                lvLabelAdd.GetComponent<UILabel>().text = "Lv." + (info.Level + 1);
                SetUpgradeInfo();
            }

            lvLabel.GetComponent<UILabel>().text = "Lv." + info.Level;

            // The equip handler and the guide step are wired only when no trough holds this
            // decoration ID. Otherwise the label just marks it as equipped.
            if(GameDataMng.UserInfo.EquipTrough.ContainsValue(info.ID))
            {
                equipLabel.GetComponent<UILabel>().text = "装备中";
            }
            else
            {
                UIEventListener.Get(equipBtn).onClick = delegate (GameObject go)
                {
                    Equip();
                };
                // Registers the equip button with the player guide as the only target for the
                // equip-decoration step.
                PlayerGuideMain.share.InitData(equipBtn.transform, new Transform[] { equipBtn.transform }, GuideManager.GuideType.EquipDecoration,null,false);
            }

        }
        else
        {
            equipBtn.SetActive(false);
            lvLabel.SetActive(true);
            moreFrame.SetActive(false);

            if(info.IsMaxLevel())
            {
                flagMax.SetActive(true);
                updateBtn.SetActive(false);
                lvLabelAdd.SetActive(false);
                arrow.SetActive(false);
            }
            else
            {
                flagMax.SetActive(false);
                updateBtn.SetActive(true);
                crystalBallNum.SetActive(true);
                lvLabelAdd.SetActive(true);
                SetUpgradeInfo();
            }

            lvLabel.GetComponent<UILabel>().text = "Lv." + info.Level;
            // The Lv+1 text is set even at max level, where the label has just been hidden.
            lvLabelAdd.GetComponent<UILabel>().text = "Lv." + (info.Level + 1);
        }

        // Runs on every path, so the icon, name and full-level description always match info.
        SetInfo(info);
    }

    /// <summary>
    /// Fills the cost panel under the upgrade button: decoration fragments needed, common and own
    /// fragments held, and the crystal ball cost. It uses info, so Init must have set it first.
    /// </summary>
    void SetUpgradeInfo()
    {
        crystalBallNum.SetActive(true);
        needFragmentNum.GetComponent<UILabel>().text = "需要饰品碎片 : " + info.GetUpgradeFragment();
        curCommonNum.GetComponent<UILabel>().text = "当前万能碎片 : " + GameDataMng.UserInfo.CommonFragment;
        needFragmentIcon.GetComponent<UISprite>().spriteName = info.GetBaseData().fragmentIcon;
        curFragmentIcon.GetComponent<UISprite>().spriteName = info.GetBaseData().fragmentIcon;

        int fragment = 0;

        // The scan leaves fragment at 0 when the player holds none of this decoration's fragments.
        foreach(KeyValuePair<int,int> p in GameDataMng.UserInfo.Fragment)
        {
            if(p.Key == info.ID)
            {
                fragment = GameDataMng.UserInfo.Fragment[info.ID];
            }
        }
        curFragmentNum.GetComponent<UILabel>().text = "当前饰品碎片 : " + fragment;
        crystalBallNum.GetComponent<UILabel>().text = info.GetAddedNum().ToString();
    }

    void SetInfo(DecorationInfo info)
    {
        icon.GetComponent<UISprite>().spriteName = info.GetBaseData().fragmentIcon;
        nameLabel.GetComponent<UILabel>().text = info.GetBaseData().name;
        fullLvDescriptionLabel.GetComponent<UILabel>().text = info.GetFullMaxDescription();
    }

    /// <summary>
    /// A chooseEquipTrough of 0 means no trough was picked, so nothing happens. Otherwise the
    /// decoration is equipped, the state switches, the data is saved and the popup closes.
    /// </summary>
    void Equip()
    {
        int trough = GameRuntimeData.chooseEquipTrough;
        if(trough == 0) return;
        if(info == null) return;
        UserInfoUtil.EquipDecoration(GameRuntimeData.chooseEquipTrough,info.ID);
        UIStateManager.share.ToStateDecoration();
        UserInfoUtil.Save();
        DestorySelf();
    }

    /// <summary>
    /// Checks crystal balls first, then fragments. The toggle decides whether common fragments may
    /// cover a shortfall in this decoration's own fragments.
    /// </summary>
    void Upgrade()
    {
        bool flag = toggle.GetComponent<UIToggle>().value;
        int fragment = info.GetUpgradeFragment();
        int num = info.GetAddedNum();
        int myfragment = 0;

        foreach(KeyValuePair<int,int> p in GameDataMng.UserInfo.Fragment)
        {
            if(p.Key == info.ID)
            {
                myfragment = p.Value;
            }
        }

        if(GameDataMng.UserInfo.CrystalBall >= num)
        {
            if(flag)
            {
                // When own fragments are enough, only those are spent, even with the toggle on.
                if( myfragment >= fragment )
                {
                    UserInfoUtil.UseFragment(info.ID,fragment);
                    UserInfoUtil.UseCrystalBall(num);
                    // Each successful path marks the same activity entry as finished and counts
                    // one daily mission before saving.
                    GameDataMng.UserInfo.activeAmountInfos[5].isFinish = true;
                    GameRuntimeData.SetDailyMission("UpgradeDecoration",1);

                    // The level rises in SaveUpgradeInfo, passed as the save callback, so the
                    // popup redraws only after the save call hands control to it.
                    UserInfoUtil.Save(SaveUpgradeInfo);
                }
                else
                {
                    // Example: 10 needed, 6 held and 5 common gives 6+5 ≥ 10, so all 6 own
                    // fragments and 10-6 = 4 common ones are spent.
                    if(myfragment + GameDataMng.UserInfo.CommonFragment >= fragment)
                    {
                        int needFragment = fragment - myfragment;
                        UserInfoUtil.UseFragment(info.ID,myfragment);
                        UserInfoUtil.UseCommonFragment(needFragment);
                        UserInfoUtil.UseCrystalBall(num);
                        GameDataMng.UserInfo.activeAmountInfos[5].isFinish = true;
                        GameRuntimeData.SetDailyMission("UpgradeDecoration",1);

                        UserInfoUtil.Save(SaveUpgradeInfo);
                    }
                    else
                    {
                        SetMessageBox("当前选择使用的万能碎片数量不足，可以在彩蛋系统中获取饰品碎片！");
                    }
                }
            }
            else
            {
                if(myfragment >= fragment)
                {
                    UserInfoUtil.UseFragment(info.ID,fragment);
                    UserInfoUtil.UseCrystalBall(num);
                    GameDataMng.UserInfo.activeAmountInfos[5].isFinish = true;
                    GameRuntimeData.SetDailyMission("UpgradeDecoration",1);
                    UserInfoUtil.Save(SaveUpgradeInfo);
                }
                else
                {
                    SetMessageBox("当前饰品碎片数量不足，可以在彩蛋系统中获取饰品碎片！");
                }
            }
        }
        else
        {
            SetMessageBox("水晶球数量不足，可以在彩蛋系统中获取大量水晶球！");
        }
    }

    /// <summary>
    /// Hides the main frame and shows the message box at point. OK leads to the treasure state, and
    /// any other answer closes this popup.
    /// </summary>
    void SetMessageBox(string strBody)
    {
        frame.SetActive(false);
        UIMessageBox.Create(point,new MessageBoxData(){ body = strBody },delegate(int n) {
            if(n == MessageBoxData.OK)
            {
                ToTreasurePanel();
            }
            else
            {
                DestorySelf();
            }
        });
    }

    /// <summary>
    /// Turning the effect off then on restarts its animation even when it is already showing.
    /// </summary>
    void SaveUpgradeInfo()
    {
        if(fx_Upgrade)
        {
            fx_Upgrade.SetActive(false);
            fx_Upgrade.SetActive(true);
        }

        // Raises the matching decoration by one level and redraws the popup with that same object
        // through Init.
        foreach(KeyValuePair<int,DecorationInfo> p in GameDataMng.UserInfo.decorationInfos)
        {
            if(p.Key == info.ID)
            {
                p.Value.AddOneLevel();
                Init(p.Value);
            }
        }

        // Saves again after the level change, then refreshes the list behind the popup.
        UserInfoUtil.Save();
        Refresh();
    }

    /// <summary>
    /// Tops up this decoration's fragments from the common pool, never past the maximum. Example:
    /// max 20, held 15 leaves 5 to fill. With 8 common, 5 move and the set is full. With 3 common,
    /// all 3 move and it stays incomplete.
    /// </summary>
    void UseCommonFragment()
    {
        // With zero or fewer common fragments there is nothing to move, so a single-button notice
        // shows and no data changes.
        if(GameDataMng.UserInfo.CommonFragment <= 0)
        {
            UIMessageBox.Create(point,new MessageBoxData(){ body = "您没有万能碎片！", Single = true },null);
            return;
        }

        Dictionary<int,int> fragment = GameDataMng.UserInfo.Fragment;

        if(info != null)
        {
            bool fullFlag = false;
            if(fragment.ContainsKey(info.ID))
            {
                int maxFragmentNum = info.GetMaxFragmentNum() - fragment[info.ID];
                if(GameDataMng.UserInfo.CommonFragment >= maxFragmentNum)
                {
                    UserInfoUtil.AddFragment(info.ID,maxFragmentNum);
                    UserInfoUtil.UseCommonFragment(maxFragmentNum);
                    fullFlag = true;
                    SaveCommonFragmentInfo(fullFlag);
                    UserInfoUtil.Save();
                }
                else
                {
                    UserInfoUtil.AddFragment(info.ID,GameDataMng.UserInfo.CommonFragment);
                    UserInfoUtil.UseCommonFragment(GameDataMng.UserInfo.CommonFragment);
                    SaveCommonFragmentInfo(fullFlag);
                    UserInfoUtil.Save();
                }
            }
            else
            {
                // With no entry yet, the whole maximum is still missing.
                int maxFragmentNum = info.GetMaxFragmentNum();
                if(GameDataMng.UserInfo.CommonFragment >= maxFragmentNum)
                {
                    UserInfoUtil.AddFragment(info.ID,maxFragmentNum);
                    UserInfoUtil.UseCommonFragment(maxFragmentNum);
                    fullFlag = true;
                    SaveCommonFragmentInfo(fullFlag);
                    UserInfoUtil.Save();
                }
                else
                {
                    UserInfoUtil.AddFragment(info.ID,GameDataMng.UserInfo.CommonFragment);
                    UserInfoUtil.UseCommonFragment(GameDataMng.UserInfo.CommonFragment);
                    SaveCommonFragmentInfo(fullFlag);
                    UserInfoUtil.Save();
                }
            }
        }
    }

    /// <summary>
    /// A full set switches decorationState to complete, so the Init that follows draws the upgrade
    /// layout instead of fragment progress.
    /// </summary>
    void SaveCommonFragmentInfo(bool flag)
    {
        if(flag)
        {
            GameRuntimeData.decorationState = DecorationState.complete;
        }

        UIStateManager.share.RefreshFragment();
        Init(info);
    }

    /// <summary>
    /// The upgrade entry type refreshes the decoration list; every other type refreshes the
    /// fragment list.
    /// </summary>
    void Refresh()
    {
        if(GameRuntimeData.enterType == EnterType.upgrade)
        {
            UIStateManager.share.RefreshDecoration();
        }
        else
        {
            UIStateManager.share.RefreshFragment();
        }
    }

    /// <summary>
    /// Destroys the popup before switching to the treasure state.
    /// </summary>
    void ToTreasurePanel()
    {
        Destroy(gameObject);
        UIStateManager.share.ToStateTreasure();
    }

    void DestorySelf()
    {
        Destroy(gameObject);
    }
}
