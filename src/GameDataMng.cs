/*
 * Holds globally shared game data and turns rows of configuration into activity, reward and
 * barrier objects. Activity rows are read sequentially through a shared cursor, and reward
 * formulas are parsed into item-to-count maps when assigned. BarrierDB indexes barrier rows by id
 * and by name and can scale their stats in place.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
/// <summary>
/// Static slots shared across the game; they stay null until other code assigns them.
/// </summary>
public class GameDataMng {

    static public UserInfo UserInfo;
    static public Setting UserSetting;
    static public BattleInfo BattleInfo;
    static public GameInfo GameInfo;
    static public ServerInfo ServerInfo;
	/// <summary>
	/// One shared System.Random; instances of this class are not safe for concurrent use, so draws
	/// should stay on one thread.
	/// </summary>
	static public System.Random Random = new System.Random();
	
}

public class ActivityData  {
    public int id;
    public string buttonName;
    public string firstContent;
    public string secondContent;
    public int keyIDOrig;
    public int seatIDOrig;
    public string introduceContentOrig;
    public int valueOrig;
    public string iconOrig1;
    public string iconOrig2;
    public string iconOrig3;
    public string iconOrig4;
    public string m_formula;
    public Dictionary<int, int> reward = new Dictionary<int, int>();

    /// <summary>
    /// Tracks the last positive id read; starting at 100 means a first row with an id above 100
    /// ends construction immediately.
    /// </summary>
    int idJudge = 100;
    public Dictionary<int , ActivityStage> StageConfigs = new Dictionary<int , ActivityStage>();
    public ActivityData() { }
    /// <summary>
    /// Reads rows from start onward; a positive id fills the main fields and rows with other ids
    /// add stages keyed by seatIDFollow. A later row with a larger positive id ends the activity
    /// without advancing start, so the next constructor begins there. For example, ids 1, -1, -1, 2
    /// give activity 1 with two stages and leave start on the row with id 2.
    /// </summary>
    public ActivityData(List<DataConfig> gcList, ref int start)
    {
        while (start < gcList.Count)
        {
            DataConfig gc = gcList[start];
            int idx = 0;
            id = int.Parse(gc.data[idx++]);
            if (id > 0 && id > idJudge)
            {
                id = idJudge;
                return;
            }
            if (id > 0)
            {
                idJudge = id;
                buttonName = gc.data[idx++];
                firstContent = gc.data[idx++];
                secondContent = gc.data[idx++];
                keyIDOrig = int.Parse(gc.data[idx++]);
                seatIDOrig = int.Parse(gc.data[idx++]);
                introduceContentOrig = gc.data[idx++];
                valueOrig = int.Parse(gc.data[idx++]);
                iconOrig1 = gc.data[idx++];
                iconOrig2 = gc.data[idx++];
                iconOrig3 = gc.data[idx++];
                iconOrig4 = gc.data[idx++];
                formula = gc.data[idx++];
            }
            else
            {
                //id == -1
                ActivityStage stage = new ActivityStage();
                stage.keyIDFollow = int.Parse(gc.data[idx++]);
                stage.seatIDFollow = int.Parse(gc.data[idx++]);
                stage.introduceContentFollow = gc.data[idx++];
                stage.valueFollow = int.Parse(gc.data[idx++]);
                stage.iconFollow1 = gc.data[idx++];
                stage.iconFollow2 = gc.data[idx++];
                stage.iconFollow3 = gc.data[idx++];
                stage.iconFollow4 = gc.data[idx++];
                stage.formula = gc.data[idx++];
                StageConfigs.Add(stage.seatIDFollow, stage);
            }

            // Reading a stage row overwrites id with -1, so when the last row is a stage the
            // activity id is restored from idJudge.
            if (start == gcList.Count - 1 && id == -1)
            {
                id = idJudge;
            }
            start++;
        }
    }
    /// <summary>
    /// Assigning parses the text immediately and adds its items to reward; assigning again adds to
    /// the same dictionary, and a repeated item id throws from Dictionary.Add.
    /// </summary>
    public string formula
    {
        set
        {
            m_formula = value;
            AnalyseFormula();
        }
        get { return m_formula; }
    }
    /// <summary>
    /// An item without a count defaults to 1; for example "3:5|7" gives {3: 5, 7: 1}.
    /// </summary>
    void AnalyseFormula()
    {
        //id1:num1|id2:num2|id3:num3|...
        string[] thingStrs = formula.Split('|');
        for (int n = 0; n < thingStrs.Length; ++n)
        {
            string[] item = thingStrs[n].Split(':');
            if (item.Length == 1)
            {
                int itemID = int.Parse(item[0]);
                reward.Add(itemID, 1);
            }
            else
            {
                int itemID = int.Parse(item[0]);
                int num = int.Parse(item[1]);
                reward.Add(itemID, num);
            }
        }
    }
}

/// <summary>
/// A follow-up stage of an activity; its formula uses the same format and fills rewardFollow.
/// </summary>
public class ActivityStage
{
    public int keyIDFollow;
    public int seatIDFollow;
    public string introduceContentFollow;
    public int valueFollow;
    public string iconFollow1;
    public string iconFollow2;
    public string iconFollow3;
    public string iconFollow4;
    public string m_formula;
    public Dictionary<int, int> rewardFollow = new Dictionary<int, int>();

    public string formula
    {
        set
        {
            m_formula = value;
            AnalyseFormula();
        }
        get { return m_formula; }
    }
    void AnalyseFormula()
    {
        //id1:num1|id2:num2|id3:num3|...
        string[] thingStrs = formula.Split('|');
        for (int n = 0; n < thingStrs.Length; ++n)
        {
            string[] item = thingStrs[n].Split(':');
            if (item.Length == 1)
            {
                int itemID = int.Parse(item[0]);
                rewardFollow.Add(itemID, 1);
            }
            else
            {
                int itemID = int.Parse(item[0]);
                int num = int.Parse(item[1]);
                rewardFollow.Add(itemID, num);
            }
        }
    }
}

public class BagReward
{
    public Dictionary<int , int > Items = new Dictionary<int , int>();
	
	/// <summary>
	/// Dictionary.Add throws on an existing id; returns this so calls can be chained.
	/// </summary>
	public BagReward AddItem(int id , int num)
	{
		Items.Add(id , num);
		return this;
	}
    /// <summary>
    /// Adds counts for ids already present and inserts new ones; for example {1: 2} merged with {1:
    /// 3, 4: 1} gives {1: 5, 4: 1}. A null argument is ignored.
    /// </summary>
    public BagReward AddReward(BagReward reward)
    {
        if(reward != null && reward.Items != null)
        {
            foreach(var item in reward.Items)
            {
                if(Items.ContainsKey(item.Key))
                {
                    Items[item.Key] += item.Value;
                }
                else
                {
                    Items.Add(item.Key , item.Value);
                }
            }
        }

        return this;
    }
	/// <summary>
	/// Returns the count stored under id 2, or 0 when absent.
	/// </summary>
	public int GetDiamond()
	{
		int ans;
		Items.TryGetValue(2,out ans);
		return ans;
	}
    /// <summary>
    /// Entries are concatenated with no separator, such as "Ax3Bx1"; ids without an ItemConfig
    /// entry are skipped.
    /// </summary>
    public string GetReward()
    {
        string ans = string.Empty;
        foreach (var item in Items)
        {
            ItemConfig itemConfig;
            if (GameDataMng.GameInfo.ItemConfig.TryGetValue(item.Key, out itemConfig))
            {
                if (itemConfig != null)
                {
                    ans = ans + itemConfig.Name + "x" + item.Value;
                }
            }
        }

        return ans;
    }
}
public class BarrierDB
{
    /// <summary>
    /// dic（id  dat）
    /// </summary>
    public Dictionary<int, BarrierData> barrierData;
    /// <summary>
    /// dic（name  id）
    /// </summary>
    public Dictionary<string , int> barrierName;

	/// <summary>
	/// A repeated id throws from Dictionary.Add before the name check, and a repeated name throws
	/// the explicit exception.
	/// </summary>
	public BarrierDB(List<DataConfig> list_gc)
	{
		barrierData = new Dictionary<int, BarrierData>(list_gc.Count);
        barrierName = new Dictionary<string , int>(list_gc.Count);

		foreach (DataConfig gc in list_gc)
		{
			// 生成数据
			BarrierData data = new BarrierData(gc);
			
			// 保存到dic: id->data, name->id
			barrierData.Add(data.id, data);
            if(barrierName.ContainsKey(data.name))
            {
                throw new Exception(data.name + " 是重复的！");
                
            }
            barrierName.Add(data.name, data.id);
		}
	}

    /// <summary>
    /// 通过名字得到data
    /// </summary>
    public BarrierData getBarrierData(string enemy_type)
    {
        if (barrierName.ContainsKey(enemy_type))
            return barrierData[barrierName[enemy_type]];
        return null;
    }
	
	// 遍历所有的BarrierData，并更新数据
	public void UpdateDataByMapLevel(float maplevel)
	{
		foreach (KeyValuePair<int, BarrierData> kv in barrierData)
		{
			if (Math.Abs(kv.Value.hp) > 0)
			{
				// 0值是不合法的
				kv.Value.hp *= maplevel;
			}
			
			if (Math.Abs(kv.Value.speed) > 0)
			{
				// 0值是不合法的
				kv.Value.speed *= maplevel;
			}
			
			if (Math.Abs(kv.Value.weaponDamage) > 0)
			{
				// 0值是不合法的
				kv.Value.weaponDamage *= maplevel;
			}
		}
	}
		
	/// <summary>
	/// One line per barrier, using each BarrierData's own ToString.
	/// </summary>
	public override string ToString()
	{
		string ret = string.Empty;
		foreach (KeyValuePair<int, BarrierData> kv in barrierData)
		{
			ret += kv.Value + "\n";
		}

		return ret;
	}
}
