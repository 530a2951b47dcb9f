namespace H.Games.Ski2D.Tags
{
    /// <summary>
    /// Tags the game looks objects up by.
    /// </summary>
    public enum TagType
    {
        IceTrail
    }
}
