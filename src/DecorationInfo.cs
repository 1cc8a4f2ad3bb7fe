/*
 * Describes one owned decoration: its serialized id, fragment state, fragment count and level,
 * with cached lookups of its base config and upgrade config. Base-data getters read fixed
 * properties such as quality and descriptions. Upgrade getters pass the current Level to the
 * upgrade config to get the price, fragments and attribute bonuses for that level. Each getter
 * returns a default (0, null, false, or -1 for quality) when its config is missing. Create builds
 * a fresh entry, and AddOneLevel advances it up to the upgrade config's maxLevel.
 */
using Thrift.Protocol;
using UnityEngine;

public class DecorationInfo
{
	[TDataMember(1)]public int ID;
	[TDataMember(2)]public bool isfragment = true;
	[TDataMember(3)]public int fragmentNum;
	[TDataMember(4)]public int Level;


	public DecorationInfo()
	{

	}

	/// <summary>
	/// Needs a base config for id, because fragmentNum is copied from it; the level starts at the
	/// upgrade config's originalLevel, or at 1 when there is none.
	/// </summary>
	public static DecorationInfo Create(int id)
	{
		DecorationInfo info = new DecorationInfo()
		{
			ID = id,            
		};

		info.fragmentNum = info.GetBaseData().fragmentNum;
		info.isfragment = false;
        info.Level = info.GetBaseLevel();
		return info;
    }

	/// <summary>
	/// Cached after the first successful TryGetValue; a missing id leaves it null, so every later
	/// call repeats the lookup.
	/// </summary>
	private DecorationUpgradeData dUpgradeData;
	//升级数据对象
	public DecorationUpgradeData GetUpgradeData()
	{
		if (dUpgradeData == null)
		{
			GameDataMng.GameInfo.decorationUpgradeConfigs.TryGetValue(ID, out dUpgradeData);
		}
		
		return dUpgradeData;
	}

	private DecorationData mBaseData;

	//基础数据对象
	public DecorationData GetBaseData()
	{
		if (mBaseData == null)
		{
			// Matches on the config value's id, not on the dictionary key, and keeps the first
			// match.
			foreach (var item in GameDataMng.GameInfo.decorationConfig)
			{
				if (item.Value.id == ID)
				{
					mBaseData = item.Value;
					break;
				}
			}
		}
		
		return mBaseData;
	}
    //基础等级
    public int GetBaseLevel()
    {
        var data = GetUpgradeData();
        if (data != null)
        {
            return data.originalLevel;
        }

        return 1;
    }

    public int GetMaxEffectID()
    {
        var data = GetBaseData();
        if (data != null)
        {
            return data.maxLvEffectID;
        }

        return 0;
    }

    public int GetMaxAddtion()
    {
        var data = GetBaseData();
        if (data != null)
        {
            return data.maxLvAddtion;
        }

        return 0;
    }

	public string GetDescription1()
	{
		var data = GetBaseData();
		if (data != null)
		{
			return data.desciption1;
		}
		return null;
	}

	public string GetDescription2()
	{
		var data = GetBaseData();
		if (data != null)
		{
            return data.desciption2;
		}
		return null;
	}

	public string GetFullMaxDescription()
	{
		var data = GetBaseData();
		if (data != null)
		{
            return data.fullMaxDescription;
		}
		return null;
	}

	public int GetMaxFragmentNum()
	{
		var data = GetBaseData();
		if (data != null)
		{
			return data.fragmentNum;
		}
		return 0;
	}

	public int GetQuality()
	{
		var data = GetBaseData();
		if (data != null)
		{
			return data.quality;
		}
		return -1;
	}

	public string GetEffectCondition()
	{
		var data = GetBaseData();
		if (data != null)
		{
            return data.effectCondition; 
		}
		return null;
	}

    public bool IsAwesome()
    {
        var data = GetBaseData();
        if (data != null)
        {
            return data.isAwesome; 
        }
        return false;
    }

    /// <summary>
    /// Price of upgrading from the current Level, as the upgrade config computes it for that level.
    /// </summary>
    public int GetAddedNum()
    {
        var data = GetUpgradeData();
        if (data != null)
        {
            return data.GetUpgradePrice(this.Level); 
        }
        return 0;
    }

	public int GetAddAttributeID1()
	{
		var data = GetUpgradeData();
		if (data != null)
		{
			return data.GetGetUpgradeAttributeID1(this.Level);
		}
		return 0;
	}

	public int GetAddAttributeID2()
	{
		var data = GetUpgradeData();
		if (data != null)
		{
			return data.GetGetUpgradeAttributeID2(this.Level);
		}
		return 0;
	}

	public float GetAddAttributeAddtion1()
	{
		var data = GetUpgradeData();
		if (data != null)
		{
			return data.GetUpgradeAttributeAddtion1(this.Level);
		}
		return 0;
	}

	public float GetAddAttributeAddtion2()
	{
		var data = GetUpgradeData();
		if (data != null)
		{
			return data.GetUpgradeAttributeAddtion2(this.Level);
		}
		return 0;
	}

	public int GetUpgradeFragment()
	{
		var data = GetUpgradeData();
		if (data != null)
		{
			return data.GetUpgradeNeedFragment(this.Level); 
		}
		return 0;
	}

    public void AddOneLevel()
    {
        if (!IsMaxLevel())
        {
            this.Level++;
        }
    }

	/// <summary>
	/// Reads maxLevel directly, so it needs an upgrade config for ID; AddOneLevel relies on it to
	/// stop Level at maxLevel.
	/// </summary>
	public bool IsMaxLevel()
	{
        return this.Level >= GetUpgradeData().maxLevel? true : false; 
	}
}
