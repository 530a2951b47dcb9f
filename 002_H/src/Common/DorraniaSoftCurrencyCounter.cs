using UnityEngine;
using UnityEngine.UI;

namespace H.Common
{
    /// <summary>
    /// Holds references to the soft currency icon and text, which are set in the inspector.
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
    }
}
