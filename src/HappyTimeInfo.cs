/*
 * Serialized record of a timed task whose target, description and rewards come from the
 * happyTimeData entry for ID; Complete marks it done at the given time.
 */
using Thrift.Protocol;

using System.Collections.Generic;

public class HappyTimeInfo
{
    [TDataMember(1)]public int ID;
    [TDataMember(2)]public int LastTime;
    [TDataMember(3)]public bool completeMission;

    public HappyTimeInfo()
    {

    }
    /// <summary>
    /// Cached after a successful lookup; the getters below dereference it with no null check, so ID
    /// must exist in happyTimeData.
    /// </summary>
    private HappyTimeData m_baseData;

    public HappyTimeData GetBaseData()
    {
        if (m_baseData == null)
        {
            GameDataMng.GameInfo.happyTimeData.TryGetValue(ID, out m_baseData);
        }

        return m_baseData;
    }
      
    public int GetTarget()
    {
        return GetBaseData().targetNumber;
    }

    public string GetDesc()
    {
        return GetBaseData().content;
    }

    

    public void Complete(int time)
    {
        this.completeMission = true;
        this.LastTime = time;
    }

	public string GetRewardContent()
	{
		return GetBaseData().rewardContent;
	}

	public Dictionary<int, int> GetRewardDic()
	{
		return GetBaseData().reward;
	}
}
