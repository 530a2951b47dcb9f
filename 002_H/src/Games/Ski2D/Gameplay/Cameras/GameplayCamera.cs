using H.Games.Ski2D.Auxiliaries;
using H.Games.Ski2D.Gameplay.Characters.Player;
using UnityEngine;

namespace H.Games.Ski2D.Gameplay.Cameras
{
    /// <summary>
    /// The gameplay camera: it keeps the height it starts at above the player, so it follows the
    /// skier down the slope.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class GameplayCamera : SkiSingleton<GameplayCamera>
    {
        private Transform player;
        private float offset;

        private void Start()
        {
            this.player = PlayerBehaviour.GetInstance().transform;
            this.offset = this.transform.position.y - this.player.position.y;
        }

        private void LateUpdate()
        {
            if (this.player != null)
            {
                Vector3 position = this.transform.position;
                this.transform.position = new Vector3(position.x, this.player.position.y + this.offset, position.z);
            }
        }
    }
}
