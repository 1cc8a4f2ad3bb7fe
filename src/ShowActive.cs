/*
 * Lists activity rewards from an id-to-count dictionary: each entry adds one grid item whose
 * sprite comes from GameRuntimeData.activeIcons by key and whose label shows the count.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 展示活动奖励信息
/// </summary>
public class ShowActive : StateShowContent<Dictionary<int, int>>
{
	public override void Init (Dictionary<int, int> dic)
	{
		base.Init (dic);
		ShowRewards (dic);
	}

	public override void ShowRewards (Dictionary<int, int> dic)
	{
		int i = 0;
		foreach (KeyValuePair<int, int> reward in dic) {
			rewardNum++;
			GameObject item = NGUITools.AddChild (grid, itemPrefab);
			item.SetActive (true);
			UISprite sprite = GenericHelper.FindChildWidgetByName<UISprite> (item, "Sprite");
			UILabel label = GenericHelper.FindChildWidgetByName<UILabel> (item, "Label");
			sprite.spriteName = GameRuntimeData.activeIcons[reward.Key];
			label.text = "x" + reward.Value;
			i++;
		}
		// The grid is repositioned once, after all items are added.
		SetGridPos ();
	}
}
