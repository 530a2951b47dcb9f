/*
 * A cell that stretches to fill its parent and shows its message. Its pose comes from the "scroll"
 * animation, sampled at the cell's position.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI.Extensions.Examples
{
	public class Example01ScrollViewCell : FancyScrollViewCell<Example01CellDto>
	{
		[SerializeField] Animator animator = default;
		[SerializeField] Text message = default;

		readonly int scrollTriggerHash = Animator.StringToHash("scroll");

		void Start()
		{
			var rectTransform = transform as RectTransform;
			rectTransform.anchorMax = Vector2.one;
			rectTransform.anchorMin = Vector2.zero;
			rectTransform.anchoredPosition3D = Vector3.zero;

			UpdatePosition(0f);
		}

		public override void UpdateContent(Example01CellDto itemData)
		{
			message.text = itemData.Message;
		}

		public override void UpdatePosition(float position)
		{
			// Playing at normalized time position with speed 0 freezes the animation on that
			// frame, so the pose follows scrolling; 0.5 shows the middle frame.
			animator.Play(scrollTriggerHash, -1, position);
			animator.speed = 0f;
		}
	}
}
