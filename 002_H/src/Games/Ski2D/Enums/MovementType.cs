namespace H.Games.Ski2D.Enums
{
    /// <summary>
    /// Steering of a skier.
    /// </summary>
    public enum MovementType
    {
        MoveLeft,
        MoveRight,
        Forward
    }
}
