using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace H.Internal.Windows
{
	/// <summary>
	/// Dialog with a title, a message and a No and a Yes button. Each button calls its callback,
	/// then hides the window.
	/// </summary>
	public class WindowInfo : WindowFromPoint
	{
		[SerializeField]
		private Text titleField;

		[SerializeField]
		private Text messageField;

		private UnityAction onNo;

		private UnityAction onYes;

		public void Setup(string title, string message, UnityAction onNo, UnityAction onYes)
		{
			titleField.text = title;
			messageField.text = message;
			this.onNo = onNo;
			this.onYes = onYes;
		}

		public void No()
		{
			Answer(onNo);
		}

		public void Yes()
		{
			Answer(onYes);
		}

		private void Answer(UnityAction callback)
		{
			if (callback != null)
			{
				callback();
			}

			Hide();
		}
	}
}
