/*
 * Drives the leaderboard screen. Each of three tabs selects a Leaderboard table, and selecting one
 * rebuilds a grid of 50 rows from a template, then fills them and the player's own row. When the
 * player's score flag is set and they hold a rank, a reward button appears. Pressing it records
 * best rank and score, picks a treasure ID from the rank bands, and animates a treasure box that
 * reveals reward items one by one. A full-screen button then closes the reveal, and a decoration
 * panel too if one was composed. isTreasureTime, hasDecorationComposed and the swapped buttonAll
 * handler carry state between these stages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sirius.Protocol;

public class StateRank : SceneState
{

    /// <summary>
    /// Table IDs are cast straight to Leaderboard and, minus one, index UserInfo.rankInfos, so
    /// Office reads entry 0, Lab entry 1 and Gymnasium entry 2.
    /// </summary>
    public const int kRankTblIDOffice = 1;
    public const int kRankTblIDLab = 2;
    public const int kRankTblIDGymnasium = 3;

    //the root node of UI
    [HideInInspector]
    public GameObject mRoot;
    //the game node of player rank
    private GameObject rankBarPlayer;
    private GameObject btnReward;

    //relative game node to Rank Bar
    private GameObject rankBar;
    /// <summary>
    /// Row components created by SwitchPanel; ClearRankList destroys their GameObjects before each
    /// rebuild.
    /// </summary>
    private List<RankItem> rankList = new List<RankItem>();
    /// <summary>
    /// Effect planes of rows with a rank value of 2 or less; hidden while a reward is shown and
    /// turned back on when the reveal is closed.
    /// </summary>
    private List<GameObject> rankEffect = new List<GameObject>();


    //tab list to change the rank info list 
    private GameObject btnOffice;
    private GameObject btnLab;
    private GameObject btnGymnasium;
    /// <summary>
    /// Maps each table ID to its tab button so ChangeTabState can highlight the selected one.
    /// </summary>
    private Dictionary<int, GameObject> tabs = new Dictionary<int, GameObject>();

    //Rank content
    private GameObject list;

    //Return Button
    private GameObject btnReturn;

    //rank table will be display by the player
    private Leaderboard curRankTbl;
    /// <summary>
    /// Zero-based index into UserInfo.rankInfos for curRankTbl, set by SwitchPanel as the table ID
    /// minus one.
    /// </summary>
    private int index;
    /// <summary>
    /// Rows instanced per table; leaderboard entries past this count are not shown.
    /// </summary>
    private int count = 50;
    //info List of player ranklist
    private List<SRankItem> rankInfos;

    //buttonAll
    private GameObject buttonAll;

    /// <summary>
    /// Set by RewardGet from the rank bands and read by TreasureInUI when it draws the reward
    /// contents.
    /// </summary>
    private int rewardTreasureID;
    //the start position in local
    [HideInInspector]
    public Vector3 from;
    /// <summary>
    /// Local position where the first revealed reward item lands; recomputed by each SetTween call.
    /// </summary>
    private Vector3 rewardItemPositionFrom;
    //the offset of reward items
    private float rewartItemPositionOffset;
    /// <summary>
    /// Seconds between successive reward items appearing; also each item's tween duration and part
    /// of the wait before closing is allowed.
    /// </summary>
    private float effectOffset = 0.5f;
    private GameObject treasureContent;
    //sprites wideth
    private float spriteWidth;
    //game is running in treasure ui
    private bool isTreasureTime = false;
    //the decoration has Composed
    private bool hasDecorationComposed = false;

    void Start()
    {

        UIStateManager.share.ShowCommon(false);
        GameObject anchor = GenericHelper.FindChildByName(gameObject, "AnchorScale", true);
        GenericHelper.IpadScale(anchor, false);
        Init();

    }

    /// <summary>
    /// Every node is found by name, so renaming one in the scene breaks the lookup; clicks are
    /// wired and the Office table is opened last.
    /// </summary>
    private void Init()
    {

        rankBar = GenericHelper.FindChildByName(gameObject, "RankBar", true);
        btnOffice = GenericHelper.FindChildByName(gameObject, "Office", true);
        btnLab = GenericHelper.FindChildByName(gameObject, "Lab", true);
        btnGymnasium = GenericHelper.FindChildByName(gameObject, "Gymnasium", true);
        list = GenericHelper.FindChildByName(gameObject, "Grid", true);
        btnReturn = GenericHelper.FindChildByName(gameObject, "BtnReturn", true);
        btnReward = GenericHelper.FindChildByName(gameObject, "RewardBtn", true);
        rankBarPlayer = GenericHelper.FindChildByName(gameObject, "RankBarPlayer", true);
        mRoot = GenericHelper.FindChildByName(gameObject, "mRoot", true);
        buttonAll = GenericHelper.FindChildByName(mRoot, "buttonAll", true);

        UIEventListener.Get(btnReturn).onClick = delegate (GameObject go)
        {
            ButtonReturn();
        };

        UIEventListener.Get(btnReward).onClick = delegate (GameObject go)
        {
            RewardGet();
        };

        UIEventListener.Get(btnOffice).onClick = delegate (GameObject go)
        {
            SwitchPanel(kRankTblIDOffice);
        };
        UIEventListener.Get(btnLab).onClick = delegate (GameObject go)
        {
            SwitchPanel(kRankTblIDLab);
        };
        UIEventListener.Get(btnGymnasium).onClick = delegate (GameObject go)
        {
            SwitchPanel(kRankTblIDGymnasium);
        };

        // Keys must match the IDs passed to SwitchPanel, since ChangeTabState compares against
        // them.
        tabs.Add(kRankTblIDOffice, btnOffice);
        tabs.Add(kRankTblIDLab, btnLab);
        tabs.Add(kRankTblIDGymnasium, btnGymnasium);

        treasureContent = GenericHelper.FindChildByName(mRoot, "TreasureContent", true);
        // Width of the reveal panel, used by SetTween to space reward items across it.
        spriteWidth = treasureContent.GetComponent<UISprite>().width;

        SwitchPanel(kRankTblIDOffice); //初始化

    }

    /// <summary>
    /// Sends the player's own entry for the current table as a RankCommit query, using the best
    /// score kept in ScoreHistory rather than the live score; the reply is only logged.
    /// </summary>
    private void RankCommit()
    {
        SRankItem rankItem = GameDataMng.UserInfo.GetRank(curRankTbl);
        CommDictParam param = new CommDictParam();
        param.AddParam("uid", rankItem.Uid);
        param.AddParam("nick", rankItem.DispName);
        param.AddParam("icon", rankItem.IconName);
        param.AddParam("tbl", (int)curRankTbl);
        param.AddParam("score", GameDataMng.UserInfo.rankInfos[index].ScoreHistory);

        QueryManager.instance.Query("RankCommit", param, delegate (NetQuery query)
        {
            Debug.Log("rank commit return " + query.Err_msg);
        }, null);
    }

    private void ShowBtnReward()
    {
        // Visible only when the score flag is set and the player's rank for this table is not
        // negative; a rank of -1 hides it.
        if (GameDataMng.UserInfo.isChangeScore && GameDataMng.UserInfo.rankInfos[index].Rank >= 0)
        {
            btnReward.SetActive(true);
        }
        else
        {
            btnReward.SetActive(false);
        }
    }

    /// <summary>
    /// Old rows are destroyed and rankEffect emptied before new rows are made, so effect planes
    /// from the previous table are never reactivated.
    /// </summary>
    private void SwitchPanel(int id)
    {
        ClearRankList();
        rankEffect.Clear();
        ChangeTabState(id);
        for (int i = 0; i < count; i++)
        {
            // Each row is a copy of the RankBar template under the grid, activated explicitly
            // whatever the template's own active state.
            GameObject go = NGUITools.AddChild(list, rankBar);
            go.SetActive(true);
            RankItem item = go.AddComponent<RankItem>();
            rankList.Add(item);
        }
        curRankTbl = (Leaderboard)id;
        // Example: the Lab tab passes 2, giving table Lab and index 1.
        index = (int)curRankTbl - 1;
        FreshRankList(curRankTbl);
        //rank commit
        if (!GameDataMng.UserInfo.isRankCommit)
        {
            RankCommit();
            GameDataMng.UserInfo.isRankCommit = true;
            UserInfoUtil.Save(null);
        }

        // Asks the UIGrid to lay out the new rows on its next update.
        list.GetComponent<UIGrid>().repositionNow = true;
    }

    private void ChangeTabState(int id)
    {
        foreach (KeyValuePair<int, GameObject> kvp in tabs)
        {
            UISprite sprite = kvp.Value.GetComponent<UISprite>();
            if (sprite)
            {
                sprite.spriteName = (id == kvp.Key) ? "changelabel1" : "changelabel";
            }
        }
    }

    private void ClearRankList()
    {
        foreach (RankItem item in rankList)
        {
            // Unity's overloaded bool is false for destroyed objects, so rows already destroyed
            // elsewhere are skipped.
            if (item && item.gameObject)
            {
                Destroy(item.gameObject);
            }
        }
        rankList.Clear();
    }


    /// <summary>
    /// Fills rows pairwise up to the shorter of the row list and the leaderboard: with 50 rows and
    /// 30 entries, rows 30 to 49 stay visible but uninitialised. A null leaderboard leaves every
    /// row blank, yet the player row is still set.
    /// </summary>
    private void FreshRankList(Leaderboard t)
    {

        rankInfos = GameDataMng.ServerInfo.GetLeaderboard(t);

        if (rankInfos != null)
        {
            for (int i = 0; i < rankList.Count && i < rankInfos.Count; i++)
            {
                rankList[i].Init(rankInfos[i]);

                // These rows carry a Plane_1-1 effect that is collected so the reward reveal can
                // hide and restore it; the Contains check keeps each plane listed once.
                if (rankInfos[i].Rank <= 2)
                {
                    GameObject plane = GenericHelper.FindChildByName(rankList[i].gameObject, "Plane_1-1", true);
                    if (plane && !rankEffect.Contains(plane))
                    {
                        rankEffect.Add(plane);
                    }
                }

            }
        }

        SetPlayerRankInfo(t);
    }

    private void SetPlayerRankInfo(Leaderboard t)
    {
        SRankItem rankInfo = GameDataMng.UserInfo.GetRank(t);
        DelegateRankInfo(rankInfo);
    }

    /// <summary>
    /// The player's bar uses the same RankItem component as the list rows; reward button visibility
    /// is refreshed afterwards.
    /// </summary>
    private void DelegateRankInfo(SRankItem rankInfo)
    {
        if (rankBarPlayer != null)
        {
            RankItem item = GenericHelper.GetComponent<RankItem>(rankBarPlayer) as RankItem;
            item.Init(rankInfo);
        }
        ShowBtnReward();
    }

    /// <summary>
    /// update RankHistory and ScoreHistory
    /// get reward
    /// </summary>
    private void RewardGet()
    {
        //update RankHistory and ScoreHistory
        if (GameDataMng.UserInfo.rankInfos[index].Rank < GameDataMng.UserInfo.rankInfos[index].RankHistory)
        {
            // RankHistory keeps the lowest rank value seen and ScoreHistory the highest score:
            // with Rank 4 and RankHistory 9, RankHistory becomes 4.
            GameDataMng.UserInfo.rankInfos[index].RankHistory = GameDataMng.UserInfo.rankInfos[index].Rank;
        }
        if (GameDataMng.UserInfo.rankInfos[index].ScoreHistory < GameDataMng.UserInfo.rankInfos[index].Score)
        {
            GameDataMng.UserInfo.rankInfos[index].ScoreHistory = GameDataMng.UserInfo.rankInfos[index].Score;
        }
        foreach (GameObject go in rankEffect)
        {
            go.SetActive(false);
        }

        // Clearing the flag keeps the reward button hidden on later refreshes until the score
        // changes again.
        GameDataMng.UserInfo.isChangeScore = false;
        //get reward
        int currentRank = GameDataMng.UserInfo.rankInfos[index].Rank;
        //caculate reward treasureID
        rewardTreasureID = GetRewardTreasureID(currentRank);

        // Start of the box tween in mRoot local space; this local shadows the public field of the
        // same name and is passed on directly.
        Vector3 from = new Vector3(335, 20, 0);

        // Hidden at once so it cannot be pressed again during the reveal; the save afterwards
        // persists the updated history and cleared flag.
        btnReward.SetActive(false);
        TreasureInUI(from);

        UserInfoUtil.Save(null);
    }

    /// <summary>
    /// Returns the reward of the first band where highRank &lt;= rank &lt;= lowRank; a rank in no
    /// band gets the last band's reward. With bands [0,0], [1,9], [10,99], rank 5 hits the second
    /// and rank 500 falls back to the third. The fallback reads the last entry, so rankConfig must
    /// hold at least one.
    /// </summary>
    private int GetRewardTreasureID(int rank)
    {
        int nums = GameDataMng.GameInfo.rankConfig.Count;

        for (int i = 0; i < nums; i++)
        {
            int highRank = GameDataMng.GameInfo.rankConfig[i].highRank;
            int lowRank = GameDataMng.GameInfo.rankConfig[i].lowRank;
            if (rank >= highRank && rank <= lowRank)
            {
                return GameDataMng.GameInfo.rankConfig[i].rewardTreasureID;
            }
        }
        return GameDataMng.GameInfo.rankConfig[nums - 1].rewardTreasureID;
    }

    private void ButtonReturn()
    {
        // The cloud transition is played in reverse before switching back to the home page state.
        Background.share.PlayReverseCloud();

        UIStateManager.share.ToStateHomePage();
    }

    private void TreasureInUI(Vector3 from)
    {
        // Blocks a second box while one is on screen; cleared only when the reveal is closed
        // through ClearMRootChild or CleraDecoration.
        if (isTreasureTime)
        {
            return;
        }
        else
        {
            isTreasureTime = true;
        }
        buttonAll.SetActive(true);
        // Contents are drawn before the box exists, so the runtime lists read by TreasureEffect
        // and SetTween are ready when the tween ends.
        GetTreasureReward(rewardTreasureID);
        GameObject treasureBox = Instantiate(Resources.Load("UI/Prefab/TreasureBox")) as GameObject;
        // Unity keeps world scale when the parent changes, so the prefab's local scale is saved
        // and reapplied after reparenting.
        Vector3 treasureScale = treasureBox.transform.localScale;
        treasureBox.transform.parent = mRoot.transform;
        treasureBox.transform.localScale = treasureScale;

        TweenPosition position = treasureBox.GetComponent<TweenPosition>();

        position.from = from;
        position.to = new Vector3(0, 47, 0);
        // NGUI calls the named method on this object when the tween finishes, so renaming
        // OnOpenTreasure1 breaks the chain.
        position.eventReceiver = gameObject;
        position.callWhenFinished = "OnOpenTreasure1";


    }

    private void OnOpenTreasure1()
    {

        // Searched by partial name because the instantiated box carries a suffix after its prefab
        // name.
        GameObject treasureBox = GenericHelper.FindChildByPartName(mRoot, "TreasureBox", true);

        treasureBox.GetComponent<UITexture>().enabled = false;

        GameObject particle1 = GenericHelper.FindChildByName(treasureBox, "fx_ui_treasure00", true);
        particle1.SetActive(true);
        particle1.GetComponent<ParticleSystem>().Play();

        // Both coroutines start together: TreasureEffect shows items after 0.8 s, and
        // WaitForEffectEnd enables closing only after all of them have finished.
        StartCoroutine(TreasureEffect(treasureBox));


        StartCoroutine(WaitForEffectEnd());

    }

    private IEnumerator TreasureEffect(GameObject go)
    {
        yield return new WaitForSeconds(0.8f);

        // One item per uiNameList entry; the same index reads uiSpriteNameList and
        // uiPropAmountList, so those must be at least as long.
        int count = GameRuntimeData.uiNameList.Count;
        for (int i = 0; i < count; i++)
        {
            GameObject test = Resources.Load("UI/Prefab/Test1") as GameObject;
            test.transform.localScale = Vector3.one;
            test.transform.localPosition = go.transform.localPosition;
            // Each item waits its index times effectOffset, so three items appear 0, 0.5 and 1 s
            // after this point.
            StartCoroutine(SetTween(i, test, count));
        }
        treasureContent.SetActive(true);

    }

    private IEnumerator WaitForEffectEnd()
    {
        int count = GameRuntimeData.uiNameList.Count;
        // Waits (count + 1) × 0.5 + 0.8 s: with 3 items that is 2.8 s, after the last item appears
        // at 1.8 s and ends its 0.5 s tween at 2.3 s.
        yield return new WaitForSeconds((float)((count + 1) * effectOffset + 0.8));

        // Only from here can the full-screen button close the reveal.
        UIEventListener.Get(buttonAll).onClick = ClearMRootChild;
    }

    private IEnumerator SetTween(int i, GameObject test, int count)
    {

        yield return new WaitForSeconds(effectOffset * i);
        // The shown copy is instanced under treasureContent; ClearMRootChild later finds and
        // removes it by name.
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

        // Items are spaced by width/(count+1) plus 10. For a 400-wide panel and 3 items: step 100,
        // originX 200, start x -100, step becomes 110, so x is -100, 10 and 120. With exactly 4
        // the start moves 35 left and the step gains 15 more; above 4 the start keeps its previous
        // value.
        rewartItemPositionOffset = spriteWidth / (count + 1);
        float originX = spriteWidth / 2;
        if (count < 4)
        {
            rewardItemPositionFrom = new Vector3(-originX + rewartItemPositionOffset, -70, 0);
        }
        else if (count == 4)
        {
            rewardItemPositionFrom = new Vector3(-originX + rewartItemPositionOffset - 35, -70, 0);
            rewartItemPositionOffset += 15f;
        }
        rewartItemPositionOffset += 10;
        SetTweenPosition(i, tempItem, count);

    }

    /// <summary>
    /// set gameObject TweenPosition
    /// </summary>
    /// <param name="go">the object will be move </param>
    private void SetTweenPosition(int i, GameObject go, int count)
    {
        // Moves from where the item was placed to its slot at start x plus index times the step,
        // over the same time as the spacing delay.
        TweenPosition twp = go.GetComponent<TweenPosition>();
        twp.from = go.transform.localPosition;

        twp.to = new Vector3(rewardItemPositionFrom.x + i * rewartItemPositionOffset, rewardItemPositionFrom.y, rewardItemPositionFrom.z);
        twp.duration = effectOffset;
    }

    /// <summary>
    /// First closing stage: removes the revealed items and the box, then either shows composed
    /// decorations and hands buttonAll to CleraDecoration, or restores effects, clears the reward
    /// lists and ends the treasure state.
    /// </summary>
    private void ClearMRootChild(GameObject go)
    {
        foreach (Transform child in treasureContent.transform)
        {
            // Only children whose names contain Test1, the instanced reward items, are destroyed.
            if (child.name.Contains("Test1"))
                Destroy(child.gameObject);
        }
        treasureContent.SetActive(false);

        GameObject treasureBox = GenericHelper.FindChildByPartName(mRoot, "TreasureBox", true);
        Destroy(treasureBox);

        if (hasDecorationComposed)
        {
            // Reset here so a later reward without decorations ends in the other branch.
            hasDecorationComposed = false;
            GameObject decorationComposeObject = GenericHelper.FindChildByName(mRoot, "ComposeDecoration", true);
            GameObject decorationUIObject = GenericHelper.FindChildByName(decorationComposeObject, "DecorationUI", true);
            int nums = GameRuntimeData.decorationID.Count;

            float offpos = 0;
            float offOffset = 0;
            // Card layout: one at x 0, two at -170 and 170, three or more from -250 in steps of
            // 250 (-250, 0, 250 for three).
            if (nums == 1)
            {
                offpos = 0;
            }
            else if (nums == 2)
            {
                offpos = -170f;
                offOffset = 340f;
            }
            else
            {
                offpos = -250;
                offOffset = 250;
            }



            for (int i = 0; i < nums; i++)
            {
                // Each card copies the DecorationUI template and takes its name and sprite from
                // treasureDrawConfig for the composed decoration ID.
                GameObject test = Instantiate(decorationUIObject) as GameObject;
                test.SetActive(true);
                test.transform.parent = decorationComposeObject.transform;
                test.transform.localScale = Vector3.one;
                GameObject Name = GenericHelper.FindChildByName(test, "name", true);

                int index = GameRuntimeData.decorationID[i];
                Name.GetComponent<UILabel>().text = GameDataMng.GameInfo.treasureDrawConfig[index].name;
                string spriteName = GameDataMng.GameInfo.treasureDrawConfig[index].spriteName;
                GenericHelper.FindChildWidgetByName<UISprite>(Name, "Sprite", true).spriteName = spriteName;

                test.transform.localPosition = new Vector3(offpos + offOffset * i, -60, 0);
            }

            decorationComposeObject.SetActive(true);
            // Second stage: the next full-screen tap closes this panel.
            UIEventListener.Get(buttonAll).onClick = CleraDecoration;

            GameObject buttonToDecorationRoom = GenericHelper.FindChildByName(decorationComposeObject, "ToStateDecoration", true);
            UIEventListener.Get(buttonToDecorationRoom).onClick = ToStateDecoration;
        }
        else
        {
            foreach (GameObject go1 in rankEffect)
            {
                go1.SetActive(true);
            }
            // Clears the runtime reward lists so a later reveal starts empty.
            ClearList();

            isTreasureTime = false;
            UIEventListener.Get(buttonAll).onClick = null;
            buttonAll.SetActive(false);
        }

    }

    //clear decoration
    private void CleraDecoration(GameObject go)
    {
        GameObject decorationComposeObject = GenericHelper.FindChildByName(mRoot, "ComposeDecoration", true);
        foreach (Transform trans in decorationComposeObject.transform)
        {

            // Only active DecorationUI children are destroyed; an inactive child of that name is
            // left in place.
            if (trans.name.Contains("DecorationUI") && trans.gameObject.activeInHierarchy)
            {
                Destroy(trans.gameObject);
            }

        }
        decorationComposeObject.SetActive(false);

        UIEventListener.Get(buttonAll).onClick = null;
        buttonAll.SetActive(false);
        // Ends the same way as the no-decoration branch of ClearMRootChild: treasure state off,
        // lists cleared, rank effects shown again.
        isTreasureTime = false;
        ClearList();
        foreach (GameObject go1 in rankEffect)
        {
            go1.SetActive(true);
        }
    }

    /// <summary>
    /// clear all UI lists of the treasure reward
    /// </summary>
    private void ClearList()
    {
        GameDataMng.GameInfo.ClearAllUIList();
    }

    private void ToStateDecoration(GameObject go)
    {
        UIStateManager.share.ToStateDecoration();
    }

    /// <summary>
    /// Get the treasure reward,and set value UIList,AdditionList
    /// </summary>
    /// <param name="treasureID"></param>
    private void GetTreasureReward(int treasureID)
    {
        // Gathers plan IDs and weights of the matching treasureDrawConfig entry, sums the weights
        // and passes them to SetTreasureContents with the key modulo 1000 (1003 gives 3). Plan IDs
        // must be distinct, since Dictionary.Add throws on a repeated key; with no match the call
        // gets a zero total and an empty dictionary.
        GameDataMng.GameInfo.ClearAllUIList();
        Dictionary<int, int> decrationDic = new Dictionary<int, int>();
        Dictionary<int, int> hight_qualiyLevelDecorationDic = new Dictionary<int, int>();
        int weightAll = 0;
        int pollNumber = 0;
        foreach (var i in GameDataMng.GameInfo.treasureDrawConfig)
        {
            if (i.Key == treasureID)
            {
                pollNumber = i.Key % 1000;
                for (int j = 0; j < i.Value.Plans.Count; j++)
                {
                    int weight = i.Value.Plans[j].Weight;
                    weightAll += weight;
                    int id = i.Value.Plans[j].ID;

                    decrationDic.Add(id, weight);

                    // For this treasure ID only, decoration plans of quality 1 are also gathered
                    // into a separate dictionary.
                    if (treasureID == 1003)
                    {
                        if (GameDataMng.GameInfo.treasureDrawConfig[id].isDecorationUse)
                        {
                            int quality = GameDataMng.GameInfo.decorationConfig[id].quality;
                            if (quality == 1)
                            {
                                hight_qualiyLevelDecorationDic.Add(id, weight);
                            }
                        }
                    }


                }
                break;
            }
        }

        GameDataMng.GameInfo.SetTreasureContents(weightAll, decrationDic, pollNumber);

        // Read after SetTreasureContents runs, so it reflects what that call left there; a
        // non-empty list routes the close sequence to the decoration panel.
        if (GameRuntimeData.decorationID.Count > 0)
        {
            //合成了新装饰品
            hasDecorationComposed = true;
            GameDataMng.UserInfo.hasDecorationComposed = true;
        }

    }
}
