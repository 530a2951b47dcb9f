using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace H.Framework.Config
{
    /// <summary>
    /// Module to manage all game configs, remote and local ones
    /// </summary>
    public class ConfigModule : MonoBehaviour, IModule
    {
        /// <summary>
        /// Reference to all Configs
        /// </summary>
        [SerializeField]
        private List<AbstractConfig> configs = new List<AbstractConfig>();

        /// <summary>
        /// Configs mapped by type
        /// </summary>
        private Dictionary<Type, List<AbstractConfig>> configMap;

        /// <summary>
        /// Game config from current game
        /// </summary>
        private GameConfig currentGameConfig;

        /// <summary>
        /// Remote config service object
        /// </summary>
        private IRemoteConfigService remoteConfigService;

        /// <summary>
        /// CurrentGameConfig changed action, contains change game name as argument
        /// </summary>
        public UnityAction<string> OnCurrentGameConfigChanged;

        /// <summary>
        /// All configs, including local and remote ones
        /// </summary>
        public List<AbstractConfig> Configs
        {
            get { return configs; }
        }

        /// <summary>
        /// Config fetched action
        /// </summary>
        public UnityAction<bool> OnConfigFetched
        {
            get { return RemoteConfigService.OnConfigFetched; }
            set { RemoteConfigService.OnConfigFetched = value; }
        }

        /// <summary>
        /// RemoteConfigService object, automatically inicialize module to get reference
        /// </summary>
        private IRemoteConfigService RemoteConfigService
        {
            get
            {
                if (remoteConfigService == null)
                {
                    InitializeModule();
                }

                return remoteConfigService;
            }
            set { remoteConfigService = value; }
        }

        private void Awake()
        {
            InitializeModule();
        }

        public void InitializeModule()
        {
            // Reuses a FirebaseRemoteConfigService already on this GameObject and adds one only
            // when none exists, so at most one service runs per module.
            remoteConfigService = GetComponent<FirebaseRemoteConfigService>();

            if (remoteConfigService == null)
            {
                remoteConfigService = gameObject.AddComponent<FirebaseRemoteConfigService>();
            }

            // Subscribes with +=, so each call to InitializeModule adds another handler and a
            // fetch then applies remote configs once per subscription.
            remoteConfigService.OnConfigFetched += OnRemoteConfigFetched;

            // Matches the exact type only, so a subclass of RemoteConfig is not found here; with
            // none listed, a fresh instance supplies the field default of 1200 seconds.
            var remoteConfig = configs.Find(x => x.GetType() == typeof(RemoteConfig)) as RemoteConfig;

            if (remoteConfig == null)
            {
                remoteConfig = ScriptableObject.CreateInstance<RemoteConfig>();
            }

            // Restarts the fetch loop with the configured delay, stopping any loop that OnEnable
            // already started.
            remoteConfigService.ApplyTimer(remoteConfig.ConfigFetchDelay);
            // Remote values already activated are written into the configs while the map is built,
            // so lookups see them from the start.
            BuildConfigMap();

            // First throws InvalidOperationException when no config of exactly type GameConfig is
            // in the list.
            currentGameConfig = configs.First(x => x.GetType() == typeof(GameConfig)) as GameConfig;
        }

        /// <summary>
        /// Runs on the continuation of the Firebase fetch task, and only an activated fetch pushes
        /// new values into the remote configs.
        /// </summary>
        private void OnRemoteConfigFetched(bool isApplied)
        {
            if (isApplied)
            {
                foreach (var config in Configs)
                {
                    if (config.IsRemote)
                    {
                        // Overwrites the shared assets in place; copies already handed out by
                        // GetConfig keep their old values.
                        remoteConfigService.ApplyRemoteConfig(config);
                    }
                }

                // Re-reads the fetch delay after the update, so a remotely changed RemoteConfig
                // takes effect for the next cycle.
                // With no RemoteConfig listed, the default delay is kept, as at init.
                var remoteConfig = configMap.ContainsKey(typeof(RemoteConfig)) ? GetConfig<RemoteConfig>() : ScriptableObject.CreateInstance<RemoteConfig>();
                remoteConfigService.ApplyTimer(remoteConfig.ConfigFetchDelay);
            }
        }

        #region Get Configs methods

        /// <summary>
        /// Returns copy of requested config
        /// </summary>
        /// <typeparam name="T"> Config's type </typeparam>
        /// <returns> copy of first config instance </returns>
        public T GetConfig<T>() where T : AbstractConfig
        {
            var type = typeof(T);

            // Lookup is by exact runtime type; asking for a base type does not find subclasses
            // stored under their own types.
            if (!configMap.ContainsKey(type))
            {
                Debug.LogErrorFormat("Config of type: {0} not found.", type.Name);

                return null;
            }

            // With several configs of one type, the one listed first in Configs wins.
            var config = configMap[type][0] as T;

            TryDispatchOnReturn(config);

            // Callers get a fresh copy, so changes they make never reach the stored config or
            // other callers.
            return Instantiate(config);
        }

        /// <summary>
        /// Returns copy of config with specific name 
        /// </summary>
        /// <typeparam name="T"> Config's type </typeparam>
        /// <param name="configID"> Config's ID </param>
        /// <returns> copy of Config </returns>
        public T GetConfig<T>(string configID) where T : AbstractConfig
        {
            var type = typeof(T);

            if (!configMap.ContainsKey(type))
            {
                Debug.LogErrorFormat("Config of type: {0} not found.", type.Name);

                return null;
            }

            var config = configMap[type].Find(x => x.ConfigID == configID) as T;

            if (config == null)
            {
                Debug.LogErrorFormat("Config with configID: {0} not found.", configID);

                return null;
            }

            TryDispatchOnReturn(config);

            return Instantiate(config);
        }

        /// <summary>
        /// Returns copy of GameConfig with specified gameName
        /// </summary>
        /// <typeparam name="T"> GameConfig type </typeparam>
        /// <param name="gameName"> Name of the game </param>
        /// <returns> copy of GameConfig </returns>
        public T GetGameConfig<T>(string gameName) where T : GameConfig
        {
            if (!configMap.ContainsKey(typeof(T)))
            {
                return null;
            }

            // Only configs stored under exactly type T are searched, and the first matching
            // GameName wins.
            T config = configMap[typeof(T)].Find(x => x is GameConfig && ((x as GameConfig).GameName == gameName)) as T;

            if (config == null)
            {
                Debug.LogErrorFormat("GameConfig with gameName: {0} not found.", gameName);

                return null;
            }

            TryDispatchOnReturn(config);

            return Instantiate(config);
        }

        /// <summary>
        /// Sets CurrentGameConfig to config from game with specified gameName
        /// </summary>
        /// <param name="gameName"> Name of the game </param>
        public void SetCurrentGame(string gameName)
        {
            // Stores a copy, so later remote updates do not reach the current game until it is set
            // again. An unknown game name keeps the current game.
            var config = GetGameConfig<GameConfig>(gameName);
            if (config != null)
            {
                CurrentGameConfig = config;
            }
        }

        /// <summary>
        /// Sets CurrentGameConfig to given config
        /// </summary>
        /// <param name="config"> Game config </param>
        public void SetCurrentGameConfig(GameConfig config)
        {
            CurrentGameConfig = config;
        }

        #endregion

        /// <summary>
        /// Returns current game config
        /// </summary>
        public GameConfig CurrentGameConfig
        {
            private set
            {
                currentGameConfig = value;

                if (OnCurrentGameConfigChanged != null)
                {
                    // Throws a NullReferenceException when a listener exists and the value is
                    // null, as after an unknown game name.
                    OnCurrentGameConfigChanged(currentGameConfig.GameName);
                }
            }

            get
            {
                // Unlike GetConfig, this returns the stored reference itself, not a copy.
                TryDispatchOnReturn(currentGameConfig);

                return currentGameConfig;
            }
        }

        /// <summary>
        /// Builds config's dictionary for fast acces to Configs
        /// </summary>
        private void BuildConfigMap()
        {
            // Rebuilt from scratch each time, so configs removed from the list disappear from
            // lookups.
            configMap = new Dictionary<Type, List<AbstractConfig>>();

            foreach (var config in Configs)
            {
                var type = config.GetType();

                if (config.IsRemote)
                {
                    remoteConfigService.ApplyRemoteConfig(config);
                }

                if (!configMap.ContainsKey(type))
                {
                    // Groups configs by concrete type so the first instance per type keeps list
                    // order.
                    configMap[type] = new List<AbstractConfig>();
                }

                configMap[type].Add(config);
            }
        }

        private void TryDispatchOnReturn(AbstractConfig config)
        {
            if (config != null)
            {
                config.TryDispatchOnReturn();
            }
        }
    }
}
