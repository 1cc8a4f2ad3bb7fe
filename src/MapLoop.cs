/*
 * Moves the player forward along a chain of spline maps and keeps a virtual player pose on that
 * spline. Each running frame, Update eases the speed toward the battle speed times three
 * multipliers, adds the step to d_runnedLength and mileage, places vpPosition and vpRotation on
 * the current or next MapCache, then lets UpdateMap show the next map at three quarters of the way
 * and swap maps past the end. d_curMap and d_nextMap come from MapManager.Share and are replaced
 * together. Resurrection and bonus exit move back along the path and use raycasts to settle
 * relivePosition.
 */
using UnityEngine;

[AddComponentMenu("Map/Map Loop")]
public class MapLoop : MonoBehaviour
{
    public static MapLoop instance { get; set; }
    /// <summary>
    /// Number of one-unit steps CheckTop tries.
    /// </summary>
    private const int kTrialAccount = 20;

    public int mapNumber;
    public static GameObject m_mapsRoot;

    public LayerMask m_groundLayer;

    public float m_spawnLength;
    public float m_speedSmoothing = 2f;

    private float d_forwardSpeed;

    /// <summary>
    /// Distance in d_curMap's spline units. Values above its totalLength belong to d_nextMap until
    /// UpdateMap subtracts totalLength at the swap.
    /// </summary>
    private float d_runnedLength;
    
    MapCache d_curMap;
    MapCache d_nextMap;
    
    private Vector3 relivePosition;

    public int MapId
    {
        get { return MapManager.Share.GetNextMapId(); }
    }
    public Vector3 vpPosition { get; set; }

    public Quaternion vpRotation { get; set; }
    
    /// <summary>
    /// Product of three separate factors that each start at 1, e.g. WorldSpeed 1, ItemSpeed 1.5 and
    /// SkillSpeed 2 give 3.
    /// </summary>
    public float SpeedMultiple
    {
        get
        {
            return WorldSpeed * ItemSpeed * SkillSpeed;
        }
    }

    private float worldSpeed = 1f;
    public float WorldSpeed
    {
        get { return worldSpeed; }
        set { worldSpeed = value; }
    }
    private float itemSpeed = 1f;
    public float ItemSpeed 
    {
        get { return itemSpeed; }
        set { itemSpeed = value; }
    }
    private float skillSpeed = 1f;
    public float SkillSpeed 
    {
        get { return skillSpeed; }
        set { skillSpeed = value; }
    }

    /// <summary>
    /// Distance into whichever map the player is on: with totalLength 500 and d_runnedLength 520 it
    /// returns 20.
    /// </summary>
    public float curMapLength
    {
        get
        {
            return d_runnedLength > d_curMap.m_mapScript.totalLength ? d_runnedLength - d_curMap.m_mapScript.totalLength : d_runnedLength;
        }
    }

    void Awake()
    {
        instance = this;
    }

    

    // Use this for initialization
    void Start()
    {
        // The current map must already be loaded, since its MapScript is used at once.
        d_runnedLength = m_spawnLength;
        GameScore.Mileage = 0;

        //initialize vp
        d_curMap = MapManager.Share.GetCurrentMap();
        d_nextMap = MapManager.Share.GetNextMap();
        float t = d_curMap.m_mapScript.GetTime(d_runnedLength);
        vpPosition = d_curMap.m_mapScript.GetPoint(t);
        vpRotation = d_curMap.m_mapScript.GetDirection(t);

        // Gives the revive point a usable default before any raycast has run.
        relivePosition = vpPosition;
    }

    void Update()
    {
        // Travel, mileage and game time all pause while the game is not running.
        if (!ShootManager.instance.IsRunning())
        {
            return;
        }

        //calculate distance
        float distance;

        // In a vehicle the speed jumps straight to the base speed and ignores the multipliers.
        // Otherwise it closes the fraction m_speedSmoothing * deltaTime of the gap to base speed
        // times SpeedMultiple each frame.
        d_forwardSpeed = (ShootManager.instance.playerScript.status == PlayerShoot.PlayerStatus.Vehicle) ? 
                            GameDataMng.BattleInfo.Speed : 
                            Mathf.Lerp(d_forwardSpeed, GameDataMng.BattleInfo.Speed * SpeedMultiple, m_speedSmoothing * Time.deltaTime);
        distance = d_forwardSpeed * Time.deltaTime;

        d_runnedLength += distance;
        GameScore.Mileage += distance;
        GameScore.GameTime += Time.deltaTime;
        UpdateVirtualPlayer();
        UpdateMap();
    }


    /// <summary>
    /// Between passing the current map's end and the swap in UpdateMap, up to 30 units later, the
    /// pose comes from the next map using the overflow distance.
    /// </summary>
    void UpdateVirtualPlayer()
    {	
        bool isNewMap   = d_runnedLength > d_curMap.m_mapScript.totalLength;

        MapCache currentMap     = isNewMap ? d_nextMap : d_curMap;
        float runnedDistance    = isNewMap ? d_runnedLength - d_curMap.m_mapScript.totalLength : d_runnedLength;

        float t = currentMap.m_mapScript.GetTime(runnedDistance);
        vpPosition = currentMap.m_mapScript.GetPoint(t);
        vpRotation = currentMap.m_mapScript.GetDirection(t);
    }

	/// <summary>
	/// Finds a pose on whichever loaded map owns ms. A negative length on the next map counts back
	/// from the end of the current map, e.g. -10 with a current totalLength of 400 gives 390. Any
	/// other case leaves zero position and identity rotation.
	/// </summary>
	public void GetMapPosition(MapScript ms, float length, out Vector3 position, out Quaternion rotation)
	{
        position = Vector3.zero;
        rotation = Quaternion.identity;

        if (length >= 0f)
		{	
            if (d_curMap.m_mapScript == ms)
            {
                float t = d_curMap.m_mapScript.GetTime(length);
                position = d_curMap.m_mapScript.GetPoint(t);
                rotation = d_curMap.m_mapScript.GetDirection(t);
            }
            else if (d_nextMap.m_mapScript == ms)
            {
                float t = d_nextMap.m_mapScript.GetTime(length);
                position = d_nextMap.m_mapScript.GetPoint(t);
                rotation = d_nextMap.m_mapScript.GetDirection(t);
            }
		}
		else if (length < 0f && d_nextMap.m_mapScript == ms)
		{
			length = length + d_curMap.m_mapScript.totalLength;
			
			if (length >= 0f)
			{
				float t = d_curMap.m_mapScript.GetTime(length);
				position = d_curMap.m_mapScript.GetPoint(t);
				rotation = d_curMap.m_mapScript.GetDirection(t);
			}		
		}
	}
	
	/// <summary>
	/// Same map and length choice as GetMapPosition, returning the horizontal side vector: up
	/// crossed with the path direction, normalized. Falls back to +X when no map matches.
	/// </summary>
	public Vector3 GetNormal(MapScript ms, float length)
	{
        if (length >= 0f)
		{
			if (d_curMap.m_mapScript == ms)
            {
                float t = d_curMap.m_mapScript.GetTime(length);
                return Vector3.Cross(Vector3.up, d_curMap.m_mapScript.catmullRomPath.GetDirection(t)).normalized;
            }
            else if (d_nextMap.m_mapScript == ms)
            {
                float t = d_nextMap.m_mapScript.GetTime(length);
                return Vector3.Cross(Vector3.up, d_nextMap.m_mapScript.catmullRomPath.GetDirection(t)).normalized;
            }
        }
        else if (length < 0f && d_nextMap.m_mapScript == ms)
        {
			length = length + d_curMap.m_mapScript.totalLength;
            if (length >= 0f)
            {
                float t = d_curMap.m_mapScript.GetTime(length);
                return Vector3.Cross(Vector3.up, d_curMap.m_mapScript.catmullRomPath.GetDirection(t)).normalized;
            }
        }

        return new Vector3(1f, 0, 0);
	}



    void UpdateMap()
    {	
    	// Shows and sets up the next map once three quarters of the current one is covered; the
    	// activeSelf test keeps this to once per map. MapManager's UpdateNextMapPosition runs
    	// before the map is activated.
    	if (d_runnedLength > d_curMap.m_mapScript.totalLength * 0.75 && !d_nextMap.m_gameObject.activeSelf)
        {
            MapManager.Share.UpdateNextMapPosition();
			
			d_nextMap.UpdateNextMap();
        }
        // The current map is kept until 30 units past its end. d_runnedLength is then rebased to
        // the new map, e.g. 530 on a 500-long map becomes 30, and both references are read again
        // after MapManager advances.
        if (d_runnedLength > d_curMap.m_mapScript.totalLength + 30f)
        {
            d_runnedLength -= d_curMap.m_mapScript.totalLength;
            d_curMap.m_gameObject.SetActive(false);
            Destroy(d_curMap.m_gameObject);
            MapManager.Share.UpdateNextMap();

            d_curMap = MapManager.Share.GetNextMap();
            d_nextMap = MapManager.Share.GetNextNextMap();
            MapManager.Share.UpdateMapLoopTimes(true);
        }
    }
	
	public MapScript GetNextMapScript()
	{
		return MapManager.Share.GetNextMap().m_gameObject.GetComponent<MapScript>();
	}
	
	/// <summary>
	/// 复活动态寻址当前地图地点
	/// </summary>
	public void OnResurrect(Vector3 prePosition)
    {
        d_forwardSpeed = 0;
        d_runnedLength -= 10;

        UpdateVisualPosition(prePosition);
		
	  	UpdateMap();
    }

	void UpdateVisualPosition(Vector3 prePosition)
	{
		// CheckBack can lower d_runnedLength and refresh the pose, so the later casts start from
		// its final pose. CheckGround runs only when CheckTop finds nothing.
		CalculateLinePosition();
        CheckBack(prePosition);
        if (!CheckTop(prePosition))
            CheckGround(prePosition);
	}

    void CalculateLinePosition()
    {
        bool isNewMap = d_runnedLength > d_curMap.m_mapScript.totalLength;

        MapCache currentMap = isNewMap ? d_nextMap : d_curMap;
        float runnedDistance = isNewMap ? d_runnedLength - d_curMap.m_mapScript.totalLength : d_runnedLength;

        float t = currentMap.m_mapScript.GetTime(runnedDistance);
        vpPosition = currentMap.m_mapScript.GetPoint(t);
        vpRotation = currentMap.m_mapScript.GetDirection(t);
    }
	
	/// <summary>
	/// 自动启动奖励关点1
	/// </summary>
	/// <param name="bonusLength">当前传送到的地图段长度点坐标</param>
	public void CalculateTriggerPosition(float bonusLength)
    {
        bool isNewMap = bonusLength > d_curMap.m_mapScript.mergePoint.position.z;
        if (isNewMap)
        {
            d_nextMap.mapSection.ActivateTrigger(bonusLength);
            return;
        }

        d_curMap.mapSection.ActivateTrigger(bonusLength);
        if (d_nextMap.gameObject.activeSelf)
        {
            d_nextMap.m_transform.position = d_curMap.m_mapScript.mergePoint.position;
            d_nextMap.m_transform.rotation = d_curMap.m_mapScript.mergePoint.rotation;
            d_nextMap.m_mapScript.SetLineOffset(d_curMap.m_mapScript.mergePoint.position);
        }
    }

    bool CheckGround(Vector3 lastDeadPosition)
    {
        // vpRotation applied to up gives the path's local up; every cast goes along its opposite.
        // Tries start lastDeadPosition.y above the path and drop one unit per try for 20 tries,
        // each ray 2 units long. The first hit sets the revive height from the hit's world y.
        Vector3 downPlayer = vpRotation * new Vector3(0, 1, 0);
        for (int i = 0; i > -20; i--)
        {
            RaycastHit info;
            Vector3 start = vpPosition + downPlayer * (i + lastDeadPosition.y);
            if (Physics.Raycast(start, downPlayer * -1, out info, 2, m_groundLayer.value))
            {
                relivePosition = vpPosition + Vector3.up * info.point.y;
                return true;
            }
        }
        
        relivePosition = vpPosition;
        return false;
    }

    /// <summary>
    /// A single long probe: it starts 50 units above the path along its local up and casts 100
    /// units down, reaching 50 below.
    /// </summary>
    void CheckGround()
    {
        Vector3 downPlayer = vpRotation * new Vector3(0, 1, 0);
        RaycastHit info;
        if (Physics.Raycast(vpPosition + downPlayer * 50, downPlayer * -1, out info, 100, m_groundLayer.value))
        {
            relivePosition = vpPosition + Vector3.up * info.point.y;
            return;
        }

        relivePosition = vpPosition;
        Debug.Log("ground not found");
    }

    private bool CheckTop(Vector3 lastDeadPosition)
    {
        RaycastHit info;
        Vector3 upPlayer = vpRotation * new Vector3(0, 1, 0);
        // Starts lastDeadPosition.y above the path and climbs one unit per try for kTrialAccount
        // tries, casting 2 units down each time.
        for (int i = 0; i < kTrialAccount; i++)
        {
            Vector3 start = vpPosition + upPlayer * (i + lastDeadPosition.y);
            if (Physics.Raycast(start, upPlayer * -1, out info, 2, m_groundLayer.value))
            {
                relivePosition = vpPosition + Vector3.up * info.point.y;
                return true;
            }
        }

        relivePosition = vpPosition;
        return false;
    }

    private bool CheckBack(Vector3 lastDeadPosition)
    {
        RaycastHit info;
        // Walks back up to 10 steps. While a forward 2-unit ray from a step hits the HitPlayer
        // layer, the distance drops by one and the pose is recomputed. The first clear step
        // returns true, and 10 blocked steps return false.
        Vector3 backPlayer = vpRotation * new Vector3(0, 0, -1);
        relivePosition = vpPosition;
        for (int i = 0; i < 10; i++)
        {
            Vector3 start = vpPosition + backPlayer * i + Vector3.up * lastDeadPosition.y;
            if (Physics.Raycast(start, vpRotation * new Vector3(0, 0, 1), out info, 2, 1 << LayerMask.NameToLayer("HitPlayer")))
            {
                d_runnedLength--;
                CalculateLinePosition();
                relivePosition = vpPosition;
            }
            else
                return true;
        }

        return false;
    }

    bool CheckFront()
    {
        return false;
    }
	
	/// <summary>
    /// 进入奖励关
    /// </summary>
    public void PrepareEnterBonus()
    {
        PlayerShoot.instance.ResetPosition(1000);
    }

    public void EnterBonus()
    {
        ShootManager.instance.gameStatus = ShootStatus.Running;
    }

    /// <summary>
    /// Zeroes speed and settles the revive point with the single long ground probe. Clears NPCs
    /// there and keeps the player invulnerable until ExitBonus. The map the player is on then
    /// generates a drop at that point.
    /// </summary>
    public void PrepareExitBonus()
    {
        d_forwardSpeed = 0;
        CalculateLinePosition();
        CheckGround();
        PlayerSkill.Share.ClearScreenNPC(relivePosition);

        PlayerShoot.instance.Invulnerable = true;
        PlayerShoot.instance.ResetPosition(relivePosition.y);
  
        bool isNewMap = d_runnedLength > d_curMap.m_mapScript.totalLength;
        MapCache currentMap = isNewMap ? d_nextMap : d_curMap;
        currentMap.mapSection.GenerateMode(relivePosition);
    }

    public void ExitBonus()
    {
        PlayerShoot.instance.Invulnerable = false;
        ShootManager.instance.gameStatus = ShootStatus.Running;
    }
	
	/// <summary>
	/// 用于获取NPC对地面的高度而获取的当前地图段信息
	/// </summary>
    public MapScript GetCurrentMapScript()
    {
        return d_curMap.m_mapScript;
    }

    public Vector3 RelivePosition
    {
        get { return relivePosition; }
    }
}
