using System.Collections.Generic;
using H.Games.Ski2D.Auxiliaries;
using H.Games.Ski2D.Gameplay.Colliders;
using H.Games.Ski2D.Gameplay.Colliders.Groups;
using UnityEngine;

namespace H.Games.Ski2D.Prefabs
{
    /// <summary>
    /// Spawns the game's objects from their prefabs, reusing the ones stored back in its pools,
    /// and names the group that loose objects of the slope go into.
    /// </summary>
    public class GameplayPrefabs : SkiSingleton<GameplayPrefabs>
    {
        public ColliderGroupBase CurrentMiddleGroup;

        private readonly Dictionary<GameObject, GameObject> prefabOfSpawned = new Dictionary<GameObject, GameObject>();
        private readonly Dictionary<GameObject, Stack<GameObject>> pools = new Dictionary<GameObject, Stack<GameObject>>();

        /// <summary>
        /// Spawns the prefab at the position under the parent (the scene root when null), taking
        /// a stored one of the prefab when there is one; a stored one runs its colliders' start again.
        /// </summary>
        public GameObject SpawnObject(GameObject prefab, Transform parent, Vector3 position)
        {
            Stack<GameObject> pool;
            if (this.pools.TryGetValue(prefab, out pool) && pool.Count > 0)
            {
                GameObject stored = pool.Pop();
                stored.transform.SetParent(parent);
                stored.transform.position = position;
                stored.SetActive(true);
                foreach (BasicCollider basicCollider in stored.GetComponentsInChildren<BasicCollider>())
                {
                    basicCollider.StartFromPool();
                }

                return stored;
            }

            GameObject spawned = Instantiate(prefab, position, Quaternion.identity);
            spawned.transform.SetParent(parent);
            this.prefabOfSpawned[spawned] = prefab;
            return spawned;
        }

        public bool IsPooled(GameObject spawned)
        {
            return this.prefabOfSpawned.ContainsKey(spawned);
        }

        /// <summary>
        /// Deactivates a spawned object and keeps it for the next spawn of its prefab.
        /// </summary>
        public void StoreObject(GameObject spawned)
        {
            GameObject prefab = this.prefabOfSpawned[spawned];
            if (!this.pools.ContainsKey(prefab))
            {
                this.pools[prefab] = new Stack<GameObject>();
            }

            spawned.SetActive(false);
            this.pools[prefab].Push(spawned);
        }
    }
}
