/*
 * Makes a trigger area that marks characters as on ice: entering or leaving calls the character's
 * CharacterCollisionController with CollisionType.Ice. On start, when overlap checks are enabled,
 * the area removes itself if another child of its group already holds an IceArea. It also removes
 * itself if it overlaps another IceArea that is still attached to a parent. Otherwise it passes
 * its overlaps to CollidersUtility.OverlapedCollidersDetecting.
 */
using H.Games.Ski2D.Gameplay.Characters;
using System.Collections.Generic;
using UnityEngine;

namespace H.Games.Ski2D.Gameplay.Colliders.Objects
{
    public class IceArea : BasicCollider
    {
        protected override void OnStart()
        {
            SetBaseValues();

            // With overlap checks off, none of the duplicate checks run and the area stays.
            if (!getOverlapedCollidersOnStart) return;

            if (IsGroupAlreadySpawnedIceArea())
            {
                DestroyThisObject();
                return;
            }

            // The list is computed once and reused in the hand-off below.
            IEnumerable<GameObject> overlappedColliders = CollidersUtility.GetOverlapedColliders(gameObject);

            foreach (GameObject obj in overlappedColliders)
            {
                if (obj != gameObject)
                {
                    // An area already unparented for destruction no longer counts.
                    if (obj.GetComponent<IceArea>() != null && obj.transform.parent != null)
                    {
                        DestroyThisObject();
                        return;
                    }
                }
            }

            CollidersUtility.OverlapedCollidersDetecting(gameObject, canBeDestroyedOnSpawning, overlappedColliders);
        }

        /// <summary>
        /// Checks siblings and their descendants, skipping this object. Any IceArea found there
        /// counts, even one on a sibling's child.
        /// </summary>
        private bool IsGroupAlreadySpawnedIceArea()
        {
            Transform groupObject = transform.parent;
            for (int i = 0; i < groupObject.childCount; i++)
            {
                Transform obj = groupObject.GetChild(i);
                if (obj.gameObject != gameObject)
                {
                    if (obj.GetComponentInChildren<IceArea>() != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void DestroyThisObject()
        {
            // Unparenting first takes the area out of its group at once, because Destroy only
            // takes effect at the end of the frame. Later checks that count group children or
            // parented areas then ignore it.
            transform.SetParent(null);
            Destroy(gameObject);
        }

        private void SetBaseValues()
        {
            canBeDestroyedOnSpawning = false;
            collisionType = CollisionType.Ice;
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            // Objects without a CharacterCollisionController are ignored.
            CharacterCollisionController characterCollision = other.gameObject.GetComponent<CharacterCollisionController>();
            if (characterCollision != null)
            {
                characterCollision.EnterArea(collisionType);
            }
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            CharacterCollisionController characterCollision = other.gameObject.GetComponent<CharacterCollisionController>();
            if (characterCollision != null)
            {
                characterCollision.ExitArea(collisionType);
            }
        }

    }
}
