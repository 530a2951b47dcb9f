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
            // Android only: asks the package manager for a launch intent; a null intent means the
            // app is not installed, so the store page opens instead.
            bool HasApp = false;
            AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
            AndroidJavaObject LaunchIntent = null;
           
                LaunchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", appBundle);
                HasApp = (LaunchIntent != null);
           

            if (!HasApp)
            {
                string storeURL = HInternal.App.GetAppURL(appBundle);
                Application.OpenURL(storeURL);
            }
            else {
                ca.Call("startActivity", LaunchIntent);
            }
            // The Java references are disposed on both paths; the intent only when one was
            // returned.
            up.Dispose();
            ca.Dispose();
            packageManager.Dispose();
            if (LaunchIntent != null)
            {
                LaunchIntent.Dispose();
            }
		}


    }
}
