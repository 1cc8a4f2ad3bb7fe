/*
 * Serialized state of one playable role: id, level, lock flag, and the running upgrade cost and
 * score bonus. Fixed properties such as speed, prices and texts come from the shootData entry for
 * ID. Level-based stats come from the role's upgrade config, and both lookups are cached after
 * they first succeed. Stats grow linearly with level, while upgrade cost and score build up step
 * by step. AddOneLevel stores the next stage's cost in UpgradeItem and UpgradePrice and then
 * raises Level, which drops the cached stage so the next call reads the stage after it.
 */
using Thrift.Protocol;
using UnityEngine;


public class RoleInfo
{
    [TDataMember(1)]public int ID;
    private int mLevel;
    /// <summary>
    /// Setting Level clears mNextStage, so nextStage is looked up again for the new Level plus one.
    /// </summary>
    [TDataMember(2)]
    public int Level
    {
        set
        {
            mLevel = value;
			mNextStage = null;
        }
		get
		{
			return mLevel;
		}
    }
    [TDataMember(3)]public int IsLock;
    [TDataMember(4)]public int UpgradeItem;
    [TDataMember(5)]public int UpgradePrice;
    [TDataMember(6)]public float UpgradeScoreAdd;

    private PlayerData m_baseData;
    private RoleUpgradeConfig mUpgradeConfig;
	private RoleUpgradeStage mNextStage;

    public RoleInfo()
    {
		
    }

    public PlayerData baseData()
    {
        if (m_baseData == null)
        {
            GameDataMng.GameInfo.shootData.TryGetValue(this.ID, out m_baseData);
        }

        return m_baseData;
    }

    public string GetName()
    {
        return baseData().name;
    }
    
    /// <summary>
    /// 移动速度
    /// </summary>
    /// <returns></returns>
    public float GetSpeed()
    {
        return this.baseData().speed;
    }

    /// <summary>
    /// 跳跃
    /// </summary>
    /// <returns></returns>
    public float GetJump()
    {
        return baseData().jump;
    }

    public int GetPriceDiamond()
    {
       return this.baseData().priceDiamond;
    }

    public int GetPriceGold()
    {
       return this.baseData().priceCoin;
    }

    public int GetUnlockCondition()
    {
        return baseData().unlockCondition;
    }
	
    public bool IsUnLock()
    {
        // IsLock holds 1 when the role is unlocked and 0 after Lock.
        return IsLock == 1;
    }

    public void UnLock()
    {
        IsLock = 1;
    }
    
    public void Lock()
    {
	    // Returns the role to level 0 and to the config's base item, price and score bonus, which
	    // is where later upgrade prices start building from.
	    this.Level = 0;
		this.IsLock = 0;
        this.UpgradeItem = this.GetUpgradeConfig().BaseItem;
        this.UpgradePrice = this.GetUpgradeConfig().BasePrice;
        this.UpgradeScoreAdd = this.GetUpgradeConfig().BaseScoreAdd;
    }



    public string GetNameUI()
    {
		return baseData().nameUI;        
    }

    public RoleUpgradeConfig GetUpgradeConfig()
    {
        if (mUpgradeConfig == null)
        {
            GameDataMng.GameInfo.RoleUpgradeConfigs.TryGetValue(ID, out mUpgradeConfig);
        }
        
        return mUpgradeConfig;
    }

	private RoleUpgradeStage nextStage
	{
		get
		{
			// Cached until Level changes; it needs an upgrade config for ID.
			return this.mNextStage ?? (this.mNextStage = this.GetUpgradeConfig().GetUpgradeStage(this.Level + 1));
		}
	}

    public int GetMaxLevel()
    {
        return GetUpgradeConfig().MaxLevel;
    }

    public int GetMaxCost()
    {
        return GetUpgradeConfig().CostMax;
    }

    public bool IsMaxLevel()
    {
        return mLevel >= GetMaxLevel();
    }
	
	//当前等级的生命值
    public int GetHp()
    {
        return GetHp(this.mLevel);
    }
	
	//指定等级生命值
    public int GetHp(int level)
    {
        // Linear growth: for example, level 3 with GrowthHP 20 and BaseHP 100 gives 160.
        return level * this.GetUpgradeConfig().GrowthHP + this.GetUpgradeConfig().BaseHP;
    }

    //满级生命
    public int GetHpMax()
    {
        return this.GetHp(this.GetMaxLevel());
    }

    public int GetArmor()
    {
        return this.GetArmor(this.mLevel);
    }

    public int GetArmor(int level)
    {
        return level * this.GetUpgradeConfig().GrowthArmor + this.GetUpgradeConfig().BaseArmor;
    }

    public int GetArmorMax()
    {
        return this.GetArmor(this.GetMaxLevel());
    }

    public float GetScoreAdd()
    {
        return this.GetScoreAdd((float)this.Level);
    }

    public float GetScoreAdd(float level)
    {
        return level * this.GetUpgradeConfig().GrowthScoreAdd;
    }

    public float GetScoreAddMax()
    {
        return this.GetScoreAdd(GetMaxLevel());
    }

    public float GetExpAdd()
    {
        return this.GetExpAdd(this.mLevel);
    }

    public float GetExpAdd(float level)
    {
        return level * this.GetUpgradeConfig().GrowthExpAdd;
    }

    public float GetExpAddMax()
    {
        return this.GetExpAdd(GetMaxLevel());
    }

    public float GetSkillAdd()
    {
        return this.GetSkillAdd(this.mLevel);
    }

    public float GetSkillAdd(int level)
    {
        return level * this.GetUpgradeConfig().GrowthSkillAdd;
    }

    public float GetSkillAddMax()
    {
        return this.GetSkillAdd(GetMaxLevel());
    }

    public void GetUpgradePrice(out int item, out int price)
    {
		// A fixed stage, or one whose item differs from the last upgrade, starts over from the
		// stage's own item and count. Otherwise the cost grows from the previous price: for
		// example, 100 plus AddedNum 20 gives 120.
		if(this.nextStage.IsFixed() || this.UpgradeItem != this.nextStage.GetID()) //如果换了类型,则先取出新类型的新材料
		{
			item = this.nextStage.GetID();
			price = this.nextStage.GetNum();
		}
		else
		{
		    item = this.UpgradeItem;
      		price = this.UpgradePrice + this.nextStage.AddedNum;
		}
    }

    public void GetUpgradeScore(out float scoreAdd)
    {
        scoreAdd = this.UpgradeScoreAdd + this.nextStage.AddedScore;
    }

	//返回分数
    public float GetCurrentScoreAdd()
    {
        // Returns the stage-by-stage accumulated bonus, not the level-times-growth value of
        // GetScoreAdd.
        return UpgradeScoreAdd;
    }

    public void AddOneLevel()
    {
        // Both calls must run before Level++, because nextStage is the stage after the current
        // Level and the increment clears that cache.
        this.GetUpgradePrice(out this.UpgradeItem, out this.UpgradePrice );
        this.GetUpgradeScore(out this.UpgradeScoreAdd);
        this.Level++;
    }

    /// <summary>
    /// Not a serialized member; it holds only what SetHeavyWeaponDamage last stored.
    /// </summary>
    private float heavyWeaponDamage;

    public float GetHeavyWeaponDamage()
    {
        return heavyWeaponDamage;
    }

    public void SetHeavyWeaponDamage(float damage)
    {
        heavyWeaponDamage = damage;
    }


	//返回描述
	public string GetRoleDescription()
	{
        string description = this.baseData().personalDescription;
     
		return description;
	}

	public string GetRoleBackground()
	{
		string background = this.baseData().background;

		return background;
	}
}
