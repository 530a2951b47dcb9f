using System.Collections.Generic;
using H.Games.Ski2D.Auxiliaries;
using H.Games.Ski2D.Enums;
using H.Games.Ski2D.Gameplay.Characters.Enemy;
using H.Games.Ski2D.Gameplay.Colliders.Objects;
using H.Games.Ski2D.Gameplay.Map;
using H.Games.Ski2D.Gameplay.Score;
using UnityEngine;

namespace H.Games.Ski2D.Prefabs
{
    /// <summary>
    /// Spawns the walls along the slope, reusing the walls stored once passed. Each new wall is a
    /// step down the slope, where the map rolls its coin, bonus gate and enemy.
    /// </summary>
    public class WallsCreator : SkiSingleton<WallsCreator>
    {
        /// <summary>
        /// The x range between the walls, where coins are put and enemies collide.
        /// </summary>
        public MinMaxRange innerSpawningRange;

        [SerializeField]
        private GameObject wallPrefab;

        private readonly Stack<GameObject> storedWalls = new Stack<GameObject>();

        public void SpawnWall(Vector3 position, DirectionType direction)
        {
            GameObject wall = this.storedWalls.Count > 0 ? this.storedWalls.Pop() : Instantiate(this.wallPrefab);
            wall.transform.position = position;
            wall.SetActive(true);

            WallSpawner spawner = wall.GetComponentInChildren<WallSpawner>();
            spawner.direction = direction;
            spawner.Reset();

            this.SpawnSlopeObjects(position.y);
        }

        public void StoreWall(GameObject wall)
        {
            wall.SetActive(false);
            this.storedWalls.Push(wall);
        }

        /// <summary>
        /// Rolls a coin at a random x of the map and a bonus gate at a random x of the map at the
        /// height, and an enemy.
        /// </summary>
        private void SpawnSlopeObjects(float height)
        {
            ScoreController scoreController = ScoreController.GetInstance();
            MapController mapController = MapController.GetInstance();
            GameplayPrefabs prefabs = GameplayPrefabs.GetInstance();
            Transform group = prefabs.CurrentMiddleGroup.transform;

            if (scoreController.ShouldSpawnCoin())
            {
                prefabs.SpawnObject(scoreController.coinPrefab, group, new Vector3(Random.Range(mapController.LeftMapBorder, mapController.RightMapBorder), height, 0f));
            }

            if (scoreController.ShouldSpawnBonusGate())
            {
                GameObject gatePrefab = scoreController.bonusGatePrefabs[Random.Range(0, scoreController.bonusGatePrefabs.Length)];
                prefabs.SpawnObject(gatePrefab, group, new Vector3(Random.Range(mapController.LeftMapBorder, mapController.RightMapBorder), height, 0f));
            }

            EnemiesController.GetInstance().TrySpawnEnemy();
        }
    }
}
