using H.Games.Ski2D.Auxiliaries;
using H.Games.Ski2D.Gameplay.Cameras;
using H.Games.Ski2D.Gameplay.Characters;
using H.Games.Ski2D.Gameplay.Characters.Player;
using System.Collections;
using UnityEngine;

namespace H.Games.Ski2D.Gameplay.Map
{
    /// <summary>
    /// Holds the camera's vertical reach relative to the player and the horizontal map borders
    /// derived from the camera width.
    /// </summary>
    public class MapController : SkiSingleton<MapController>, IPlayerSetter
    {
        private PlayerBehaviour playerBehaviour;
        private MinMaxRange verticalCameraOffset;
        public float mapSizeFactor = 1.0f; // The size of the map is determinated by the distance of the camera at the top of the content with scaling applied

        /// <summary>
        /// Set to true only when the map size has been calculated
        /// </summary>
        [HideInInspector]
        public bool SizeCalculated { get; private set; }

        /// <summary>
        /// Only for map spawning
        /// </summary>
        [HideInInspector]
        public float TopOfCameraView
        {
            get
            {
                // With no player found, both view edges read as 0.
                if (!TrySearchPlayer())
                {
                    return 0;
                }
                if (!playerBehaviour.IsDead)
                {
                    return playerBehaviour.transform.position.y + verticalCameraOffset.Max;
                }
                // After death the view is measured from the collision point instead of the
                // player's transform.
                return playerBehaviour.GetComponent<CharacterCollisionController>().collisionPoint.y + verticalCameraOffset.Max;
            }
        }

        /// <summary>
        /// Only for map spawning
        /// </summary>
        [HideInInspector]
        public float BottomOfCameraView
        {
            get
            {
                if (!TrySearchPlayer())
                {
                    return 0;
                }
                if (!playerBehaviour.IsDead)
                {
                    return playerBehaviour.transform.position.y + verticalCameraOffset.Min;
                }
                return playerBehaviour.GetComponent<CharacterCollisionController>().collisionPoint.y + verticalCameraOffset.Min;
            }
        }

        [HideInInspector]
        public float LeftMapBorder { get; private set; }

        [HideInInspector]
        public float RightMapBorder { get; private set; }

        private bool TrySearchPlayer()
        {
            if (!IsPlayerSet)
            {
                // Search player
                PlayerBehaviour player = PlayerBehaviour.GetInstance();
                if (player == null)
                {
                    // It has not been possible for some reason
                    return false;
                }
                else
                {
                    SetPlayer(player);
                }

            }
            return true;
        }

        private IEnumerator Start()
        {
            // The short delay lets the player initialise before offsets are measured.
            yield return new WaitForSeconds(0.1f);
            if (!IsPlayerSet)
            {
                PlayerBehaviour player = PlayerBehaviour.GetInstance();
                SetPlayer(player);
            }
        }

        public bool IsPlayerSet
        {
            get
            {
                return playerBehaviour != null && !object.ReferenceEquals(playerBehaviour.gameObject, null);
            }
        }

        /// <summary>
        /// Every assignment recomputes the offsets, so they follow the camera and player placement
        /// at that moment.
        /// </summary>
        public void SetPlayer(PlayerBehaviour playerBehaviour)
        {
            this.playerBehaviour = playerBehaviour;
            CalculateOffsets();
        }

        /// <summary>
        /// Calculates the range between the top of camera and player to know the top and bottom
        /// They will be used to know when a wall should spawn or despawn
        /// This is done at the start of the execution or when the device is rotated
        /// </summary>
        public void CalculateOffsets()
        {
            // When no player is set, this hands off to SetPlayer, which calls back here; with no
            // player found, the offsets wait for the next call.
            if (!IsPlayerSet)
            {
                // Search player
                PlayerBehaviour player = PlayerBehaviour.GetInstance();
                if (player != null)
                {
                    SetPlayer(player);
                }
                return;
            }

            GameplayCamera gameplayCamera = SkiSingleton<GameplayCamera>.GetInstance();
            GameObject mainCamera = gameplayCamera.gameObject;
            Camera camera = mainCamera.GetComponent<Camera>();

            Vector3 lowerLeftScreenWorldPoint = camera.ScreenToWorldPoint(new Vector3(0, 0, -mainCamera.transform.position.z));
            Vector3 upperRightScreenWorldPoint = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, -mainCamera.transform.position.z));
            Vector3 playerPos = playerBehaviour.transform.position;

            // Offsets are relative to the player, so the view edges follow the player as it moves.
            verticalCameraOffset = new MinMaxRange(
                lowerLeftScreenWorldPoint.y - playerPos.y,
                upperRightScreenWorldPoint.y - playerPos.y
            );

            // Calculates the map size for spawn or not the bonus gates
            float cameraWidth = upperRightScreenWorldPoint.x - lowerLeftScreenWorldPoint.x;
            // Example: width 10 with a factor of 1.5 gives 2.5 extra per side, so the borders are
            // -7.5 and 7.5.
            float factorSpace = cameraWidth * (mapSizeFactor - 1.0f) * 0.5f;

            LeftMapBorder = -cameraWidth * 0.5f - factorSpace;
            RightMapBorder = cameraWidth * 0.5f + factorSpace;

            SizeCalculated = true;
        }
    }
}
