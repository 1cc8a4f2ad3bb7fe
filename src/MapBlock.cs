using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using System;
// this is a class for the load status of a map block
#if UNITY_EDITOR
using UnityEditor;
#endif

public class MapBlock : MonoBehaviour
{
    private const string kMapBlockPath = "Prefabs/MapScenes/";
    private const string mapBlockPath = "Prefabs/Maps/";
    private const string fileParent = "Assets/Resources/";
    private const string fileExtension = ".prefab";
    public string SolutionName;
    public GameObject NpcGroup;
    private string mapBlockName = "Blck_";
    private Transform barrierGroup;
	private Transform neutralGroup;	
    private MapScript mapRootScript;
    private SpawnPool spawnPool;
    private ArrayList blockTransform = new ArrayList();

    private Dictionary<Transform, BarrierData> barrierDic = new Dictionary<Transform, BarrierData>();
	private Dictionary<Transform, DropData> dropDic = new Dictionary<Transform, DropData>();

    private List<GameObject> barrierSegment = new List<GameObject>();
    private List<GameObject> dropSegment = new List<GameObject>();
    
	public void Init( MapScript ms, Transform bg, Transform ng)
    {
        barrierGroup = bg;
        neutralGroup = ng;
        mapRootScript = ms;
        InitSpawnBlock();
        
        MapBlockData mbd;
        GameDataMng.GameInfo.mapBlockData.TryGetValue(SolutionName, out mbd);
        if (mbd == null)
        {
            Debug.Log("没有发现配置方案:" + SolutionName);
            return;
        }
        string handle;
        Transform ga;
        foreach (KeyValuePair<int, MapEvent> pair in mbd.mapEvent)
        {
            handle = "Entry_" + pair.Value.id;
            if (NpcGroup)
            {
                ga = NpcGroup.transform.Find(handle);
                if (ga != null && ga.gameObject.activeSelf)
                {
                    SpawnEntriesInGame(ga, pair.Value);
                }
            }
        }

        StartCoroutine(SpawnEntries());
    }

    private void InitSpawnBlock()
    {
        Transform[] blockTransform = GenericHelper.FindChildrenInSameParentByPartName(transform, mapBlockName, true);
        spawnPool = PoolManager.Pools["Maps"];
        foreach (Transform tr in blockTransform)
        {
            string assetName = tr.name;
            assetName = assetName.Remove(assetName.LastIndexOf('_'));
            if (!spawnPool.prefabs.ContainsKey(assetName))
            {
                Transform blockPrefab = Resources.Load<Transform>(kMapBlockPath + assetName);
                if (blockPrefab != null)
                {
                    PrefabPool prefabPool = new PrefabPool(blockPrefab);
                    {
                        prefabPool.preloadAmount = 2;
                        prefabPool.limitInstances = true;
                        prefabPool.limitAmount = 20;
                        prefabPool.cullDespawned = true;
                        prefabPool.cullAbove = 50;
                        prefabPool.cullDelay = 200;
                        prefabPool.cullMaxPerPass = 5;
                    };
                    spawnPool._perPrefabPoolOptions.Add(prefabPool);
                    spawnPool.CreatePrefabPool(prefabPool);
                }
                else
                {
                    Debug.Log(kMapBlockPath + assetName + " is load fail!");
                }
            }

            Transform instantiateBlock = spawnPool.Spawn(assetName);
            if (instantiateBlock != null)
            {
                instantiateBlock.parent = tr;
                instantiateBlock.localPosition = Vector3.zero;
                instantiateBlock.localRotation = Quaternion.identity;
                instantiateBlock.localScale = Vector3.one;

                this.blockTransform.Add(instantiateBlock);

                instantiateBlock.GetComponent<MapProps>().SpawnProps();
            }
            else
            {
                Debug.Log(assetName + " is not be found!");
            }
        }

    }

    public void DespawnBlock()
    {
        foreach (Transform instantiateTr in blockTransform)
        {
            if (instantiateTr != null)
            {
                if (spawnPool.IsSpawned(instantiateTr))
                {
                    instantiateTr.GetComponent<MapProps>().DespawnProps();
                    spawnPool.Despawn(instantiateTr);
                }
            }
        }
        blockTransform.Clear();
    }
    
	private void SpawnEntriesInGame( Transform entry_xxx, MapEvent map_event )
	{
		foreach( Transform child in entry_xxx )
        {
			int div = map_event.GetOneEvent();
			if( div != -1 )
			{
				if( map_event.GetEventType(div) )
				{
					BarrierData b = Database.instance.barrierDB.getBarrierData( map_event.GetEventName(div) );
					if( b != null )
					{
						if( barrierDic.ContainsKey( child ) )
						{
							Debug.LogError( child + " : " + b.name + " 又重复了！" );
						}
						else
						{
							barrierDic.Add( child, b );
						}
					}
				}
				else
				{
					DropData b = Database.instance.dropDB.getDropData( map_event.GetEventName(div) );

					if( b != null )
					{
						dropDic.Add( child, b );
					}
				}
			}
        }
	}

    /// <summary>
    /// 在地图块中生成我们的游戏对象
    /// </summary>
    /// <returns></returns>
    IEnumerator SpawnEntries()
    {
        yield return null;
        
        if (barrierGroup != null)
        {
			foreach( KeyValuePair<Transform, BarrierData> pair in barrierDic )
			{
                ResourceRequest barrier_request = Resources.LoadAsync<GameObject>(pair.Value.prefab);
                yield return barrier_request;
                            
                if (barrier_request.asset != null)
                {
                    GameObject go = Instantiate(barrier_request.asset, pair.Key.position, pair.Key.rotation) as GameObject;
                    Barrier bb = go.GetComponent<Barrier>();
                    if (bb != null)
                    {
                        bb.barrierData = pair.Value;
                    }
                    if (bb.barrierData.liveTime > 0.1)
                    {
                        go.transform.parent = MapManager.Share.transform;
                    }
                    else
                    {
                        go.transform.parent = barrierGroup;
                        barrierSegment.Add(go);
                    }

                    // calculate bezier param
                    if (bb.calculateBezier)
                    {
                        float time = mapRootScript.GetTargetTime(pair.Key.position, 0.0f, 1.0f);

                        bb.bezierLength = mapRootScript.GetLength(time);
                        bb.bezierScript = mapRootScript;
                    }

                    yield return null;
                }
            }
        }

		if( neutralGroup != null )
		{
			foreach( KeyValuePair<Transform, DropData> pair in dropDic )
			{
				ResourceRequest drop_request = Resources.LoadAsync<GameObject>(pair.Value.prefab);
				yield return drop_request;
				
				if( drop_request.asset != null )
				{
					GameObject go = Instantiate( drop_request.asset, pair.Key.position, pair.Key.rotation ) as GameObject;
					go.transform.parent = neutralGroup;
					
					dropSegment.Add( go );
					
					Drop dp = go.GetComponent<Drop>();
					dp.dropData = pair.Value;
					
					if( dp.calculateBezier )
					{
						float time = mapRootScript.GetTargetTime( pair.Key.position, 0.0f, 1.0f );
						
						dp.bezierLength = mapRootScript.GetLength( time );
						
						Vector3 targetPosition = mapRootScript.GetPoint( time );
						Quaternion targetRotation = mapRootScript.GetDirection( time );
						
						Vector3 targetRigth = targetRotation * Vector3.right;
						Vector3 targetCenter = pair.Key.position - targetPosition;
						
						dp.bezierDistance = targetCenter.magnitude;
						dp.bezierDistance *= Vector3.Dot( targetRigth, targetCenter ) > 0.0f ? 1.0f : -1.0f;
					}
					
					yield return null;
				}
			}
		}
    }
	
}
