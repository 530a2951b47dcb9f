/*
 * Keeps the pause button visible only during active play. It is hidden at first and when a game
 * starts, shown on gameplay start or continue, and hidden while paused. Pressing it asks the game
 * to pause.
 */
using H.Common;
using H.Common.Ads;
using UnityEngine;

namespace H.Internal.Windows
{
	public class PauseButton : MonoBehaviour
	{
		/// <summary>
		/// It subscribes before deactivating and unsubscribes only on destroy, so events still
		/// reach it while it is hidden.
		/// </summary>
		private void Start()
		{
			HCommon.Game.OnGamePaused += OnPause;
			HCommon.Game.OnGameContinue += OnGameContinue;
			HCommon.Game.OnGameplayStart += OnGameplayStart;
			HCommon.Game.OnGameStarted += OnGameStarted;

			gameObject.SetActive(false);
		}

		public void PauseGame()
		{
			HCommon.Game.PauseGame();
		}

		/// <summary>
		/// The focusLost flag is ignored; only the pause state decides visibility.
		/// </summary>
		private void OnPause(bool isPaused, bool focusLost)
		{
			gameObject.SetActive(!isPaused);
		}

		private void OnGameContinue()
		{
			gameObject.SetActive(true);
		}

		private void OnGameplayStart()
		{
			gameObject.SetActive(true);
		}

		private void OnGameStarted()
		{
			gameObject.SetActive(false);
		}

		private void OnDestroy()
		{
			StopListening();
		}

		private void StopListening()
		{
			HCommon.Game.OnGamePaused -= OnPause;
			HCommon.Game.OnGameContinue -= OnGameContinue;
			HCommon.Game.OnGameplayStart -= OnGameplayStart;
			HCommon.Game.OnGameStarted -= OnGameStarted;
		}
	}
}
