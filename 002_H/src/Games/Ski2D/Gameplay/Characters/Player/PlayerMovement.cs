namespace H.Games.Ski2D.Gameplay.Characters.Player
{
    /// <summary>
    /// The player's movement; the player's boost is read through it.
    /// </summary>
    public class PlayerMovement : CharacterMovement
    {
    }
}
