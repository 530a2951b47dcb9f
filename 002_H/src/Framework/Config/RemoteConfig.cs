/*
 * Config asset holding the remote fetch period in seconds; the default 1200 means a fetch every
 * twenty minutes.
 */
using UnityEngine;

namespace H.Framework.Config
{
    [CreateAssetMenu(fileName = "RemoteConfig.asset", menuName = "Dorrania/Config/New RemoteConfig")]
    public class RemoteConfig : AbstractConfig
    {
        [SerializeField]
        private int configFetchDelay = 1200;

        public int ConfigFetchDelay
        {
            get { return configFetchDelay; }
        }
    }
}
