using UnityEngine;

namespace H.Framework.Utils
{
    /// <summary>
    /// Keeps its GameObject alive across scene loads.
    /// </summary>
    public class DontDestroyOnLoad : MonoBehaviour
    {
        private void Awake()
        {
            Object.DontDestroyOnLoad(gameObject);
        }
    }
}
