/*
 * Lists every star reward as a row cloned from the template into the grid, shows the player's star
 * total, and returns to where the player came from. While building rows it replaces any null
 * reward record whose key exists in the star config with a fresh record carrying that id.
 */
using UnityEngine;


using System.Collections.Generic;

public class StateStarReward : SceneState
{

    GameObject buttonReturn; 

	// Use this for initialization
	void Start ()
    {
        GameObject grid = GenericHelper.FindChildByName(base.gameObject, "Grid", true);
        GameObject template = GenericHelper.FindChildByName(base.gameObject, "ItemTemplate", true);



        // ipad 偏移处理
        GameObject anchorScale = GenericHelper.FindChildByName(base.gameObject, "AnchorScale");
        if (anchorScale)
        {
            GenericHelper.IpadScale(anchorScale);
        }

        // Enumerates a copy of the pairs, because the loop body removes and re-adds entries in
        // starRewardInfo, which would break enumeration of the dictionary itself.
        foreach (KeyValuePair<int, StarRewardInfo> keyValue in new List<KeyValuePair<int, StarRewardInfo>>(GameDataMng.UserInfo.starRewardInfo))
        {
            GameObject go = NGUITools.AddChild(grid, template);
            RewardInfo rewardInfo = go.GetComponent<RewardInfo>();
            StarRewardInfo starRewardInfo = keyValue.Value;

            //------------------将与可领取的星星奖励中模型不一致的领取星星奖励更换为一致。在回档时可能发生 ------------- //
            if (starRewardInfo == null)
            {
                foreach (KeyValuePair<int, StarFiniteConfig> keyValueConfig in GameDataMng.GameInfo.starFiniteConfig)
                {
                    if (keyValueConfig.Key == keyValue.Key)
                    {
                        GameDataMng.UserInfo.starRewardInfo.Remove(keyValue.Key);
                        starRewardInfo = new StarRewardInfo() { rewardID = keyValue.Key };
                        GameDataMng.UserInfo.starRewardInfo.Add(keyValue.Key, starRewardInfo);
                    }
                }
            }
            //------------------------------------------------------------------------------- //

            rewardInfo.init(starRewardInfo);
            go.SetActive(true);
        }

        if (grid && grid.GetComponent<UIGrid>())
        {
            // Asks the grid to lay out the newly added rows.
            grid.GetComponent<UIGrid>().repositionNow = true;
        }

        buttonReturn = GenericHelper.FindChildByName(base.gameObject, "BtnBack",true);
        UIEventListener.Get(buttonReturn).onClick = delegate(GameObject go)
        {
            ReturnToStage();
        };

        int star = 0;

        int totalStage = GameDataMng.GameInfo.StageFiniteConfigs.Count;

        // Sums the stars of stages from stage 1 up to, but not including, the first whose locked
        // is 0. E.g. stages 1 to 3 with 3, 2 and 1 stars, and stage 4 at locked 0, give 6.
        for (int i = 0; i < totalStage; i++)
        {
            StageMissionInfo stageMissionInfo = UserInfoUtil.GetStageMissionInfo(i+1);

            if (stageMissionInfo.locked == 0)
            {
                break;
            }

            star += stageMissionInfo.star;
        }

        GameObject starNumberGO = GenericHelper.FindChildByName(this.gameObject, "StarNumber");
        UILabel starNumber = starNumberGO.GetComponent<UILabel>();
        starNumber.text = string.Format("星星数 : {0}", star);
	}

    /// <summary>
    /// Goes back when the previous screen's name contains Shop, HomePage or CharacterUp; otherwise
    /// it goes to the challenge screen.
    /// </summary>
    private void ReturnToStage()
    {

        string lastState = UIStateManager.share.mStateLast.name;

        if (lastState.Contains("Shop") || lastState.Contains("HomePage") || lastState.Contains("CharacterUp"))
        {
            UIStateManager.share.ToStateLast();
        }
        else
        {
            UIStateManager.share.ToStateChallenge();
        }
    }
}
