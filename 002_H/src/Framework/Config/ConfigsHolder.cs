using System.Collections.Generic;
using UnityEngine;

namespace H.Framework.Config
{
    /// <summary>
    /// Holds references to fw configs
    /// </summary>
    public class ConfigsHolder : MonoBehaviour
    {
        /// <summary>
        /// Configs in this scene
        /// </summary>
        [SerializeField]
        private List<AbstractConfig> configs = new List<AbstractConfig>();

        /// <summary>
        /// Accesor to Contigs
        /// </summary>
        public List<AbstractConfig> Configs
        {
            // Returns the live list; the setter replaces it outright.
            get { return configs; }
            set { configs = value; }
        }
    }
}
