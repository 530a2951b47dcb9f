using H.Games.Ski2D.Enums;
using H.Games.Ski2D.Gameplay.Characters;
using UnityEngine;

namespace H.Games.Ski2D.Gameplay.GameplayInput
{
    /// <summary>
    /// The player's steering: each tap, while the skier is moving, switches between moving left
    /// and moving right.
    /// </summary>
    public class PlayerInput : MonoBehaviour
    {
        private CharacterBehaviour character;

        private void Awake()
        {
            this.character = this.GetComponent<CharacterBehaviour>();
        }

        private void Update()
        {
            if (Input.GetMouseButtonDown(0) && this.character.AlreadyStarted && !this.character.IsDead)
            {
                CharacterMovement movement = this.character.movement;
                movement.movementType = movement.movementType == MovementType.MoveLeft ? MovementType.MoveRight : MovementType.MoveLeft;
            }
        }
    }
}
