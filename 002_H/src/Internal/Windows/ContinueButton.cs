/*
 * Offers a continue after a loss, but only while the game allows continuing and an ad is ready;
 * otherwise the share button is shown in its place. A countdown empties the fill image, and when
 * it runs out the same swap happens. Pressing the button shows a rewarded video. A finished video
 * closes any result window and resumes the game.
 */
using System.Collections;
using H.Common;
using H.Common.Ads;
using H.Framework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace H.Internal.Windows
{
	public class ContinueButton : MonoBehaviour
	{
		[SerializeField]
		private Image fillInImage;

		[SerializeField]
		private Image[] continueBorders;

		[SerializeField]
		private Image continueIcon;

		[SerializeField]
		private float countingDelay;

		[SerializeField]
		private float countingTime = 3f;

		[SerializeField]
		private GameObject shareButton;

		/// <summary>
		/// A frame whose unscaled delta reaches this many seconds counts as a stall, and the
		/// countdown skips it.
		/// </summary>
		private const float UnusualLengthOfDeltaTime = 1f;


		private void OnEnable()
		{
			if (HCommon.Game.CanContinue() && HCommon.Ads.IsReady())
			{
				StartCoroutine(StartCounting());

				var config = HCommon.Config.GetGameConfig();

				continueIcon.sprite = config.ContinueIcon;

				foreach (var image in continueBorders)
				{
					image.color = config.ContinueBackgroundColor;
				}
			}
			else
			{
				HideButton();
			}
		}

		private IEnumerator StartCounting()
		{
			fillInImage.fillAmount = 1;

			yield return new WaitForSecondsRealtime(countingDelay);

			var timer = countingTime;

			// Time is unscaled, and it does not run during stalled frames or while ads play; with
			// countingTime 3, after 1.5 counted seconds the fill is 0.5.
			while (timer > 0)
			{
				yield return new WaitForEndOfFrame();

				if (ValidDeltaTime() && !HFramework.Ads.IsPlayingAds)
				{
					timer -= Time.unscaledDeltaTime;
				}

				fillInImage.fillAmount = timer / countingTime;
			}

			HideButton();
		}

		private bool ValidDeltaTime()
		{
			return Time.unscaledDeltaTime < UnusualLengthOfDeltaTime;
		}

		public void Continue()
		{
			HCommon.Ads.ShowRewardedVideo(OnFinishContinue);
		}

		private void OnFinishContinue( AdsResult result, string adsProvider)
		{
			// Only a completed ad earns the continue.
			if (result != AdsResult.Finished)
			{
				return;
			}

			var resultsWindow = HFramework.Windows.GetWindow<WindowResult>();
			if ( resultsWindow != null)
			{
				resultsWindow.Hide();
			}

			HCommon.Game.ContinueGame();
		}

		/// <summary>
		/// Deactivating this object also stops the countdown coroutine.
		/// </summary>
		private void HideButton()
		{
			shareButton.SetActive(true);
			gameObject.SetActive(false);
		}
	}
}
