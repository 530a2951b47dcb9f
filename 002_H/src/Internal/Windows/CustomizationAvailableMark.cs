/*
 * Shows this mark only while the economy reports that some item can be bought. It checks on Start
 * and after each customization purchase. Hiding itself also unsubscribes, so it is not checked
 * again until something re-enables it.
 */
using H.Common;
using H.Framework;
using UnityEngine;

namespace H.Internal.Windows
{
	public class CustomizationAvailableMark : MonoBehaviour
	{
		private void Start()
		{
			ShowWhenAvailable();
		}

		private void ShowWhenAvailable()
		{
			var canBuy = HFramework.Economy.CanBuyAnyItem();

			gameObject.SetActive(canBuy);
		}

		private void OnEnable()
		{
			HCommon.Game.OnCustomizationBought += ShowWhenAvailable;
		}

		private void OnDisable()
		{
			HCommon.Game.OnCustomizationBought -= ShowWhenAvailable;
		}
	}
}
