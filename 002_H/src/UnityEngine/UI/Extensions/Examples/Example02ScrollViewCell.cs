using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI.Extensions.Examples
{
	public class Example02ScrollViewCell : FancyScrollViewCell<Example02CellDto, Example02ScrollViewContext>
	{
		[SerializeField] Animator animator = default;
		[SerializeField] Text message = default;
		[SerializeField] Image image = default;
		[SerializeField] Button button = default;

		readonly int scrollTriggerHash = Animator.StringToHash("scroll");
		readonly Color selectedColor = new Color(0f, 1f, 1f, 0.4f);
		readonly Color normalColor = new Color(1f, 1f, 1f, 0.3f);
		Example02ScrollViewContext context;

		/// <summary>
		/// Stretches the cell over its parent, applies position 0 and passes presses to the context.
		/// </summary>
		void Start()
		{
			var rectTransform = transform as RectTransform;
			rectTransform.anchorMax = Vector2.one;
			rectTransform.anchorMin = Vector2.zero;
			rectTransform.anchoredPosition3D = Vector3.zero;

			UpdatePosition(0f);

			button.onClick.AddListener(OnPressedCell);
		}

		public override void SetContext(Example02ScrollViewContext context)
		{
			this.context = context;
		}

		/// <summary>
		/// Shows the message; the cell whose data index is the selected one is marked by its colour.
		/// </summary>
		public override void UpdateContent(Example02CellDto itemData)
		{
			message.text = itemData.Message;
			image.color = context.SelectedIndex == DataIndex ? selectedColor : normalColor;
		}

		/// <summary>
		/// Position scrubs the scroll animation, as in Example01ScrollViewCell.
		/// </summary>
		public override void UpdatePosition(float position)
		{
			animator.Play(scrollTriggerHash, -1, position);
			animator.speed = 0f;
		}

		void OnPressedCell()
		{
			context.OnPressedCell(this);
		}
	}
}
