using System.IO;
using H.Framework;
using H.Framework.Windows;
using UnityEngine;

namespace H.Common
{
    /// <summary>
    /// Shares a screenshot of the game through the device's share sheet.
    /// </summary>
    public class ShareController
    {
        private const string SCREENSHOT_FILE = "screenshot.png";

        /// <summary>
        /// Captures the screen into a PNG under the persistent data path before the camera flash
        /// window opens, then hands the file to the share sheet.
        /// </summary>
        public void ShareScreenshot()
        {
            var path = Path.Combine(Application.persistentDataPath, SCREENSHOT_FILE);
            File.WriteAllBytes(path, ScreenCapture.CaptureScreenshotAsTexture().EncodeToPNG());

            HFramework.Windows.OpenWindow(WindowType.CameraFlash, false, -1);
            NativeShare.ShareFile(path);
        }
    }
}
