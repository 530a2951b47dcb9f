using System;

namespace UnityEngine.UI.Extensions.Examples
{
	/// <summary>
	/// State the Example02 cells share: the selected data index and the handler of a pressed cell.
	/// </summary>
	public class Example02ScrollViewContext
	{
		public int SelectedIndex;
		public Action<Example02ScrollViewCell> OnPressedCell;
	}
}
