/*
 * Wraps a serialized activity record (id, seat, reward and finish flags) and reads its texts,
 * icons, needed value and rewards from the activity config whose key equals id. Each getter
 * resolves the config through GetActivityData. It then reads the Orig fields when seatID is 0, and
 * the Follow fields of the StageConfigs entry at seatID for any other seat. Every getter falls
 * back to null, or to 0 for GetValueNeed, when no config matches.
 */
using System;
using System.Collections.Generic;
using Thrift.Protocol;

public class ActivityInfo
{
	[TDataMember(1)] public int id;
	[TDataMember(2)] public int seatID;
	[TDataMember(3)] public bool isReward;
	[TDataMember(4)] public bool isFinish;
	/// <summary>
	/// Not a serialized member; GetActivityData searches the configs only while this is null.
	/// </summary>
	public ActivityData activityData;
    
	public ActivityInfo()
	{
	}

	public ActivityInfo(int id, int seatID)
	{
		this.id = id;
		this.seatID = seatID;
	}

	/// <summary>
	/// Scans GameDataMng.GameInfo.ActivityConfigs key by key instead of indexing it; when no key
	/// matches id the result is null.
	/// </summary>
	public ActivityData GetActivityData()
	{
		if (activityData == null)
		{
			foreach (KeyValuePair<int, ActivityData> keyValuePair in GameDataMng.GameInfo.ActivityConfigs)
			{
				if (keyValuePair.Key == this.id)
				{
					return keyValuePair.Value;
				}
			}
		}
		return null;
	}

	public String GetFirstContent()
	{
		ActivityData activityData = GetActivityData();
		if (activityData != null)
			return activityData.firstContent;

		return null;
	}

	public String GetSecondContent()
	{
		ActivityData activityData = GetActivityData();
		if (activityData != null)
			return activityData.secondContent;

		return null;
	}

	public String GetIntroduceContent()
	{
		ActivityData activityData = GetActivityData();
		if (activityData != null)
		{
			// Seat 0 reads the original introduction; for example, seatID 2 reads
			// StageConfigs[2].introduceContentFollow.
			if (seatID == 0)
				return activityData.introduceContentOrig;
			else
				return activityData.StageConfigs[seatID].introduceContentFollow;
		}

		return null;
	}

	public int GetValueNeed()
	{
		ActivityData activityData = GetActivityData();
		if (activityData != null)
		{
			if (seatID == 0)
				return activityData.valueOrig;
			else 
				return activityData.StageConfigs[seatID].valueFollow;
		}
		return 0;
	}

	/// <summary>
	/// Returns the config's own dictionary, not a copy, so edits by the caller change the config
	/// data.
	/// </summary>
	public Dictionary<int, int> GetReward()
	{
		ActivityData activityData = GetActivityData();
		if (activityData != null)
		{
			if (seatID == 0)
				return activityData.reward;
			else
				return activityData.StageConfigs[seatID].rewardFollow;
		}

		return null;
	}
	public string GetIcon1()
	{
		ActivityData activityData = GetActivityData();
		if (activityData != null)
		{
			if (seatID == 0)
				return activityData.iconOrig1;
			else
				return activityData.StageConfigs[seatID].iconFollow1;
		}
		return null;
	}

	public string GetIcon2()
	{
		ActivityData activityData = GetActivityData();
		if (activityData != null)
		{
			if (seatID == 0)
				return activityData.iconOrig2;
			else
				return activityData.StageConfigs[seatID].iconFollow2;
		}
		return null;
	}

	public string GetIcon3()
	{
		ActivityData activityData = GetActivityData();
		if (activityData != null)
		{
			if (seatID == 0)
				return activityData.iconOrig3;
            else
                return activityData.StageConfigs[seatID].iconFollow3;
		}
		return null;
	}

	public string GetIcon4()
	{
		ActivityData activityData = GetActivityData();
		if (activityData != null)
		{
			if (seatID == 0)
				return activityData.iconOrig4;
			else
				return activityData.StageConfigs[seatID].iconFollow4;
		}
		return null;
	}
}
