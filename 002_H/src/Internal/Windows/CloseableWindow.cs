using UnityEngine;

namespace H.Internal.Windows
{
	/// <summary>
	/// Marks a window that the back key may close while it is the top window; disabling the
	/// component keeps the window open.
	/// </summary>
	public class CloseableWindow : MonoBehaviour
	{
		public bool CanCloseWindow()
		{
			return enabled;
		}
	}
}
