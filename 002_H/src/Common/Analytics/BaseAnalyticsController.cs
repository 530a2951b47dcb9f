/*
 * Tracks gameplay and app events and forwards them, with shared parameters added, to
 * HFramework.Analytics. Start waits until the end of the first frame and then calls InitAnalytics.
 * InitAnalytics subscribes the handlers to the HCommon game, app and analytics events, sends the
 * launch event and increments the session count. Every event then goes through LogCustomEvent.
 * LogCustomEvent drops the event when there is no user or game config, adds the base parameters
 * and then the subclass parameters, and logs the result. OnGameStarted and OnGameEnded flip
 * isInGameplay, which selects the sku value. Update counts taps, and OnDestroy removes the
 * subscriptions unless the app is quitting.
 */
using System.Collections;
using System.Collections.Generic;
using H.Common.API;
using H.Common.Controllers;
using H.Framework;
using H.Framework.Config;
using H.Framework.PlayerSave;
using H.Internal;
using UnityEngine;

namespace H.Common.Analytics
{
     /// <summary>
    /// Class that handles tracking of in-game events, that are automatically tracked during gameplay. 
    /// This class should be inherited from when custom event parameters are needed for a particular game.
    /// </summary>
    public class BaseAnalyticsController : MonoBehaviour
    {
        /// <summary>
        /// Set by InitAnalytics and cleared by DestroyAnalytics. Focus regained before
        /// initialisation produces no resume event.
        /// </summary>
        protected bool eventSubscribed = false;
        /// <summary>
        /// True between OnGameStarted and OnGameEnded. While true, the sku parameter carries the
        /// game name instead of the analytics sku.
        /// </summary>
        protected bool isInGameplay = false;
        /// <summary>
        /// Set in OnApplicationQuit so that OnDestroy skips unsubscribing during shutdown.
        /// </summary>
        private bool isQuitting;

        /// <summary>
        /// Destroys this instance if in the current scene is more than one instance of identical type
        /// </summary>
        protected void CheckForOtherInstances<T>() where T : MonoBehaviour
        {
            // The result includes this instance, so a length above 1 means another one exists. The
            // whole GameObject is destroyed, not just the component.
            T[] otherInstances = FindObjectsOfType<T>();
            if (otherInstances.Length > 1)
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Method that logs custom events with teh specified parameters.
        /// </summary>
        protected void LogCustomEvent(string eventName, Dictionary<string, object> customParams)
        {
            // Events logged while no user or game config is set are dropped, not queued.
            if (HInternal.Save.CurrentUser == null || HCommon.Config.GetGameConfig() == null)
            {
                return;
            }

            if (customParams == null)
            {
                customParams = new Dictionary<string, object>();
            }

            // Base parameters go in first, then the subclass parameters. Every step uses
            // Dictionary.Add, so any repeated key, such as a caller passing "id", throws
            // ArgumentException. The caller's dictionary is modified in place.
            AddBaseParameters(ref customParams);
            AddParameters(ref customParams);
            HFramework.Analytics.LogCustomEvent(eventName, customParams);
        }

        /// <summary>
        /// Adds the base paramters.
        /// </summary>
        /// <param name="customParams">Custom parameters.</param>
        protected void AddBaseParameters(ref Dictionary<string, object> customParams)
        {
            // The analytics config is read even during gameplay. For example, sku "ABC" becomes
            // "abc", and during a game the lower-cased GameName replaces it.
            string gameName = HCommon.Config.GetAnalyticsConfig().HbiConfig.Sku.ToLower();
            gameName = isInGameplay ? HCommon.Config.GetGameConfig().GameName.ToLower() : gameName;

            customParams.Add(AnalyticsConst.PARAM_SKU, gameName);
            customParams.Add(AnalyticsConst.PARAM_ID, HInternal.Save.UID);
            customParams.Add(AnalyticsConst.PARAM_ONLINE, Application.internetReachability != NetworkReachability.NotReachable);
            
            bool isHubGame = false;
            customParams.Add(AnalyticsConst.PARAM_HUB_FLAG, isHubGame);

            StatisticsSaveData statisticsSave = HInternal.Save.GetProfileStatisticsSave();

            // A missing statistics save skips only the statistics entries; the four base keys are
            // already added.
            if(statisticsSave == null || statisticsSave.eventParams == null)
            {
                return;
            }

            // A statistics key equal to a key already present makes Add throw.
            foreach (var item in statisticsSave.BuildParametersDictionary())
            {
                customParams.Add(item.Key, item.Value);
            }
        }

        /// <summary>
        /// This method should be overriden to add custom event parameters
        /// </summary>
        /// <param name="customParams"></param>
        protected virtual void AddParameters(ref Dictionary<string, object> customParams)
        {

        }

        /// <summary>
        /// Init method that handles subscription to all necessary events
        /// </summary>
        protected virtual void InitAnalytics()
        {
            // Events raised through HCommon.Analytics are routed through this controller's
            // LogCustomEvent, so they also receive the base parameters.
            HCommon.Analytics.OnLogCustomEvent += LogCustomEvent;
            HCommon.Game.OnGamePaused += OnGamePaused;
            HCommon.Game.OnGameEnded += OnGameEnded;
            HCommon.Game.OnGameStarted += OnGameStarted;
            HCommon.Game.OnGameplayStart += OnGameplayStart;
            HCommon.Game.OnGameplayEnd += OnGameplayEnd;
            HCommon.App.OnAppEnd += OnAppEnd;

            eventSubscribed = true;

            // The launch event is sent before OnAppStart increments Sessions.
            SendLaunchResumeEvent(AnalyticsEventConst.LAUNCH);
            OnAppStart();
        }



        /// <summary>
        /// Destroys all analytics event handler subscriptions for current analytics controller instance
        /// </summary>
        protected virtual void DestroyAnalytics()
        {
            // Removes the same seven handlers that InitAnalytics adds. These lists must stay in
            // step, or the events keep a handler on a destroyed object.
            HCommon.Analytics.OnLogCustomEvent -= LogCustomEvent;
            HCommon.Game.OnGamePaused -= OnGamePaused;
            HCommon.Game.OnGameEnded -= OnGameEnded;
            HCommon.Game.OnGameStarted -= OnGameStarted;
            HCommon.Game.OnGameplayStart -= OnGameplayStart;
            HCommon.Game.OnGameplayEnd -= OnGameplayEnd;
            HCommon.App.OnAppEnd -= OnAppEnd;

            eventSubscribed = false;
        }

        /// <summary>
        /// Handles game pause/resume analytics events.
        /// </summary>
        /// <param name="isPaused">If set to <c>true</c> is paused.</param>
        /// <param name="focusLost">If set to <c>true</c> focus lost.</param>
        protected virtual void OnGamePaused(bool isPaused, bool focusLost)
        {
            // The flag pair picks the event: (true, true) gives FOCUS_LOST, (false, true) gives
            // FOCUS_RESUMED, (true, false) gives GAME_PAUSED and (false, false) gives GAME_RESUME.
            Dictionary<string, object> dict = new Dictionary<string, object>();
            if (focusLost)
            {
                if (isPaused)
                {
                    PushFocusEvent(AnalyticsEventConst.FOCUS_LOST, dict);
                }
                else
                {
                    PushFocusEvent(AnalyticsEventConst.FOCUS_RESUMED, dict);
                }
            }
            else
            {
                if (isPaused)
                {
                    PushFocusEvent(AnalyticsEventConst.GAME_PAUSED, dict);
                }
                else
                {
                    PushFocusEvent(AnalyticsEventConst.GAME_RESUME, dict);
                }
            }
        }

        private void PushFocusEvent(string eventName, Dictionary<string, object> dict)
        {
            dict.Add(AnalyticsConst.PARAM_FIRST, AnalyticsConst.VALUE_GAMEPLAY);
            // If GetScore returns a floating value, the int cast truncates it, so 12.7 is sent as
            // 12.
            dict.Add(AnalyticsConst.PARAM_VALUE, (int)HCommon.GameplayInterface.GetScore());
            LogCustomEvent(eventName, dict);
        }


        private void SendLaunchResumeEvent(string eventValue)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add(AnalyticsConst.PARAM_FIRST, eventValue);
            parameters.Add(AnalyticsConst.PARAM_VALUE, 1);
            // The event name stays LAUNCH whatever eventValue is; eventValue only fills st1.
            LogCustomEvent(AnalyticsEventConst.LAUNCH, parameters);
        }


        protected virtual void OnAppStart()
        {
            StatisticsSaveData statistics = HInternal.Save.GetProfileStatisticsSave();
            // Increments the count in memory only; unlike CountTouches, no save call follows here.
            statistics.Sessions += 1;
        }

        protected virtual void OnAppEnd()
        {
            // empty
        }

        protected virtual void OnGameplayEnd()
        {
            // empty
        }

        protected virtual void OnGameEnded()
        {
            isInGameplay = false;
        }

        protected virtual void OnGameStarted()
        {
            isInGameplay = true;
        }

        protected virtual void OnGameplayStart()
        {
            PlayerGameWalletSave wallet = HCommon.Save.GetGameWallet();
            if (wallet == null)
            {
                return;
            }

            // Resets the game wallet's currency at every gameplay start, and does nothing when
            // there is no wallet.
            wallet.ResetCurrencyOnGameplayStart();
        }

        private void OnApplicationFocus(bool focus)
        {
            // Only regaining focus counts, and only after InitAnalytics has subscribed.
            if (focus && eventSubscribed)
            {
                Dictionary<string, object> param = new Dictionary<string, object>()
                {
                    { AnalyticsConst.PARAM_FIRST, AnalyticsConst.VALUE_LAUNCH }
                };

                LogCustomEvent(AnalyticsEventConst.RESUME, param);
            }
        }

        /// <summary>
        /// Returns a new dictionary with the same st1 and int-score pair that PushFocusEvent adds.
        /// </summary>
        private static Dictionary<string, object> BuildEventParamsScore()
        {
            Dictionary<string, object> result = new Dictionary<string, object>()
            {
                { AnalyticsConst.PARAM_FIRST, AnalyticsConst.VALUE_GAMEPLAY },
                { AnalyticsConst.PARAM_VALUE, (int)HCommon.GameplayInterface.GetScore() }
            };

            return result;
        }


        private void Start()
        {
            StartCoroutine(InitAnalyticsController());
        }

        /// <summary>
        /// Inits the analytics controller on the end of frame to allow other modules init as well.
        /// </summary>
        private IEnumerator InitAnalyticsController()
        {
            // Deferring to the end of the frame lets other modules initialise before the
            // subscriptions and the launch event.
            yield return new WaitForEndOfFrame();
            InitAnalytics();
        }

        private void Update()
        {
            CountTouches();
        }

        /// <summary>
        /// Increments overall touch count, based on how many were made in current game launch
        /// </summary>
        private void CountTouches()
        {
            // Only the first finger's Began phase counts, so a second finger that lands while the
            // first is held adds nothing. Each counted tap is saved locally at once.
            if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began)
            {
                StatisticsSaveData gameStatistics = HCommon.Save.GetGameStatisticsSaveData();
                if (gameStatistics == null)
                {
                    return;
                }

                gameStatistics.IncrementEventParam(AnalyticsConst.PARAM_TAPS);
                gameStatistics.SaveLocally();
            }
        }

        private void OnApplicationQuit()
        {
            isQuitting = true;
        }

        private void OnDestroy()
        {
            // On a normal destroy the handlers are removed. During quit this is skipped because
            // isQuitting is set.
            if (!isQuitting)
            {
                DestroyAnalytics();
            }
        }
    }
}
