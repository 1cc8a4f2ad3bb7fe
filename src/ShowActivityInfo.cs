/*
 * Shows an ActivityInfo's rewards as grid items, taking counts from GetReward and choosing each
 * icon by the item's position rather than by its key.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 展示活动奖励信息
/// </summary>
public class ShowActivityInfo : StateShowContent<ActivityInfo>
{
	ActivityInfo info;
	public override void Init (ActivityInfo info)
	{
		// info is stored before base.Init so that SetItem can read its icons.
		this.info = info;
		base.Init (info);
		ShowRewards (info);
	}

	public override void ShowRewards (ActivityInfo info)
	{
		Dictionary<int, int> dic = info.GetReward ();
		int i = 0;
		foreach (KeyValuePair<int, int> reward in dic) {
			rewardNum++;
			GameObject item = NGUITools.AddChild (grid, itemPrefab);
			item.SetActive (true);
			SetItem (item, reward.Value, i);
			i++;
		}
	}

	void SetItem (GameObject item, int num, int index)
	{
		UISprite sprite = GenericHelper.FindChildWidgetByName<UISprite> (item, "Sprite");
		UILabel label = GenericHelper.FindChildWidgetByName<UILabel> (item, "Label");
		label.text = "x" + num;
		// Positions 0 to 2 map to GetIcon1 to GetIcon3 in dictionary enumeration order; position 3
		// and every later one use GetIcon4.
		if (index == 0) {
			sprite.spriteName = info.GetIcon1 ();
		} else if (index == 1) {
			sprite.spriteName = info.GetIcon2 ();
		} else if (index == 2) {
			sprite.spriteName = info.GetIcon3 ();
		} else {
			sprite.spriteName = info.GetIcon4 ();
		}
		SetGridPos ();
	}
}
