using System;
using System.Collections;
using System.Threading.Tasks;
using Firebase.RemoteConfig;
using UnityEngine;
using UnityEngine.Events;

namespace H.Framework.Config
{
    /// <summary>
    /// Remote config via Firebase backend, fetch data and notify other object
    /// </summary>
    public class FirebaseRemoteConfigService : MonoBehaviour, IRemoteConfigService
    {
        /// <summary>
        /// Invokes when config is fetched
        /// </summary>
        private UnityAction<bool> onConfigFetched;

        /// <summary>
        /// Delay between fetch actions
        /// </summary>
        private int fetchDelay;

        /// <summary>
        /// Sets listener invoked when remote config is applied
        /// </summary>
        public UnityAction<bool> OnConfigFetched
        {
            get { return onConfigFetched; }
            set { onConfigFetched = value; }
        }

        private void OnEnable()
        {
            // Starts fetching at once, using whatever fetchDelay currently holds, zero until
            // ApplyTimer sets it.
            StartCoroutine(FetchCor());
        }

        private void OnDisable()
        {
            // Stops the fetch loop; a fetch that was already in flight still completes and
            // notifies.
            StopAllCoroutines();
        }

        /// <summary>
        /// Applies next time delay for fetch action
        /// </summary>
        public void ApplyTimer(int fetchDelay)
        {
            // Prevents two fetch loops running side by side when the delay changes.
            StopAllCoroutines();
            this.fetchDelay = fetchDelay;

            // When disabled, OnEnable starts the loop later with the stored delay.
            if (enabled)
            {
                StartCoroutine(FetchCor());
            }
        }

        /// <summary>
        /// Parse fetched data for config
        /// </summary>
        public void ApplyRemoteConfig(AbstractConfig config)
        {
            if (config == null)
            {
                return;
            }

            // Values the Firebase backend leaves unset come back as StaticValue and are skipped,
            // keeping local asset values.
            ConfigValue configValue = FirebaseRemoteConfig.GetValue(config.ConfigID, null);

            if (configValue.Source != ValueSource.StaticValue)
            {
                try
                {
                    // Only fields present in the JSON are overwritten; malformed JSON is logged
                    // and the asset keeps its prior values.
                    JsonUtility.FromJsonOverwrite(configValue.StringValue, config);
                }
                catch (ArgumentException ex)
                {
                    Debug.LogWarning(ex.Message);
                }
            }

            // Stamped even when no remote value existed, marking that a refresh was attempted.
            config.remoteRefreshTimestamp = Time.realtimeSinceStartup;

            if (config.OnRemoteConfigUpdate != null)
            {
                config.OnRemoteConfigUpdate(config);
            }
        }

        /// <summary>
        /// Fetch config and notify about changes
        /// </summary>
        private IEnumerator FetchCor()
        {
            while (true)
            {
                // The cache expiry equals the loop period; for example, 1200 seconds gives at most
                // one network fetch per 20 minutes.
                TimeSpan cacheExpiration = new TimeSpan(fetchDelay * TimeSpan.TicksPerSecond);
                // Does not wait for the task; the completion handler runs when the fetch finishes,
                // whether it succeeded or failed.
                FirebaseRemoteConfig.FetchAsync(cacheExpiration).ContinueWith(OnRemoteConfigFetchCompleted);
                // A delay of zero still yields a frame, so the loop cannot lock the game but
                // fetches every frame.
                yield return new WaitForSeconds(fetchDelay);
            }
        }

        private void OnRemoteConfigFetchCompleted(Task task)
        {
            // Activation is attempted even after a failed fetch; the bool tells listeners whether
            // new values went live.
            bool isApplied = FirebaseRemoteConfig.ActivateFetched();

            if (onConfigFetched != null)
            {
                onConfigFetched(isApplied);
            }
        }
    }
}
