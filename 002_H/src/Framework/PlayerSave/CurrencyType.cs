namespace H.Framework.PlayerSave
{
    /// <summary>
    /// Hard currency is the player's hub wallet, soft currency the current game's wallet.
    /// </summary>
    public enum CurrencyType
    {
        Hard,
        Soft
    }
}
