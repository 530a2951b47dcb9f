using UnityEngine.Events;

namespace H.Framework.Config
{
    /// <summary>
    /// Fetches remote values on a timer and writes them into the remote configs.
    /// </summary>
    public interface IRemoteConfigService
    {
        /// <summary>
        /// Called after each fetch with whether new values went live.
        /// </summary>
        UnityAction<bool> OnConfigFetched { get; set; }

        void ApplyTimer(int seconds);

        void ApplyRemoteConfig(AbstractConfig config);
    }
}
