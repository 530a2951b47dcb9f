using System.Collections;
using H.Framework.Windows;
using UnityEngine;

namespace H.Internal.Animations
{
	/// <summary>
	/// Grows the window from a point to full size after showDelay, and shrinks it back to the
	/// point after hideDelay, each over the open animation duration in unscaled time.
	/// </summary>
	public class WindowFromPointAnimation : IWindowAnimation
	{
		private readonly RectTransform rectTransform;

		private readonly float openAnimationDuration;

		private readonly float showDelay;

		private readonly float hideDelay;

		public WindowFromPointAnimation(RectTransform rt, float openAnimationDuration, float showDelay, float hideDelay)
		{
			rectTransform = rt;
			this.openAnimationDuration = openAnimationDuration;
			this.showDelay = showDelay;
			this.hideDelay = hideDelay;
		}

		public IEnumerator Show()
		{
			rectTransform.localScale = Vector3.zero;
			yield return new WaitForSecondsRealtime(showDelay);
			yield return Scale(0f, 1f);
		}

		public IEnumerator Hide()
		{
			yield return new WaitForSecondsRealtime(hideDelay);
			yield return Scale(1f, 0f);
		}

		private IEnumerator Scale(float from, float to)
		{
			var time = 0f;

			while (time < openAnimationDuration)
			{
				rectTransform.localScale = Vector3.one * Mathf.Lerp(from, to, time / openAnimationDuration);
				yield return null;
				time += Time.unscaledDeltaTime;
			}

			rectTransform.localScale = Vector3.one * to;
		}
	}
}
