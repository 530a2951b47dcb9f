/*
 * Spawns enemy skiers at random moments: TrySpawnEnemy asks for a chance roll, picks one of the
 * configured ranges and a random screen point in it, shows an arrow there, and starts a coroutine
 * that waits the same delay before creating the enemy. The coroutine turns the screen point into a
 * world point, parents a random enemy prefab under the current middle group, and scales the
 * player's speed limits by one random factor per enemy.
 */
namespace H.Games.Ski2D.Gameplay.Characters.Enemy
{
    using System;
    using System.Collections;
    using Auxiliaries;
    using Cameras;
    using Enums;
    using Prefabs;
    using UnityEngine;
    using Player;
    using UserInterface;

    public class EnemiesController : SkiSingleton<EnemiesController>
    {
        /// <summary>
        /// One place an enemy can enter from: a rectangle whose coordinates are scaled by the
        /// screen size, and the side it comes from, which also sets its starting velocity.
        /// </summary>
        [Serializable] public class EnemiesSpawningRange
        {
            public Rect range;
            public DirectionType direction;
        }

        [SerializeField] private EnemiesSpawningRange[] spawningRanges;
        [SerializeField] private float spawningChance;
        [SerializeField] private float spawningDelay;

        [SerializeField] private GameObject[] enemiesPrefabs;

        [SerializeField] private MinMaxRange velocityFactorDeviation;

        private GameplayUIController uiController;

        /// <summary>
        /// Method is using for try spawn enemy.
        /// </summary>
        public void TrySpawnEnemy()
        {
            if (!this.ShouldSpawnEnemy())
            {
                return;
            }

            EnemiesSpawningRange spawningRange = this.spawningRanges[UnityEngine.Random.Range(0, this.spawningRanges.Length)];
            // Rect values act as screen fractions: x from 0.1 to 0.3 on a 1000-pixel-wide screen
            // gives an x between 100 and 300 pixels.
            var screenPoint = new Vector2(UnityEngine.Random.Range(spawningRange.range.min.x, spawningRange.range.max.x) * Screen.width, UnityEngine.Random.Range(spawningRange.range.min.y, spawningRange.range.max.y) * Screen.height);

            // The controller fetched here is also the one the coroutine reads while waiting.
            if (uiController == null)
            {
                uiController = GameplayUIController.GetInstance();
            }
            uiController.ShowArrow(screenPoint, spawningRange.direction, this.spawningDelay);

            StartCoroutine(this.SpawnEnemyWithDelay(this.spawningDelay, screenPoint, spawningRange.direction));
        }

        /// <summary>
        /// Method is using for detect if should spawn the enemy.
        /// </summary>
        /// <returns>Returns flag which defines if should spawn enemy.</returns>
        private bool ShouldSpawnEnemy()
        {
            return Mathematica.IsInRandomRoll(this.spawningChance, 100f);
        }

        /// <summary>
        /// Method is using for spawning enemy with delay.
        /// </summary>
        /// <param name="delay">Time to spawn enemy.</param>
        /// <param name="screenPoint">Point on screen where enemy will be spawned.</param>
        /// <param name="startingDirection">Direction from which enemy comes.</param>
        private IEnumerator SpawnEnemyWithDelay(float delay, Vector2 screenPoint, DirectionType startingDirection)
        {
            float currentWaitingTime = 0f;
            // Only unpaused frame time counts, so pausing stretches the real wait instead of
            // letting the enemy appear during the pause.
            while (currentWaitingTime < delay)
            {
                if (!uiController.IsPaused)
                {
                    currentWaitingTime += Time.deltaTime;
                }
                yield return null;
            }

            Camera mainCamera = GameplayCamera.GetInstance().GetComponent<Camera>();
            // The z value is the distance in front of the camera, so the camera's distance to z =
            // 0 puts the enemy on that plane for a camera facing along z.
            Vector3 spawningPoint = mainCamera.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, -mainCamera.transform.position.z));

            var prefabsController = GameplayPrefabs.GetInstance();
            GameObject enemyPrefab = this.enemiesPrefabs[UnityEngine.Random.Range(0, this.enemiesPrefabs.Length)];
            GameObject enemyObject = GameObject.Instantiate(enemyPrefab, spawningPoint, Quaternion.identity);

            enemyObject.transform.SetParent(prefabsController.CurrentMiddleGroup.transform);
            var enemyBehaviour = enemyObject.GetComponent<EnemyBehaviour>();

            float velocityFactor = this.velocityFactorDeviation.GetRandom();

            var playerBehaviour = PlayerBehaviour.GetInstance();
            var playerMovement = playerBehaviour.movement;

            // Example: a factor of 1.2 and a player vertical range of 5 to 10 give the enemy 6 to
            // 12, and a player maximum horizontal speed of 4 gives 4.8.
            enemyBehaviour.SetVelocityLimits(
                new MinMaxRange(playerMovement.verticalSpeedRange.Min * velocityFactor, playerMovement.verticalSpeedRange.Max * velocityFactor),
                playerMovement.maxHorizontalSpeed * velocityFactor);
            enemyBehaviour.SetStartingVelocity(startingDirection);
        }
    }
}
