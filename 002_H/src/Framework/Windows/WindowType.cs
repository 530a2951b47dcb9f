/*
 * Kinds of window; OpenWindow opens the first prefab whose Type matches.
 */
namespace H.Framework.Windows
{
	public enum WindowType
	{
		Settings,
		Leaderboards,
		InGameLeaderboards,
		Info,
		Pause,
		Result,
		Customization,
		CameraFlash
	}
}
