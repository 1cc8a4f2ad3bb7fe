/*
 * Sets up and removes the segments of one map. Init makes sure the Maps pool exists, collects
 * child transforms whose names contain Segment, and initializes those tagged Inlet.
 * ActivateTrigger collects the segments again and tells each one whose load trigger lies behind a
 * given z to load passively. GenerateMode spawns a drop item at a point.
 */
using System.IO;
using UnityEngine;
using PathologicalGames;

public class MapSection : MonoBehaviour {

	public WorldType worldType;
	[HideInInspector]
	public Transform[] segments;
	
	private Vector3 levelPosition;
    private const string fileParent = "Assets/Resources/";
    private const string mapLevelPath = "Prefabs/Maps/";
    private const string fileExtension = ".prefab";
	private SpawnPool mapsPool;
	[HideInInspector]
	public string mapBlockPath = "Prefabs/MapScenes/";
	[HideInInspector]
	public string mapBlockName = "Blck_";
	[HideInInspector]
	public string mapBlockProp = "BG_Town_Props";
	[HideInInspector]
	public string mapPropsPath = "Prefabs/MapScenes/";
	private string mapsPoolName = "Maps";
	private string mapSegmentName = "Segment";
	private const int kTriggerBoxSizeZ = 5;
	
	public void Init() {

        InitMapsPool();

		InitMapSegment();

		InitMapSegmentInlet();
    }
	
	private void InitMapsPool() {
		InitPool(ref mapsPool, mapsPoolName);
	}
	
	/// <summary>
	/// Acts only while pool is null: it reuses an existing pool of that name or creates one.
	/// </summary>
	private void InitPool(ref SpawnPool pool, string poolName) {
		if (pool == null)
        {
            if (!PoolManager.Pools.ContainsKey(poolName))
            {
                pool = PoolManager.Pools.Create(poolName);
            }
            else
            {
                pool = PoolManager.Pools[poolName];
            }
        }
	}
	
	private void InitMapSegment() {
		segments = GenericHelper.FindChildrenByPartName(transform, mapSegmentName, true);
    }
	
	private void InitMapSegmentInlet() {
		foreach(Transform segment in segments) {
			MapSegment segScript=segment.GetComponent<MapSegment>();
			if(segScript.segmentTag==MapSegment.SegmentState.Inlet) {
				segScript.Init(0);
			}
		}
    }
	public void DespawnMapSegment() {
		// Every collected segment gets DespawnOwnerSegment, whether there is one or many.
		if(segments.Length==1) {
			MapSegment seg=segments[0].GetComponent<MapSegment>();
			seg.DespawnOwnerSegment();
		} else {
			foreach(Transform segment in segments) {
				MapSegment seg=segment.GetComponent<MapSegment>();
				seg.DespawnOwnerSegment();
			}
		}
	}
	public void ActivateTrigger(float bonusLastZ) {
		InitMapSegment();
		int optimalSegIndex=-1;
		for(int i=0;i<segments.Length;i++)
		{
			MapSegment seg=segments[i].GetComponent<MapSegment>();
			Vector3 posLoadTrigger=seg.nextMapsLoadTriggerGO.gameObject.transform.position;
			// A segment qualifies when bonusLastZ is past its trigger z minus the 5-unit box
			// depth, e.g. a trigger at z 200 fires for z above 195.
			if(bonusLastZ>(posLoadTrigger.z-kTriggerBoxSizeZ))
			{
				if(i>optimalSegIndex){
					optimalSegIndex=i;
				}
				segments[i].GetComponent<MapSegment>().PassiveMapLoad();
			}
		}
	}
	
	/// <summary>
	/// Every listed world type reads the same drop entry.
	/// </summary>
	public void GenerateMode (Vector3 relivePosition) {
		DropData data=null;
		switch(worldType)
		{
			case WorldType.ShooterMode:
				data=Database.instance.dropDB.getDropData("DP_3d");
				break;
			case WorldType.ParkourMode:
				data=Database.instance.dropDB.getDropData("DP_3d");
				break;
			case WorldType.LandscapeScroll:
				data=Database.instance.dropDB.getDropData("DP_3d");
				break;
			case WorldType.BonusMode:
				data=Database.instance.dropDB.getDropData("DP_3d");
				break;
		}
		GameObject spawnObject =Resources.Load(data.prefab) as GameObject;
        GameObject obj=Instantiate(spawnObject) as GameObject;
        obj.transform.position=relivePosition;
        // SelfDestroy is added to the drop, and its Drop component receives the data record.
        obj.AddComponent<SelfDestroy>();
        Drop dropItem = obj.GetComponent("Drop") as Drop;
        dropItem.dropData = data;
		spawnObject=null;
	}
}
