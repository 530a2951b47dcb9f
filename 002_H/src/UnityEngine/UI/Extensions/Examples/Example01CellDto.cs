/*
 * Data for one cell in the first scroll-view example: its message.
 */
namespace UnityEngine.UI.Extensions.Examples
{
	public class Example01CellDto
	{
		public string Message;
	}
}
