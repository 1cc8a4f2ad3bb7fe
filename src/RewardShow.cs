using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reward popup on the "Panel - GetShowContent" prefab: lists the items added, and a tap on the
/// backdrop closes it and calls back.
/// </summary>
public class RewardShow : MonoBehaviour
{
    Action onClose;
    readonly Dictionary<int, int> items = new Dictionary<int, int>();

    public static RewardShow Create(GameObject parent)
    {
        GameObject prefab = Resources.Load("UI/Prefab/UIprefab/Panel - GetShowContent") as GameObject;
        return NGUITools.AddChild(parent, prefab).AddComponent<RewardShow>();
    }

    public void Init(Action onClose)
    {
        this.onClose = onClose;
    }

    public void AddItem(int id, int num)
    {
        int old;
        items.TryGetValue(id, out old);
        items[id] = old + num;
    }

    public void ShowReward()
    {
        GameObject grid = GenericHelper.FindChildByName(gameObject, "Grid", true);
        GameObject itemPrefab = GenericHelper.FindChildByName(gameObject, "SpriteItem", true);
        foreach (KeyValuePair<int, int> reward in items)
        {
            GameObject item = NGUITools.AddChild(grid, itemPrefab);
            item.SetActive(true);
            ItemConfig config;
            if (GameDataMng.GameInfo.ItemConfig.TryGetValue(reward.Key, out config))
                GenericHelper.FindChildWidgetByName<UISprite>(item, "Sprite").spriteName = config.Image;
            GenericHelper.FindChildWidgetByName<UILabel>(item, "Label").text = "x" + reward.Value;
        }
        // Centres the row as StateShowContent does: 113 to the left for each item after the first.
        grid.transform.localPosition = new Vector3(-113 * (items.Count - 1), 0, 0);
        UIEventListener.Get(GenericHelper.FindChildByName(gameObject, "Collierbg", true)).onClick = (go) =>
        {
            Destroy(gameObject);
            if (onClose != null)
                onClose();
        };
    }
}
