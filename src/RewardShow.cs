/*
 * Collects reward counts by item id and builds one grid entry per id from a loaded prefab. The
 * usual order is Create, then Init with a close callback, then AddItem for each reward, then
 * ShowReward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reward popup on the "Panel - GetShowContent" prefab: lists the items added; a tap on the
/// backdrop closes it (StateShowContent) and calls back.
/// </summary>
public class RewardShow : StateShowContent<Dictionary<int, int>>
{
    readonly Dictionary<int, int> items = new Dictionary<int, int>();

    public static RewardShow Create(GameObject parent)
    {
        GameObject prefab = Resources.Load("UI/Prefab/UIprefab/Panel - GetShowContent") as GameObject;
        return NGUITools.AddChild(parent, prefab).AddComponent<RewardShow>();
    }

    public void Init(Action onClose)
    {
        base.Init(items);
        UIEventListener.Get(colliderBox).onClick += (go) =>
        {
            if (onClose != null)
                onClose();
        };
    }

    public void AddItem(int id, int num)
    {
        int old;
        // TryGetValue leaves old at 0 for a new id, so repeated ids add up: AddItem(5, 2) then
        // AddItem(5, 3) stores 5.
        items.TryGetValue(id, out old);
        items[id] = old + num;
    }

    public void ShowReward()
    {
        foreach (KeyValuePair<int, int> reward in items)
        {
            rewardNum++;
            GameObject item = NGUITools.AddChild(grid, itemPrefab);
            item.SetActive(true);
            ItemConfig config;
            // An id without an ItemConfig keeps the prefab's sprite but still gets its count
            // label.
            if (GameDataMng.GameInfo.ItemConfig.TryGetValue(reward.Key, out config))
                GenericHelper.FindChildWidgetByName<UISprite>(item, "Sprite").spriteName = config.Image;
            GenericHelper.FindChildWidgetByName<UILabel>(item, "Label").text = "x" + reward.Value;
        }
        SetGridPos();
    }
}
