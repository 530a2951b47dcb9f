using H.Common;
using H.Common.Analytics;
using H.Framework;
using H.Framework.Windows;
using UnityEngine;

namespace H.Internal.Windows
{
	public class WindowOpeningButton : MonoBehaviour
	{
		[SerializeField]
		private WindowType type;

		public void OpenWindow()
		{
			LogAnalyticsEvent();
			HFramework.Windows.OpenWindow(type, false, -1);
		}

		private void LogAnalyticsEvent()
		{
			// Only settings and the two leaderboard types log an event. Other window types open
			// without one.
			switch (type)
			{
				case WindowType.Settings:
					HCommon.Analytics.LogCustomEvent(AnalyticsEventConst.OPTIONS_CLICK, AnalyticsConst.VALUE_MENU, AnalyticsConst.VALUE_BUTTON, AnalyticsConst.VALUE_MENU);
					break;
				case WindowType.Leaderboards:
					LogRankClicked();
					break;
				case WindowType.InGameLeaderboards:
					LogRankClicked();
					break;
			}
		}

		/// <summary>
		/// The screen is pause only when the pause window is not the starting window. An open result
		/// window gives game end. Anything else stays menu.
		/// </summary>
		private static void LogRankClicked()
		{
			var screen = AnalyticsConst.VALUE_MENU;

			if (HInternal.Windows.GetWindow<WindowPause>())
			{
				if (!HInternal.Windows.GetWindow<WindowPause>().IsStartingWindow)
				{
					screen = AnalyticsConst.VALUE_PAUSE;
				}
			}
			else if (HInternal.Windows.GetWindow<WindowResult>())
			{
				screen = AnalyticsConst.VALUE_GAME_END;
			}

			HCommon.Analytics.LogCustomEvent(AnalyticsEventConst.RANK_CLICKED, AnalyticsConst.VALUE_MENU, AnalyticsConst.VALUE_BUTTON, screen);
		}
	}
}
