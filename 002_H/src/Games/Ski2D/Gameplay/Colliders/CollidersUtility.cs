using System.Collections.Generic;
using System.Linq;
using H.Games.Ski2D.Gameplay.Characters;
using H.Games.Ski2D.Gameplay.Characters.Player;
using H.Games.Ski2D.Gameplay.Colliders.Groups;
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

        /// <summary>
        /// The respawn plow: removes the active objects of the slope's collider groups that lie
        /// from the bottom to the top height (obstacles, coins, enemies and their fights), except
        /// the ones marked NotDestroyableOnRespawnPlow.
        /// </summary>
        public static void RespawnPlow(float bottom, float top)
        {
            foreach (ColliderGroupBase group in Object.FindObjectsOfType<ColliderGroupBase>())
            {
                for (int i = group.transform.childCount - 1; i >= 0; i--)
                {
                    GameObject child = group.transform.GetChild(i).gameObject;
                    float y = child.transform.position.y;
                    if (child.activeSelf && y >= bottom && y <= top && child.GetComponent<NotDestroyableOnRespawnPlow>() == null)
                    {
                        // Off at once, so the skier does not touch it before the end of the frame.
                        child.SetActive(false);
                        DestroyOrStoreInPool(child);
                    }
                }
            }
        }

        private static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;
        }
    }
}
