/*
 * Drives one cell of a costume grid, where each costume ID holds a role and a costume index:
 * `itemID / 1000 - 1` is the role index and `itemID % 1000` is the costume index, with 0 as the
 * role's base costume. `init` must run after the public scene references are assigned. It uses
 * them at once to place the unlock button, read the item's config and show the owned, purchasable
 * or recharge-gated state. It then wires the buy and select clicks. `OnBuyCostume` checks the
 * currency, spends it and calls `SetCostume`, which marks the costume owned. `SetCostume` and
 * `OnChooseCostume` both drive the shared preview: the character model, the skill text, the
 * upgrade button and the costume icon. They also update the selection kept in `GameRuntimeData`
 * and `GameDataMng.UserInfo`.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ui服装类
/// </summary>
public class UICostumeItem : MonoBehaviour
{
    /// <summary>
    /// 购买物品
    /// 0 砖石  1 金币
    /// </summary>
    int buyingType;
    /// <summary>
    /// 购买价格
    /// </summary>
    int buyingAmount;

    /// <summary>
    /// 该物品的ID
    /// </summary>
    int itemID;

    /// <summary>
    /// Parent object for the message boxes raised by `OnBuyCostume`.
    /// </summary>
    [HideInInspector]
    public GameObject mRoot;
    [HideInInspector]
    public GameObject characterPiot;
    [HideInInspector]
    public GameObject skillIntroduction;
    GameObject mask;
    GameObject unlock;
    UISprite costumeSprite;
    [HideInInspector]
    public GameObject costumeIcon;//装备心理的布娃娃
    [HideInInspector]
    public GameObject buttonUpgrade;
    [HideInInspector]
    public GameObject buttonBuyRole;
    [HideInInspector]
    public GameObject AwesomeUnlock;
    GameObject spriteMax;

    /// <summary>
    /// Assigned only when `init` gets `value` false and finds a config whose `id` matches the key.
    /// `SetButtonUpgrade` reads its `isAwesomeLocked` flag.
    /// </summary>
    CostumeData costumeData;
    RoleInfo roleInfo;

    /// <summary>
    /// 初始化List  设置购买价格
    /// </summary>
    public void init(int key, bool value)
    {
        itemID = key;
        mask = GenericHelper.FindChildByName(gameObject, "Mask", true);
        unlock = GenericHelper.FindChildByName(gameObject, "Unlock", true);
        UIGrid UITable = transform.parent.GetComponent<UIGrid>();
        // Costume index within the role, for example 2003 gives 3.
        int unlock_numb = itemID % 1000;
        // Moves the unlock button to the upgrade button's world position, then lifts it by one
        // grid row per costume index. With index 3 and a `cellHeight` of 100, it rises 300 local
        // units.
        unlock.transform.position = buttonUpgrade.transform.position;
        unlock.transform.localPosition += new Vector3(0, unlock_numb * UITable.cellHeight, 0);

        costumeSprite = GenericHelper.FindChildWidgetByName<UISprite>(gameObject, "CostumeSprite", true);
        // The max-level sprite is not inside this cell, so it is found under the enclosing
        // character panel by that panel's clone name.
        GameObject parent = GenericHelper.GetParentByName(gameObject, "Panel - CharacterUp(Clone)");
        spriteMax = GenericHelper.FindChildByName(parent, "SpriteMax", true);
        if (itemID == GameRuntimeData.costumeIconID)
        {
            InitCostumeIcon();
        }
        // Role index, for example 2003 gives 1. It is used to fetch `roleInfo` and later to index
        // `costumeSelectList`.
        int costumeId = itemID / 1000 - 1;
        roleInfo = UserInfoUtil.GetOneRoleInfo(costumeId);
        if (costumeSprite)
        {
            costumeSprite.spriteName = GameDataMng.GameInfo.CostumeConfigs[itemID].spriteName;
        }

        if (value)
        {
            if (mask)
            {
                mask.SetActive(false);
            }
            if (AwesomeUnlock)
            {
                AwesomeUnlock.SetActive(false);
            }
        }
        else
        {
       
            // Matches on the config's own `id` rather than on the dictionary key, and stops at the
            // first match. If no entry matches, the item keeps no price and gets no buy handler.
            foreach (KeyValuePair<int, CostumeData> data in GameDataMng.GameInfo.CostumeConfigs)
            {
                if (data.Value.id == key)
                {
                    costumeData = data.Value;
                    buyingType = data.Value.buyingType;
                    buyingAmount = data.Value.buyingAmount;
                    // Picks one of three states. A recharge-gated costume stays masked. A base
                    // costume (index 0) shows unmasked and free. Any other costume is masked,
                    // shows its price and gets the buy click.
                    if (data.Value.isAwesomeLocked)
                    {
                        if (mask)
                        {
                            mask.SetActive(true);
                        }
                        if (AwesomeUnlock)
                        {
                            // The recharge button is shown only when this costume is the one
                            // currently selected for its role. Clicking it opens the diamond
                            // charge screen.
                            if (GameDataMng.UserInfo.costumeSelectList[costumeId] == key)
                            {
                                AwesomeUnlock.SetActive(true);
                                UIEventListener.Get(AwesomeUnlock).onClick = delegate (GameObject go) { UIStateManager.share.ToStateCharge(ChargeType.NewDiamond); };
                            }
                            else
                            {
                                AwesomeUnlock.SetActive(false);
                            }
                        }
                        // Gated costumes hide the normal unlock button and never get
                        // `OnBuyCostume`, yet their price is still written into the labels.
                        unlock.SetActive(false);
                        SetButtonPrice(data.Value);
                    }
                    else if (key % 1000 == 0)
                    {
                        if (mask)
                        {
                            mask.SetActive(false);
                        }
                        if (AwesomeUnlock)
                        {
                            AwesomeUnlock.SetActive(false);
                        }
                    }
                    else
                    {
                        if (mask)
                        {
                            mask.SetActive(true);
                        }
                        if (AwesomeUnlock)
                        {
                            AwesomeUnlock.SetActive(false);
                        }
                        // This is the only place the buy handler is attached, so only non-base,
                        // non-gated, unowned costumes can be bought.
                        UIEventListener.Get(unlock).onClick = OnBuyCostume;
                        SetButtonPrice(data.Value);
                    }
                    break;
                }
            }
        }
        // Every cell is selectable whatever its ownership, which lets locked costumes be
        // previewed.
        UIEventListener.Get(gameObject).onClick = OnChooseCostume;
    }

    /// <summary>
    /// Finds the cell's children named "sprite" and "label". A buying type of 0, 1 or 2 picks the
    /// diamond, gold or crystal-ball icon. Any other type leaves the icon as it was but still
    /// writes the label, so an amount of 500 shows as "500解锁".
    /// </summary>
    void SetButtonPrice(CostumeData costumeData)
    {
        UISprite sprite = GenericHelper.FindChildWidgetByName<UISprite>(gameObject, "sprite", true);
        UILabel label = GenericHelper.FindChildWidgetByName<UILabel>(gameObject, "label", true);
        if (costumeData.buyingType == 0)
        {
            if (sprite)
                sprite.spriteName = "diamond";
        }
        else if (costumeData.buyingType == 1)
        {
            if (sprite)
                sprite.spriteName = "money";
        }
        else if (costumeData.buyingType == 2)
        {
            if (sprite)
                sprite.spriteName = "CrystalBall";
        }
        if (label)
            label.text = costumeData.buyingAmount.ToString()+"解锁";
    }

    /// <summary>
    /// Does nothing for an owned costume. It refuses with a message while the role itself is locked
    /// (`IsLock == 0`). Otherwise it spends the currency given by `buyingType`, calls `SetCostume`
    /// and then saves. Task counter 16 is raised only for diamond and gold purchases.
    /// </summary>
    void OnBuyCostume(GameObject go)
    {
        if (GameDataMng.UserInfo.costumeList[itemID])
        {
            return;
        }
        if (roleInfo.IsLock == 0)
        {
            UIMessageBox.Create(mRoot, new MessageBoxData()
            {
                body = "必须先解锁该角色",
                Single =true
            }, null);
            return;
        }
        if (buyingType == 0)
        {
            if (GameDataMng.UserInfo.Diamond >= buyingAmount)
            {
                GameDataMng.UserInfo.taskInfos[16].amount += 1;
                UserInfoUtil.UseDiamond(buyingAmount);
                SetCostume();
                UserInfoUtil.Save();
            }
            else
            {
                // Not enough diamonds: pressing OK on the dialog opens the diamond charge screen,
                // and any other button just closes it.
                UIMessageBox.Create(mRoot, new MessageBoxData()
                {
                    body = "钻石不足",
                }, delegate (int n)
               {
                   if (n == MessageBoxData.OK)
                   {
                       UIStateManager.share.ToStateCharge(ChargeType.NewDiamond);
                   }
               });
            }
        }
        else if (buyingType == 1)
        {
            if (GameDataMng.UserInfo.Gold >= buyingAmount)
            {
                GameDataMng.UserInfo.taskInfos[16].amount += 1;
                UserInfoUtil.UseGold(buyingAmount);
                SetCostume();
                UserInfoUtil.Save();
            }
            else
            {
                UIMessageBox.Create(mRoot, new MessageBoxData()
                {
                    body = "金币不足",
                }, delegate (int n)
                {
                    if (n == MessageBoxData.OK)
                    {
                        UIStateManager.share.ToStateCharge(ChargeType.NewGold);
                    }
                });
            }
        }
        else if (buyingType == 2)
        {
            if (GameDataMng.UserInfo.CrystalBall >= buyingAmount)
            {
                UserInfoUtil.UseCrystalBall(buyingAmount);
                SetCostume();
                UserInfoUtil.Save();
            }
            else
            {
                // Crystal balls are not bought on a charge screen, so OK leads to the treasure
                // state instead.
                UIMessageBox.Create(mRoot, new MessageBoxData()
                {
                    body = "水晶球不足",
                }, delegate (int n)
                {
                    if (n == MessageBoxData.OK)
                    {
                        UIStateManager.share.ToStateTreasure();
                    }
                });
            }
        }
    }

    /// <summary>
    /// Runs after the currency is spent and before the caller saves. It raises the currency-changed
    /// flag, and for diamond purchases it reports an analytics purchase named after the costume. It
    /// marks the costume owned, records it as the icon and current costume, and hides this cell's
    /// mask and unlock buttons.
    /// </summary>
    void SetCostume()
    {
        if (buyingType == 0)
        {
            GameRuntimeData.diamondChange = true;
            string diaMondCprPresent = string.Format("解锁{0}套装", GameDataMng.GameInfo.CostumeConfigs[itemID].name);
            TalkingDataHelper.OnPurchaseItem(diaMondCprPresent, 1, buyingAmount);
        }
        else if (buyingType == 1)
        {
            GameRuntimeData.goldChange = true;
        }
        GameDataMng.UserInfo.costumeList[itemID] = true;
        GameRuntimeData.costumeIconID = itemID;
        GameRuntimeData.currentCostume = itemID;
        if (mask)
        {
            mask.SetActive(false);
        }
        if (AwesomeUnlock)
        {
            AwesomeUnlock.SetActive(false);
        }
        if (unlock)
        {
            unlock.SetActive(false);
        }

        if (!GameDataMng.UserInfo.costumeList[itemID])
        {
            buttonUpgrade.SetActive(false);
        }
        else if (roleInfo.IsMaxLevel())
        {
            buttonUpgrade.SetActive(false);
            spriteMax.SetActive(true);
        }
        else
        {
            buttonUpgrade.SetActive(true);
        }
        // Shows the purchased costume's description and model in the shared preview.
        skillIntroduction.GetComponent<UILabel>().text = GameDataMng.GameInfo.CostumeConfigs[itemID].showDescription;
        string path1 = GameDataMng.GameInfo.CostumeConfigs[itemID].uiPrefab;
        SetCharacterModel(path1);


        // Stores the new costume as both this role's selection and the global selection, then
        // refreshes the common UI via `ShowCommon(true)`.
        int roleNumber = itemID / 1000 - 1;
        GameDataMng.UserInfo.costumeSelectList[roleNumber] = itemID;
        GameDataMng.UserInfo.currentSelectCostume = itemID;
        UIStateManager.share.ShowCommon(true);
    }

    /// <summary>
    /// The selection is stored and saved only for owned costumes that have a costume sprite. The
    /// description, model, icon and buttons update for any costume, so unowned ones can be
    /// previewed.
    /// </summary>
    void OnChooseCostume(GameObject go)
    {
        //判断是否解锁
        if (costumeSprite && GameDataMng.UserInfo.costumeList[itemID])
        {
            GameRuntimeData.currentCostume = itemID;
            int roleNumber = itemID / 1000 - 1;
            GameDataMng.UserInfo.costumeSelectList[roleNumber] = itemID;
            UserInfoUtil.Save();
        }
        
        skillIntroduction.GetComponent<UILabel>().text = GameDataMng.GameInfo.CostumeConfigs[itemID].showDescription;
        string path = GameDataMng.GameInfo.CostumeConfigs[itemID].uiPrefab;
        SetCharacterModel(path);
        InitCostumeIcon();
        SetButtonUpgrade();
    }
    //You need to set the ui artwork path in csv.
    void SetCharacterModel(string path)
    {
        if (characterPiot)
        {
            foreach (Transform item in characterPiot.transform)
            {
                if (item.name.Contains("Character"))
                {
                    // `Destroy` only takes effect at the end of the frame, so removing children
                    // while iterating the transform does not disturb the loop.
                    Destroy(item.gameObject);
                }
            }
            GameObject item2 = Resources.Load<GameObject>(path);
            characterPiot.transform.rotation = Quaternion.identity;
            GameObject child = NGUITools.AddChild(characterPiot, item2);
            if (itemID == 2001)
            {
                GameObject fx = Resources.Load("Effects/Player/fx_typhoon_UI") as GameObject;
                GameObject fx_1 = Spawner.Spawn(fx, Vector3.zero, Quaternion.identity);
                fx_1.transform.SetParent(child.transform, false);
                StartCoroutine(PlayFx(fx_1));
            }
        }

    }
    /// <summary>
    /// Loops forever. It waits 0.2 s, shows the effect, waits for the rest of `loopAnimationTime`,
    /// then hides it and replays its particle system. With a `loopAnimationTime` of 2.0, the effect
    /// is visible for 1.8 s per cycle. The coroutine ends once the effect is destroyed, for example
    /// when `SetCharacterModel` replaces the model.
    /// </summary>
    IEnumerator PlayFx(GameObject fx)
    {
        while (true)
        {
            yield return new WaitForSeconds(0.2f);
            if (fx == null)
            {
                yield break;
            }
            fx.SetActive(true);
            yield return new WaitForSeconds(GameRuntimeData.loopAnimationTime - 0.2f);
            if (fx == null)
            {
                yield break;
            }
            fx.SetActive(false);
            fx.GetComponent<ParticleSystem>().Play();
        }
    }

    /// <summary>
    /// Sets the buttons for the selected item. Each branch first hides every sibling's unlock
    /// button, then decides by whether the role is unlocked and whether this costume is owned.
    /// </summary>
    void SetButtonUpgrade()
    {
        GameObject go = this.transform.parent.gameObject;
        if (!roleInfo.IsUnLock())
        {
            SetButtonUnlock(go);
            // Base costume of a locked role: both inner branches end with the upgrade button,
            // buy-role button and unlock button all hidden.
            if (itemID % 1000 == 0)
            {
                int unlock_condition = roleInfo.GetUnlockCondition();
                if (unlock_condition != 0)
                {
                    buttonBuyRole.SetActive(false);
                }
                else
                {
                    buttonBuyRole.SetActive(true);
                }
                //bigunlock
                if (costumeData.isAwesomeLocked)
                {
                    buttonUpgrade.SetActive(false);
                    buttonBuyRole.SetActive(false);
                    unlock.SetActive(false);
                    buttonBuyRole.SetActive(false);
                }
                else
                {
                    buttonUpgrade.SetActive(false);
                    buttonBuyRole.SetActive(false);
                    unlock.SetActive(false);
                }
                
            }
            else
            {
                //bigunlock
                if (costumeData.isAwesomeLocked)
                {
                    buttonUpgrade.SetActive(false);
                    buttonBuyRole.SetActive(false);
                    AwesomeUnlock.SetActive(true);
                    unlock.SetActive(false);
                }
                else
                {
                    // Non-base costume of a locked role: the unlock button is shown grayed. It is
                    // still clickable, and `OnBuyCostume` answers it with the "unlock the role
                    // first" message.
                    buttonUpgrade.SetActive(false);
                    buttonBuyRole.SetActive(false);
                    AwesomeUnlock.SetActive(false);
                    unlock.SetActive(true);
                    UITexture texture = GenericHelper.FindChildWidgetByName<UITexture>(unlock, "Spritebg", true);
                    texture.color = Color.gray;
                    UILabel label = GenericHelper.FindChildWidgetByName<UILabel>(unlock, "label", true);
                    label.color = Color.gray;
                    UISprite sprite = GenericHelper.FindChildWidgetByName<UISprite>(unlock, "sprite", true);
                    sprite.color = Color.gray;
                }
                
            }
        }
        else
        {
            SetButtonUnlock(go);
            buttonBuyRole.SetActive(false);
            // Role unlocked but costume not owned: the flag chooses between the recharge button
            // and the normal unlock button, and the recharge click always leads to the diamond
            // charge screen.
            if (!GameDataMng.UserInfo.costumeList[itemID])
            {
                spriteMax.SetActive(false);
                buttonUpgrade.SetActive(false);
                buttonBuyRole.SetActive(false);
                AwesomeUnlock.SetActive(costumeData.isAwesomeLocked);
                unlock.SetActive(!costumeData.isAwesomeLocked);
                UIEventListener.Get(AwesomeUnlock).onClick = delegate(GameObject tempGo) { UIStateManager.share.ToStateCharge(ChargeType.NewDiamond); };
            }
            else
            {
                // Owned costume: no unlock buttons. The upgrade button or the max sprite is shown
                // depending on the role's level.
                unlock.SetActive(false);
                AwesomeUnlock.SetActive(false);
                if (roleInfo.IsMaxLevel())
                {
                    buttonUpgrade.SetActive(false);
                    spriteMax.SetActive(true);
                }
                else
                {
                    buttonUpgrade.SetActive(true);
                }
            }
        }

    }
    /// <summary>
    /// `go` is the grid. Every sibling cell whose name contains "Template_Item(Clone)" has its
    /// active "Unlock" child hidden, so the caller can then show only the current cell's button.
    /// </summary>
    private void SetButtonUnlock(GameObject go)
    {
        foreach (Transform tempGo in go.transform)
        {
            if (tempGo.name.Contains("Template_Item(Clone)"))
            {
                GameObject tempUnlock = GenericHelper.FindChildByName(tempGo.gameObject, "Unlock", true);
                if (tempUnlock && tempUnlock.activeInHierarchy)
                {
                    tempUnlock.SetActive(false);
                }
            }
        }
    }

     /// <summary>
     /// Moves the shared costume icon into this cell at a fixed local offset, resetting its scale
     /// and rotation so it does not keep the previous cell's transform.
     /// </summary>
     void InitCostumeIcon()
    {
        costumeIcon.transform.parent = gameObject.transform;
        costumeIcon.transform.localPosition = new Vector3(183, -413, 0);
        costumeIcon.transform.localScale = Vector3.one;
        costumeIcon.transform.localRotation = Quaternion.identity;       
    }
}
