namespace H.Games.Ski2D.Gameplay.Characters.Player
{
    /// <summary>
    /// A component that follows the player once it is handed the player.
    /// </summary>
    public interface IPlayerSetter
    {
        bool IsPlayerSet { get; }

        void SetPlayer(PlayerBehaviour playerBehaviour);
    }
}
