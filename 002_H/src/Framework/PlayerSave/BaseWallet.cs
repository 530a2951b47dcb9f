using System;

namespace H.Framework.PlayerSave
{
    /// <summary>
    /// A currency balance that the save module writes to its file on every change.
    /// </summary>
    [Serializable]
    public class BaseWallet
    {
        public long currencyAmount;

        public virtual void AddCurrency(long amount)
        {
            currencyAmount += amount;
            Save();
        }

        /// <summary>
        /// Takes the amount without a balance check; callers check currencyAmount first.
        /// </summary>
        public void RemoveCurrency(long amount)
        {
            currencyAmount -= amount;
            Save();
        }

        protected void Save()
        {
            HFramework.PlayerSave.SaveLocally(this);
        }
    }
}
