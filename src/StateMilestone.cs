/*
 * Draws the milestone path. Start hides the common UI, wires the return button and calls InitPath.
 * InitPath resets every group to disabled, then re-enables groups from the user's mileage and the
 * set of claimed milestones in MileageList. For each group, SetGroup swaps the point and reward
 * sprites, binds the reward click and toggles its flag and effect. A reward popup that reports 1
 * through its callback makes InitPath redraw the whole path.
 */
using UnityEngine;

[AddComponentMenu("UI/State Milestone")]
public class StateMilestone : SceneState
{
    /// <summary>
    /// InitPath resets groups 0 through PathNumber-1, which are the objects Group0 to Group10,
    /// before re-enabling any.
    /// </summary>
    const int PathNumber = 11;
    //=========================================
    GameObject buttonExit;
//=================================================
    void Start()
    {
        gameObject.SetActive(true);
        UIStateManager.share.ShowCommon(false);

        Init();
    }
    //=================================================
    private void Init()
    {
        buttonExit = GenericHelper.FindChildByName(gameObject, "ButtonReturn", true);
        UIEventListener.Get(buttonExit).onClick = delegate(GameObject go)
        {
            UIStateManager.share.ToStateMainMenu();
        };
        
        InitPath();
    }

    static UIEventListener.VoidDelegate pb;
    void InitPath()
    {
        int mileage = GameDataMng.UserInfo.Mileages;
        for (int i = 0; i < PathNumber; i++)
            SetGroup(i, false);

        // With nothing claimed, only the first entry in dictionary order whose condition1 is met
        // is lit, and the loop stops. Otherwise each reached entry is lit if its own key or the
        // previous key is claimed. Example: claimed {0,1} and mileage reaching entries 0 to 3
        // lights 0, 1 and 2; entry 3 needs 2 or 3 claimed.
        foreach (var item in GameDataMng.GameInfo.MilestoneConfigData)
        {
            if (mileage >= item.Value.condition1 && GameDataMng.UserInfo.MileageList.Count <= 0)
            {
                SetGroup(item.Key, true);
                break;
            }
            else
            {
                
                if (mileage >= item.Value.condition1)
                {
                    if (GameDataMng.UserInfo.MileageList.ContainsKey(item.Key - 1) || GameDataMng.UserInfo.MileageList.ContainsKey(item.Key))
                        SetGroup(item.Key, true);
                }
            }
        }
    }

    void SetGroup(int groupId, bool isEnable)
    {
        GameObject group = GenericHelper.FindChildByName(gameObject, "Group" + groupId, true);
        // Point names are plain string concatenation: group 3, point 7 gives "Point37", and group
        // 10, point 2 gives "Point102". If the group object is missing, the loop stops at once.
        for (int i = 0; i < 10; i++)
        {
            if (group != null)
            {
                GameObject point = GenericHelper.FindChildByName(group, "Point" + groupId + i, true);
                if (point != null)
                {
                    point.GetComponent<UISprite>().spriteName = isEnable ? "pointEnable" : "pointDisable";
                }
            }
            else
                break;
        }

        GameObject reward = GenericHelper.FindChildByName(gameObject, "Reward" + groupId, true);
        if (reward != null)
        {
            reward.GetComponent<UISprite>().spriteName = isEnable ? "rewardEnable" : "rewardDisable";
            // Assigning onClick replaces the earlier handler, so a redraw through InitPath does
            // not stack click handlers.
            UIEventListener.Get(reward).onClick = delegate(GameObject go)
            {

                UIMilestoneContent.Create(gameObject, groupId,
                    delegate(int x)
                    {
                        if (x == 1)
                            InitPath();
                    });
            };
            GameObject flag = GenericHelper.FindChildByName(reward, "flag", true);
            flag.SetActive(isEnable);

            GameObject gb = GenericHelper.FindChildByName(reward, "Effect", true);
            if (gb != null)
            {
                if (isEnable == false)
                {
                    gb.SetActive(false);
                }
                else
                {
                    MilestoneConfig mc = GameRuntimeData.GetMilestoneConfig(groupId);
                    // The effect shows only for a reached, unclaimed milestone that is id 0, or
                    // whose previous milestone is claimed and whose next one is not. Example:
                    // claimed {0,1} lights the effect on group 2. A disabled group always hides
                    // it.
                    if (GameDataMng.UserInfo.Mileages >= mc.condition1 && GameDataMng.UserInfo.MileageList.ContainsKey(mc.id) == false)
                    {
                        if (mc.id == 0 || (GameDataMng.UserInfo.MileageList.ContainsKey(mc.id - 1) && GameDataMng.UserInfo.MileageList.ContainsKey(mc.id + 1) == false))
                            gb.SetActive(true);
                    }
                }
 
            }
        }
    }
}
