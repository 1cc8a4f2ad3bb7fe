/*
 * Runs one skateboard entry in the shop: it finds its child widgets by name, fills them from a
 * SkateInfo, and lets the player equip, buy or upgrade the board. Init is the entry point, and it
 * is called again after every purchase or upgrade, so SetInfo and SetLabelAdd redraw the whole
 * entry from the current info each time. A locked board shows either a priced buy button or a go
 * button with text on how to obtain it. An unlocked board shows the equip button, its level, and
 * either the upgrade price or the max-level mark. Spending goes through UserInfoUtil and the
 * stored SkateInfos entry, followed by a save.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class ItemSkate: MonoBehaviour {
    /// <summary>
    /// The board being shown. After buying or upgrading, it is rebound to the entry in
    /// GameDataMng.UserInfo.SkateInfos, so later reads see the changed level and lock state.
    /// </summary>
    private SkateInfo info;

    //包含内容
    private UnityEngine.GameObject effectLabel1; //道具效果1           
    private UnityEngine.GameObject effectLabel2; //道具效果2
    private UILabel skateDescription; //滑板描述
    private UILabel skateName; //滑板名字
    private UILabel levelLabel;//等级label
    private UILabel functionIntroduce;//特殊功能简介
    private UISlider levelSlider;  //等级进度条
    private UnityEngine.GameObject buttonEquip; //装备按钮
    private UnityEngine.GameObject buttonBuy;  //购买按钮
    private UnityEngine.GameObject buttonUpgrade; //升级按钮

    private UnityEngine.GameObject toGetDescription; //显示未获取信息
    private UnityEngine.GameObject spriteOKbg; //显示装备拥有的bg
    private UnityEngine.GameObject buttonGo; //显示前往按钮
    private UnityEngine.GameObject spriteMax; //显示满级

    //buy升级金钱显示图片和文字
    UISprite buySprite;
    UILabel buyLabel;
    UISprite upgradeSprite;
    UILabel upgradeLabel;

    /// <summary>
    /// Bonus values for the current level, keyed by effect id; SetInfo fills it and SetLabelAdd
    /// reads it. SetLabelAdd treats ids above 1002 as special functions and shows every entry as a
    /// percent row.
    /// </summary>
    private Dictionary<int, int> advance = new Dictionary<int, int>();

    /// <summary>
    /// Looks up each widget by child name. The buy and upgrade price widgets are searched only
    /// under their own buttons, so those two buttons must be found first. The description label is
    /// hidden on every call.
    /// </summary>
    public void InitGameObject() {
        effectLabel1 = GenericHelper.FindChildByName(this.gameObject, "EffectLabel1", true);
        effectLabel2 = GenericHelper.FindChildByName(this.gameObject, "EffectLabel2", true);
        skateDescription = GenericHelper.FindChildWidgetByName<UILabel>(this.gameObject, "SkateDescription", true);
        skateName = GenericHelper.FindChildWidgetByName<UILabel>(this.gameObject, "SkateName", true);
        levelLabel = GenericHelper.FindChildWidgetByName<UILabel>(this.gameObject, "LevelLabel", true);
        levelSlider = GenericHelper.FindChildWidgetByName<UISlider>(this.gameObject, "Progress Bar1", true);
        functionIntroduce = GenericHelper.FindChildWidgetByName<UILabel>(this.gameObject, "FunctionIntroduce", true);
        buttonEquip = GenericHelper.FindChildByName(this.gameObject, "Button - Equipment", true);
        buttonBuy = GenericHelper.FindChildByName(this.gameObject, "Button - Skate", true);
        buttonUpgrade = GenericHelper.FindChildByName(this.gameObject, "Button - Upgrade", true);
        toGetDescription = GenericHelper.FindChildByName(this.gameObject, "ToGetDescription", true);
        spriteOKbg = GenericHelper.FindChildByName(this.gameObject, "SpriteOKbg", true);
        buttonGo = GenericHelper.FindChildByName(this.gameObject, "Button - ToStateFinite", true);
        buySprite = GenericHelper.FindChildWidgetByName<UISprite>(buttonBuy, "costSprite", true);
        buyLabel = GenericHelper.FindChildWidgetByName<UILabel>(buttonBuy, "costLabel", true);
        upgradeSprite = GenericHelper.FindChildWidgetByName<UISprite>(buttonUpgrade, "UpgradeSprite", true);
        upgradeLabel = GenericHelper.FindChildWidgetByName<UILabel>(buttonUpgrade, "UpgradeLabel", true);
        spriteMax = GenericHelper.FindChildByName(this.gameObject, "SpriteMax", true);
        skateDescription.gameObject.SetActive(false);
    }

    /// <summary>
    /// Binds the three buttons, then redraws. Handlers are set with = rather than +=, so calling
    /// Init again after a purchase replaces them instead of stacking duplicate clicks.
    /// </summary>
    public void Init(SkateInfo info) {
        UIStateManager.share.ShowCommon(true);
        this.info = info;
        InitGameObject();
        // 点击装备
        UIEventListener.Get(buttonEquip).onClick = (go) => {
            EquipSkate(); 
        };
        UIEventListener.Get(buttonBuy).onClick = (go) => {
            BuySkate();
        };
        UIEventListener.Get(buttonUpgrade).onClick = (go) => {
            UpgradeSkate();
        };
        SetInfo();
    }


    /// <summary>
    /// The bar shows level over max level and is forced to 1 at max level; for level 3 of 10 the
    /// label reads "3/10" and the value is 0.3. The float cast keeps the division from truncating
    /// to 0.
    /// </summary>
    private void SetInfo() {
        this.skateName.text = info.GetSkateName();
        this.skateDescription.text = info.GetSkateIntroduce();
        this.levelLabel.text = info.level + "/" + info.GetMaxLevel();
        this.levelSlider.value = info.IsMaxLevel()?1:((float)info.level / info.GetMaxLevel());

        // advance must be set before SetLabelAdd runs, because that method reads it.
        advance = info.GetUpgradeAdvance(info.level);
        SetLabelAdd();
        if(!info.isUnlock) {
            // Path 0 means the board is bought with currency; any other path shows the go button
            // instead, so exactly one of the two is active.
            buttonBuy.SetActive(info.GetPath() == 0);
            buttonGo.SetActive(info.GetPath() != 0);
            // activeSelf reflects the SetActive call just above, so this branch is taken exactly
            // when the path is not 0.
            if(buttonGo.activeSelf) {
                toGetDescription.SetActive(true);
                toGetDescription.GetComponent<UILabel>().text = SetGetDescriptionLabel();
            } else {
                // GetBuyID picks the currency icon (0 gold, 1 diamond, 2 crystal ball), the same
                // ids that BuySkate charges against.
                buySprite.spriteName = GetSprite(info.GetBuyID());
                buyLabel.text = info.GetCost().ToString();//解锁
            }
            buttonUpgrade.SetActive(false);
            spriteOKbg.SetActive(false);
            spriteMax.SetActive(false);


        } else {
            buttonGo.SetActive(false);
            buttonBuy.SetActive(false);
            toGetDescription.SetActive(false);
            spriteOKbg.SetActive(true);

            // The equipped board's equip button sits at x = -130, and any other board's at x =
            // 130.
            buttonEquip.transform.localPosition = info.ID == GameDataMng.UserInfo.currentSkate ? toOKVec3 : fromOKVec3;

            if(info.IsMaxLevel()) {//是满级
                buttonUpgrade.SetActive(false);
                spriteMax.SetActive(true);
            } else {
                buttonUpgrade.SetActive(true);
                spriteMax.SetActive(false);
                // The upgrade price is read for the current level, matching what UpgradeSkate
                // charges.
                upgradeSprite.spriteName = GetSprite(info.GetUpgradeCostId(info.level));
                upgradeLabel.text = info.GetUpgradeCostNum(info.level).ToString();
            }
        }
    }

    /// <summary>
    /// Builds the how-to-obtain text for a locked board and, for paths 1 to 3, points the go button
    /// at the screen where the board is obtained. For paths 1 and 2, GetCost is read as a recharge
    /// total or a challenge stage number rather than a price. Path 4 attaches no handler, and any
    /// other path returns null.
    /// </summary>
    private string SetGetDescriptionLabel() {//滑板信息
        string str = null;
        switch(info.GetPath()) {
            // 充值获得
            case 1:
            str = string.Format("充值累积达到{0}元赠送", info.GetCost());
            UIEventListener.Get(buttonGo).onClick = (go) => { UIStateManager.share.ToStateCharge(ChargeType.NewDiamond); };
            break;
            // 通过闯关获得
            case 2:
            str = string.Format("通过挑战模式第{0}关后解锁", info.GetCost());
            UIEventListener.Get(buttonGo).onClick = (go) => { UIStateManager.share.ToStateChallenge(); };
            break;
            // 活动获得
            case 3:
            str = "活动中抽奖获得";
            UIEventListener.Get(buttonGo).onClick = (go) => { UIStateManager.share.ToStateTreasure(); };
            break;
            // 通过验证码获得
            case 4:
            str = "通过渠道发放验证码礼包领取";
            break;
            default:
            break;
        };
        return str;

    }
    /// <summary>
    /// Fills the special-function line and up to two bonus rows. A key above 1002 counts as
    /// special, and if several are present the last one enumerated wins. For 1007 and 1009 the
    /// value is a percent chance, and for 1008 it is a number of seconds; for example, {1008: 3}
    /// shows item time increased by 3 seconds.
    /// </summary>
    private void SetLabelAdd() {
        var isHaveSpecial = false;
        int specialNum = 0;
        //特殊伤害显示
        foreach(KeyValuePair<int, int> keyPair in advance) {
            if(keyPair.Key > 1002) {
                isHaveSpecial = true;
                specialNum = keyPair.Key;
            }
        }
        if(isHaveSpecial) {
            functionIntroduce.gameObject.SetActive(true);
            // Special keys without a case here leave the label text as it was.
            switch(specialNum) {
                case 1003:
                functionIntroduce.text = "获得滑板开局冲锋";
                break;
                case 1005:
                functionIntroduce.text = "免受一次障碍物伤害";
                break;
                case 1006:
                functionIntroduce.text = "免费复活一次";
                break;
                case 1008:
                functionIntroduce.text = string.Format("道具时间增加{0}秒", advance[specialNum]);
                break;
                case 1007:
                functionIntroduce.text = advance[specialNum] + "%几率获得" + GetEffectStr(specialNum) + "状态";
                break;
                case 1009:
                functionIntroduce.text = advance[specialNum] + "%几率获得" + GetEffectStr(specialNum) + "状态";
                break;
            }
        } else functionIntroduce.gameObject.SetActive(false);
        //非特殊
        var keyNum = advance.Count;
        int[] itemIds = new int[keyNum];
        int i1 = 0;
        foreach(KeyValuePair<int, int> keyPair in advance) {
            itemIds[i1] = keyPair.Key;
            i1++;
        }
        var isMaxLevel = info.IsMaxLevel();
        // Next-level values are left empty at max level, where the next-value labels are hidden
        // instead of read.
        var advance1 = new Dictionary<int, int>();
        if(!isMaxLevel) {//不是满级加成提升
            advance1 = info.GetUpgradeAdvance(info.level + 1);//the growth value.
        }
        effectLabel1.GetComponent<UILabel>().text = GetEffectStr(itemIds[0]);
        var advanceLabelCurrent = GenericHelper.FindChildWidgetByName<UILabel>(effectLabel1, "LabelCurrent", true);
        var advanceLabelNext = GenericHelper.FindChildWidgetByName<UILabel>(effectLabel1, "LabelNext", true);
        // Values are shown as percentages; a current value of 15 and a next value of 20 give "15%"
        // and "20%".
        advanceLabelCurrent.text = advance[itemIds[0]] + "%";
        if(!isMaxLevel) {
            advanceLabelNext.text = advance1[itemIds[0]] + "%";
        } else advanceLabelNext.gameObject.SetActive(false);
        // With a single entry the second row is hidden. With two entries where one is special, the
        // method returns and leaves the second row as it is.
        if(keyNum<=1) {
            effectLabel2.SetActive(false);
        } else if(keyNum == 2) {
            if(isHaveSpecial) {
                return;
            }
            effectLabel2.SetActive(true);
            effectLabel2.GetComponent<UILabel>().text = GetEffectStr(itemIds[1]);
            var advanceLabelCurrentSecond = GenericHelper.FindChildWidgetByName<UILabel>(effectLabel2, "LabelCurrent", true);
            var advanceLabelNextSecond = GenericHelper.FindChildWidgetByName<UILabel>(effectLabel2, "LabelNext", true);
            advanceLabelCurrentSecond.text = advance[itemIds[1]] + "%";
            if(!isMaxLevel) {
                advanceLabelNextSecond.text = advance1[itemIds[1]] + "%";
            } else advanceLabelNextSecond.gameObject.SetActive(false);
        } else {
            effectLabel2.SetActive(true);
            effectLabel2.GetComponent<UILabel>().text = GetEffectStr(itemIds[1]);
            var advanceLabelCurrentSecond = GenericHelper.FindChildWidgetByName<UILabel>(effectLabel2, "LabelCurrent", true);
            var advanceLabelNextSecond = GenericHelper.FindChildWidgetByName<UILabel>(effectLabel2, "LabelNext", true);
            advanceLabelCurrentSecond.text = advance[itemIds[1]] + "%";
            if(!isMaxLevel) {
                advanceLabelNextSecond.text = advance1[itemIds[1]] + "%";
            } else advanceLabelNextSecond.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 建立属性加成对应字符串
    /// </summary>
    /// <returns></returns>
    private string GetEffectStr(int num) {
        // Ids 1001 through 1009 have display names; any other id yields the text "Error".
        string str = null;
        switch(num) {
            case 1001:
            str = "金币加成";
            break;
            case 1002:
            str = "分数加成";
            break;
            case 1003:
            str = "开局冲锋";
            break;
            case 1004:
            str = "死亡冲锋";
            break;
            case 1005:
            str = "免伤加成";
            break;
            case 1006:
            str = "免费复活";
            break;
            case 1007:
            str = "无敌";
            break;
            case 1008:
            str = "吸附加时";
            break;
            case 1009:
            str = "双倍奖励";
            break;
            default:
            str = "Error";
            break;
        }
        return str;
    }
    /// <summary>
    /// Maps a currency id to a sprite name: 0 gives "money", 1 "diamond" and 2 "CrystalBall"; any
    /// other id gives null.
    /// </summary>
    private string GetSprite(int num) {
        string str = null;
        if(num == 0) {
            str = "money";
        } else if(num == 1) {
            str = "diamond";
        } else if(num == 2) {
            str = "CrystalBall";

        }
        return str;
    }
    /// <summary>
    /// 装备按钮点击事件
    /// </summary>
    private void EquipSkate() {
        // Equipping the board that is already current does nothing, so the tween does not replay.
        if(GameDataMng.UserInfo.currentSkate == info.ID) { return; }

        // Resetting first lets the tween play from its start on every equip.
        buttonEquip.GetComponent<UITweener>().ResetToBeginning();
        buttonEquip.GetComponent<UITweener>().PlayForward();
        // Only the current-board id changes and is saved; the entry is not redrawn here.
        GameDataMng.UserInfo.currentSkate = info.ID;
        
        UserInfoUtil.Save();
    }
    /// <summary>
    /// 购买按钮点击事件
    /// </summary>
    private void BuySkate() {
        // The currency comes from GetBuyID (0 gold, 1 diamond, 2 crystal ball), and any other id
        // does nothing. Each branch checks the balance against the full cost before spending, so a
        // short balance deducts nothing and instead opens a dialog leading to where that currency
        // is obtained.
        if(info.GetBuyID() == 0) {
            if(GameDataMng.UserInfo.Gold >= info.GetCost()) {
                UserInfoUtil.UseGold(info.GetCost());
                // The unlock comes after payment and before the save, so the save includes the new
                // unlock state; Init then redraws the entry as unlocked.
                UnLockSkate();
                UserInfoUtil.Save();
                Init(info);
            } else {
                createinfoTalkLabel("金币不足，是否去购买金币？", 0);
            }

        } else if(info.GetBuyID() == 1) {
            if(GameDataMng.UserInfo.Diamond >= info.GetCost()) {
                UserInfoUtil.UseDiamond(info.GetCost());
                UnLockSkate();
                UserInfoUtil.Save();
                Init(info);
            } else {
                createinfoTalkLabel("钻石不足，是否去购买钻石？", 1);
            }

        } else if(info.GetBuyID() == 2) {
            if(GameDataMng.UserInfo.CrystalBall >= info.GetCost()) {
                UserInfoUtil.UseCrystalBall(info.GetCost());
                UnLockSkate();
                UserInfoUtil.Save();
                Init(info);
            } else createinfoTalkLabel("水晶球不足，是否去购买水晶球？", 2);
        }
    }

    /// <summary>
    /// 解锁滑板，以免购买的滑板状态好不能及时更新
    /// </summary>
    private void UnLockSkate() {//解锁滑板，以免购买的滑板状态好不能及时更新
        // A newly unlocked board starts at level 1.
        GameDataMng.UserInfo.SkateInfos[info.ID].isUnlock = true;
        GameDataMng.UserInfo.SkateInfos[info.ID].level = 1;
        info = GameDataMng.UserInfo.SkateInfos[info.ID];
    }

    /// <summary>
    /// 创建缺少提示对话框嵌套升级界面
    /// </summary>
    /// <param name="str">信息</param>
    /// <param name="type">0-金币，1-钻石，2-水晶球</param>
    private void createinfoTalkLabel(string str, int type) {
        var data = new MessageBoxData{
            body = str
        };
        // Only the OK result navigates: types 0 and 1 open the matching charge page, and type 2
        // opens the treasure screen.
        UIMessageBox.Create(SceneState.mUIRoot, data, (n) => {
            if(n == MessageBoxData.OK) {
                if(type == 0) {
                    UIStateManager.share.ToStateCharge(ChargeType.NewGold);
                }else if(type==1) {
                    UIStateManager.share.ToStateCharge(ChargeType.NewDiamond);
                } else if(type == 2) { 
                    UIStateManager.share.ToStateTreasure();
                }
                
            }

        });
    }

    /// <summary>
    /// 滑板升级按钮点击事件
    /// </summary>
    private void UpgradeSkate() {
        // Works like BuySkate, but the currency and price come from the upgrade cost at the
        // current level, read before AddOneLevel runs. For example, at level 2 the player pays
        // GetUpgradeCostNum(2). info is then rebound to the stored entry so Init shows the new
        // level.
        if(info.GetUpgradeCostId(info.level) == 0) {
            if(GameDataMng.UserInfo.Gold >= info.GetUpgradeCostNum(info.level)) {
                UserInfoUtil.UseGold(info.GetUpgradeCostNum(info.level));
                GameDataMng.UserInfo.SkateInfos[info.ID].AddOneLevel();
                info = GameDataMng.UserInfo.SkateInfos[info.ID];
                UserInfoUtil.Save();
                Init(info);
            } else createinfoTalkLabel("金币不足，是否去购买金币？", 0);
        }else if(info.GetUpgradeCostId(info.level) == 1) {
            if(GameDataMng.UserInfo.Diamond >= info.GetUpgradeCostNum(info.level)) {
                UserInfoUtil.UseDiamond(info.GetUpgradeCostNum(info.level));
                GameDataMng.UserInfo.SkateInfos[info.ID].AddOneLevel();
                info = GameDataMng.UserInfo.SkateInfos[info.ID];
                UserInfoUtil.Save();
                Init(info);
            } else createinfoTalkLabel("钻石不足，是否去购买钻石？", 1);
        } else if(info.GetUpgradeCostId(info.level) == 2) {
            if(GameDataMng.UserInfo.CrystalBall >= info.GetUpgradeCostNum(info.level)) {
                UserInfoUtil.UseCrystalBall(info.GetUpgradeCostNum(info.level));
                GameDataMng.UserInfo.SkateInfos[info.ID].AddOneLevel();
                info = GameDataMng.UserInfo.SkateInfos[info.ID];
                UserInfoUtil.Save();
                Init(info);
            } else createinfoTalkLabel("水晶球不足，是否去购买水晶球？", 2);
        }
        }

    /// <summary>
    /// Equip button offsets used by SetInfo: toOKVec3 for the equipped board and fromOKVec3 for any
    /// other.
    /// </summary>
    private Vector3 fromOKVec3 = new Vector3(130, 0, 0), toOKVec3 = new Vector3(-130, 0, 0);
}
