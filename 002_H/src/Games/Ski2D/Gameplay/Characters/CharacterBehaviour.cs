using H.Games.Ski2D.Enums;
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

        private Transform startingParent;
        private float startingDrag;
        private float startingAngularDrag;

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
            this.startingParent = this.transform.parent;
            this.startingDrag = this.GetComponent<Rigidbody2D>().drag;
            this.startingAngularDrag = this.GetComponent<Rigidbody2D>().angularDrag;
        }

        /// <summary>
        /// Gets a crashed skier back up at the position: out of any fight, standing on its skis,
        /// its body back in physics with its starting drag (a stone changes it), moving straight
        /// downhill from the low end of its speed range until it steers.
        /// </summary>
        public void Respawn(Vector3 position)
        {
            this.transform.SetParent(this.startingParent);
            this.transform.position = position;
            this.view.StandUp();
            Rigidbody2D body = this.GetComponent<Rigidbody2D>();
            if (body == null)
            {
                // A fight took the body out of physics; the slope is seen from above, so no gravity.
                body = this.gameObject.AddComponent<Rigidbody2D>();
                body.gravityScale = 0f;
                this.movement.Prepare(this);
                this.view.Prepare(this.gameObject);
            }

            body.drag = this.startingDrag;
            body.angularDrag = this.startingAngularDrag;
            body.velocity = new Vector2(0f, -this.movement.verticalSpeedRange.Min);
            this.movement.movementType = MovementType.Forward;
            this.IsDead = false;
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
