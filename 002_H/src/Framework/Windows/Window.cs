using System.Collections;
using UnityEngine;

namespace H.Framework.Windows
{
	/// <summary>
	/// Base of every window the windows module opens. A hidden window plays its hide animation,
	/// if it has one, and is then destroyed.
	/// </summary>
	public class Window : MonoBehaviour
	{
		[SerializeField]
		private WindowType type;

		public WindowType Type
		{
			get { return type; }
		}

		/// <summary>
		/// True from Show until Hide; the windows module counts only shown windows as open.
		/// </summary>
		public bool IsShown { get; private set; }

		public void Show()
		{
			IsShown = true;
			gameObject.SetActive(true);
			OnShow();

			var windowAnimation = GetAnimation();
			if (windowAnimation != null)
			{
				StartCoroutine(windowAnimation.Show());
			}
		}

		public void Hide()
		{
			IsShown = false;
			OnHide();

			var windowAnimation = GetAnimation();
			if (windowAnimation != null && gameObject.activeInHierarchy)
			{
				StartCoroutine(HideAndDestroy(windowAnimation));
			}
			else
			{
				Destroy(gameObject);
			}
		}

		private IEnumerator HideAndDestroy(IWindowAnimation windowAnimation)
		{
			yield return windowAnimation.Hide();
			Destroy(gameObject);
		}

		protected virtual void OnShow()
		{
		}

		protected virtual void OnHide()
		{
		}

		/// <summary>
		/// No animation by default: the window shows and hides at once.
		/// </summary>
		protected virtual IWindowAnimation GetAnimation()
		{
			return null;
		}
	}
}
