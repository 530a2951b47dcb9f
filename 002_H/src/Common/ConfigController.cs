using UnityEngine;
using H.Common.API;
using H.Framework.Config;
using H.Framework;
using H.Framework.Database;
using H.Internal;

namespace H.Common
{
    /// <summary>
    /// Class that handles validation and getting cloud configs.
    /// </summary>
    public class ConfigController : MonoBehaviour, IConfigController
    {
        public UnityEngine.Events.UnityAction<string> OnConfigSet
        {
            get { return HFramework.Config.OnCurrentGameConfigChanged; }
            set { HFramework.Config.OnCurrentGameConfigChanged = value; }
        }

        public UnityEngine.Events.UnityAction<bool> OnConfigFetched
        {
            get { return HFramework.Config.OnConfigFetched; }
            set { HFramework.Config.OnConfigFetched = value; }
        }

        /// <summary>
        /// Initialises the analytics services with the analytics config.
        /// </summary>
        public void InitConfig()
        {
            HFramework.Analytics.Init(GetAnalyticsConfig());
        }

        /// <summary>
        /// Sets up the current game config.
        /// </summary>
        /// <param name="gameName">Game name</param>
        public bool SetupCurrentGameConfig(string gameName)
        {
            HFramework.Config.SetCurrentGame(gameName);
            // Returns whether the switch took effect, judged by the current config's name matching
            // the requested one.
            return HFramework.Config.CurrentGameConfig.GameName == gameName;
        }

        /// <summary>
        /// Sets up the current game config.
        /// </summary>
        /// <param name="config">Game config</param>
        public bool SetupCurrentGameConfig(GameConfig config)
        {
            HFramework.Config.SetCurrentGameConfig(config);
            // Compares by reference, so an equal but different config object counts as a failure.
            return HFramework.Config.CurrentGameConfig == config;
        }

        /// <summary>
        /// Gets the game cloud save data.
        /// </summary>
        /// <returns>The game cloud save.</returns>
        public T GetGameCloudSave<T>() where T : H.Common.GameSaveData
        {
            // A direct cast, so asking for the wrong save type throws InvalidCastException instead
            // of returning null.
            return (T)HFramework.Config.CurrentGameConfig.CloudSave;
        }

        /// <summary>
        /// Gets the game config.
        /// </summary>
        /// <returns>The game config.</returns>
        public GameConfig GetGameConfig()
        {
            return HFramework.Config.CurrentGameConfig;
        }

        /// <summary>
        /// Gets the analytics config.
        /// </summary>
        /// <returns>The analytics config.</returns>
        public AnalyticsConfig GetAnalyticsConfig()
        {
            return HFramework.Config.GetConfig<AnalyticsConfig>();
        }
    }
}
