using System.Collections.Generic;
using System.Linq;
using H.Games.Ski2D.Gameplay.Characters;
using H.Games.Ski2D.Gameplay.Characters.Player;
using H.Games.Ski2D.Gameplay.Colliders.Specials;
using UnityEngine;

namespace H.Games.Ski2D.Gameplay.Colliders
{
    /// <summary>
    /// Collision helpers of the slope's objects.
    /// </summary>
    public static class CollidersUtility
    {
        /// <summary>
        /// True when the collider is the player's.
        /// </summary>
        public static bool IsCollidingPlayer(this Collider2D collider)
        {
            return collider.GetComponent<PlayerBehaviour>() != null;
        }

        /// <summary>
        /// Hands a collision to the skier, when the object is one; a living skier's collision
        /// point is the place it was hit.
        /// </summary>
        public static void HitCharacter(GameObject character, CollisionType type, GameObject collidedObject)
        {
            CharacterCollisionController collisionController = character.GetComponent<CharacterCollisionController>();
            if (collisionController == null)
            {
                return;
            }

            if (!character.GetComponent<CharacterBehaviour>().IsDead)
            {
                collisionController.collisionPoint = character.transform.position;
            }

            collisionController.ProcessCollision(type, collidedObject);
        }

        /// <summary>
        /// Puts a pooled object back in its pool, else destroys it.
        /// </summary>
        public static void DestroyOrStoreInPool(GameObject gameObject)
        {
            BasicCollider basicCollider = gameObject.GetComponent<BasicCollider>();
            if (basicCollider != null && basicCollider.CanBeStoredInPool)
            {
                basicCollider.StoreInPool();
            }
            else
            {
                Object.Destroy(gameObject);
            }
        }

        /// <summary>
        /// The other objects whose colliders overlap the object's colliders.
        /// </summary>
        public static IEnumerable<GameObject> GetOverlapedColliders(GameObject gameObject)
        {
            Collider2D[] own = gameObject.GetComponentsInChildren<Collider2D>();
            return Object.FindObjectsOfType<Collider2D>()
                .Where(other => other.enabled && !own.Contains(other) && own.Any(collider => Overlap(collider.bounds, other.bounds)))
                .Select(other => other.gameObject)
                .Distinct()
                .ToList();
        }

        /// <summary>
        /// Clears the place where an object spawns: an object that may be removed on spawning is
        /// removed itself when it lands on anything; otherwise it removes what may be removed
        /// under it. Objects marked NotDestroyableOnRespawnPlow are never in the way.
        /// </summary>
        public static void OverlapedCollidersDetecting(GameObject gameObject, bool canBeDestroyedOnSpawning, IEnumerable<GameObject> overlapedColliders)
        {
            foreach (GameObject other in overlapedColliders.Where(other => other != null && other.GetComponent<NotDestroyableOnRespawnPlow>() == null))
            {
                BasicCollider otherCollider = other.GetComponent<BasicCollider>();
                if (canBeDestroyedOnSpawning)
                {
                    DestroyOrStoreInPool(gameObject);
                    return;
                }

                if (otherCollider != null && otherCollider.canBeDestroyedOnSpawning)
                {
                    DestroyOrStoreInPool(other);
                }
            }
        }

        private static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;
        }
    }
}
