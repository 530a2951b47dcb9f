namespace H.Games.Ski2D.Gameplay.Characters.Player.View
{
    /// <summary>
    /// Parts of the skier's view that the game turns or replaces.
    /// </summary>
    public enum PlayerPartType
    {
        SkisRoot,
        Scarf,
        Body
    }
}
