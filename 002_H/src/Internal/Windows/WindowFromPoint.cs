/*
 * Window that animates from a point, with the open duration and the show and hide delays passed to
 * its animation. It plays open and close sounds.
 */
using H.Common;
using H.Framework.Windows;
using H.Internal.Animations;
using UnityEngine;

namespace H.Internal.Windows
{
	public class WindowFromPoint : Window
	{
		[SerializeField]
		protected float openAnimationDuration = 0.33f;

		[SerializeField]
		protected float showDelay = 0.15f;

		[SerializeField]
		protected float hideDelay = 0.23f;

		protected override void OnShow()
		{
			base.OnShow();

			HCommon.Audio.PlaySFX(SFXType.OpenWindow);
		}

		/// <summary>
		/// On hide it stops input through any CanvasGroup and turns off any Animator, so neither
		/// acts while the close animation runs.
		/// </summary>
		protected override void OnHide()
		{
			base.OnHide();
			CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
			if(canvasGroup != null)
			{
				canvasGroup.interactable = false;
			}

			Animator animator = GetComponent<Animator>();
			if(animator != null)
			{
				animator.enabled = false;
			}

			HCommon.Audio.PlaySFX(SFXType.CloseWindow);
		}

		protected override IWindowAnimation GetAnimation()
		{
			return new WindowFromPointAnimation(GetComponent<RectTransform>(),
				openAnimationDuration,
				showDelay,
				hideDelay);
		}
	}
}
