/*
 * Camera-flash window: the image snaps to transparent, fades in, fades out, then the window hides
 * itself.
 */
using System.Collections;
using H.Framework.Windows;
using UnityEngine;
using UnityEngine.UI;

namespace H.Internal.Windows
{
	[RequireComponent(typeof(Image))]
	public class WindowCameraFlash : Window
	{
		[SerializeField]
		private float fadeInDuration = 0.1f;

		[SerializeField]
		private float fadeOutDuration = 1f;

		private Image mImage;

		private void Awake()
		{
			mImage = GetComponent<Image>();
		}

		protected override void OnShow()
		{
			StartCoroutine(AnimateCor());
		}

		private IEnumerator AnimateCor()
		{
			// Fades ignore time scale and waits use real time, so the flash still plays while the
			// game is paused; the waits match each fade's length.
			mImage.CrossFadeAlpha(0f, 0f, true);

			mImage.CrossFadeAlpha(1f, fadeInDuration, true);

			yield return new WaitForSecondsRealtime(fadeInDuration);

			mImage.CrossFadeAlpha(0, fadeOutDuration, true);

			yield return new WaitForSecondsRealtime(fadeOutDuration);

			Hide();
		}
	}
}
