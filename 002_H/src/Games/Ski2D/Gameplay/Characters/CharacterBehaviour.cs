using H.Games.Ski2D.Gameplay.Colliders;
using H.Games.Ski2D.UserInterface;
using UnityEngine;

namespace H.Games.Ski2D.Gameplay.Characters
{
    /// <summary>
    /// A skier: prepares its movement and view on Awake, and its subclasses drive them each frame
    /// once it has started moving.
    /// </summary>
    public class CharacterBehaviour : MonoBehaviour
    {
        public CharacterView view;

        [HideInInspector]
        public CharacterMovement movement;

        protected GameplayUIController uiController;

        public bool IsDead { get; set; }

        /// <summary>
        /// Set by StartMoving; until then collisions are ignored and the skier holds its pose.
        /// </summary>
        public bool AlreadyStarted { get; private set; }

        protected bool CanMove
        {
            get { return this.AlreadyStarted && !this.IsDead; }
        }

        private void Awake()
        {
            this.OnAwake();
        }

        protected virtual void OnAwake()
        {
            this.uiController = GameplayUIController.GetInstance();
            this.movement = this.GetComponent<CharacterMovement>();
            this.movement.Prepare(this);
            this.view.Prepare(this.gameObject);
        }

        protected void StartMoving()
        {
            this.AlreadyStarted = true;
        }

        /// <summary>
        /// Takes all speed away.
        /// </summary>
        public void StopCharacter()
        {
            this.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }

        protected void UpdateMovement()
        {
            this.movement.UpdateVerticalVelocity();
            this.movement.UpdateHorizontalVelocity();
        }

        /// <summary>
        /// Faces the view along the velocity and plays the drift and ice effects while they apply.
        /// IsDrifting is polled every frame, as its end-of-drift stamp needs.
        /// </summary>
        protected void UpdateView()
        {
            this.view.FaceToVelocityVector();
            if (this.movement.IsDrifting())
            {
                this.view.TrySetDriftEffects();
            }

            if (this.movement.IsMovingOnIce)
            {
                this.view.TrySetIceEffect();
            }
        }

        /// <summary>
        /// Skiers hit each other when one touches the other's body, a collider on a child of the
        /// skier (a skier's own collider around it only notices a near miss). Both take the hit,
        /// and only while both are moving.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D other)
        {
            CharacterBehaviour otherCharacter = other.GetComponentInParent<CharacterBehaviour>();
            if (otherCharacter != null && otherCharacter != this && other.GetComponent<CharacterBehaviour>() == null && this.CanMove && otherCharacter.CanMove)
            {
                CollidersUtility.HitCharacter(this.gameObject, CollisionType.Character, otherCharacter.gameObject);
                CollidersUtility.HitCharacter(otherCharacter.gameObject, CollisionType.Character, this.gameObject);
            }
        }
    }
}
