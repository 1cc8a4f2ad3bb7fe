using System.Collections.Generic;

/// <summary>
/// 关卡设置数据集
/// </summary>
public class StageConfig
{
  
		/// <summary>
	/// 关卡ID
	/// </summary>
	public int stageId;

	/// <summary>
	///关卡最大数量
	/// </summary>
	public int stageMax;


	/// <summary>
	///关地图位置
	/// </summary>
	public string mapLocation;

	/// <summary>
	///时间
	/// </summary>
	public int limitedTime;

	/// <summary>
	///权重
	/// </summary>
	public int weight;

	/// <summary>
	///地图关卡数据
	/// </summary>
	public Dictionary<int, MapLevelInfo> mapSolution;

    /// <summary>
    /// StageConfig只读构造
    /// </summary>
    /// <param name="gcList">表格数据.</param>
    public StageConfig(List<DataConfig> gcList, ref int start)
    {
  		// The first row is the stage header, and start moves past it immediately.
  		DataConfig gc = gcList [start++];
		int index = 0;

		//路径ID
		stageId = int.Parse(gc.data [index++]);
		//设置地图参数
		mapLocation = gc.data [index++];
		//设置关卡时间
		limitedTime = int.Parse(gc.data [index++]);
		//关卡权重
		weight = int.Parse(gc.data [index++]);
		//设置关卡对应的路径参数
		mapSolution = new Dictionary<int, MapLevelInfo>();
		//路径编号
		int levelCount = 1; 
		// Each following row whose column 0 contains "Map" is one solution entry. Scanning stops
		// at the first row without it, leaving start on that row.
		while (start < gcList.Count && gcList [start].data [0].Contains("Map"))
		{
			int ii = 0;
			//名称
			string mapLevelName = gcList [start].data [ii++];
			//路径次数
			int mapLoopTime = int.Parse(gcList [start++].data [ii]);
			
			//新建Level信息
			MapLevelInfo mapInfo = new MapLevelInfo();
			//记录关卡信息
			mapInfo.mapLevelName = mapLevelName;
			// Solutions are keyed 1, 2, 3 in row order, so stageMax equals the count of Map rows.
			// It can be 0.
			mapInfo.mapLoopTime = mapLoopTime;
			//路径数量
			mapSolution.Add(levelCount, mapInfo);
			levelCount++;
		}
		//设置关卡数量
		stageMax = mapSolution.Count;
    }
	
	public override string ToString()
	{
		// This starts from null. Concatenating with += treats null as empty, so the result is
		// never null.
		string ret = null;
		//设置参数MapLocation
		ret += mapLocation + " ,";
		ret += limitedTime + " ,";
		//关卡地图
		foreach (KeyValuePair<int,MapLevelInfo> item in mapSolution){
			ret += item.Key + " : " + item.Value + " ,";
		}
		//权重
		ret += weight + " ,"; 
		return ret;
	}
}


/// <summary>
/// 章节Map中Solution的信息
/// </summary>
public class MapLevelInfo
{
	/// <summary>
	/// 名称.
	/// </summary>
	public string mapLevelName;
	/// <summary>
	/// 次数.
	/// </summary>
	public int mapLoopTime;
	
	public override string ToString()
	{
		return mapLevelName + ": " + mapLoopTime;
	}
}
