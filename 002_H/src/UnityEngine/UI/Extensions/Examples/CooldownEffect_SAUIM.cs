/*
 * Drives the soft mask's CutOff from a cooldown button's progress each frame.
 */
using UnityEngine.UI.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI.Extensions.Examples
{
	[RequireComponent(typeof(SoftMaskScript))]
	public class CooldownEffect_SAUIM : MonoBehaviour
	{
		public CooldownButton cooldown;

		SoftMaskScript sauim;

		// Use this for initialization
		void Start()
		{
			if (cooldown == null)
			{
				Debug.LogError("Missing Cooldown Button assignment");
			}
			sauim = GetComponent<SoftMaskScript>();
		}

		// Update is called once per frame
		void Update()
		{
			// The cutoff follows the elapsed fraction, clamped by Lerp to 0–1; 2 of 4 seconds
			// gives 0.5.
			sauim.CutOff = Mathf.Lerp(0, 1, cooldown.CooldownTimeElapsed / cooldown.CooldownTimeout);
		}
	}
}
