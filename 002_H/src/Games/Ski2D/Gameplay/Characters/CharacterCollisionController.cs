namespace H.Games.Ski2D.Gameplay.Characters
{
    using System;
    using Auxiliaries;
    using Colliders;
    using Colliders.Objects;
    using Player;
    using Player.View;
    using UnityEngine;

    public class CharacterCollisionController: MonoBehaviour
    {
        [HideInInspector]
        public Vector3 collisionPoint;

        private CharacterBehaviour characterBehaviour;

        private void Start()
        {
            this.OnStart();
        }

        protected virtual void OnStart()
        {
            this.characterBehaviour = base.GetComponent<CharacterBehaviour>();
        }

        /// <summary>
        /// Process collision depending on collision type.
        /// </summary>
        /// <param name="type">Type of collided collider.</param>
        /// <param name="collidedObject">Object which character collided with.</param>
        public void ProcessCollision(CollisionType type, GameObject collidedObject)
        {
            // Collisions are ignored before the run has started, after death, and when no
            // CharacterBehaviour was found on this object.
            var characterCanDie = this.characterBehaviour != null 
                                       && !this.characterBehaviour.IsDead 
                                       && this.characterBehaviour.AlreadyStarted;
            if (!characterCanDie)
            {
                return;
            }

            // The sound plays for every collision type that gets past the guard, including
            // non-fatal ones handled by the default branch.
            PlayCollisionSound(type);

            // Only the five listed obstacle types end the run; any other type leaves the character
            // alive.
            var isFatalCollision = true;
            switch (type)
            {
                case CollisionType.Tree:
                    this.ProcessTreeCollision();
                    break;
                case CollisionType.Stone:
                    this.ProcessStoneCollision();
                    break;
                case CollisionType.Crack:
                    this.ProcessCrackCollision();
                    break;
                case CollisionType.Wall:
                    this.ProcessWallCollision();
                    break;
                case CollisionType.Character:
                    this.ProcessCharacterCollision(collidedObject);
                    break;
                default:
                    isFatalCollision = false;
                    break;
            }

            // The per-type reaction runs first, so stopping, falling or fighting is already under
            // way when the death flag is set.
            if (isFatalCollision)
            {
                this.StartDeadAnimation(type);
            }
        }

        protected virtual void PlayCollisionSound(CollisionType type)
        {
        }

        /// <summary>
        /// Start dead animations.
        /// </summary>
        /// <param name="type">Type of collided collider.</param>
        protected virtual void StartDeadAnimation(CollisionType type)
        {
            // Setting IsDead here makes later collisions return early, so a second hit cannot
            // replay the reaction.
            this.characterBehaviour.IsDead = true;
            this.characterBehaviour.view.PlayHitEffect();
        }
        #region Collisions processing
        /// <summary>
        /// Process collision with tree.
        /// </summary>
        private void ProcessTreeCollision()
        {
            // Only a tree throws the skis off; the other obstacles keep them attached.
            characterBehaviour.StopCharacter();
            characterBehaviour.view.DisconnectSkis();
            characterBehaviour.view.Fall();
        }

        /// <summary>
        /// Process collision with stone.
        /// </summary>
        private void ProcessStoneCollision()
        {
            // A stone does not stop the character. High angular drag kills spin and drag 1 lets
            // the body slide to a halt.
            Rigidbody2D characterRigidbody = this.GetComponent<Rigidbody2D>();

            characterRigidbody.angularDrag = 60;
            characterRigidbody.drag = 1;

            characterBehaviour.view.Fall();
        }

        /// <summary>
        /// Process collision with cracks.
        /// </summary>
        private void ProcessCrackCollision()
        {
            // The skis root is tipped 90 degrees around the negative X axis, which looks like the
            // skis dropping into the crack.
            this.characterBehaviour.StopCharacter();
            this.characterBehaviour.view.RotateByPart(PlayerPartType.SkisRoot, new Vector3(-1, 0, 0), 90f);
        }

        /// <summary>
        /// Process collision with wall.
        /// </summary>
        private void ProcessWallCollision()
        {
            this.characterBehaviour.StopCharacter();
            this.characterBehaviour.view.Fall();
        }

        /// <summary>
        /// Process collision with characters
        /// </summary>
        /// <param name="otherCharacter">Character which was collided.</param>
        private void ProcessCharacterCollision(GameObject otherCharacter)
        {
            // Both characters usually run this handler; the first, while the other is not dead yet,
            // reparents both into one fight object and removes their rigidbodies.
            characterBehaviour.StopCharacter();
            characterBehaviour.view.Fall();
            if (!otherCharacter.GetComponent<CharacterBehaviour>().IsDead)
            {
                characterBehaviour.view.PlayFightEffect(otherCharacter);
            }
        }
        #endregion

        #region Collider areas
        /// <summary>
        /// Method is invoking when character enters collider area.
        /// </summary>
        /// <param name="type">Type of collided collider.</param>
        public void EnterArea(CollisionType type)
        {
            // Only ice changes state on entering or leaving an area; every other area type is
            // ignored.
            switch (type)
            {
                case CollisionType.Ice:
                    characterBehaviour.movement.IsMovingOnIce = true;
                    break;
            }
        }

        /// <summary>
        /// Method is invoking when character exit collider area.
        /// </summary>
        /// <param name="type">Type of collided collider.</param>
        public void ExitArea(CollisionType type)
        {
            switch (type)
            {
                case CollisionType.Ice:
                    characterBehaviour.movement.IsMovingOnIce = false;
                    break;
            }
        }
        #endregion
    }
}
