/*
 * Wraps a Catmull-Rom spline and converts between distance along it, spline time, world points and
 * rotations. Start offsets the spline to mergePoint's position, and SetLineOffset lets callers
 * move it again. When the object is disabled its lookup dictionaries are cleared, and its
 * MapSection, if there is one, despawns its segments.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

[AddComponentMenu("Map/Map Script")]
public class MapScript : MonoBehaviour
{
    private const string kMapBlockPath = "Prefabs/MapScenes/";

    public CatmullRomSpline catmullRomPath;
    public Transform m_barrierGroup;
    public int defaultStep = 30;
    public Transform m_neutralGroup;

    private Dictionary<Transform, BarrierData> d_barrierDic = new Dictionary<Transform, BarrierData>();
    private Dictionary<Transform, DropData> d_dropDic = new Dictionary<Transform, DropData>();

    private static BarrierDB barrierDB;

    private static DropDB dropDB;

    private static MapBlockDB mapBlockDB;

    public Transform mergePoint;

    public float totalLength
    {
        get
        {
            return catmullRomPath.totalLength;
        }
    }

    void Start()
    {
        SetLineOffset(mergePoint.position);
    }

    public void SetLineOffset(Vector3 position)
    {
        catmullRomPath.offset = position;
    }

    void OnDisable()
    {
		//每次停用当前的地图进行清理，防止层叠
        d_barrierDic.Clear();
        d_dropDic.Clear();
        MapSection mapSection = GetComponent<MapSection>();
        if (mapSection!=null) {
			mapSection.DespawnMapSegment();
		}
    }

    public void ConcreteEntry(bool isStart, bool isTrigger)
    {
    }

    void SpawnEntriesInEditor(Transform entry_xxx, MapEvent map_event)
    {
    }

    public void AbstractEntry()
    {
    }

    /// <summary>
    /// Lengths outside the path are clamped, e.g. -5 gives the start and anything past totalLength
    /// gives the end.
    /// </summary>
    public float GetTime(float length)
    {
        length = Mathf.Clamp(length, 0, catmullRomPath.totalLength);
        return catmullRomPath.GetTimeByLength(length);
    }

    public Vector3 GetPoint(float t)
    {
        return catmullRomPath.GetPoint(t);
    }

    /// <summary>
    /// LookRotation turns the tangent into a rotation facing along the path with world up.
    /// </summary>
    public Quaternion GetDirection(float t)
    {
        Vector3 dir = catmullRomPath.GetDirection(t);
        return Quaternion.LookRotation(dir);
    }

    public float GetLength(float time)
    {
        time = Mathf.Clamp(time, 0f, 1f);
        return catmullRomPath.GetLengthByTime(time);
    }

    /// <summary>
    /// Binary search for the time in [st, et] nearest tar. It keeps the half whose end point is
    /// closer until the two end points are under 0.1 apart, then returns the nearer end. It finds
    /// the true nearest point only where distance to tar changes one way across the range.
    /// </summary>
    public float GetTargetTime(Vector3 tar, float st, float et)
    {
        Vector3 sp = catmullRomPath.GetPoint(st);
        Vector3 ep = catmullRomPath.GetPoint(et);

        if ((sp - ep).magnitude < 0.1f)
        {
            return (sp - tar).magnitude < (ep - tar).magnitude ? st : et;
        }

        if ((sp - tar).magnitude < (ep - tar).magnitude)
        {
            return GetTargetTime(tar, st, (st + et) / 2);
        }
        else
        {
            return GetTargetTime(tar, (st + et) / 2, et);
        }
    }
}
