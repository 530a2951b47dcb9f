/*
 * Opens the customization window with the local game save as it stands at click time.
 */
using H.Common;
using UnityEngine;

namespace H.Internal.Windows
{
	public class CustomizationOpeningButton : MonoBehaviour
	{
		public void OpenCustomization()
		{
			var save = HCommon.Save.GetLocalGameSave<GameSaveData>();
			HCommon.Windows.OpenCustomization(save);
		}
	}
}
