/*
 * Shows a MissionInfo's rewards as grid items, with counts from GetRewards and icons chosen by
 * each item's position.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 任务的详细说明奖励界面
/// </summary>
public class ShowMissionInfo : StateShowContent<MissionInfo>
{

	MissionInfo info;
	public override void Init (MissionInfo info)
	{
		this.info = info;
		base.Init (info);
		ShowRewards (info);
	}

	public override void ShowRewards (MissionInfo info)
	{
		Dictionary<int, int> dic = info.GetRewards();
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
		// Only the first two items get an icon, from GetIcon1 and GetIcon2; any further item keeps
		// the prefab's sprite.
		if (index == 0) {
			sprite.spriteName = info.GetIcon1 ();
		} else if (index == 1) {
			sprite.spriteName = info.GetIcon2 ();
		}
		// The grid is repositioned after every item.
		SetGridPos ();
	}
}
