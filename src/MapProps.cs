/*
 * Fills each placeholder transform in propGroup with a pooled prop and later returns the props to
 * the pool. The prefab name is the placeholder's name up to its last underscore, e.g. Tree_03
 * spawns Tree. A name the pool does not know gets a new prefab pool loaded from Resources first.
 * Spawned props are tracked in propsTransform so DespawnProps can return them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class MapProps : MonoBehaviour
{
    public Transform[] propGroup;

    private SpawnPool propsPool;
    private string mapPropsPath = "Prefabs/MapScenes/";
    private string propsPoolName = "Props";
    private ArrayList propsTransform = new ArrayList();

    public void SpawnProps()
    {
        this.propsTransform.Clear();
        // The Props pool must already exist in PoolManager.
        this.propsPool = PoolManager.Pools[this.propsPoolName];

        foreach (Transform tf in propGroup)
        {
            string name = tf.name;
            // A name without an underscore makes LastIndexOf return -1, and Remove then throws.
            name = name.Remove(name.LastIndexOf('_'));

            if (!propsPool.prefabs.ContainsKey(name))
            {

                // If the prefab cannot be loaded, no pool is made and the Spawn below is still
                // attempted with that name.
                Transform prefab = Resources.Load<Transform>(mapPropsPath + name);
                if (prefab != null)
                {
                    PrefabPool blockPool = new PrefabPool(prefab);
                    blockPool.preloadAmount = 3;
                    blockPool.limitAmount = 50;
                    blockPool.cullDespawned = true;
                    blockPool.cullAbove = 200;
                    blockPool.cullDelay = 100;
                    blockPool.cullMaxPerPass = 10;
                    propsPool._perPrefabPoolOptions.Add(blockPool);
                    propsPool.CreatePrefabPool(blockPool);
                }
            }

            Transform transform = propsPool.Spawn(name);
            if (transform != null)
            {
                // worldPositionStays false keeps the prop's local pose, so it sits on the
                // placeholder; scale is then reset to 1.
                transform.SetParent(tf, false);
                transform.localScale = Vector3.one;

                this.propsTransform.Add(transform);
            }
        }
    }

    public void DespawnProps()
    {
       
        foreach (Transform transform in this.propsTransform)
        {
            // Props already despawned elsewhere are skipped.
            if (this.propsPool.IsSpawned(transform))
            {
                this.propsPool.Despawn(transform);
            }
        }
        this.propsTransform.Clear();
    }
}
