/*
 * Scroll view with selection, for the second example. The controller moves the cells and reports
 * the item it settles on as selected. A context object carries the selected index and a press
 * callback to the cells. Both a press and a controller selection set the index and redraw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI.Extensions.Examples
{
	public class Example02ScrollView : FancyScrollView<Example02CellDto, Example02ScrollViewContext>
	{
		[SerializeField] ScrollPositionController scrollPositionController = default;

		void Awake()
		{
			scrollPositionController.OnUpdatePosition.AddListener(UpdatePosition);
			scrollPositionController.OnItemSelected.AddListener(CellSelected);

			// The context is set before base.Awake runs.
			SetContext(new Example02ScrollViewContext {
				OnPressedCell = OnPressedCell
			});

			base.Awake();
		}

		public void UpdateData(List<Example02CellDto> data)
		{
			cellData = data;
			scrollPositionController.SetDataCount(cellData.Count);
			UpdateContents();
		}

		void OnPressedCell(Example02ScrollViewCell cell)
		{
			// A press starts a 0.4-second scroll to the cell and marks it selected at once,
			// without waiting for the scroll.
			scrollPositionController.ScrollTo(cell.DataIndex, 0.4f);
			context.SelectedIndex = cell.DataIndex;
			UpdateContents();
		}
		
		/// <summary>
		/// The index comes from the controller's item-selected event.
		/// </summary>
		void CellSelected(int cellIndex)
		{
			context.SelectedIndex = cellIndex;
			UpdateContents();
		}
	}
}
