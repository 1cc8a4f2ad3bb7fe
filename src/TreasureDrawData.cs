/*
 * Builds one draw entry from a header row plus the detail rows below it, advancing the shared
 * start index past them so the caller can read entries in sequence. Entries with id under 1000
 * collect ID/Number pairs in Ratios; the others collect ID/Weight pairs in Plans, and the unused
 * list stays null.
 */
using System.Collections.Generic;

/// <summary>
/// 宝物抽奖专用的数据类
/// </summary>
public class TreasureDrawData
{
	public int id;              //宝物ID
	public string name;         //宝物名称
	public string spriteName;   //宝物UI上显示的图标精灵
	
	public bool isDecorationUse;//是否为装饰性宝物
	public bool isBuyingItem;
	
	//↓总的设置↓//
	public int reserveItem;     //储备宝物的ID
	public int reserveItemAmount;   //出现储备宝物的数量
	
	//↓ id<1000 ↓//
	public List<config> Ratios;
	//↓ idn>=1000 ↓//
	public List<allocationPlan> Plans;

    public TreasureDrawData(List<DataConfig> list_gc,ref int start)
    {
        DataConfig gc = list_gc[start];
        int index = 0;
        id = int.Parse(gc.data[index++]);
        name = gc.data[index++];
        spriteName = gc.data[index++];
        isDecorationUse = bool.Parse(gc.data[index++]);
        isBuyingItem = bool.Parse(gc.data[index++]);
        reserveItem = int.Parse(gc.data[index++]);
        reserveItemAmount = int.Parse(gc.data[index++]);

        if (id < 1000)
        {
            Ratios = new List<config>();
        }
        else
        {
            Plans = new List<allocationPlan>();
        }

        // Detail rows begin after the header; reading stops at the first row that does not match
        // and leaves start on it.
        start++;
        while (start < list_gc.Count)
        {
            //读取宝物ID
            if (id<1000)
            {
                int _id= int.Parse(list_gc[start].data[0]);
                // Ratio rows are marked by -100 in column 0, so their data starts at column 1.
                if (_id == -100)
                {
                    index = 1;
                    DataConfig configData = list_gc[start];
                    Ratios.Add(AddRatio(configData,ref index));
                    start++;
                }
                else
                {
                    return;
                }
            }
            else
            {
                int _idn = int.Parse(list_gc[start].data[0]);
                // Plan rows are taken while their column 0 is smaller than the entry's id and are
                // read from column 0; with id 1005, rows starting 3 and 7 are taken and a row
                // starting 1005 or more ends the entry.
                if (id > _idn)
                {
                    index = 0;
                    DataConfig configData = list_gc[start];
                    Plans.Add(AddPlan(configData,ref index));
                    start++;
                }
            	else
            	{
            		return;
            	}
            }
        }
    }
	
	
	
	//♦ config赋值1 ♦//
	private config AddRatio(DataConfig gc,ref int start)
	{
		config ratio = new config()
		{
			ID = int.Parse(gc.data[start++]),
			Number = int.Parse(gc.data[start++])
		};
		return ratio;
	}
	//♦ allocationPlan赋值2 ♦//
	private allocationPlan AddPlan(DataConfig gc,ref int start)
	{
		allocationPlan plan = new allocationPlan()
		{
			ID = int.Parse(gc.data[start++]),
			Weight = int.Parse(gc.data[start++])
		};
		return plan;
	}
	
	
	/// <summary>
	/// Ratio的分配方式
	/// </summary>
	public struct config
	{
		public int ID;          //宝物id
		public int Number;      //权重
	}

	/// <summary>
	/// Plan的分配方式
	/// </summary>
	public struct allocationPlan
	{
		public int ID;
		public int Weight;
	}
	
}
