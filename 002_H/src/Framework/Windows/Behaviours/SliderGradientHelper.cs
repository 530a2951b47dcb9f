/*
 * Drives a shader vector from a slider's value: each change scales the serialized offsets by how
 * far the slider is from full and writes them to the fill image's material.
 */
using UnityEngine;
using UnityEngine.UI;

namespace H.Framework.Windows.Behaviours
{
	[RequireComponent(typeof(Slider))]
	public class SliderGradientHelper : MonoBehaviour
	{
		[SerializeField]
		private Vector4 gradientOffsets;

		[SerializeField]
		private float gradientScaleFactor;

		private Image fillImage;


		private void Awake()
		{
			var slider = GetComponent<Slider>();
			fillImage = slider.fillRect.GetComponent<Image>();
			slider.onValueChanged.AddListener(OnSliderChange);

			OnSliderChange(slider.value);
		}

		private void OnSliderChange(float value)
		{
			var offsets = gradientOffsets;
			// At value 1 the offsets go out unscaled, not as the formula's zero; at 0.5 with
			// factor 2 the scale is 0.5 × 2 = 1.
			if (!Mathf.Approximately(value, 1))
			{
				offsets = (1 - value) * gradientScaleFactor * gradientOffsets;
			}

			fillImage.material.SetVector("_GradientOffsets", offsets);
		}
	}
}
