/*
 * Launches an installed Android app by package name through the PackageManager, or opens its store
 * page from HInternal.App.GetAppURL when no launch intent is found.
 */
using H.Internal;
using UnityEngine;

namespace H.Common
{
    public static class BundleHelper 
    {

	    /// <summary>
		/// Opens the app.
		/// </summary>
        /// <param name="appBundle">App bundle.</param>
		public static void OpenApp(string appBundle)
	    {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
            // Android's getLaunchIntentForPackage returns null when the package is not installed
            // or has no launcher activity, which selects the store branch.
            AndroidJavaObject launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", appBundle);
            bool hasApp = launchIntent != null;

            if (!hasApp)
            {
                string storeURL = HInternal.App.GetAppURL(appBundle);
                Application.OpenURL(storeURL);
            }
            else {
                currentActivity.Call("startActivity", launchIntent);
            }
            // Releases the Java references held by these wrappers; launchIntent is disposed only
            // when it exists.
            unityPlayer.Dispose();
            currentActivity.Dispose();
            packageManager.Dispose();
            if (launchIntent != null)
            {
                launchIntent.Dispose();
            }
		}


    }
}
