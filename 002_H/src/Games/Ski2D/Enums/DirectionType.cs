namespace H.Games.Ski2D.Enums
{
    /// <summary>
    /// Side of the screen something comes from.
    /// </summary>
    public enum DirectionType
    {
        Top,
        Left,
        Right
    }
}
