/*
 * Streams a level as a chain of map pieces held in two MapCache components that are reused in
 * turn. mapRealId counts the pieces, and the slot for a piece is mapRealId modulo 2.
 * GetMapSolutionName picks the next map solution from the per-solution call counts in
 * mapCallNumber. UpdateMapLoopTimes advances mapLoopTimes once no solution still waits at the
 * current round. Configs come from the finite stage table or, in infinite mode, from the map
 * config for GameRuntimeData.currentRandomStage.
 */
using UnityEngine;
using PathologicalGames;

public class MapManager : MonoBehaviour
{
	/// <summary>
	/// 缓存的地图数量
	/// </summary>
	private const int kMapCacheNumber = 2;

	/// <summary>
	/// 改变随机地图的数量
	/// </summary>
	public int mapNumber;
	
	/// <summary>
	/// 地图循环的次数
	/// </summary>
	public int mapLoopTimes;
	
	// 实际开始地图Id
	private int mapRealId;

	// 地图对应的Stage程序Id
	private int stageId;
	
	// 地图对应的无尽Id
	private int infiniteId;
	
	private WorldType mapWorldType;
	
	/// <summary>
	/// Holds one call count per solution. Solution i here is config.mapSolution[i + 1], so these
	/// lookups never read entry 0.
	/// </summary>
	private int[] mapCallNumber;
	
	// 当前的地图
	private MapCache mCurrentMap;
	
	// 下一个地图的缓存（当前正在载入中）
	private MapCache mNextMap;
	
	// 下下一个地图的缓存（当前正在载入中）
	private MapCache mNextNextMap;

	private bool isFinite;
	
	private static MapManager mShare;
	
	public static MapManager Share
	{
		get
		{
			if (mShare == null)
			{
				mShare = FindObjectOfType<MapManager>();
			}
			
			return mShare;
		}
	}

	
	/// <summary>
	/// Expects mapRealId to be 0 on entry. The current piece takes slot 0, UpdateMapLoopTimes
	/// raises the id to 1, and the next piece takes slot 1 without a further increment. The next
	/// piece is then placed at the current piece's merge point so the two meet end to end. All call
	/// counts start at zero.
	/// </summary>
	public void LoadMap()
	{
		// 地图Path调用次数
		mapCallNumber = new int[mapNumber];
		
		for (var i = 0; i < kMapCacheNumber; i++)
		{
			mapNextCache[i] = gameObject.AddComponent<MapCache>();
		}

		mCurrentMap = mapNextCache[mapRealId];
		mCurrentMap.Initialize(true);
		UpdateMapLoopTimes();
		
		// 用于缩短缓存之间的时间
		mNextMap = mapNextCache[mapRealId];
		mNextMap.Initialize(false);
		UpdateMapLoopTimes(false);
		
		// 马上更新两个map之间的位置
		mNextMap.m_transform.position = mCurrentMap.m_mapScript.mergePoint.position;
		mNextMap.m_transform.rotation = mCurrentMap.m_mapScript.mergePoint.rotation;
		
		// 加载了下一个地图
		mNextMap.UpdateNextMap();
	}

	/// <summary>
	/// The two slots alternate. With mapRealId 3, the next piece is slot 1 and the one after it is
	/// slot 0, which starts loading as a coroutine.
	/// </summary>
	public void UpdateNextMap()
	{
		mNextMap = mapNextCache[mapRealId % kMapCacheNumber];
		mNextNextMap = mapNextCache[(mapRealId + 1) % kMapCacheNumber];
		
		StartCoroutine(mNextNextMap.UpdateMap());
	}

	public void UpdateNextMapPosition()
	{
		mNextNextMap.m_transform.position = mNextMap.m_mapScript.mergePoint.position;
		mNextNextMap.m_transform.rotation = mNextMap.m_mapScript.mergePoint.rotation;
	}

	/// <summary>
	/// A solution waiting at the current round (count equal to mapLoopTimes) blocks the round from
	/// advancing, unless its count already equals a nonzero loop limit. For example, with two
	/// unlimited solutions at round 0, counts [0,0] and [1,0] block, while [1,1] lets mapLoopTimes
	/// become 1.
	/// </summary>
	public void UpdateMapLoopTimes(bool isUpdateMapId = true)
	{
		// 地图循环的ID增加
		if (isUpdateMapId) mapRealId++;

		var canLoop = true;
		if (isFinite)
		{
			// 对于有限版
			var config = GameDataMng.GameInfo.StageFiniteConfigs[stageId];
			for (int i = 0; i < mapCallNumber.Length; i++)
			{
				if (mapCallNumber[i] == mapLoopTimes)
				{
					// 到底循环
					int pri = config.mapSolution [i + 1].mapLoopTime;
					if (pri == 0 || mapCallNumber[i] != pri)
					{
						canLoop = false;
					}
				}
			}
		}
		else
		{
			// 对于无尽模式
			MapConfig config = GetMapConfigById(GameRuntimeData.currentRandomStage);
			for (int i = 0; i < mapCallNumber.Length; i++)
			{
				if (mapCallNumber[i] == mapLoopTimes)
				{
					// 到底循环
					int pri = config.mapSolution [i + 1].mapLoopTime;
					if(pri == 0 || mapCallNumber[i] != pri)
					{
						canLoop = false;
					}
				}
			}
		}
		
		// 循环次数
		if (canLoop)
			mapLoopTimes++;
	}

	public MapCache GetCurrentMap()
	{
		return mCurrentMap;
	}
	
	/// <summary>
	/// This is the same slot UpdateNextMap assigns to mNextMap.
	/// </summary>
	public MapCache GetNextMap()
	{
		return mapNextCache[mapRealId % kMapCacheNumber];
	}
	
	public MapCache GetNextNextMap()
	{
		return mapNextCache[(mapRealId + 1) % kMapCacheNumber];
	}

	public int GetNextMapId()
	{
		return mapRealId;
	}

	public void SetStageFinite(bool value){
		isFinite = value;
	}
	
	public bool GetStageFinite()
	{
		return isFinite;
	}

	public void SetMapNumber(int number){
		mapNumber = number;
	}
	
	/// <summary>
	/// Sets the stage and mode before LoadMap, which needs mapNumber for the count array and the
	/// mode inside UpdateMapLoopTimes.
	/// </summary>
	public void LoadMapInfinite(){
		SetStageId(GameRuntimeData.currentRandomStage);
		SetStageFinite(false);

		StageConfig config = GetInfiniteMapConfig();
		SetMapNumber(config.stageMax);
		LoadMap();
	}
	
	/// <summary>
	/// 加载地图，有限版
	/// </summary>
	public void LoadMapFinite(){
		SetStageId(GameRuntimeData.stageIDFinite);
		SetStageFinite(true);

		StageFiniteConfig config = GetFiniteMapConfig();
		SetMapNumber(config.stageMax);
		LoadMap();
	}

	private StageFiniteConfig GetFiniteMapConfig()
	{
		return GameDataMng.GameInfo.StageFiniteConfigs[stageId];
	}


	private StageConfig GetInfiniteMapConfig()
	{
		return GameDataMng.GameInfo.StageInfiniteConfigs[stageId];
	}

	
	public string GetMapSolutionPath(){
		if (isFinite){

			StageFiniteConfig config = GameDataMng.GameInfo.StageFiniteConfigs[stageId];
			return config.mapLocation;

		} else{

			MapConfig config = GetMapConfigById(GameRuntimeData.currentRandomStage);
			return config.mapLocation;

		}
	}

	/// <summary>
	/// Picks the first solution, in order, whose count equals mapLoopTimes and is below its limit
	/// (0 means unlimited). It increments that count and returns the solution's level name. A
	/// solution with limit 1 is skipped from round 1 on. If none fits, it returns null and logs the
	/// counts and the round.
	/// </summary>
	public string GetMapSolutionName(){
		string result = null;
		if (isFinite){
			// 对于有限版
			StageFiniteConfig config = GameDataMng.GameInfo.StageFiniteConfigs[stageId];
			for (int i = 0; i < mapCallNumber.Length; i++){
				if(mapCallNumber[i] == mapLoopTimes){
					// 到底循环
					int pri = config.mapSolution [i + 1].mapLoopTime;
					if(pri == 0 || mapCallNumber[i] < pri){
						result = config.mapSolution[i+1].mapLevelName;
						mapCallNumber[i]++;
						break;
					}
				}
			}
		} else {
			// 对于无尽模式
			MapConfig config = GetMapConfigById(GameRuntimeData.currentRandomStage);
			for(int i=0; i<mapCallNumber.Length; i++){
				if(mapCallNumber[i] == mapLoopTimes){
					// 到底循环
					int pri = config.mapSolution[i+1].mapLoopTime;
					if(pri == 0 || mapCallNumber[i] < pri){
						result = config.mapSolution[i+1].mapLevelName;
						mapCallNumber[i]++;
						// 无尽模式，根据当前随机产生的关卡号
						break;
					}
				}

			}
		}

		if (string.IsNullOrEmpty(result)){
			Debug.Log("查找地图失败了！");
			foreach(int i in mapCallNumber){
				Debug.Log("调用次数：" + i);
			}
			Debug.Log("-------------------------------------");
			Debug.Log("循环次数：" + mapLoopTimes);

		}

		return result;
	}
	
	public void SetStageId(int id){
		stageId = id;
	}
	
	public int GetStageId(){
		return stageId;
	}

	public bool CheckCurrentMapType(WorldType mapType)
	{
		return mapType == mapWorldType;
	}

	//Gameplay State
	public WorldType MapWorldType{
		get { return mapWorldType; }
		set { mapWorldType = value; }
	}

	public bool IsShooterMode(){
		return mapWorldType == WorldType.ShooterMode;
	}
	
	public bool IsParkourMode(){
		return mapWorldType == WorldType.ParkourMode;
	}
	
	public bool IsLandscape(){
		return mapWorldType == WorldType.LandscapeScroll;
	}
	
	public bool IsBonusMode(){
		return mapWorldType == WorldType.BonusMode;
	}
	
	public bool IsFactoryMode(){
		return mapWorldType == WorldType.FactoryMode;
	}
	
	public bool IsBossMode(){
		return mapWorldType == WorldType.BossMode;
	}
	
	public float SpeedMultiple{
		get{ return speedMultiple;}
		set{ speedMultiple = value;}
	}
	
	private float speedMultiple = 1.0f;
	private readonly MapCache[] mapNextCache = new MapCache[kMapCacheNumber];

	/// <summary>
	/// Disabling this component also calls GameRuntimeData.GuideGroupDisabled.
	/// </summary>
	void OnDisable() {
		GameRuntimeData.GuideGroupDisabled ();
	}


	private MapConfig GetMapConfigById(int mapId){
		return GameRuntimeData.GetMapConfigById (mapId);
	}

	private MapConfig GetRandMapConfig()
	{
		// 随机一个无尽地图
		var randomMaps = GameDataMng.GameInfo.mapConfig;
		
		// The int overload of Random.Range excludes its upper bound, so with 5 configs the id is 1
		// to 4.
		infiniteId = Random.Range(1,randomMaps.Count);
		return GetMapConfigById(infiniteId);
	}
}
