/*
 * Shows one mission row and runs its reward flow. Init fills in the text and progress and chooses
 * the full or the partial view by whether the mission's last time is today; Update repaints when
 * that turns true. Claiming a reward completes the mission, builds the treasure contents through
 * GameInfo and spawns a treasure box that tweens to the centre. The box's finish callback plays an
 * effect, staggers one reward item per UI list entry and, after all the tweens, binds buttonAll to
 * clear them. Composed decorations then get a second panel before the shared lists are cleared.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
class UIMissionItem:MonoBehaviour
{
    private MissionInfo missionInfo;
    private UILabel cdLabel;
    private GameObject rewardBtn;
    private GameObject btnGo;
    private UISlider conSlider;
    private UILabel contentLabel;
    private UILabel timeLabel;
    private GameObject getFlag;
    private bool m_start;
    /// <summary>
    /// Whether the mission's LastTime was today at the last check; Update compares against it to
    /// catch the change to today.
    /// </summary>
    private bool lastState;
    private int rewardTreasureID;
    private Vector3 positionFrom;
    [HideInInspector]
    public GameObject mRoot;
    private GameObject buttonAll;
    private Vector3 rewardItemPositionFrom;
    /// <summary>
    /// Horizontal step between reward items; each SetTween call recomputes it before
    /// SetTweenPosition reads it.
    /// </summary>
    private float rewartItemPositionOffset;
    [HideInInspector]
    public Vector3 from;
    private GameObject treasureContent;
    private float spriteWidth;
    /// <summary>
    /// Keeps a second treasure flow from starting until ClearMRootChild or CleraDecoration resets
    /// it.
    /// </summary>
    private bool isTreasureTime;
    static Dictionary<string, int> ku;
    /// <summary>
    /// Seconds between the starts of reward items, and the length of each item's tween.
    /// </summary>
    private float effectOffset = 0.5f;

    private bool hasDecorationComposed = false; //装饰件合成 采用UI展示

    void Start()
    {
        // Init calls Start itself so that the lookups exist before the first frame; the flag stops
        // Unity's own Start call from repeating them and binding the buttons again.
        if (m_start) return;
        m_start = true;
        cdLabel = GenericHelper.FindChildByName(gameObject, "MissionNumber", true).GetComponent<UILabel>();
        conSlider = GenericHelper.FindChildByName(gameObject, "Foreward1", true).GetComponent<UISlider>();
        contentLabel = GenericHelper.FindChildByName(gameObject, "MissionContent", true).GetComponent<UILabel>();
        timeLabel = GenericHelper.FindChildByName(gameObject, "MissionTime", true).GetComponent<UILabel>();
        timeLabel.gameObject.SetActive(false);
        getFlag = GenericHelper.FindChildByName(gameObject, "underway", true);
        rewardBtn = GenericHelper.FindChildByName(gameObject, "ButtonReward", true);
        btnGo = GenericHelper.FindChildByName(gameObject, "ButtonGo", true);
        UIEventListener.Get(rewardBtn).onClick = GetReward;
        UIEventListener.Get(btnGo).onClick = (go) =>
        {
            GoMission();
        };
        buttonAll = GenericHelper.FindChildByName(mRoot, "buttonAll", true);
    }

    public void Init(MissionInfo missionInfo)
    {
        this.Start();
        this.missionInfo = missionInfo;

        contentLabel.text = missionInfo.GetDesc();
        rewardTreasureID = missionInfo.GetRewardTreasureId();
        treasureContent = GenericHelper.FindChildByName(mRoot, "TreasureContent", true);
        spriteWidth = treasureContent.GetComponent<UITexture>().width;
        // A LastTime of today selects the full view: the slider is full, both buttons are hidden
        // and the underway flag is shown.
        lastState = ServerTime.IsToday(missionInfo.LastTime);
        if (lastState)
        {
            ShowFull();
        }
        else
        {
            ShowPart(lastState);
        }
    }

    void ShowFull()
    {
        conSlider.value = 1;
        cdLabel.text = string.Format("进度：{0}/{1}", GetTarget(missionInfo.GetTarget()), GetTarget(missionInfo.GetTarget()));
        rewardBtn.SetActive(false);
        btnGo.SetActive(false);
        getFlag.SetActive(true);
    }
    void ShowPart(bool isToady)
    {
        // Uses float division, so a completion of 3 out of a target of 5 gives 0.6.
        conSlider.value = (float)missionInfo.Completion / (float)missionInfo.GetTarget();
        cdLabel.text = string.Format("进度：{0}/{1}", GetTarget(missionInfo.Completion), GetTarget(missionInfo.GetTarget()));
        // The reward button shows only when the day does not match and the completion has reached
        // the target; the Go button is hidden only in that case and is never shown again here.
        rewardBtn.SetActive(!isToady && missionInfo.Completion >= missionInfo.GetTarget());
        if (rewardBtn.activeInHierarchy)
        {
            btnGo.SetActive(false);
            rewardBtn.SetActive(true);
        }
        getFlag.SetActive(isToady);
    }
    string GetTarget(int target)
    {
        // Values above 1000 are shown as whole kilometres by integer division: 2500 gives "2km",
        // while 1000 itself stays "1000".
        if (target > 1000)
        {
            return target / 1000 + "km";
        }
        else
        {
            return target.ToString();
        }
    }
    void Update()
    {
        bool isToday = ServerTime.IsToday(missionInfo.LastTime);
        // Only the change from not-today to today repaints, hiding the reward and showing the
        // flag; the reverse change is only recorded.
        if (!lastState && isToday)
        {
            ShowPart(true);
        }

        lastState = isToday;
    }

    public MissionInfo GetMissionInfo()
    {
        return missionInfo;
    }

    public void GoMission()
    {
        // The destination selects the UI state. HomePage and Shop also search for an item whose
        // name equals the mission condition, store that item's id if one is found and mark the
        // entry as coming from a mission; if several items match, the last one wins.
        switch (missionInfo.GetBaseData().destination)
        {
            case "Station":
                UIStateManager.share.ToStatePrepare();
                break;
            case "HomePage":
                foreach (var data in GameDataMng.GameInfo.shootData)
                {//查找相应名称
                    if (data.Value.name == missionInfo.GetBaseData().condition)
                    {
                        GameRuntimeData.selectFromMissionId = data.Value.id;
                    }
                }
                GameRuntimeData.isEnterFromMission = true;
                UIStateManager.share.ToCharcterUp();
                break;
            case "Shop":
                List<WeaponData> weaponDatas = GameRuntimeData.GetWeaponsInShop();
                foreach (WeaponData data in weaponDatas)
                {
                    if (data.name == missionInfo.GetCondition())
                    {
                        GameRuntimeData.selectFromMissionId = data.id;
                    }
                }
                GameRuntimeData.isEnterFromMission = true;
                UIStateManager.share.ToStateShop();
                break;
            case "Decoration":
                UIStateManager.share.ToStateDecoration();
                break;
            case "Treasure":
                UIStateManager.share.ToStateTreasure();
                break;
            default:
                break;
        }
    }

    public void GetReward(GameObject go)
    {
        // Decremented before DelegateGetReward, which raises it back to zero if it went negative;
        // the result is saved after the reward has been applied.
        GameDataMng.UserInfo.missionFinishNumber--;
        DelegateGetReward();
        UserInfoUtil.Save(null);
    }

    void DelegateGetReward()
    {
        if (GameDataMng.UserInfo.missionFinishNumber < 0)
        {
            GameDataMng.UserInfo.missionFinishNumber = 0;
        }
        int hour = ServerTime.CurrentSecond;
        // Completion receives ServerTime.CurrentSecond, and lastState is recomputed from LastTime
        // right after Complete.
        missionInfo.Complete(hour);
        conSlider.value = 0;
        TalkingDataHelper.OnCompletedMission(missionInfo.GetDesc());
        GetRewardTreasure();
        lastState = ServerTime.IsToday(missionInfo.LastTime);
        ShowFull();
    }

    void GetRewardTreasure()
    {
        TreasureInUI(from);
    }

    void GetTreasureReward(int treasureID)
    {
        GameDataMng.GameInfo.ClearAllUIList();
        Dictionary<int, int> drawWeights = new Dictionary<int, int>();
        Dictionary<int, int> weightsQulity1 = new Dictionary<int, int>();
        int num = 0;
        int rankType = 0;
        foreach (var item in GameDataMng.GameInfo.treasureDrawConfig)
        {
            if (item.Key == treasureID)
            {
                // rankType is the key modulo 1000, so treasure 1003 gives 3.
                rankType = item.Key % 1000;
                for (int i = 0; i < item.Value.Plans.Count; i++)
                {
                    int weight = item.Value.Plans[i].Weight;
                    // num sums all the plan weights and drawWeights maps each plan ID to its
                    // weight; Dictionary.Add throws if a plan ID repeats within one treasure.
                    num += weight;
                    int drawId = item.Value.Plans[i].ID;
                    drawWeights.Add(drawId, weight);

                    if (treasureID == 1003 && GameDataMng.GameInfo.treasureDrawConfig[drawId].isDecorationUse)  //武器道具珍宝
                    {
                        int quality = GameDataMng.GameInfo.decorationConfig[drawId].quality;
                        if (quality == 1)
                        {
                            weightsQulity1.Add(drawId, weight);
                        }
                    }
                }
                break;
            }
        }
        // If no key matches, num stays 0 and the weights passed on are empty.
        GameDataMng.GameInfo.SetTreasureContents(num, drawWeights, rankType);
        // A non-empty decorationID list after the draw sets the flag that ClearMRootChild checks
        // for the decoration panel, and also stores that flag on the user.
        if (GameRuntimeData.decorationID.Count > 0)
        {
            hasDecorationComposed = true;
            //合成装饰件时保存信息
            GameDataMng.UserInfo.hasDecorationComposed = true;
        }
    }

    void TreasureInUI(Vector3 from)
    {
        if (isTreasureTime) return;
        isTreasureTime = true;
        buttonAll.SetActive(true);
        // The reward is drawn and saved before the box appears, so the saved state does not wait
        // for the animation.
        GetTreasureReward(rewardTreasureID);
        UserInfoUtil.Save(null);
        GameObject treasureBox = (GameObject)GameObject.Instantiate(Resources.Load("UI/Prefab/TreasureBox"));
        // The scale is read before re-parenting and written back afterwards, so the box keeps its
        // prefab scale under mRoot.
        Vector3 treasureScale = treasureBox.transform.localScale;
        treasureBox.transform.parent = mRoot.transform;
        treasureBox.transform.localScale = treasureScale;
        TweenPosition tweenPos = treasureBox.GetComponent<TweenPosition>();
        tweenPos.from = from;
        tweenPos.to = new Vector3(0f, 47f);
        tweenPos.eventReceiver = this.gameObject;
        // When the move to (0,47) ends, TweenPosition calls OnOpenTreasure1 by name on this
        // object.
        tweenPos.callWhenFinished = "OnOpenTreasure1";
    }
    void OnOpenTreasure1()
    {
        GameObject treasureBox = GenericHelper.FindChildByPartName(mRoot, "TreasureBox", true);
        // Hides the box texture and plays its particle child; the item coroutine and the button
        // coroutine start together.
        treasureBox.GetComponent<UITexture>().enabled = false;
        GameObject fx_parent = GenericHelper.FindChildByName(treasureBox, "fx_ui_treasure00", true);
        fx_parent.SetActive(true);
        fx_parent.GetComponent<ParticleSystem>().Play();
        StartCoroutine(TreasureEffect(treasureBox));
        StartCoroutine(WaitForEffectEnd());
    }
    IEnumerator TreasureEffect(GameObject go)
    {
        // Items start 0.8 s after the effect, which matches the 0.8 s term in WaitForEffectEnd.
        yield return new WaitForSeconds(0.8f);
        int count = GameRuntimeData.uiNameList.Count;
        for (int i = 0; i < count; i++)
        {
            // The loaded prefab itself is passed on; SetTween clones it under treasureContent.
            GameObject rewardItem = Resources.Load("UI/Prefab/Test1") as GameObject;
            rewardItem.transform.localScale = Vector3.one;
            rewardItem.transform.localPosition = go.transform.localPosition;
            StartCoroutine(SetTween(i, rewardItem, count));
        }
        treasureContent.SetActive(true);
    }

    IEnumerator WaitForEffectEnd()
    {
        int count = GameRuntimeData.uiNameList.Count;

        // Waits past the last item. With 3 items, item 2 starts at 0.8 + 1.0 = 1.8 s and its tween
        // lasts until 2.3 s, while the button is bound at 0.8 + 2.0 = 2.8 s.
        yield return new WaitForSeconds(((count + 1) * effectOffset) + 0.8f);
        UIEventListener.Get(buttonAll).onClick = ClearMRootChild;
    }
    IEnumerator SetTween(int i, GameObject test, int count)
    {
        yield return new WaitForSeconds(effectOffset * i);
        GameObject tempItem = NGUITools.AddChild(treasureContent, test);
        tempItem.SetActive(true);
        UISprite sprite = tempItem.GetComponent<UISprite>();
        if (sprite)
        {
            sprite.spriteName = GameRuntimeData.uiSpriteNameList[i];
        }
        UILabel label = GenericHelper.FindChildWidgetByName<UILabel>(tempItem, "Info", true);
        UILabel nameLabel = GenericHelper.FindChildWidgetByName<UILabel>(tempItem, "Name", true);
        if (label)
        {
            int number = GameRuntimeData.uiPropAmountList[i];
            label.text = string.Format("X {0}", number);
        }
        if (nameLabel)
        {
            string UIName = GameRuntimeData.uiNameList[i];
            nameLabel.text = UIName;
        }

        // Items spread across the content width. A width of 400 with 3 items gives an offset of
        // 100 and a start x of -100, then a step of 110, so x = -100, 10, 120.
        rewartItemPositionOffset = spriteWidth / (count + 1);
        float originX = spriteWidth / 2;
        if (count < 4)
        {
            rewardItemPositionFrom = new Vector3(-originX + rewartItemPositionOffset, -70f, 0f);
        }
        else if (count == 4)
        {
            // With exactly 4 items the row shifts 35 to the left and widens by 15, so a width of
            // 400 gives a start of -155 and a step of 105. Above 4 items neither branch runs and
            // the previous start is used.
            rewardItemPositionFrom = new Vector3(-originX + rewartItemPositionOffset - 35, -70f, 0f);
            rewartItemPositionOffset = rewartItemPositionOffset + 15;
        }
        rewartItemPositionOffset = rewartItemPositionOffset + 10;
        SetTweenPosition(i, tempItem, count);
    }

    void SetTweenPosition(int i, GameObject go, int count)
    {
        TweenPosition tween = go.GetComponent<TweenPosition>();
        tween.from = go.transform.localPosition;
        // Each item moves from where it was added to its slot i, taking effectOffset seconds.
        tween.to = new Vector3(rewardItemPositionFrom.x + i * rewartItemPositionOffset, rewardItemPositionFrom.y, rewardItemPositionFrom.z);
        tween.duration = effectOffset;
    }

    void ClearMRootChild(GameObject go)
    {
        //remove the rewardItem from father
        foreach (Transform child in treasureContent.transform)
        {
            // Removes the spawned reward items by name and leaves the other children of
            // treasureContent in place.
            if (child.name.Contains("Test1"))
            {
                Destroy(child.gameObject);
            }
        }
        treasureContent.SetActive(false);
        GameObject treasureBox = GenericHelper.FindChildByPartName(mRoot, "TreasureBox", true);
        Destroy(treasureBox);
        if (hasDecorationComposed)
        {
            hasDecorationComposed = false;
            GameObject composedPanel = GenericHelper.FindChildByName(mRoot, "ComposeDecoration", true);
            GameObject decorationSample = GenericHelper.FindChildByName(composedPanel, "DecorationUI", true);
            int count = GameRuntimeData.decorationID.Count;
            float originX = 0f;
            float itemwidth = 0f;
            // Decoration cards are spaced by their count: one sits at x 0, two at -170 and 170,
            // three at -250, 0 and 250, and more keep the 250 step.
            if (count == 1)
            {
                originX = 0;
            }
            else if (count == 2)
            {
                originX = -170f;
                itemwidth = 340f;
            }
            else
            {
                originX = -250f;
                itemwidth = 250f;
            }

            for (int i = 0; i < count; i++)
            {
                var item = GameObject.Instantiate(decorationSample) as GameObject;
                item.SetActive(true);
                item.transform.parent = composedPanel.transform;
                item.transform.localScale = Vector3.one;
                var uiName = GenericHelper.FindChildByName(item, "name", true);
                int decID = GameRuntimeData.decorationID[i];
                uiName.GetComponent<UILabel>().text = GameDataMng.GameInfo.treasureDrawConfig[decID].name;
                string spName = GameDataMng.GameInfo.treasureDrawConfig[decID].spriteName;
                GenericHelper.FindChildWidgetByName<UISprite>(uiName, "Sprite", true).spriteName = spName; 
                item.transform.localPosition = new Vector3(originX + itemwidth * i, -60, 0f);
            }
            composedPanel.SetActive(true);
            // buttonAll is bound again so that the next click clears the decoration panel instead
            // of repeating this method.
            UIEventListener.Get(buttonAll).onClick = CleraDecoration;

            GameObject btnCompose = GenericHelper.FindChildByName(composedPanel, "ToStateDecoration", true);
            UIEventListener.Get(btnCompose).onClick = ToStateDecoration;
        }
        else
        {
            // Without decorations the flow ends here: the lists are cleared, the guard is reset
            // and buttonAll is unbound and hidden.
            ClearList();
            isTreasureTime = false;
            UIEventListener.Get(buttonAll).onClick = null;
            buttonAll.SetActive(false);
        }
    }

    /// <summary>
    /// 清除合成的装饰物件
    /// </summary>
    /// <param name="go"></param>
    void CleraDecoration(GameObject go)
    {
        GameObject composedPanel = GenericHelper.FindChildByName(mRoot, "ComposeDecoration", true);
        foreach (Transform child in composedPanel.transform)
        {
            if (child.name.Contains("DecorationUI"))
            {
                // Only active cards are destroyed, which keeps the inactive DecorationUI template
                // that serves for cloning.
                if (child.gameObject.activeInHierarchy)
                    Destroy(child.gameObject);
            }
        }
        composedPanel.SetActive(false);
        UIEventListener.Get(buttonAll).onClick = null;
        buttonAll.SetActive(false);
        isTreasureTime = false;
        ClearList();
    }

    void ClearList()
    {
        // Clears the shared UI lists that TreasureEffect, SetTween and WaitForEffectEnd read.
        GameDataMng.GameInfo.ClearAllUIList();
    }

    void ToStateDecoration(GameObject go)
    {
        UIStateManager.share.ToStateDecoration();
    }
}
