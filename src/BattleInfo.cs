/*
 * Holds per-run battle state: speed, remaining volume, gold, remaining revives and at most one
 * active mission, whose progress is counted by condition name.
 */
using UnityEngine;

public class BattleInfo {

	public float Speed; 
	public float VolumeLeft;
	public int Gold;
	public int ReviveTime = 3;
	public MissionInfo CurrentMission;

	public void AddGold(int num)
	{
		Gold += num;
	}

	public void AddMission(int id)
	{
		CurrentMission = new MissionInfo();
		CurrentMission.ID = id;
	}

	public void ClearMission()
	{
		CurrentMission = null;
	}

	/// <summary>
	/// Adds only when the current mission's condition string equals condition, and returns true
	/// once Completion has reached the target.
	/// </summary>
	public bool AddMissionCnt(string condition, int cnt)
	{
		if (CurrentMission != null && CurrentMission.GetCondition() == condition)
		{
			CurrentMission.AddCount(cnt);
			return CurrentMission.Completion >= CurrentMission.GetTarget();
		}
		return false;
	}

	public int GetMissionCnt()
	{
		if (CurrentMission != null)
			return CurrentMission.Completion;
		return 0;
	}

	public bool HasMission()
	{
		return CurrentMission != null && CurrentMission.Completion < CurrentMission.GetTarget();
	}

	/// <summary>
	/// GetAlready turns remaining revives into a count. ReviveTime 3 gives 1 and a price of 1,
	/// ReviveTime 2 gives 5, and 1 or fewer gives 20.
	/// </summary>
	public int GetRevivePrice()
	{
		if(GameRuntimeData.freeRevive)
            return 0;
		int already = GetAlready();
		if (already == 1)
			return 1;
		if (already == 2)
			return 5;
		return 20;
	}

	public int GetAlready()
	{
		return 4 - ReviveTime;
	}
}
