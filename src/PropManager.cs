/*
 * Builds the shared "Props" spawn pool from template prefabs, then starts loading the map. Awake
 * instantiates each template in propGroup under this object and collects the children matched by
 * the name part "Prop". It registers one prefab pool per distinct asset name loaded from
 * Resources. After every template is handled, it calls MapManager's finite or infinite map loader
 * according to the stage mode.
 */
using UnityEngine;
using PathologicalGames;
using System;
public class PropManager : MonoBehaviour
{
    private const string kMapPropsPath = "Prefabs/MapScenes/";
    private const string kMapPropsName = "Prop";
    private const string kPropsPoolName = "Props";
    public GameObject[] propGroup;
    private SpawnPool propsPool;
    void Awake()
    {
        for (int i = 0; i < propGroup.Length; i++)
        {
            InitMapPropsPool(propGroup[i]);
        }
        if (GameDataMng.UserInfo.StageMode == StageModeType.Finite)
        {
            MapManager.Share.LoadMapFinite();
        }
        else if (GameDataMng.UserInfo.StageMode == StageModeType.Infinite)
        {
            MapManager.Share.LoadMapInfinite();
        }
    }
    private void InitMapPropsPool(GameObject propsTemple)
    {
        // Null entries in propGroup are skipped.
        if (!propsTemple)
        {
            return;
        }
        // The pool is looked up or created once and then reused for every later template.
        if (propsPool == null)
        {
            if (false == PoolManager.Pools.ContainsKey(kPropsPoolName))
            {
                propsPool = PoolManager.Pools.Create(kPropsPoolName);
            }
            else
            {
                propsPool = PoolManager.Pools[kPropsPoolName];
            }
        }
        GameObject propsInstantiate = Instantiate(propsTemple) as GameObject;
        propsInstantiate.transform.parent = transform;
        Transform[] propsTransform = GenericHelper.FindChildrenInSameParentByPartName(propsInstantiate.transform, kMapPropsName, true);
        foreach (Transform tr in propsTransform)
        {
            string assetName = tr.name;
            // The asset name drops the last underscore and everything after it, so a child named
            // "PropTree_03" loads "Prefabs/MapScenes/PropTree".
            assetName = assetName.Remove(assetName.LastIndexOf('_'));
            // Names that are already pooled are not registered again, so a prop that repeats
            // across templates shares one prefab pool.
            if (!propsPool.prefabs.ContainsKey(assetName))
            {
                Transform blockPrefab = Resources.Load<Transform>(kMapPropsPath + assetName);
                if (blockPrefab != null)
                {
                    PrefabPool prefabPool = new PrefabPool(blockPrefab);
                    {
                        prefabPool.preloadAmount = 3;
                        prefabPool.limitAmount = 50;
                        prefabPool.cullDespawned = true;
                        prefabPool.cullAbove = 200;
                        prefabPool.cullDelay = 100;
                        prefabPool.cullMaxPerPass = 10;
                    };
                    propsPool._perPrefabPoolOptions.Add(prefabPool);
                    propsPool.CreatePrefabPool(prefabPool);
                }
                else
                {
                    Debug.Log(kMapPropsPath + assetName + " is load fail!");
                }
            }
        }
    }
}
