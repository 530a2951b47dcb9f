using UnityEngine;
using UnityEngine.Events;

namespace H.Framework.Config
{
    /// <summary>
    /// Base of every config asset. A remote config gets its values overwritten by the remote
    /// config service under its ConfigID.
    /// </summary>
    public abstract class AbstractConfig : ScriptableObject
    {
        [SerializeField]
        private string configID = string.Empty;

        [SerializeField]
        private bool isRemote;

        /// <summary>
        /// Realtime of the last remote refresh, stamped by the remote config service.
        /// </summary>
        [System.NonSerialized]
        public float remoteRefreshTimestamp;

        /// <summary>
        /// Called with this config after a remote refresh.
        /// </summary>
        public UnityAction<AbstractConfig> OnRemoteConfigUpdate;

        /// <summary>
        /// Refresh time already passed on by TryDispatchOnReturn.
        /// </summary>
        private float dispatchedTimestamp;

        public string ConfigID
        {
            get { return configID; }
        }

        public bool IsRemote
        {
            get { return isRemote; }
        }

        /// <summary>
        /// Called whenever the config is handed out: a remote refresh that came since the last
        /// hand-out is passed on to OnRemoteConfigUpdate once more, so listeners that subscribed
        /// after the refresh landed hear of it on their next read.
        /// </summary>
        public void TryDispatchOnReturn()
        {
            if (remoteRefreshTimestamp > dispatchedTimestamp)
            {
                dispatchedTimestamp = remoteRefreshTimestamp;

                if (OnRemoteConfigUpdate != null)
                {
                    OnRemoteConfigUpdate(this);
                }
            }
        }
    }
}
