/*
 * Wraps a native analytics library in a C# class. The constructor starts the native side, and on
 * Android it first hands the current activity to a Java helper. Each event is built in native
 * state as a sequence: begin, push one value per parameter, end, then send. After the native
 * calls, CheckError reads the native last-error code, logs it and clears it, so failures are
 * reported but never thrown to callers. The finalizer shuts the native library down.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace dorrania
{
    public class Analytics
    {
        /// <summary>
        /// Creates object with game settings
        /// </summary>
        /// <param name="isDebugMode">If true, database will be received from testing enviroment.</param>
        /// <param name="sku">SKU of application</param>
        /// <param name="project">Project where events will be pushed to.</param>
        public Analytics(string project, string sku, bool isDebugMode = false)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AnalyticsLogger.LogSdkMessage("Android activity will be set!");
                // The Android activity is passed to the Java helper before HBI_Initialize runs.
                SetAndroidActivityNativePlugin();
            }
            CppBridge.HBI_Initialize(project, sku, isDebugMode);
            // CheckError returns true when an error was found, so the success message is logged
            // only when initialization left no error code.
            if (!CheckError())
            {
                AnalyticsLogger.LogSdkMessage("SDK has been initialized properly", LogLevel.Basic);
            }
            _initialized = CppBridge.HBI_Initialized();
        }

        //Destructor
        ~Analytics()
        {
            AnalyticsLogger.LogSdkMessage("SDK is shutting down", LogLevel.Basic);
            // This runs on the garbage collector's finalizer thread, at a time the caller does not
            // control.
            CppBridge.HBI_Shutdown();
        }
        /// <summary>
        /// Gets current user ID.
        /// </summary>
        /// <returns>User Id (guid string)</returns>
        public string UserId()
        {
            string ret = CppBridge.HBI_UserId();
            CheckError();
            return ret;
        }

        /// <summary>
        /// Gets current game session ID.
        /// </summary>
        /// <returns>Session Id (guid string)</returns>
        public string SessionId()
        {
            string ret = CppBridge.HBI_SessionId();
            CheckError();
            return ret;
        }

        /// <summary>
        /// Logs single event to hBI
        /// </summary>
        /// <param name="dic">Dictionary with params and values</param>
        public void LogEvent(Dictionary<string, System.Object> dic)
        {
            LogEventInternal(dic);
        }

        /// <summary>
        /// Logs single monetize event to hBI
        /// </summary>
        /// <param name="dic">Dictionary with params and values</param>
        /// <param name="cents">Monetize value connected with event</param>
        public void LogMonetizeEvent(Dictionary<string, System.Object> dic, long cents)
        {
            LogEventInternal(dic, true, cents);
        }

        /// <summary>
        /// Clearing the code after logging it means the next check reports only errors raised by
        /// later native calls.
        /// </summary>
        private bool CheckError()
        {
            var err = (HbiError)CppBridge.HBI_LastError();
            if (err != HbiError.None)
            {
                AnalyticsLogger.LogSdkError(err);
                CppBridge.HBI_ClearLastError();
                return true;
            }
            return false;
        }
        private void LogEventInternal(Dictionary<string, System.Object> dic, Boolean isMonetizeEvent = false, long cents = 0)
        {
            // Holding the instance lock keeps concurrent calls through the same object from
            // interleaving their begin/push/end/send sequences.
            lock (this)
            {
                AnalyticsLogger.LogSdkEvent(dic);
                CppBridge.HBI_BeginLog();
                CheckError();
                try
                {
                    // Matching is on the exact boxed type. A float, short or null value matches no
                    // branch and throws. The throw is caught below, and the remaining parameters
                    // are skipped, yet EndLog and the send still run. For example, {"a":1,
                    // "b":2.5f, "c":"x"} sends an event holding only "a".
                    foreach (KeyValuePair<string, System.Object> kvp in dic)
                    {
                        if (kvp.Value is Boolean)
                        {
                            CppBridge.HBI_PushBoolParam(kvp.Key, Convert.ToBoolean(kvp.Value));
                        }
                        else if (kvp.Value is int)
                        {
                            CppBridge.HBI_PushIntParam(kvp.Key, Convert.ToInt32(kvp.Value));
                        }
                        else if (kvp.Value is double)
                        {
                            CppBridge.HBI_PushFloatParam(kvp.Key, Convert.ToDouble(kvp.Value));
                        }
                        else if (kvp.Value is string)
                        {
                            CppBridge.HBI_PushStringParam(kvp.Key, Convert.ToString(kvp.Value));
                        }
                        else if (kvp.Value is long)
                        {
                            CppBridge.HBI_PushLongParam(kvp.Key, Convert.ToInt64(kvp.Value));
                        }
                        else
                        {
                            throw new InvalidCastException("Unsupported type. Must be: bool, int, long, double or string");
                        }
                        CheckError();
                    }
                }
                catch (Exception e)
                {
                    // HbiError.None maps to an empty readable string, so only the exception
                    // message follows the tags.
                    AnalyticsLogger.LogSdkError(HbiError.None, e.Message);
                }
                CppBridge.HBI_EndLog();
                CheckError();
                // The send step picks the native call: a monetize event carries the cents value,
                // and a plain event sends without it.
                if (isMonetizeEvent)
                {
                    CppBridge.HBI_SendMonetizeLog(cents);
                }
                else
                {
                    CppBridge.HBI_SendLog();
                }
                CheckError();
                AnalyticsLogger.LogSdkMessage("SDK event sent!", LogLevel.Events);
            }
        }
        private void SetAndroidActivityNativePlugin()
        {
            // The current activity is read from UnityPlayer's static field and passed to the
            // helper's static Initialize method.
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            GetJavaObject().CallStatic("Initialize", activity);
        }
        AndroidJavaObject GetJavaObject()
        {
            AnalyticsLogger.LogSdkMessage("HBI acquiring javaobject");
            // The Java object is created on first use and cached in javaObject for later calls.
            if (javaObject == null)
                javaObject = new AndroidJavaObject("com.dorrania.hbilib.HAInterface");
            return javaObject;
        }

        bool _initialized = false;
        private AndroidJavaObject javaObject;
    }
}
