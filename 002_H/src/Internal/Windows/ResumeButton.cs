/*
 * Resumes play from the enclosing pause window and closes it.
 */
using H.Common;
using H.Framework.Windows;
using UnityEngine;
using UnityEngine.UI;

namespace H.Internal.Windows
{
	public class ResumeButton : MonoBehaviour
	{
		public void Resume(bool fromPause)
		{
			// Raising OnGamePaused with false lets listeners such as the pause button treat this
			// as an unpause.
			if (fromPause && HCommon.Game.OnGamePaused != null)
			{
				HCommon.Game.OnGamePaused(false, false);
			}

			var graphic = GetComponent<Graphic>();

			if (graphic != null)
			{
				// With raycasts off, later taps on this graphic no longer trigger it.
				graphic.raycastTarget = false;
			}

			var window = GetComponentInParent<WindowPause>();

			// The starting window also removes its input blocker and starts gameplay.
			if (window.IsStartingWindow)
			{
				window.UnblockRaycast();
				HCommon.Game.GameplayStart();
			}

			window.Hide();
		}
	}
}
