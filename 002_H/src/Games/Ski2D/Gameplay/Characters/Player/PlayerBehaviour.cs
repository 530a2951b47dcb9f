using H.Common;
using H.Games.Ski2D.Auxiliaries;

namespace H.Games.Ski2D.Gameplay.Characters.Player
{
    /// <summary>
    /// The player's skier: it holds its starting pose until the gameplay starts, then skis.
    /// </summary>
    public class PlayerBehaviour : CharacterBehaviour
    {
        /// <summary>
        /// The scene's player; null while the scene holds none.
        /// </summary>
        public static PlayerBehaviour GetInstance()
        {
            return SkiSingleton<PlayerBehaviour>.GetInstance();
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            HCommon.Game.OnGameplayStart += this.StartMoving;
        }

        private void Update()
        {
            if (!this.AlreadyStarted)
            {
                this.view.UpdateStartingPose();
            }
            else if (this.CanMove && !this.uiController.IsPaused)
            {
                this.UpdateMovement();
                this.movement.UpdateDriftVelocity();
                this.UpdateView();
            }
        }

        private void OnDestroy()
        {
            HCommon.Game.OnGameplayStart -= this.StartMoving;
        }
    }
}
