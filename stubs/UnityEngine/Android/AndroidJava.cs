// Stand-in for the Unity engine API (UnityEngine.AndroidJavaObject, AndroidJavaClass): the Android device is a plain
// stand-in. It answers UnityPlayer.currentActivity, getPackageManager, getLaunchIntentForPackage (an intent only for
// the packages listed in the setting ANDROID_INSTALLED_APPS, comma-separated) and logs startActivity and other calls.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Stand-in: Java objects created and not yet disposed (a test can see disposal through it).</summary>
        public static int LiveCount { get; private set; }

        private readonly string className;
        private string package;
        private bool disposed;

        /// <summary>
        /// Ignores args and creates no Java object, unlike Unity, which constructs the Java class
        /// with them.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            LiveCount++;
        }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
            }
            return default(T);
        }

        /// <summary>
        /// Answers only getPackageManager and launch intents for listed packages; other methods
        /// give default(T), unlike Unity, which calls the Java method.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                if (methodName == "getPackageManager") return (T)(object)new AndroidJavaObject("android.content.pm.PackageManager");
                if (methodName == "getLaunchIntentForPackage" && IsInstalled(args[0] as string))
                {
                    return (T)(object)new AndroidJavaObject("android.content.Intent") { package = (string)args[0] };
                }
            }
            return default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            string arg = methodName == "startActivity" && args.Length > 0 && args[0] is AndroidJavaObject intent ? intent.package : string.Join(", ", args);
            Debug.Log("[Android] " + className + "." + methodName + "(" + arg + ")");
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log("[Android] " + className + "." + methodName + " (static)");
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            LiveCount--;
        }

        private static bool IsInstalled(string package)
        {
            string list = Environment.GetEnvironmentVariable("ANDROID_INSTALLED_APPS") ?? "";
            return list.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Contains(package);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
