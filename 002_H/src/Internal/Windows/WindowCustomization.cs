using H.Common;

namespace H.Internal.Windows
{
	/// <summary>
	/// Customization window, opened with the game save whose items it shows.
	/// </summary>
	public class WindowCustomization : WindowFromPoint
	{
		public GameSaveData Save { get; set; }
	}
}
