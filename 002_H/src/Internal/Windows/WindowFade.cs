/*
 * A window that fades its CanvasGroup over animationTime seconds when it animates.
 */
using H.Framework.Windows;
using H.Internal.Animations;
using UnityEngine;

namespace H.Internal.Windows
{
	[RequireComponent(typeof(CanvasGroup))]
	public class WindowFade : Window
	{
		[SerializeField]
		private float animationTime;

		protected override IWindowAnimation GetAnimation()
		{
			CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
			return new WindowFadeAnimation(canvasGroup, animationTime);
		}
	}
}
