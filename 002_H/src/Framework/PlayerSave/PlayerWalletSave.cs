using System;

namespace H.Framework.PlayerSave
{
    /// <summary>
    /// The player's hub wallet, holding the hard currency shared by all games.
    /// </summary>
    [Serializable]
    public class PlayerWalletSave : BaseWallet
    {
        public long HardCurrency
        {
            get { return currencyAmount; }
        }
    }
}
