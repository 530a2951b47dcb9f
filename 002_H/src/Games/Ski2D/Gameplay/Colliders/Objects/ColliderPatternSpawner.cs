/*
 * Spawns its prefab pattern once through GameplayPrefabs, at its own position and under the
 * collider group's transform. It then removes only this component, and its GameObject stays.
 */
using UnityEngine;
using H.Games.Ski2D.Prefabs;
using H.Games.Ski2D.Gameplay.Colliders.Groups;
using H.Games.Ski2D.Auxiliaries;

namespace H.Games.Ski2D.Gameplay.Colliders.Objects
{
    public class ColliderPatternSpawner : MonoBehaviour
    {
        public GameObject prefabPattern;
        public ColliderGroupBase colliderGroup;

        private void Awake()
        {
            GameplayPrefabs gameplayPrefabs = SkiSingleton<GameplayPrefabs>.GetInstance();
            gameplayPrefabs.SpawnObject(prefabPattern, colliderGroup.transform, transform.position);
            Destroy(this);
        }

    }
}
