using System.Collections;
using H.Framework.Windows;
using UnityEngine;

namespace H.Internal.Animations
{
	/// <summary>
	/// Fades a CanvasGroup's alpha in on show and out on hide, in unscaled time so it also runs
	/// while the game is paused.
	/// </summary>
	public class WindowFadeAnimation : IWindowAnimation
	{
		private readonly CanvasGroup canvasGroup;

		private readonly float animationTime;

		public WindowFadeAnimation(CanvasGroup canvasGroup, float animationTime)
		{
			this.canvasGroup = canvasGroup;
			this.animationTime = animationTime;
		}

		public IEnumerator Show()
		{
			return Fade(0f, 1f);
		}

		public IEnumerator Hide()
		{
			return Fade(canvasGroup.alpha, 0f);
		}

		/// <summary>
		/// For example, halfway through a fade from 0 to 1 the alpha is 0.5.
		/// </summary>
		private IEnumerator Fade(float from, float to)
		{
			var time = 0f;
			canvasGroup.alpha = from;

			while (time < animationTime)
			{
				yield return null;
				time += Time.unscaledDeltaTime;
				canvasGroup.alpha = Mathf.Lerp(from, to, time / animationTime);
			}

			canvasGroup.alpha = to;
		}
	}
}
