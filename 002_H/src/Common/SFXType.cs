namespace H.Common
{
    /// <summary>
    /// Sound effects that AudioController plays by type from its SFX list.
    /// </summary>
    public enum SFXType
    {
        OpenWindow,
        CloseWindow
    }
}
