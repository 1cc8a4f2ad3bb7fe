/*
 * Drives one level segment built from map blocks. Init takes the barrier and neutral groups from
 * the root MapScript, initializes the child MapBlocks, lists its own object for despawn and
 * combines meshes through the static RuntimeMeshBatcher. When a Player-tagged object hits the
 * child trigger, PassiveMapLoad initializes every next segment and gives each one this segment and
 * its siblings as despawn candidates. It then moves the outlet goal if needed and despawns the
 * segments listed here. ShowSegment and RemoveSegment attach and strip block prefabs for editing.
 */
using Sirius;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class MapSegment : MonoBehaviour
{
    public enum SegmentState
    {
        Inlet,
        Uninit,
        Middle,
        Outlet
    }
    [HideInInspector]
    public const string mapBlockPath = "Prefabs/MapScenes/";
    const int kBlockNormalLength = 30;
    public string mapBlockName = "Blck_";
    //下一关卡
    public GameObject[] nextSegments;
    //作为待激活的和已经不再使用的关卡
    [HideInInspector]
    public List<GameObject> preOrUnusedSegments = new List<GameObject>();
    //当前关卡的属性——入口、出口、中间
    public SegmentState segmentTag = SegmentState.Uninit;
    //下一个关卡探查定位点
    public GameObject nextMapsLoadTriggerGO = null;
    /// <summary>
    /// Holds the MapBlock components found by InitBlock; each one that still exists receives
    /// DespawnBlock when the segment is despawned.
    /// </summary>
    ArrayList blockScript = new ArrayList();
    Dictionary<Transform, BarrierData> barrierDic = new Dictionary<Transform, BarrierData>();
    Dictionary<Transform, DropData> dropDic = new Dictionary<Transform, DropData>();
	/// <summary>
	/// This segment's own copy of the batcher's static reference table, taken right after combining
	/// so that a later segment's combine cannot replace it before this one uncombines.
	/// </summary>
	Dictionary<GameObject,GameObject[]> runtimeMeshBatcherObjectReferences = new Dictionary<GameObject, GameObject[]>();
	List<GameObject> barrierSegment = new List<GameObject>();
    List<GameObject> dropSegment = new List<GameObject>();
    /// <summary>
    /// Set by DespawnMapSegment; DespawnOwnerSegment does nothing once it is true.
    /// </summary>
    bool isDespawn = false;
    int mapblockAmount;

    GameObject mGameObject;
    Transform barrierGroup;
    Transform neutralGroup;
    MapScript mapRootScript;
	GameObject runtimeMeshBatcherParent;

    void Awake()
    {
        mGameObject = gameObject;
		//关卡探查器定位
		nextMapsLoadTriggerGO = GenericHelper.FindChildByName(mGameObject, "NextMapsLoadTrigger", true);
    }
	
	void Start (){
		if(nextMapsLoadTriggerGO != null){
			// Hooked here, after Awake has located the trigger child; a segment without that child
			// never loads the next segments by itself.
			nextMapsLoadTriggerGO.GetComponent<TriggerBox>().triggerSignals = OnTriggerMapLoad;
		}
	}

    /// <summary>
    /// 初始化segment
    /// </summary>
    /// <param name="blockAmount"></param>
    public void Init(int blockAmount)
    {
        mapblockAmount = blockAmount;
        GameObject mapRoot = transform.root.gameObject;
        mGameObject = gameObject;
        if (mapRoot != null)
        {
            mapRootScript = mapRoot.GetComponent<MapScript>();
            if (mapRootScript != null)
            {
                barrierGroup = mapRootScript.m_barrierGroup;
                neutralGroup = mapRootScript.m_neutralGroup;
            }
        }
        dropDic.Clear();
        barrierDic.Clear();
        InitBlock();
        // Puts this segment's own object in the list; DespawnOwnerSegment looks for that entry,
        // while DespawnPreOrUnusedSegments skips it.
        SetPreOrUnusedSegments(gameObject, null);
        InitRuntimeMeshBatcher();
    }

	void InitBlock(){
		Transform[] blockTrans = GenericHelper.FindChildrenByPartName (transform, "MapBlock", true);
		for (int i = 0; i < blockTrans.Length; i++) {
			var blockScript = blockTrans[i].GetComponent<MapBlock>();
			if(blockScript == null){
				Debug.Log("缺失mapblock脚本:"+ blockTrans[i].name);
				// Stops at the first block that lacks a MapBlock, so blocks found after it are
				// neither recorded nor initialized.
				break;
			}
			this.blockScript.Add(blockScript);
            blockScript.Init(mapRootScript, barrierGroup, neutralGroup);
		}
	}

	void InitRuntimeMeshBatcher(){
        int lrmbLayerRef = LayerMasks.LRMB.Value;
        // The batcher works through static fields, so the source object is set before combining
        // and originalObjectReferences is copied straight after.
        RuntimeMeshBatcher.rmbGameObjectOfLayerOrTag = mGameObject;
        runtimeMeshBatcherParent = RuntimeMeshBatcher.CombineMeshes(false, null, true, lrmbLayerRef, false, true, false, MeshBatcherGridType.NxN, 0f);
        //原物体及对应RMB合成物体的引用 对象池使用进行物体生成缓存删除设置
		runtimeMeshBatcherObjectReferences = RuntimeMeshBatcher.originalObjectReferences;
	}
	
	void SetPreOrUnusedSegments(GameObject preSegment,GameObject[] otherSegments){
		if(!preOrUnusedSegments.Contains(preSegment) && preSegment != this)
			preOrUnusedSegments.Add(preSegment);
		if(otherSegments != null){
			foreach(var segment in otherSegments){
				if(!preOrUnusedSegments.Contains(segment) && segment != this)
					preOrUnusedSegments.Add(segment);
			}
		}
	}

	public void DespawnOwnerSegment(){
        foreach (var segment in preOrUnusedSegments)
        {
            if (segment == gameObject && isDespawn == false)
            {
                var seg = segment.GetComponent<MapSegment>();
                seg.DespawnMapSegment();
            }
        }
	}
	
	void DespawnMapSegment(){
		isDespawn = true;
		if (runtimeMeshBatcherParent) { 
			// Puts this segment's saved table back into the static field so that uncombining
			// matches this segment's own originals.
			RuntimeMeshBatcher.originalObjectReferences = runtimeMeshBatcherObjectReferences;
			RuntimeMeshBatcher.UncombineMeshes (runtimeMeshBatcherParent);
		}

        barrierDic.Clear();
        dropDic.Clear();
        foreach (GameObject barrier in barrierSegment)
        {
            // Barrier objects whose name contains "Boss" survive the despawn.
            if (barrier != null && barrier.name.Contains("Boss") == false)
            {
                Destroy(barrier.gameObject);
            }
        }

        foreach (GameObject drop in dropSegment)
        {
            Destroy(drop.gameObject);
        }
        //更新Block信息
        foreach (MapBlock block in blockScript)
        {
            if (block)
            {
                block.DespawnBlock();
            }
        }
 
    }

	#region 加载下一关地图块
	/// <summary>
	/// 触发关卡探查器后被动调用对应信息
	/// </summary>
	void OnTriggerMapLoad(string sName,GameObject beTrigger){
		if (beTrigger.transform.CompareTag("Player"))
        {
			PassiveMapLoad();
		}
	}
	public void PassiveMapLoad(){
		//load the next maps
		foreach (var segment in nextSegments) {
			if(segment){
				var segScript = segment.GetComponent<MapSegment>();
                // Every next segment is initialized, not only the one the player will enter. Each
                // learns about this segment and all its siblings, so triggering any of them later
                // despawns the rest.
                segScript.Init(mapblockAmount);
				segScript.SetPreOrUnusedSegments (gameObject,nextSegments);
			}
		}
		ChangeOutlet ();
		// Despawns the predecessor and siblings that this segment was given when it was
		// initialized; its own entry is skipped.
		DespawnPreOrUnusedSegments ();
	}

	void ChangeOutlet(){
		if (segmentTag == SegmentState.Outlet) {
				// The goal is searched for from the root, but the block only inside this segment;
				// the goal takes the block's x and y and keeps its own z.
				var goal = GenericHelper.FindChildByName(transform.root.gameObject,"Outlet",true);
				var outLetBlock = GenericHelper.FindChildByPartName(transform,mapBlockName,true);
				if(goal)
				{
					var goalJump = goal.transform.position;
					//Jump to
					goal.transform.position = new Vector3(outLetBlock.position.x,outLetBlock.position.y,goalJump.z);
				}
		}
	}
	
	void DespawnPreOrUnusedSegments(){
		foreach (var segment in preOrUnusedSegments) {
			if(segment != null && segment != gameObject)
			{
				var seg = segment.GetComponent<MapSegment>();
				seg.DespawnMapSegment();
			}
		}
	}

	#endregion

	#region  分块编辑视图
	public void ShowSegment(){
		Transform[] mapBlockChildren = GenericHelper.FindChildrenByPartName (transform, mapBlockName, true);
        //对当前Segment的MapBlock按次序实例根据名称地图块
		foreach(var blockChild in mapBlockChildren){
			//截取名称
			string blockName = blockChild.name;
			// Drops the last underscore suffix, so a child "Blck_Road_2" loads
			// Prefabs/MapScenes/Blck_Road; with the default name every matched child contains an
			// underscore.
			blockName =  blockName.Remove(blockName.LastIndexOf('_'));
			//加载地图块
			GameObject BlockPrefabs = Resources.Load<GameObject>(mapBlockPath + blockName);
			if(BlockPrefabs != null){
				var newBlock = Instantiate(BlockPrefabs) as GameObject;
				newBlock.transform.parent = blockChild;
				newBlock.transform.localPosition = Vector3.zero;
				newBlock.transform.localRotation = Quaternion.identity;
				newBlock.transform.localScale = Vector3.one;
			}
			else
			{
				Debug.Log(blockName + " is not be found!");
			}
		}
	}
	
	public void RemoveSegment(){
	// Matches any descendant with "Clone" in its name, which includes the instances ShowSegment
	// creates; DestroyImmediate lets this run in the editor outside play mode.
	Transform[] blockChildren = GenericHelper.FindChildrenByPartName(transform,"Clone",true);
		foreach(var child in blockChildren){
			if(child != null){
				DestroyImmediate(child.gameObject);
			}
		}
	}
	#endregion
}
