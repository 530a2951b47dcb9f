using H.Games.Ski2D.Auxiliaries;
using H.Games.Ski2D.Gameplay.Characters;
using H.Games.Ski2D.Gameplay.Characters.Player;
using UnityEngine;

namespace H.Games.Ski2D.Gameplay.Cameras
{
    /// <summary>
    /// The gameplay camera: it keeps the height it starts at above the player, so it follows the
    /// skier down the slope; after death it stays above the collision point, where MapController
    /// measures the view from.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class GameplayCamera : SkiSingleton<GameplayCamera>
    {
        private PlayerBehaviour player;
        private float offset;

        private void Start()
        {
            this.player = PlayerBehaviour.GetInstance();
            this.offset = this.transform.position.y - this.player.transform.position.y;
        }

        private void LateUpdate()
        {
            if (this.player != null)
            {
                float playerY = this.player.IsDead ? this.player.GetComponent<CharacterCollisionController>().collisionPoint.y : this.player.transform.position.y;
                Vector3 position = this.transform.position;
                this.transform.position = new Vector3(position.x, playerY + this.offset, position.z);
            }
        }
    }
}
