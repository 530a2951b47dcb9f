using UnityEngine;
using UnityEngine.UI;

namespace H.Common
{
    /// <summary>
    /// Holds references to the soft currency icon and text, which are set in the inspector.
    /// They show the game's coins when the game starts and after each coin.
    /// </summary>
    [RequireComponent(typeof(Canvas))]
    public class DorraniaSoftCurrencyCounter : MonoBehaviour
    {
        public Image Icon
        {
            get { return icon; }
        }

        public Text Field
        {
            get { return field; }
        }

        [SerializeField]
        private Image icon;
        [SerializeField]
        private Text field;

        private void Start()
        {
            this.UpdateCounter();
        }

        /// <summary>
        /// Shows the game wallet's amount and the game economy config's soft currency icon.
        /// </summary>
        public void UpdateCounter()
        {
            this.field.text = HCommon.Save.GetGameWallet().GameCurrency.ToString();
            this.icon.sprite = HCommon.Config.GetGameConfig().EconomyConfig.SoftCurrencyIcon;
        }
    }
}
