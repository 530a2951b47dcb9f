namespace H.Games.Ski2D.Tags
{
    /// <summary>
    /// Layers the game moves objects to.
    /// </summary>
    public enum LayersType
    {
        Ski,
        TopCollider
    }
}
