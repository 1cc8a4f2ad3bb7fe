using UnityEngine;
// this is a class for the load status of a map block
#if UNITY_EDITOR
using UnityEditor;
#endif

public class MapBlocks : MonoBehaviour
{
    private const string fileParent = "Assets/Resources/";
    private const string fileExtension = ".prefab";
    private const string terrainName = "Terr_";
    private const string wallName = "AirWall_";
    private const string deathName = "Death_";
    private const string killGroundBoxName = "KillGroundbox";
    private const string bumpBoxName = "Bumpbox";
    [HideInInspector]
    public string mapBlockName = "Blck_Twn";
    [HideInInspector]
    public string mapBlockPath = "Prefabs/MapScenes/";
}
