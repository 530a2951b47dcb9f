using System.Collections;

namespace H.Framework.Windows
{
	/// <summary>
	/// Animation a window plays as coroutines when it shows and before it is destroyed on hide.
	/// </summary>
	public interface IWindowAnimation
	{
		IEnumerator Show();

		IEnumerator Hide();
	}
}
