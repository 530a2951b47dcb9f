/*
 * Drives one enemy skier after EnemiesController creates it: its collider starts disabled and is
 * on only while its x position is inside the walls creator's inner range, it swaps between moving
 * left and right at random intervals, and it runs the shared movement, drift and view updates each
 * unpaused frame. When the player's collider leaves its trigger while both are alive, it once
 * shows a near-miss bonus and scatters coins below the player.
 */
namespace H.Games.Ski2D.Gameplay.Characters.Enemy
{
    using System;
    using Auxiliaries;
    using Colliders;
    using Colliders.Objects;
    using Enums;
    using Extensions;
    using Gameplay.Score;
    using GameplayInput;
    using Prefabs;
    using Tags;
    using UnityEngine;
    using UserInterface;

    public class EnemyBehaviour : CharacterBehaviour
    {
        private Collider2D enemyCollider;

        private WallsCreator wallsCreator;

        [SerializeField] private float timeToChangeDirection;
        private float timeToNextChangeDirection;

        [SerializeField] private float bonusCoinsSpawnDistance;
        [SerializeField] private float bonusCoinsSpawnRange;
        [SerializeField] private int bonusCoinsSpawnAmount;
        /// <summary>
        /// Cleared after the first near miss, so each enemy gives the bonus at most once.
        /// </summary>
        private bool hasBonus = true;

        protected override void OnAwake()
        {
            base.OnAwake();
            this.enemyCollider = this.GetComponent<Collider2D>();
            enemyCollider.enabled = false;
            this.wallsCreator = WallsCreator.GetInstance();
            this.StartMoving();
        }

        /// <summary>
        /// Method is using for set velocity limits.
        /// </summary>
        /// <param name="verticalSpeedRange">Range of vertical speed.</param>
        /// <param name="maxHorizontalSpeed">Maximal horizontal speed.</param>
        public void SetVelocityLimits(MinMaxRange verticalSpeedRange, float maxHorizontalSpeed)
        {
            this.movement.verticalSpeedRange = verticalSpeedRange;
            this.movement.maxHorizontalSpeed = maxHorizontalSpeed;

            // The first direction swap comes after a random time between 0 and
            // timeToChangeDirection rather than at the same moment for every enemy.
            this.timeToNextChangeDirection = UnityEngine.Random.Range(0f, timeToChangeDirection);
        }

        /// <summary>
        /// Method is using for set starting velocity depending on direction from which enemy comes.
        /// </summary>
        /// <param name="startingDirection">Direction from which enemy comes.</param>
        public void SetStartingVelocity(DirectionType startingDirection)
        {
            Rigidbody2D rigidbody2D = GetComponent<Rigidbody2D>();

            // Vertical speed is negative, so the enemy moves down; one entering from the top gets
            // a random speed from its vertical range, one from any other side half of such a
            // speed.
            rigidbody2D.velocity = new Vector2(GetStartingHorizontalVelocity(startingDirection), startingDirection == DirectionType.Top ? -movement.verticalSpeedRange.GetRandom() : -movement.verticalSpeedRange.GetRandom() * 0.5f);
        }

        private float GetStartingHorizontalVelocity(DirectionType startingDirection)
        {
            // Example with a maximum horizontal speed of 4: from the left the x speed is 2 to 4
            // (moving right), from the right -2 to -4, and otherwise 0 to 2.
            switch (startingDirection)
            {
                case DirectionType.Left:
                    return UnityEngine.Random.Range(0.5f * movement.maxHorizontalSpeed, movement.maxHorizontalSpeed);
                case DirectionType.Right:
                    return -UnityEngine.Random.Range(0.5f * movement.maxHorizontalSpeed, movement.maxHorizontalSpeed);
                default:
                    return UnityEngine.Random.Range(0f, 0.5f * movement.maxHorizontalSpeed);
            }
        }

        private void Update()
        {
            if (this.IsDead || uiController.IsPaused)
            {
                return;
            }

            // The collider status is updated before the CanMove check, so it follows the position
            // even while the enemy cannot move.
            this.UpdateColliderStatus();

            if (this.CanMove && !uiController.IsPaused)
            {
                this.TryChangeDirection();
                this.UpdateMovement();
                this.movement.UpdateDriftVelocity();
                this.UpdateView();
            }
        }

        private void TryChangeDirection()
        {
            timeToNextChangeDirection -= Time.deltaTime;

            if (timeToNextChangeDirection <= 0)
            {
                timeToNextChangeDirection = UnityEngine.Random.Range(0f, timeToChangeDirection);
                // Any type other than MoveLeft, Forward included, becomes MoveLeft.
                movement.movementType = movement.movementType == MovementType.MoveLeft ? MovementType.MoveRight : MovementType.MoveLeft;
            }
        }

        /// <summary>
        /// Method is using for Update colliders status.
        /// </summary>
        private void UpdateColliderStatus()
        {
            // Outside wallsCreator.innerSpawningRange the collider is off, so no collision or
            // trigger events reach this enemy there.
            if (this.wallsCreator.innerSpawningRange.IsInRange(this.transform.position.x))
            {
                if (!this.enemyCollider.enabled)
                {
                    this.enemyCollider.enabled = true;
                }
            }
            else
            {
                if (this.enemyCollider.enabled)
                {
                    this.enemyCollider.enabled = false;
                }
            }
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            // A near miss: the player's collider leaves this enemy's trigger while neither of them
            // is dead.
            if (!IsDead && hasBonus && other.IsCollidingPlayer() && !other.GetComponent<Player.PlayerBehaviour>().IsDead)
            {
                ShowBonusText();
                SpawnCoins(other.gameObject);

                hasBonus = false;
            }
        }

        private void ShowBonusText()
        {
            GameplayUIController uiController = GameplayUIController.GetInstance();

            uiController.ShowBonus("NEAR MISS");
        }

        private void SpawnCoins(GameObject player)
        {
            ScoreController scoreController = ScoreController.GetInstance();
            GameplayPrefabs prefabsController = GameplayPrefabs.GetInstance();

            Vector3 playerPos = player.transform.position;

            // Coins land in a square of half-width bonusCoinsSpawnRange centred
            // bonusCoinsSpawnDistance below the player: with the player at (0, 10), distance 5 and
            // range 2, x is -2 to 2 and y is 3 to 7.
            float spawnCenterY = playerPos.y - bonusCoinsSpawnDistance;

            for (var i = 0; i < bonusCoinsSpawnAmount; i++)
            {
                Vector3 coinPos = new Vector3(UnityEngine.Random.Range(playerPos.x - bonusCoinsSpawnRange, playerPos.x + bonusCoinsSpawnRange), UnityEngine.Random.Range(spawnCenterY - bonusCoinsSpawnRange, spawnCenterY + bonusCoinsSpawnRange), playerPos.z);

                GameObject coin = prefabsController.SpawnObject(scoreController.coinPrefab, prefabsController.CurrentMiddleGroup.transform, coinPos);
                coin.GetComponent<CoinBehaviour>().canBeDestroyedOnSpawning = true;
            }
        }
    }
}
