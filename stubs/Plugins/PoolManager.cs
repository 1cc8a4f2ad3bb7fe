// Stand-in for PathologicalGames PoolManager: named pools of prefab instances that Spawn reuses
// (a despawned instance, else a new one) and Despawn deactivates. Culling is not done.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string name] { get { return pools[name]; } }

        // A pool destroyed with its scene (or by an engine reset) no longer counts.
        public bool ContainsKey(string name)
        {
            SpawnPool p;
            return pools.TryGetValue(name, out p) && p != null;
        }

        public SpawnPool Create(string name)
        {
            SpawnPool pool = new GameObject(name + "Pool").AddComponent<SpawnPool>();
            pool.poolName = name;
            pools[name] = pool;
            return pool;
        }

        public void DestroyAll()
        {
            foreach (SpawnPool pool in pools.Values) Object.Destroy(pool.gameObject);
            pools.Clear();
        }

        internal void Remove(SpawnPool pool)
        {
            SpawnPool p;
            if (pools.TryGetValue(pool.poolName, out p) && p == pool) pools.Remove(pool.poolName);
        }
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();
        public readonly Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();
        readonly List<PrefabPool> prefabPools = new List<PrefabPool>();

        public Transform group { get { return transform; } }

        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            prefabPool.spawnPool = this;
            prefabPools.Add(prefabPool);
            prefabs[prefabPool.prefab.name] = prefabPool.prefab;
            prefabPool.Preload();
        }

        public Transform Spawn(string prefabName)
        {
            Transform prefab;
            if (!prefabs.TryGetValue(prefabName, out prefab)) return null;
            return prefabPools.Find(p => p.prefab == prefab).SpawnInstance();
        }

        public bool IsSpawned(Transform instance) { return prefabPools.Exists(p => p.spawned.Contains(instance)); }

        /// <summary>
        /// Here an instance that is not in this pool throws, because Find gives null; PoolManager's
        /// Despawn logs an error instead.
        /// </summary>
        public void Despawn(Transform instance) { prefabPools.Find(p => p.spawned.Contains(instance)).Despawn(instance); }

        void OnDestroy() { PoolManager.Pools.Remove(this); }
    }

    public class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount = 1;
        public bool limitInstances;
        public int limitAmount = 100;
        public bool cullDespawned;
        public int cullAbove = 50;
        public int cullDelay = 60;
        public int cullMaxPerPass = 5;
        internal SpawnPool spawnPool;
        internal readonly List<Transform> spawned = new List<Transform>();
        readonly List<Transform> despawned = new List<Transform>();

        public PrefabPool(Transform prefab) { this.prefab = prefab; }

        internal void Preload()
        {
            while (spawned.Count + despawned.Count < preloadAmount)
            {
                Transform t = Make();
                t.gameObject.SetActive(false);
                despawned.Add(t);
            }
        }

        Transform Make()
        {
            Transform t = (Transform)Object.Instantiate(prefab);
            t.name = prefab.name + (spawned.Count + despawned.Count + 1).ToString("000");
            t.parent = spawnPool.group;
            return t;
        }

        internal Transform SpawnInstance()
        {
            Transform t;
            if (despawned.Count > 0)
            {
                t = despawned[0];
                despawned.RemoveAt(0);
            }
            else if (limitInstances && spawned.Count >= limitAmount) return null;
            else t = Make();
            spawned.Add(t);
            t.parent = spawnPool.group;
            t.gameObject.SetActive(true);
            return t;
        }

        internal void Despawn(Transform t)
        {
            spawned.Remove(t);
            despawned.Add(t);
            t.gameObject.SetActive(false);
            t.parent = spawnPool.group;
        }
    }
}
