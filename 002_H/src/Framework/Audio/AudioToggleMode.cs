namespace H.Framework.Audio
{
    /// <summary>
    /// The audio channels a player can turn on and off.
    /// </summary>
    public enum AudioToggleMode
    {
        SFX,
        Music
    }
}
