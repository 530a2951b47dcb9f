using H.Framework;
using H.Framework.Windows;
using H.Internal.Windows;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace H.Common
{
    /// <summary>
    /// The game flow. A game starts when the game's scene loads and ends on restart or quit;
    /// within it, gameplay starts from the starting window, can be paused, and is lost, continued
    /// once or ended. The callbacks are properties so that other code may also raise them.
    /// </summary>
    public class GameController
    {
        private const int CONTINUES_PER_GAME = 1;

        private int continuesLeft;

        private bool isInGameplay;

        public UnityAction<bool, bool> OnGamePaused { get; set; }

        public UnityAction OnGameEnded { get; set; }

        public UnityAction OnGameStarted { get; set; }

        public UnityAction OnGameplayStart { get; set; }

        public UnityAction OnGameplayEnd { get; set; }

        public UnityAction OnGameplayLost { get; set; }

        public UnityAction OnGameContinue { get; set; }

        public UnityAction OnCustomizationBought { get; set; }

        /// <summary>
        /// Listens for the game's scene and for pauses, whoever raises them.
        /// </summary>
        public void InitGame()
        {
            SceneManager.sceneLoaded += OnSceneLoaded;
            OnGamePaused += OnPaused;
        }

        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (scene.name == HCommon.Config.GetGameConfig().StartupSceneName)
            {
                StartGame();
            }
        }

        /// <summary>
        /// A new game gets its continue and waits behind the pause window opened as the starting
        /// window.
        /// </summary>
        private void StartGame()
        {
            continuesLeft = CONTINUES_PER_GAME;
            Raise(OnGameStarted);

            var window = (WindowPause)HFramework.Windows.OpenWindow(WindowType.Pause, true, -1);
            window.IsStartingWindow = true;
        }

        /// <summary>
        /// A pause stops the game's time; the unpause starts it again.
        /// </summary>
        private void OnPaused(bool isPaused, bool focusLost)
        {
            Time.timeScale = isPaused ? 0 : 1;
        }

        public void GameplayStart()
        {
            isInGameplay = true;
            Raise(OnGameplayStart);
        }

        public void PauseGame()
        {
            var window = (WindowPause)HFramework.Windows.OpenWindow(WindowType.Pause, false, -1);
            window.IsStartingWindow = false;
            OnGamePaused(true, false);
        }

        /// <summary>
        /// Called by the game when the player loses: the result window replaces any open window.
        /// </summary>
        public void GameplayLost()
        {
            Raise(OnGameplayLost);
            HFramework.Windows.OpenWindow(WindowType.Result, true, -1);
        }

        /// <summary>
        /// One continue a game.
        /// </summary>
        public bool CanContinue()
        {
            return continuesLeft > 0;
        }

        public void ContinueGame()
        {
            continuesLeft--;
            Raise(OnGameContinue);
        }

        /// <summary>
        /// Ends the running gameplay; later calls for the same gameplay do nothing.
        /// </summary>
        public void GameplayEnded()
        {
            if (isInGameplay)
            {
                isInGameplay = false;
                Raise(OnGameplayEnd);
            }
        }

        /// <summary>
        /// Ends this game and loads the game's scene again, which starts a new one.
        /// </summary>
        public void RestartGame()
        {
            EndGame();
            HFramework.Scenes.LoadScene(HCommon.Config.GetGameConfig().StartupSceneName, LoadSceneMode.Single);
        }

        /// <summary>
        /// Ends this game and leaves it; this build has no hub scene to go back to, so leaving the
        /// game closes the application.
        /// </summary>
        public void QuitGame()
        {
            EndGame();
            Application.Quit();
        }

        private void EndGame()
        {
            GameplayEnded();
            Raise(OnGameEnded);
        }

        private static void Raise(UnityAction callback)
        {
            if (callback != null)
            {
                callback();
            }
        }
    }
}
