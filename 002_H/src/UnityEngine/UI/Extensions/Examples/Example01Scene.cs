/*
 * Fills the first example scroll view with 20 cells labelled "Cell 0" to "Cell 19".
 */
using System.Linq;
using UnityEngine;

namespace UnityEngine.UI.Extensions.Examples
{
	public class Example01Scene : MonoBehaviour
	{
		[SerializeField]
		Example01ScrollView scrollView;

		void Start()
		{
			var data = Enumerable.Range(0, 20)
				.Select(i => new Example01CellDto
				{
					Message = $"Cell {i}"
				})
				.ToList();

			scrollView.UpdateData(data);
		}
	}
}
