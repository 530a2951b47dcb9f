/*
 * Result screen shown when a run ends. On show it recolours from the game config and shows the
 * best score and the current score, both rounded to whole numbers. It resets time scale to 1,
 * hides the gameplay interface, and applies the game's font to every child text, inactive ones
 * included. It listens for a continue, and when destroyed, other than at application quit, it ends
 * gameplay unless a continue arrived.
 */
using H.Common;
using H.Framework.Config;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace H.Internal.Windows
{
	public class WindowResult : WindowFade
	{
		[SerializeField]
		private Image[] baseColorImages;

		[SerializeField]
		private Text[] resultScreenColorTexts;

		[SerializeField]
		private Image[] resultScreenColorImages;

		[SerializeField]
		private Text currentScoreField;

		[SerializeField]
		private Text bestScoreField;

		[HideInInspector]
		public bool isContinued;

		/// <summary>
		/// Set at application quit, so OnDestroy then skips unsubscribing and ending gameplay.
		/// </summary>
		private bool isQuitting;

		protected override void OnShow()
		{
			base.OnShow();

			var gameConfig = HCommon.Config.GetGameConfig();
			SetImagesColor(baseColorImages, gameConfig.BaseColor);
			SetTextsColor(resultScreenColorTexts, gameConfig.ResultScreenColor);
			SetImagesColor(resultScreenColorImages, gameConfig.ResultScreenColor);

			var gameSave = HCommon.Save.GetLocalGameSave<GameSaveData>();
			bestScoreField.text = gameSave.GetBestScore().ToString("0");
			currentScoreField.text = HCommon.GameplayInterface.GetScore().ToString("0");

			// It subscribes on each show but unsubscribes only on destroy.
			HCommon.Game.OnGameContinue += OnContinueGame;

			Time.timeScale = 1;

			HCommon.GameplayInterface.Hide();

			var gameReferencesFont = HCommon.GameplayInterface.GetGameFont();
			if (gameReferencesFont != null)
			{
				SetFont(gameReferencesFont);
			}
		}

		private void SetFont(Font font)
		{
			var texts = GetComponentsInChildren<Text>(true);
			foreach (var text in texts)
			{
				text.font = font;
			}
		}

		private void SetImagesColor(Image[] images, Color color)
		{
			foreach (var image in images)
			{
				if (image != null)
				{
					image.color = color;
				}
			}
		}

		private void SetTextsColor(Text[] texts, Color color)
		{
			foreach (var text in texts)
			{
				if (text != null)
				{
					text.color = color;
				}
			}
		}

		private void OnContinueGame()
		{
			isContinued = true;
		}

		private void OnApplicationQuit()
		{
			isQuitting = true;
		}

		/// <summary>
		/// Destroying the window without a continue is what reports gameplay as ended.
		/// </summary>
		private void OnDestroy()
		{
			if (!isQuitting)
			{
				HCommon.Game.OnGameContinue -= OnContinueGame;

				if (!isContinued)
				{
					HCommon.Game.GameplayEnded();
				}
			}
		}
	}
}
