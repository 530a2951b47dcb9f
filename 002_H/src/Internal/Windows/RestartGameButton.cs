/*
 * Restarts from the result screen: it plays the restart cross-promo video, restarts the game, then
 * hides the enclosing result window.
 */
using H.Common;
using H.Common.Ads;
using UnityEngine;

namespace H.Internal.Windows
{
	public class RestartGameButton : MonoBehaviour
	{
		public void Retry()
		{
			HCommon.CrossPromo.ShowRestartAdVideo();
			HCommon.Game.RestartGame();
			var windowResult = GetComponentInParent<WindowResult>();
			windowResult.Hide();
		}
	}
}
