/*
 * Shows a single reward, taken from whichever of three pending results in GameRuntimeData is set,
 * checked in the order star reward, stage completion, happy time. It fills the optional name,
 * picture and amount widgets from that result. Both the full-screen button and the background then
 * lead to the follow-up state for that result type. OnDisable clears all three pending results, so
 * a later visit shows only a newly set one.
 */
using UnityEngine;
using System.Collections.Generic;

public class StateDrawStar : SceneState
{
    void Start()
    {
        GameObject reward = GenericHelper.FindChildByName(gameObject, "Reward");
        UILabel name = GenericHelper.FindChildWidgetByName<UILabel>(reward, "Name");
        UISprite picture = GenericHelper.FindChildWidgetByName<UISprite>(reward, "Picture");
        UILabel amount = GenericHelper.FindChildWidgetByName<UILabel>(reward, "Amount");

        GameObject touch = GenericHelper.FindChildByName(gameObject, "ButtonAll");
        GameObject spriteBg = GenericHelper.FindChildByName(gameObject, "Spritebg");

        // If none of the three is set, the widgets keep their defaults and no click handlers are
        // attached.
        if (GameRuntimeData.starReward != null)
        {
           
            // Each widget is optional; a missing child is skipped rather than dereferenced.
            if (name)
            {
                name.text = GameRuntimeData.starReward.GetName();
            }
            if (picture)
            {
                picture.spriteName = GameRuntimeData.starReward.GetSpriteName();
            }
            if (amount)
            {
                // A reward amount of 5 shows as "X5".
                amount.text = string.Format("X{0}", GameRuntimeData.starReward.GetRewardAmount().ToString());
            }

            UIEventListener.Get(touch).onClick = (go) => {
                UIStateManager.share.ToStateStarReward();
            };
            UIEventListener.Get(spriteBg).onClick = (go) => {
                UIStateManager.share.ToStateStarReward();
            };
        }

        else if (GameRuntimeData.stageCompleteInfo != null)
        {
            if (name)
            {
                name.text = GameRuntimeData.stageCompleteInfo.GetName();
            }
            if (picture)
            {
                picture.spriteName = GameRuntimeData.stageCompleteInfo.GetSpriteName();
            }
            if (amount)
            {
                amount.text = string.Format("X{0}", GameRuntimeData.stageCompleteInfo.GetRewardAmount().ToString());
            }

            // Stage completion leads through ToStateStage, which opens the challenge state.
            UIEventListener.Get(touch).onClick = (go) => {
                ToStateStage();
            };
            UIEventListener.Get(spriteBg).onClick = (go) => {
                ToStateStage();
            };
        }

        else if (GameRuntimeData.happyTimeInfo != null )
        {
            Dictionary<int, int> rewarDic = GameRuntimeData.happyTimeInfo.GetRewardDic();
            int itemID = 0;
            int itemNum = 0;
            // Each pass overwrites both values, so they hold the entry enumerated last. An empty
            // dictionary leaves id 0 and amount 0.
            foreach (var item in rewarDic)
            {
               itemID = item.Key;
               itemNum = item.Value;
            }

            ItemConfig iteminfo;
            // An id missing from ItemConfig (a fragment reward, or none) leaves iteminfo null and
            // the name unset.
            GameDataMng.GameInfo.ItemConfig.TryGetValue(itemID, out iteminfo);
            if(name && iteminfo != null)
            {
                name.text = iteminfo.Name;
            }
            if(picture)
            {
                // The picture comes from the happy time result itself, not from ItemConfig, so it
                // is set even when the name is not.
                picture.spriteName = GameRuntimeData.happyTimeInfo.GetRewardContent();
            }
            if (amount)
            {
                amount.text = string.Format("X{0}", itemNum);
            }

            // Integer division drops the last three digits: an ID of 3002 gives 3, which is passed
            // to the happy time state.
            int id = GameRuntimeData.happyTimeInfo.ID / 1000;

            UIEventListener.Get(touch).onClick = (go) => {
                UIStateManager.share.ToStateHappyTime(id);
            };
            UIEventListener.Get(spriteBg).onClick = (go) => {
                UIStateManager.share.ToStateHappyTime(id);
            };
        }
    }

    void ToStateStage()
    {
        UIStateManager.share.ToStateChallenge();
    }

    /// <summary>
    /// Clearing here keeps a result that was shown once from being shown again on a later visit.
    /// </summary>
    void OnDisable()
    {
        if (GameRuntimeData.starReward != null)
        {
            GameRuntimeData.starReward = null;
        }
        if (GameRuntimeData.stageCompleteInfo != null)
        {
            GameRuntimeData.stageCompleteInfo = null;
        }
        if (GameRuntimeData.happyTimeInfo != null)
        {
            GameRuntimeData.happyTimeInfo = null;
        }
    }
}
