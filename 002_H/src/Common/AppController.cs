/*
 * Runs the app-level start-up and the Escape-key behaviour. InitApp runs once and in order: device
 * ids, framework modules (including config and analytics), then the common game, audio and social
 * modules. It then subscribes to config changes and raises OnAppInit. Each frame, a released
 * Escape key first tries to close the top closeable window, and otherwise opens a quit dialog
 * unless one is already shown. Confirming in a game scene hands off to HCommon.Game.QuitGame.
 * Outside a game scene it raises OnAppEnd, logs the exit, and quits the application after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using H.Framework.Utils;
using H.Common.API;
using H.Framework;
using H.Internal.Windows;
using H.Internal;

namespace H.Common
{
    /// <summary>
    /// Class that handles all main initializations and basic logic of the CommonAPI
    /// </summary>
    public class AppController : MonoBehaviour, IAppController
    {
        /// <summary>
        /// {0} becomes "GAME" in the game scene and "APP" elsewhere, for example "ARE YOU SURE TO
        /// EXIT THE APP?".
        /// </summary>
        private const string QUIT_PATTERN = "ARE YOU SURE TO EXIT THE {0}?";

        /// <summary>
        /// Set once all init steps have run, so later InitApp calls return at once.
        /// </summary>
        private bool appInitialized;

        /// <summary>
        /// These delegates are null-checked before they are invoked, so having no subscribers is
        /// fine.
        /// </summary>
        private UnityEngine.Events.UnityAction onAppStart;
        public UnityEngine.Events.UnityAction OnAppStart { get { return onAppStart; } set { onAppStart = value; } }

        private UnityEngine.Events.UnityAction onAppEnd;
        public UnityEngine.Events.UnityAction OnAppEnd { get { return onAppEnd; } set { onAppEnd = value; } }

        private UnityEngine.Events.UnityAction onAppInit;
        public UnityEngine.Events.UnityAction OnAppInit { get { return onAppInit; } set { onAppInit = value; } }

        public UnityEngine.Events.UnityAction OnSignInCompleted { get; set; }

        private void LateUpdate()
        {
            // The quit dialog is tried only when no top window was closed by this key press.
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                if (!TryCloseTopWindow())
                {
                    TryOpenQuitGameWindow();
                }
            }
        }

        /// <summary>
        /// If there is an active window on top and it can be manualy closed, close it. 
        /// </summary>
        /// <returns><c>true</c>, if method returns <c>true</c> upon window found</returns>
        private bool TryCloseTopWindow()
        {
            // Returns false when there is no top window, when it has no CloseableWindow, or when
            // CanCloseWindow refuses. Each of these leads to the quit dialog.
            H.Framework.Windows.Window topWindow = HInternal.Windows.GetTopWindow();
            if (topWindow == null)
            {
                return false;
            }

            H.Internal.Windows.CloseableWindow closeableWindow = topWindow.GetComponent<CloseableWindow>();
            if (closeableWindow != null)
            {
                if (closeableWindow.CanCloseWindow())
                {
                    topWindow.Hide();
                    return true;
                }
            }

            return false;
        }

        private bool TryOpenQuitGameWindow()
        {
            // An existing WindowInfo blocks a second dialog, so repeated Escape presses do not
            // stack windows. LateUpdate ignores the returned bool.
            if (HFramework.Windows.GetWindow<WindowInfo>() == null)
            {
                HCommon.Analytics.LogCustomEvent(Analytics.AnalyticsEventConst.GAME_EXIT_DISPLAYED, Analytics.AnalyticsConst.VALUE_MENU, Analytics.AnalyticsConst.VALUE_EXIT);
                // ExitWindow logs the cancel choice and QuitGame handles the confirm choice.
                HCommon.Windows.OpenInfo("QUIT", string.Format(QUIT_PATTERN, HCommon.App.IsInGameScene() ? "GAME" : "APP"), ExitWindow, QuitGame);
                return true;
            }
            return false;
        }

        private void ExitWindow()
        {
            HCommon.Analytics.LogCustomEvent(Analytics.AnalyticsEventConst.GAME_EXIT_NO, Analytics.AnalyticsConst.VALUE_MENU, Analytics.AnalyticsConst.VALUE_EXIT);
        }

        private void QuitGame()
        {

            // In the game scene the app keeps running and the game handles quitting. Elsewhere
            // OnAppEnd subscribers run before the exit is logged and the delayed quit starts.
            if (HCommon.App.IsInGameScene())
            {
                HCommon.Analytics.LogCustomEvent(Analytics.AnalyticsEventConst.GAME_EXIT_YES, Analytics.AnalyticsConst.VALUE_MENU, Analytics.AnalyticsConst.VALUE_EXIT);
                HCommon.Game.QuitGame();
            }
            else
            {
                AppEnd();
                HCommon.Analytics.LogCustomEvent(Analytics.AnalyticsEventConst.GAME_EXIT_YES, Analytics.AnalyticsConst.VALUE_MENU, Analytics.AnalyticsConst.VALUE_EXIT);
                StartCoroutine(QuitApp());
            }

        }

        private IEnumerator QuitApp()
        {
            // WaitForSeconds uses scaled time, so this delay follows Time.timeScale.
            yield return new WaitForSeconds(0.5f);
            Application.Quit();
        }

        /// <summary>
        /// Call OnEnd event(s) subscribed to this delegate
        /// </summary>
        public void AppEnd()
        {
            Debug.LogFormat("CommonAPI: AppController: AppEND called");
            if (onAppEnd != null)
            {
                onAppEnd.Invoke();
            }
        }

        /// <summary>
        /// Call OnStart event(s) subscribed to this delegate
        /// </summary>
        public void AppStart()
        {
            Debug.LogFormat("CommonAPI: AppController: AppStart called");
            if (onAppStart != null)
            {
                onAppStart.Invoke();
            }
        }

        /// <summary>
        /// Initalizes CommonAPI
        /// </summary>
        public void InitApp()
        {
            Debug.LogFormat("CommonAPI: AppController: INITApp called");
            // Repeated calls are ignored after the first completed initialisation.
            if (appInitialized)
            {
                return;
            }

            // Device ids are set first, and framework modules start before the common modules that
            // follow.
            InitDeviceHelper();
            InitFrameworkModules();
            InitCommonModules();


            // Whenever a game config is set, time scale is restored to 1, so a game left at scale
            // 0 does not carry that pause into the next config.
            HCommon.Config.OnConfigSet += OnConfigSet;

            appInitialized = true;

            // The flag is already true here, so a subscriber that calls InitApp again returns at
            // once.
            if (onAppInit != null)
            {
                onAppInit.Invoke();
            }
        }

        /// <summary>
        /// True while the active scene is the current game's startup scene.
        /// </summary>
        public bool IsInGameScene()
        {
            // Requires a current game config; the active scene's name is compared with its
            // StartupSceneName.
            return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == HCommon.Config.GetGameConfig().StartupSceneName;
        }

        private void OnConfigSet(string configName)
        {
            Time.timeScale = 1;
        }

        private void InitDeviceHelper()
        {
            // Stores the platform device id and app identifier in static helper fields for other
            // modules to read.
            H.Internal.DeviceDataHelper.DeviceID = SystemInfo.deviceUniqueIdentifier;
            H.Internal.DeviceDataHelper.ApplicationIdentifier = Application.identifier;
        }

        private void InitCommonModules()
        {
            HCommon.Game.InitGame();
            HCommon.Audio.InitAudio();
            HCommon.Social.InitSocialController();
        }

        /// <summary>
        /// Inits the framework modules.
        /// </summary>
        private void InitFrameworkModules()
        {
            HFramework.Economy.Init();
            HFramework.Database.Initialize();
            // Config initialisation also initialises HFramework.Analytics with the analytics
            // config, so the Auth, Leaderboards, PlayerSave and CrossPromo modules start after
            // analytics.
            HCommon.Config.InitConfig();
            HFramework.Auth.InitAuth();
            HFramework.Leaderboards.InitLeaderboards();
            HFramework.PlayerSave.InitSaveModule();
            HFramework.CrossPromo.Init();
        }
    }
}
