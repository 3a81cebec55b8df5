// Stand-in for PathologicalGames' PoolManager asset (a stand-in, not its code). A SpawnPool component
// registers itself in PoolManager.Pools under its poolName (its object's name when empty). Spawn reuses a
// despawned instance of the same prefab or instantiates a new one; Despawn deactivates the instance and
// keeps it under the pool's object.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";

        readonly Dictionary<Transform, Transform> mPrefabOf = new Dictionary<Transform, Transform>();
        readonly List<Transform> mDespawned = new List<Transform>();

        void Awake()
        {
            if (string.IsNullOrEmpty(poolName)) poolName = name;
            PoolManager.Pools[poolName] = this;
        }

        void OnDestroy()
        {
            SpawnPool pool;
            if (PoolManager.Pools.TryGetValue(poolName, out pool) && pool == this) PoolManager.Pools.Remove(poolName);
        }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, Transform parent)
        {
            mDespawned.RemoveAll(t => t == null);
            Transform inst = mDespawned.Find(t => mPrefabOf[t] == prefab);
            if (inst != null)
            {
                mDespawned.Remove(inst);
            }
            else
            {
                inst = ((GameObject)Instantiate(prefab.gameObject, pos, rot)).transform;
                mPrefabOf[inst] = prefab;
            }
            inst.parent = parent;
            inst.position = pos;
            inst.rotation = rot;
            inst.gameObject.SetActive(true);
            return inst;
        }

        public void Despawn(Transform inst)
        {
            if (!IsSpawned(inst)) return;
            mDespawned.Add(inst);
            inst.gameObject.SetActive(false);
            inst.parent = transform;
        }

        public bool IsSpawned(Transform inst)
        {
            return inst != null && mPrefabOf.ContainsKey(inst) && !mDespawned.Contains(inst);
        }
    }
}
