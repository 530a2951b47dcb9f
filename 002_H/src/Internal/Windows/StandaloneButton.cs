/*
 * Component whose Awake is empty, so it adds no behaviour.
 */
using UnityEngine;

namespace H.Internal.Windows
{
	public class StandaloneButton : MonoBehaviour
	{
		private void Awake()
		{
		}
	}
}
