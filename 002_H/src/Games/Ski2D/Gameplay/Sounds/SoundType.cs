namespace H.Games.Ski2D.Gameplay.Sounds
{
    /// <summary>
    /// Sounds of the game, in the order of SoundsController's clips.
    /// </summary>
    public enum SoundType
    {
        CoinCollect
    }
}
