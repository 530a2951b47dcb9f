/*
 * Data for one cell in the second scroll-view example: its message.
 */
namespace UnityEngine.UI.Extensions.Examples
{
	public class Example02CellDto
	{
		public string Message;
	}
}
