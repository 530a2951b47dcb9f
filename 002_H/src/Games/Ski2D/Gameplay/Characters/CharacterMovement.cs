namespace H.Games.Ski2D.Gameplay.Characters
{
    using System;
    using Auxiliaries;
    using Enums;
    using GameplayInput;
    using Player;
    using UnityEngine;

    [Serializable]
    public class CharacterMovement : MonoBehaviour
    {
        [HideInInspector]
        public MovementType movementType;

        private CharacterBehaviour characterBehaviour;
        private Rigidbody2D characterRigidbody;
        private bool isBoostEnabled;
        private bool isMovingOnIce;

        [SerializeField]
        private float iceHorizontalVelocityFactor;

        public MinMaxRange verticalSpeedRange;
        [SerializeField] private float verticalSpeedChangeFactor;
        [SerializeField] private float secondsToVerticalSpeedIncreasing;
        [SerializeField] private float boostIncreasingSpeedFactor;
        [SerializeField] private float minHorizontalChangeSpeed; // Pix/time unit
        public float maxHorizontalSpeed; // Pix/time unit
        [SerializeField] protected float horizontalSpeedChangeFactor; // %/time unit
        [SerializeField] private float velocityDecreasingOnDrift; // %/time unit
        private bool wasDrifting;

        /// <summary>
        /// Holds the time the last drift ended. It starts at float.MinValue, so a check of elapsed
        /// time since a drift passes before any drift has happened.
        /// </summary>
        public float EndDriftingTime = float.MinValue;

        #region Fields and properties
        /// <summary>
        /// Gets flag defining if boost process is activated.
        /// </summary>
        public bool IsBoostEnabled
        {
            get
            {
                return this.isBoostEnabled;
            }
        }

        /// <summary>
        /// Gets or sets flag defining if character is moving on ice.
        /// </summary>
        [HideInInspector]
        public bool IsMovingOnIce
        {
            get
            {
                return this.isMovingOnIce;
            }
            set
            {
                // When leaving ice, IsBackFromIce is raised only if the character really was on
                // ice, so the view eases back instead of snapping. Trails are detached even when
                // it was not.
                if (value)
                {
                    this.characterBehaviour.view.AddIceTrail();
                }
                else
                {
                    if (this.isMovingOnIce)
                    {
                        this.IsBackFromIce = true;
                    }

                    this.characterBehaviour.view.RemoveIceTrails();
                }

                this.isMovingOnIce = value;
            }
        }

        /// <summary>
        /// Gets or sets flag defining if character is back from ice.
        /// </summary>
        [HideInInspector]
        public bool IsBackFromIce { get; set; }
        #endregion

        /// <summary>
        /// Method is using for prepare component's fields.
        /// </summary>
        /// <param name="characterBehaviour">Behaviour of our character.</param>
        public virtual void Prepare(CharacterBehaviour characterBehaviour)
        {
            this.characterBehaviour = characterBehaviour;
            this.characterRigidbody = characterBehaviour.GetComponent<Rigidbody2D>();

            this.movementType = MovementType.MoveRight;
        }

        /// <summary>
        /// Method is using for updating vertical velocity.
        /// </summary>
        public void UpdateVerticalVelocity()
        {
            float targetVertSpeed = Mathf.Abs(this.characterRigidbody.velocity.y);
            // With boost the increase is multiplied by boostIncreasingSpeedFactor, and without
            // boost it is not. Example: speed 10, factor 0.5, dt 0.02, boost factor 2 gives +0.2
            // with boost and +0.1 without it.
            var speedIncrease = this.isBoostEnabled
                ? targetVertSpeed * this.verticalSpeedChangeFactor * Time.deltaTime * this.boostIncreasingSpeedFactor
                : targetVertSpeed * this.verticalSpeedChangeFactor * Time.deltaTime;
            // The vertical speed is read as a magnitude and written back negative, so the
            // character always moves down the screen.
            this.characterRigidbody.velocity = new Vector2(this.characterRigidbody.velocity.x, this.ClampVerticalSpeed(targetVertSpeed + speedIncrease));
        }

        /// <summary>
        /// Method is using for clamp vertical speed.
        /// </summary>
        /// <param name="speed">Vertical speed which should be clamped.</param>
        /// <returns>Clamped speed.</returns>
        private float ClampVerticalSpeed(float speed)
        {
            // The result is negated, so the skier travels down. During boost the upper limit is
            // Max times the boost factor; for example Max 8 with factor 1.5 gives 12.
            return -Mathf.Clamp(speed, this.verticalSpeedRange.Min, this.isBoostEnabled ? this.verticalSpeedRange.Max * this.boostIncreasingSpeedFactor : this.verticalSpeedRange.Max);
        }

        /// <summary>
        /// Method is using for updating horizontal veolocity.
        /// </summary>
        public void UpdateHorizontalVelocity()
        {
            this.characterRigidbody.velocity = this.CalculateHorizontalVelocity(this.characterRigidbody.velocity, isMovingOnIce ? iceHorizontalVelocityFactor : 1f);
        }

        /// <summary>
        /// Method is using for calculating horizontal velocity.
        /// </summary>
        /// <param name="velocity">Current velocity which will be changed.</param>
        /// <param name="velocityFactor">Factor of velocity (could be used for ice effect and others similar effects).</param>
        /// <returns>Calculated velocity.</returns>
        private Vector2 CalculateHorizontalVelocity(Vector2 velocity, float velocityFactor)
        {
            // In forward mode a horizontal velocity already at about zero is returned unchanged,
            // so the braking step runs only while there is sideways motion.
            return this.movementType == MovementType.Forward
                ? Mathf.Approximately(velocity.x, 0) ? velocity : this.CalculateForwardMovementVelocity(velocity, velocityFactor)
                : this.CalculateSideMovementVelocity(this.movementType, velocity, velocityFactor);
        }


        /// <summary>
        /// Method is using for calculating horizontal velocity using forward move type.
        /// </summary>
        /// <param name="currentVelocity">Current velocity which will be changed.</param>
        /// <param name="velocityFactor">Factor of velocity (could be used for ice effect and others similar effects).</param>
        /// <returns>Calculated velocity.</returns>
        private Vector2 CalculateForwardMovementVelocity(Vector2 currentVelocity, float velocityFactor)
        {
            // This brakes in proportion to the current speed and never passes zero. Example: x 5,
            // dt 0.02, factor 0.5, 20 gives a 1 per frame reduction.
            var speedChange = currentVelocity.x * Time.deltaTime * this.horizontalSpeedChangeFactor * velocityFactor * 20f;
            return new Vector2(currentVelocity.x > 0 ? Mathf.Max(0, currentVelocity.x - speedChange) : Mathf.Min(0, currentVelocity.x - speedChange), currentVelocity.y);
        }

        /// <summary>
        /// Method is using for calculating horizontal velocity using side move type (move left or move right).
        /// </summary>
        /// <param name="type">Move type.</param>
        /// <param name="currentVelocity">Current velocity which will be changed.</param>
        /// <param name="velocityFactor">Factor of velocity (could be used for ice effect and others similar effects).</param>
        /// <returns>Calculated velocity.</returns>
        private Vector2 CalculateSideMovementVelocity(MovementType type, Vector2 currentVelocity, float velocityFactor)
        {
            // The step is either proportional to the current speed or the minimum step, whichever
            // is larger, so steering from a standstill still accelerates. Both are scaled by the
            // ice factor.
            float speedChange = Mathf.Max(Mathf.Abs(currentVelocity.x) * Time.deltaTime * this.horizontalSpeedChangeFactor * velocityFactor, minHorizontalChangeSpeed * velocityFactor);
            return new Vector2(type == MovementType.MoveLeft ? Mathf.Max(currentVelocity.x - speedChange, -this.maxHorizontalSpeed) : Mathf.Min(currentVelocity.x + speedChange, this.maxHorizontalSpeed), currentVelocity.y);
        }

        /// <summary>
        /// Method is using for updating drift velocity.
        /// </summary>
        public void UpdateDriftVelocity()
        {
            Vector2 currentVelocity = this.characterRigidbody.velocity;

            // Drift braking is skipped while boosting, so a boost is not slowed by drifting.
            if (this.IsDrifting() && !isBoostEnabled)
            {
                currentVelocity.y = Mathf.Abs(currentVelocity.y);
                // velocityDecreasingOnDrift is a fraction removed per call and is not scaled by
                // deltaTime. For example, 0.1 turns 10 into 9.
                currentVelocity.y -= (currentVelocity.y * this.velocityDecreasingOnDrift);
                currentVelocity.y = this.ClampVerticalSpeed(currentVelocity.y);
            }

            this.characterRigidbody.velocity = currentVelocity;
        }

        /// <summary>
        /// Method is using for detect if character moves in drifting state.
        /// That's mean if he wears skis, but has horizontal velocity in different direction
        /// than our move type.
        /// </summary>
        /// <returns>Returns true if character drifting.</returns>
        public bool IsDrifting()
        {
            if (this.characterRigidbody == null)
            {
                return false;
            }

            // Drifting means the horizontal velocity points against the chosen steering side.
            // Forward mode never counts as drifting.
            bool isDrifting =
                this.movementType == MovementType.MoveLeft && this.characterRigidbody.velocity.x > 0 ||
                this.movementType == MovementType.MoveRight && this.characterRigidbody.velocity.x < 0;

            // This call has a side effect: EndDriftingTime is stamped on the first call after a
            // drift stops, so the method must be polled every frame.
            if (!isDrifting && wasDrifting)
            {
                EndDriftingTime = Time.time;
            }

            wasDrifting = isDrifting;

            return wasDrifting;
        }

        /// <summary>
        /// Activate or deactivate boost state.
        /// </summary>
        /// <param name="isActive">Boost enabled flag.</param>
        public void SetBoost(bool isActive)
        {
            this.isBoostEnabled = isActive;
        }
    }
}
