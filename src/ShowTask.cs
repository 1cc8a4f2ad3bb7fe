/*
 * Shows a TaskInfo's rewards as grid items, with counts from GetRewards and icons from GetIcons.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 显示任务详细信息
/// </summary>
public class ShowTask : StateShowContent<TaskInfo>
{
	TaskInfo info;
	public override void Init (TaskInfo info)
	{
		this.info = info;
		base.Init (info);
		ShowRewards(info);
	}
		
	public override void ShowRewards (TaskInfo info)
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
		// Only positions 0 and 1 read GetIcons, so the array needs two entries when there are two
		// rewards; later items keep the prefab sprite.
		if (index == 0) {
			sprite.spriteName = info.GetIcons()[0];
		} else if (index == 1) {
			sprite.spriteName = info.GetIcons()[1];
		}
		SetGridPos ();
	}
}
