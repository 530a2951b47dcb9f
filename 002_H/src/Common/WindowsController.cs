using H.Framework;
using H.Framework.Windows;
using H.Internal.Windows;
using UnityEngine.Events;

namespace H.Common
{
    /// <summary>
    /// Opens the common windows that need data: the info dialog and the customization window.
    /// </summary>
    public class WindowsController
    {
        /// <summary>
        /// Opens the info dialog on top of the open windows.
        /// </summary>
        public void OpenInfo(string title, string message, UnityAction onNo, UnityAction onYes)
        {
            var window = (WindowInfo)HFramework.Windows.OpenWindow(WindowType.Info, false, -1);
            window.Setup(title, message, onNo, onYes);
        }

        public void OpenCustomization(GameSaveData save)
        {
            var window = (WindowCustomization)HFramework.Windows.OpenWindow(WindowType.Customization, false, -1);
            window.Save = save;
        }
    }
}
