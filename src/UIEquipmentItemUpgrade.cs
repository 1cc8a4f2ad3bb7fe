/*
 * Drives the weapon detail panel. `Start` caches its child widgets by name and wires the buy,
 * lock, equip and upgrade buttons. `ShowWeapon(int)` fetches the player's copy of the weapon; a
 * null result means it is not owned, and a fresh `WeaponInfo` is shown with buy buttons, a route
 * to a game mode, or a first-charge gate. Upgrading and buying spend gold (item 1) or diamonds
 * (item 2), change the weapon or the inventory, and redraw through `ShowAddLevel` before saving.
 * Other screens are told of currency changes through `GameRuntimeData` flags.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIEquipmentItemUpgrade : MonoBehaviour
{
    public GameObject root;
    GameObject buttonUpgrade = null;
    GameObject buttonLock = null;
    GameObject buttonBuy = null;
    GameObject buttonEquipment = null;
    GameObject sprOnSale = null;
    GameObject flagMax = null;
    GameObject buttonToStageFinite = null;
    /// <summary>
    /// 左上角右上角的bg
    /// </summary>
    GameObject weaponName = null;
    GameObject spriteOKbg = null;
    UILabel labelBuyPrice = null;
    UISprite spriteWeaponName = null;

    UISprite spriteBuyItem = null;
    UILabel levelLabel = null;
    UILabel descriptionLabel = null;
    UILabel shootRateLabel = null;
    UILabel effectLabel = null;
    UILabel scoreAddLabel = null;
    GameObject shootRateProgress = null;

    /// <summary>
    /// `Start` can run twice, once when `ShowWeapon` calls it and once from Unity, so this flag
    /// makes the lookups and click wiring happen only once.
    /// </summary>
    bool m_start = false;
    /// <summary>
    /// Read once in `Start` and passed to every `GetBuyPrice` call.
    /// </summary>
    int actionType;
    /// <summary>
    /// Starts at -1 so the first `ShowWeapon(int)` always loads a weapon.
    /// </summary>
    int weaponId = -1;
    WeaponInfo weapon;
    UILabel labelPrice = null;
    UISprite spritePrice = null;
    GameObject buttonReturn = null;
    UILabel reminderDay = null;
    GameObject fx_unlock = null;

    /// <summary>
    /// 消耗的物品类型
    /// </summary>
    int itemId;
    /// <summary>
    /// 消耗的物品数量
    /// </summary>
    int itemCost;

    UILabel weaponDescription;

    /// <summary>
    /// The equip button sits at `toOKVec3` when this weapon is the current one and at `fromOKVec3`
    /// otherwise. Equipping tweens it between the two.
    /// </summary>
    Vector3 fromOKVec3 = new Vector3(130, 0, 0);
    Vector3 toOKVec3 = new Vector3(-130, 0, 0);
    // Use this for initialization
    void Start()
    {
        if (m_start) return;
        m_start = true;

        actionType = GameDataMng.UserInfo.actionTypeNum;
        buttonUpgrade = GenericHelper.FindChildByName(gameObject, "Button - Upgrade", true);
        buttonLock = GenericHelper.FindChildByName(gameObject, "Button - Lock", true);
        buttonBuy = GenericHelper.FindChildByName(gameObject, "Button - Weapon", true);
        fx_unlock = GenericHelper.FindChildByName(gameObject, "fx_ui_unlock", true);
        buttonEquipment = GenericHelper.FindChildByName(gameObject, "Button - Equipment", true);
        flagMax = GenericHelper.FindChildByName(gameObject, "SpriteMax", true);
        buttonToStageFinite = GenericHelper.FindChildByName(gameObject, "Button - ToStateFinite", true);
        sprOnSale = GenericHelper.FindChildByName(gameObject, "Spritepromotion", true);
        spriteOKbg = GenericHelper.FindChildByName(gameObject, "SpriteOKbg", true);
        spriteWeaponName = GenericHelper.FindChildByName(transform.parent.gameObject, "Weaponshop", true).GetComponent<UISprite>();
        effectLabel = GenericHelper.FindChildByName(gameObject, "EffectLabel", true).GetComponent<UILabel>();
        shootRateLabel = GenericHelper.FindChildByName(gameObject, "ShootRateLabel", true).GetComponent<UILabel>();
        shootRateProgress = GenericHelper.FindChildByName(gameObject, "Progress Bar1", true);
        labelPrice = GenericHelper.FindChildByName(gameObject, "UpgradeLabel", true).GetComponent<UILabel>();
        spritePrice = GenericHelper.FindChildByName(gameObject, "UpgradeSprite", true).GetComponent<UISprite>();
        labelBuyPrice = GenericHelper.FindChildByName(buttonBuy, "costLabel", true).GetComponent<UILabel>();
        spriteBuyItem = GenericHelper.FindChildByName(buttonBuy, "costSprite", true).GetComponent<UISprite>();
        levelLabel = GenericHelper.FindChildByName(gameObject, "LevelLabel", true).GetComponent<UILabel>();
        descriptionLabel = GenericHelper.FindChildByName(gameObject, "WeaponDescription", true).GetComponent<UILabel>();

        weaponName = GenericHelper.FindChildByName(transform.parent.gameObject, "WeaponName", true);
        scoreAddLabel = GenericHelper.FindChildByName(gameObject, "ScoreAddLabel", true).GetComponent<UILabel>();
        // The lock button triggers the same purchase as the buy button.
        UIEventListener.Get(buttonBuy).onClick = (go) => OnButtonBuy();
        UIEventListener.Get(buttonLock).onClick = (go) => { OnButtonBuy(); };
        UIEventListener.Get(buttonEquipment).onClick = (go) => OnButtonEquip();
        UIEventListener.Get(buttonUpgrade).onClick = (go) => OnButtonUpgrade();
    }

    /// <summary>
    /// Calls `Start` first so the cached widgets exist even if Unity has not started the object
    /// yet. Asking for the weapon already shown returns early, so redraws after a change go through
    /// the parameterless overload.
    /// </summary>
    public void ShowWeapon(int weaponId)
    {
        Start();
        if (this.weaponId == weaponId) return;
        this.weaponId = weaponId;
        weapon = UserInfoUtil.GetWeapon(this.weaponId);

        ShowWeapon();
    }

    void ShowWeapon()
    {
        sprOnSale.SetActive(false);

        // Null means the player does not own the weapon. A fresh instance is created for display
        // only; it is added to the inventory only by `SaveBuyWeaponInfo`.
        if (weapon == null)
        {
            weapon = WeaponInfo.Create(weaponId);
            if (!weapon.GetBaseData().locked)
            {
                int unlockCondition = weapon.GetUnlockConditon();
                if (unlockCondition != 0)
                {
                    buttonBuy.SetActive(false);
                    buttonLock.SetActive(false);
                    buttonUpgrade.SetActive(false);
                    spriteOKbg.SetActive(false);
                    flagMax.SetActive(false);
                    buttonToStageFinite.SetActive(true);
                    UILabel stage = GenericHelper.FindChildWidgetByName<UILabel>(buttonToStageFinite, "Stage", true);
                    // A condition below 1000 is a challenge stage number, shown in the text and
                    // opening challenge mode, so 12 produces a message about stage 12. Larger
                    // values send the player to the star-reward screen.
                    if (unlockCondition < 1000)
                    {
                        if (stage)
                        {
                            stage.text = string.Format("通过挑战模式第{0}关后点击礼包解锁", unlockCondition);
                        }
                        UIEventListener.Get(buttonToStageFinite).onClick = (GameObject go) => { ChangeToStageFinite(); };
                    }
                    else
                    {
                        int starNeeded = unlockCondition % 1000;
                        if (stage)
                        {
                            stage.text = string.Format("在闯关模式的兑换奖品界面中获得", starNeeded);
                        }
                        UIEventListener.Get(buttonToStageFinite).onClick = (GameObject go) => { UIStateManager.share.ToStateStarReward(); };
                    }
                    SetWeaponInfo();
                }
                else
                {
                    buttonBuy.SetActive(true);
                    buttonLock.SetActive(true);
                    buttonUpgrade.SetActive(false);
                    spriteOKbg.SetActive(false);
                    buttonEquipment.transform.localPosition = fromOKVec3;
                    flagMax.SetActive(false);
                    buttonToStageFinite.SetActive(false);
                    // Buy item 1 shows the gold icon, and any other value shows the diamond icon.
                    labelBuyPrice.text = weapon.GetBuyPrice(actionType).ToString();
                    spriteBuyItem.spriteName = weapon.GetBuyItem() == 1 ? "money" : "diamond";
                    SetWeaponInfo();
                }
            }

            else
            {
                buttonBuy.SetActive(false);
                buttonLock.SetActive(false);
                buttonUpgrade.SetActive(false);
                spriteOKbg.SetActive(false);
                flagMax.SetActive(false);
                buttonToStageFinite.SetActive(true);
                UILabel stage = GenericHelper.FindChildWidgetByName<UILabel>(buttonToStageFinite, "Stage", true);
                if (stage)
                {
                    // Weapons flagged `locked` can only be unlocked after the first recharge, so
                    // the button opens the diamond charge screen.
                    stage.text = string.Format("首次充值后解锁", new object[0]);
                }
                UIEventListener.Get(buttonToStageFinite).onClick = (GameObject go) => { UIStateManager.share.ToStateCharge(ChargeType.NewDiamond); };
                Debug.Log("这个武器需要大礼包解锁");
                SetWeaponInfo();
            }
        }

        else
        {
            buttonBuy.SetActive(false);
            buttonLock.SetActive(false);
            buttonUpgrade.SetActive(true);
            spriteOKbg.SetActive(true);
            buttonToStageFinite.SetActive(false);
            // An owned weapon shows either the upgrade button or the max flag, depending on its
            // level.
            if (weapon.IsMaxLevel())
            {
                flagMax.SetActive(true);
                buttonUpgrade.SetActive(false);
            }
            else
            {
                flagMax.SetActive(false);
                buttonUpgrade.SetActive(true);
            }
            buttonEquipment.SetActive(true);
            SetWeaponInfo();
        }
        // Runs for owned and unowned weapons alike. Item 1 is gold and item 2 is diamonds. Any
        // other item leaves the price label and icon as they were.
        weapon.GetUpgradePrice(out itemId, out itemCost);
        if (itemId == 1)
        {
            labelPrice.text = itemCost.ToString();
            spritePrice.spriteName = "money";
        }
        else if (itemId == 2)
        {
            labelPrice.text = itemCost.ToString();
            spritePrice.GetComponent<UISprite>().spriteName = "diamond";
        }
    }

    void ChangeToStageFinite()
    {
        UIStateManager.share.ToStateChallenge();

    }

    /// <summary>
    /// Fills the stats from the weapon. The level reads like "3/10". Damage is shown with one
    /// decimal and also as the progress fraction `damage / maxDamage`. The score bonus is the base
    /// value plus a per-level step for each level above 1: a base of 0.05 and a step of 0.01 at
    /// level 3 give 0.07, shown as "+7.0%".
    /// </summary>
    public void SetWeaponInfo()
    {
        buttonEquipment.transform.localPosition = weaponId == UserInfoUtil.GetCurrentWeapon().ID ? toOKVec3 : fromOKVec3;

        levelLabel.GetComponent<UILabel>().text = string.Format("{0}/{1}", weapon.Level.ToString(), weapon.GetMaxLevel().ToString());
        descriptionLabel.text = weapon.GetBaseData().description;
        effectLabel.text = weapon.GetBaseData().specialAdditionDescription;
        float maxDamage = weapon.GetMaxDamage();
        float sumaryDamage = weapon.GetDamage();
        shootRateLabel.text = string.Format("{0}/{1}", sumaryDamage.ToString("F1"), maxDamage.ToString("F1"));
        float scoreAdd = weapon.GetBaseData().scoreAddtion + (weapon.Level - 1) * weapon.GetBaseData().scoreAddPreLv;
        scoreAddLabel.text = "+" + (scoreAdd * 100.0f).ToString("0.0") + "%";

        shootRateProgress.GetComponent<UIProgressBar>().value = sumaryDamage / maxDamage;

        weaponName.GetComponent<UILabel>().text = weapon.GetBaseData().UIName;
    }

    void SetWeaponName(string sp)
    {
        // Skips null or empty names and unchanged sprites. `MakePixelPerfect` resizes the widget
        // to the new sprite.
        if (spriteWeaponName != null && !string.IsNullOrEmpty(sp) && spriteWeaponName.spriteName != sp)
        {
            spriteWeaponName.spriteName = sp;
            spriteWeaponName.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Upgrades only when the stored `itemId` has an entry in `ItemConfig`. If the balance is short
    /// it offers a trip to the matching charge screen. Otherwise it marks activity slot 3 finished,
    /// records the "UpgradeWeapon" daily mission, spends the currency, levels the weapon and saves.
    /// </summary>
    public void OnButtonUpgrade()
    {
        ItemConfig itemConfig;
        if (GameDataMng.GameInfo.ItemConfig.TryGetValue(itemId, out itemConfig))
        {
            if (itemConfig != null)
            {
                if (itemId == 1)
                {
                    if (GameDataMng.UserInfo.Gold < itemCost)
                    {
                        createinfoTalkLabel("金币不足，是否去购买金币？", 1);
                        return;
                    }
                    GameDataMng.UserInfo.activeAmountInfos[3].isFinish = true;
                    GameRuntimeData.SetDailyMission("UpgradeWeapon", 1);
                    UserInfoUtil.UseGold(itemCost);
                    SaveWeaponInfo(itemId);
                    UserInfoUtil.Save();

                }
                else if (itemId == 2)
                {
                    if (GameDataMng.UserInfo.Diamond < itemCost)
                    {
                        createinfoTalkLabel("钻石不足，是否去购买钻石？", 2);
                        return;
                    }
                    GameDataMng.UserInfo.activeAmountInfos[3].isFinish = true;
                    GameRuntimeData.SetDailyMission("UpgradeWeapon", 1);
                    UserInfoUtil.UseDiamond(itemCost);
                    SaveWeaponInfo(itemId);
                    UserInfoUtil.Save();
                }
            }
        }
    }

    /// <summary>
    /// Levels the weapon and redraws at once, so `IsMaxLevel` in the later analytics check sees the
    /// new level. Diamond upgrades are reported as purchases costing `itemCost`.
    /// </summary>
    private void SaveWeaponInfo(int itemID)
    {
        weapon.AddOneLevel();
        ShowAddLevel();
        SetUpgradeMission();
        if (itemID == 2)
        {
            GameRuntimeData.diamondChange = true;
            TalkingDataHelper.OnPurchaseItem("升级武器： " + weapon.GetBaseData().UIName, 1, itemCost);
        }
        else if (itemID == 1)
        {
            GameRuntimeData.goldChange = true;
        }
        SetMaxLevelTalkingData();
    }

    void SetMaxLevelTalkingData()
    {
        if (weapon.IsMaxLevel())
        {
            // The event data is keyed by the weapon's name with the value "MaxLevel".
            Dictionary<string, object> dic = new Dictionary<string, object>();
            string weapon_name = weapon.GetBaseData().name;
            dic.Add(weapon_name, "MaxLevel");
            TalkingDataHelper.OnEvent("WeaponMaxLevel", dic);
        }
    }
    void SetUpgradeMission()
    {
        // Counts a daily mission named after the weapon itself.
        GameRuntimeData.SetDailyMission(weapon.GetBaseData().name, 1);
    }

    void ShowAddLevel()
    {
        UIStateManager.share.ShowCommon(true);
        // Uses the parameterless overload because `weaponId` has not changed, so `ShowWeapon(int)`
        // would return early.
        ShowWeapon();
    }

    /// <summary>
    /// On OK, `type` 1 opens the gold charge screen and type 2 the diamond one. Other types, or
    /// other buttons, just close the box.
    /// </summary>
    public void createinfoTalkLabel(string str, int type)
    {
        MessageBoxData data = new MessageBoxData()
        {
            body = str,
        };
        UIMessageBox.Create(SceneState.mUIRoot, data, delegate (int n)
        {
            if (n == MessageBoxData.OK)
            {
                if (type == 1)
                {
                    UIStateManager.share.ToStateCharge(ChargeType.NewGold);
                }
                else if (type == 2)
                {
                    UIStateManager.share.ToStateCharge(ChargeType.NewDiamond);
                }
            }
        });
    }
    /// <summary>
    /// Buys with gold when the weapon's buy item is 1 and with diamonds when it is 2. Any other buy
    /// item does nothing.
    /// </summary>
    public void OnButtonBuy()
    {
        if (weapon.GetBuyItem() == 1)
        {
            if (GameDataMng.UserInfo.Gold >= weapon.GetBuyPrice(actionType))
            {
                UserInfoUtil.UseGold(weapon.GetBuyPrice(actionType));
                SaveBuyWeaponInfo(weapon.GetBuyItem());
                UserInfoUtil.Save();
            }
            else
            {
                createinfoTalkLabel("金币不足，是否去购买金币？", 1);
                return;
            }
        }
        else if (weapon.GetBuyItem() == 2)
        {
            if (GameDataMng.UserInfo.Diamond >= weapon.GetBuyPrice(actionType))
            {
                UserInfoUtil.UseDiamond(weapon.GetBuyPrice(actionType));
                SaveBuyWeaponInfo(weapon.GetBuyItem());
                UserInfoUtil.Save();
            }
            else
            {
                createinfoTalkLabel("钻石不足，是否去购买钻石？", 2);
            }
        }
    }

    private void SaveBuyWeaponInfo(int itemID)
    {
        // Turning the effect off and then on again restarts it even if it was already active.
        fx_unlock.SetActive(false);
        fx_unlock.SetActive(true);
        // After `AddWeapon`, the redraw in `ShowAddLevel` takes the owned branch of `ShowWeapon()`
        // because `weapon` is no longer null.
        UserInfoUtil.AddWeapon(weapon);
        ShowAddLevel();
        if (itemID == 1)
        {
            GameRuntimeData.goldChange = true;
        }
        else if (itemID == 2)
        {
            GameRuntimeData.diamondChange = true;
            TalkingDataHelper.OnPurchaseItem("解锁武器： " + weapon.GetBaseData().UIName, 1, weapon.GetBuyPrice(actionType));
        }
    }

    /// <summary>
    /// Returns if this weapon is already the main weapon. Otherwise it equips
    /// `GameRuntimeData.currentselectEquipment`, saves, and replays the equip button's position
    /// tween from its start.
    /// </summary>
    public void OnButtonEquip()
    {
        if (weapon.ID == GameDataMng.UserInfo.MainWeapon) return;
        GameRuntimeData.SetPlayerWeaponMainSelected(GameRuntimeData.currentselectEquipment);
        UserInfoUtil.Save();
        buttonEquipment.GetComponent<TweenPosition>().ResetToBeginning();
        buttonEquipment.GetComponent<TweenPosition>().PlayForward();
    }

    void OnDisable()
    {
    }
}
