/*
 * Drives one wall segment's spawner through two stages per cycle. First it waits until it reaches
 * the map controller's bottom-of-camera height, then asks WallsCreator for the next wall at a
 * random x inside its parent's collider bounds. Later, once it reaches the top-of-camera height,
 * it stores its parent wall back through WallsCreator. Reset starts a new cycle.
 */
using H.Games.Ski2D.Auxiliaries;
using H.Games.Ski2D.Gameplay.Map;
using H.Games.Ski2D.Prefabs;
using System;
using UnityEngine;

namespace H.Games.Ski2D.Gameplay.Colliders.Objects
{
    public class WallSpawner : MonoBehaviour
    {
        private bool spawnedNextWall;
        private WallsCreator wallsCreator;
        private bool shouldTryDespawn;
        private MapController mapController;
        /// <summary>
        /// Passed unchanged to WallsCreator.SpawnWall with every wall this spawner requests.
        /// </summary>
        [HideInInspector]
        public Enums.DirectionType direction;

        private void Start()
        {
            wallsCreator = GetWallsCreator();
            mapController = SkiSingleton<MapController>.GetInstance();
        }

        private void Update()
        {
            if (!spawnedNextWall)
            {
                TrySpawnNextWall();
            }
            else
            {
                if (shouldTryDespawn)
                {
                    TryDespawn();
                }
            }
        }

        /// <summary>
        /// Clears only the spawn flag. The despawn flag is already cleared after storing, so the
        /// next cycle starts by waiting to spawn.
        /// </summary>
        public void Reset()
        {
            spawnedNextWall = false;
        }

        /// <summary>
        /// Spawns in x position randomly the wall in map bounds
        /// Only happens when the spawner is above the bottom of the camera view
        /// </summary>
        private void TrySpawnNextWall()
        {
            if (transform.position.y >= mapController.BottomOfCameraView)
            {
                Bounds bounds = GetComponentInParent<Collider2D>().bounds;

                // x is random across the parent collider's bounds and y sits on their bottom edge.
                // GetComponentInParent also finds a collider on this object itself.
                Vector3 positionSpawn = new Vector3(UnityEngine.Random.Range(bounds.min.x, bounds.max.x), bounds.min.y, transform.position.z);
                wallsCreator.SpawnWall(positionSpawn, direction);

                spawnedNextWall = true;

                shouldTryDespawn = true;
            }
        }

        private void TryDespawn()
        {
            if (mapController == null)
            {
                mapController = SkiSingleton<MapController>.GetInstance();
            }
            if (mapController == null)
            {
                return;
            }
            // Example: with the player alive at y -50 and a top offset of 6, the wall is stored
            // once the spawner is at y -44 or higher.
            if (transform.position.y < mapController.TopOfCameraView)
            {
                return;
            }
            wallsCreator.StoreWall(transform.parent.gameObject);

            shouldTryDespawn = false;
        }

        private WallsCreator GetWallsCreator()
        {
            return SkiSingleton<WallsCreator>.GetInstance();
        }
    }
}
