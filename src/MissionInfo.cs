/*
 * Serialized mission progress (id, last completion time and count) whose target, duration, icons
 * and rewards come from the mission config for ID. AddCount moves Completion toward the target.
 * Complete stamps LastTime, which GetCD uses to compute the remaining cooldown.
 */
using System.Collections.Generic;
using Thrift.Protocol;

public class MissionInfo
{
    [TDataMember(1)]public int ID;
    [TDataMember(2)]public int LastTime;
	[TDataMember(3)]public int Completion;
    /// <summary>
    /// Filled by GetBaseData on a successful lookup; the other getters use it with no null check.
    /// </summary>
    private MissionConfig m_baseData;
	
    public MissionInfo()
    {
    }
    
    public MissionConfig GetBaseData()
    {
        if (m_baseData == null)
        {
            Database.instance.missionConfigDB.MissionConfigData.TryGetValue(ID, out m_baseData);
        }

        return m_baseData;
    }
    
    public int GetCD()
    {
        int now = ServerTime.CurrentSecond;
        // Seconds left: for example, a config time of 3600 with completion 1000 seconds ago gives
        // 2600; the value turns negative once that time has passed.
        return GetBaseData().time + LastTime - now;
    }

    public int GetTotalCd()
    {
        return GetBaseData().time;
    }

    public int GetTarget()
    {
        return GetBaseData().conditionNumber;
    }

    public string GetDesc()
    {
        return GetBaseData().description;
    }

	public int GetRewardTreasureId()
	{
		return GetBaseData().rewardTreasureID;
	}

	public int GetConfigType()
	{
		return GetBaseData().type;
	}


    public void Complete(int time)
    {
        this.LastTime = time;
    }

    public string GetIcon1()
    {
        MissionConfig missionData = this.GetBaseData();
        return missionData.icons[0];
    }

    public string GetIcon2()
    {
        MissionConfig missionData = this.GetBaseData();
        if(missionData.icons.Count > 1)
        {
        	return missionData.icons[1];
        }

        return null;
    }

    public Dictionary<int,int> GetRewards()
    {
        MissionConfig missionData = this.GetBaseData();
        return missionData.rewards;
    }

    public void AddCount(int cnt)
    {
    	// For any non-zero config type, progress is ignored while LastTime falls on today.
    	if(GetConfigType() != 0 && ServerTime.IsToday(LastTime))
    	{
    		return;
    	}


    	// Clamps at the target: with a target of 10 and 8 done, adding 5 gives 10.
    	if(Completion + cnt > GetTarget())
    	{
    		Completion = GetTarget();
    	}
    	else
    	{
    		Completion = Completion + cnt;
    	}
    }

    public string GetCondition()
    {
    	return GetBaseData().condition;
    }

}
