/*
 * Scroll view for the first example. The position controller's updates move the cells, and
 * UpdateData replaces the cell list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI.Extensions.Examples
{
	public class Example01ScrollView : FancyScrollView<Example01CellDto>
	{
		[SerializeField] ScrollPositionController scrollPositionController = default;

		void Awake()
		{
			base.Awake();

			scrollPositionController.OnUpdatePosition.AddListener(UpdatePosition);
		}

		public void UpdateData(List<Example01CellDto> data)
		{
			cellData = data;
			// The controller is told the new count before the contents are redrawn.
			scrollPositionController.SetDataCount(cellData.Count);
			UpdateContents();
		}
	}
}
