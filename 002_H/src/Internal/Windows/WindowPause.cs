/*
 * Pause window with two layouts. As the starting window, only a full-screen resume target is
 * shown. Otherwise it shows a background and a resume button. Each show recolours its images from
 * the game config, turns on the raycast blocker, and enables interaction; hiding disables
 * interaction.
 */
using H.Common;
using UnityEngine;
using UnityEngine.UI;

namespace H.Internal.Windows
{
	public class WindowPause : WindowFade
	{
		[SerializeField]
		public Image[] baseColorImages;

		[SerializeField]
		public Image[] secondColorImages;

		[SerializeField]
		private Graphic raycastBlocker;

		[SerializeField]
		private GameObject background;

		[SerializeField]
		private GameObject resumeFullScreenButton;

		[SerializeField]
		private GameObject resumeButton;

		private bool isStartingWindow;

		/// <summary>
		/// Setting this switches layouts at once: true hides the background and the resume button
		/// and shows the full-screen resume target, false does the reverse.
		/// </summary>
		public bool IsStartingWindow
		{
			get { return isStartingWindow; }
			set
			{
				isStartingWindow = value;

				if (value)
				{
					background.SetActive(false);
					resumeFullScreenButton.SetActive(true);
					resumeButton.SetActive(false);
				}
				else
				{
					background.SetActive(true);
					resumeFullScreenButton.SetActive(false);
					resumeButton.SetActive(true);
				}
			}
		}

		protected override void OnShow()
		{
			// The blocker stays on until UnblockRaycast is called, which the resume path does only
			// for the starting window.
			raycastBlocker.raycastTarget = true;
			var gameConfig = HCommon.Config.GetGameConfig();
			SetBaseColor(gameConfig.BaseColor);
			SetSecondColor(gameConfig.SecondColor);
			TurnInteractivity(true);
		}

		public void UnblockRaycast()
		{
			raycastBlocker.raycastTarget = false;
		}

		protected override void OnHide()
		{
			TurnInteractivity(false);
		}

		private void SetBaseColor(Color baseColor)
		{
			foreach (var image in baseColorImages)
			{
				if (image != null)
				{
					image.color = baseColor;
				}
			}
		}

		private void SetSecondColor(Color secondColor)
		{
			foreach (var image in secondColorImages)
			{
				if (image != null)
				{
					image.color = secondColor;
				}
			}
		}

		/// <summary>
		/// Does nothing if the object has no CanvasGroup; otherwise input and raycasts follow the
		/// flag.
		/// </summary>
		private void TurnInteractivity(bool isInteractive)
		{
			var canvasGroup = GetComponent<CanvasGroup>();
			if (canvasGroup != null)
			{
				canvasGroup.interactable = isInteractive;
				canvasGroup.blocksRaycasts = isInteractive;
			}
		}
	}
}
