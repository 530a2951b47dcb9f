using H.Framework.Config;
using UnityEngine.Events;

namespace H.Common.API
{
    /// <summary>
    /// The current game's config, the analytics config and the config events.
    /// </summary>
    public interface IConfigController
    {
        /// <summary>
        /// Called with the game name whenever the current game config changes.
        /// </summary>
        UnityAction<string> OnConfigSet { get; set; }

        /// <summary>
        /// Called after each remote config fetch with whether new values went live.
        /// </summary>
        UnityAction<bool> OnConfigFetched { get; set; }

        void InitConfig();

        bool SetupCurrentGameConfig(string gameName);

        bool SetupCurrentGameConfig(GameConfig config);

        T GetGameCloudSave<T>() where T : GameSaveData;

        GameConfig GetGameConfig();

        AnalyticsConfig GetAnalyticsConfig();
    }
}
