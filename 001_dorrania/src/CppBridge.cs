using System;
using System.Runtime.InteropServices;

namespace dorrania
{
    /// <summary>
    /// Represents error codes for logging.
    /// </summary>
    internal enum HbiError
    {
        /// <summary>
        /// No error
        /// </summary>
        None = 0,
        /// <summary>
        /// Instance of hBI does not exist
        /// </summary>
        NullInstance,
        /// <summary>
        /// hBI has not been initialized
        /// </summary>
        Uninitialized,
        /// <summary>
        /// Internal error - trying to initialize logging while another logging is in progress.
        /// </summary>
        Busy,
        /// <summary>
        /// No logging progress is active.
        /// </summary>
        NoLoggingActive,
        /// <summary>
        /// No params added to logged event
        /// </summary>
        ParamsEmpty
    }

    /// <summary>
    /// Direct P/Invoke bindings to the native library; every call reports failures only through
    /// HBI_LastError, never through return values or exceptions.
    /// </summary>
    internal class CppBridge
    {
        /// <summary>
        /// Calling the initializer for hBI
        /// </summary>
        /// <param name="project">Project where events will be pushed to</param>
        /// <param name="sku">SKU of application</param>
        /// <param name="isDevMode">If true, testing environment is used</param>
        [DllImport("hbi-wrapper-native")]
        public extern static void HBI_Initialize([MarshalAs(UnmanagedType.LPStr)]string project,
            [MarshalAs(UnmanagedType.LPStr)]string sku,
            [MarshalAs(UnmanagedType.Bool)]bool isDevMode);

        /// <summary>
        /// UserID getter
        /// </summary>
        [DllImport("hbi-wrapper-native")]
        [return: MarshalAs(UnmanagedType.LPStr)]
        public extern static string HBI_UserId();

        /// <summary>
        /// SessionID getter
        /// </summary>
        [DllImport("hbi-wrapper-native")]
        [return: MarshalAs(UnmanagedType.LPStr)]
        public extern static string HBI_SessionId();

        /// <summary>
        /// hBI Initialized getter
        /// </summary>
        [DllImport("hbi-wrapper-native")]
        [return:MarshalAs(UnmanagedType.Bool)]
        public extern static bool HBI_Initialized();

        /// <summary>
        /// Error handling getter
        /// </summary>
        [DllImport("hbi-wrapper-native")]
        public extern static int HBI_LastError();

        /// <summary>
        /// Begins event insertion
        /// </summary>
        [DllImport("hbi-wrapper-native")]
        public extern static void HBI_BeginLog();

        /// <summary>
        /// Boolean parameter setter
        /// </summary>
        /// <param name="key">Param key</param>
        /// <param name="val">Param boolean value</param>
        [DllImport("hbi-wrapper-native")]
        public extern static void HBI_PushBoolParam([MarshalAs(UnmanagedType.LPStr)]string key,
            [MarshalAs(UnmanagedType.Bool)]bool val);

        /// <summary>
        /// Int parameter setter
        /// </summary>
        /// <param name="key">Param key</param>
        /// <param name="val">Int param value</param>
        [DllImport("hbi-wrapper-native")]
        public extern static void HBI_PushIntParam([MarshalAs(UnmanagedType.LPStr)]string key,
            [MarshalAs(UnmanagedType.I4)]int val);

        /// <summary>
        /// Long param setter
        /// </summary>
        /// <param name="key">Param key</param>
        /// <param name="val">Long val</param>
        [DllImport("hbi-wrapper-native")]
        public extern static void HBI_PushLongParam([MarshalAs(UnmanagedType.LPStr)]string key,
            [MarshalAs(UnmanagedType.I8)]long val);

        /// <summary>
        /// Double param setter
        /// </summary>
        /// <param name="key">Param key</param>
        /// <param name="val">Double param value</param>
        [DllImport("hbi-wrapper-native")]
        public extern static void HBI_PushFloatParam([MarshalAs(UnmanagedType.LPStr)]string key,
            [MarshalAs(UnmanagedType.R8)]double val);

        /// <summary>
        /// String param setter
        /// </summary>
        /// <param name="key">Param key</param>
        /// <param name="val">String param value</param>
        [DllImport("hbi-wrapper-native")]
        public extern static void HBI_PushStringParam([MarshalAs(UnmanagedType.LPStr)]string key,
            [MarshalAs(UnmanagedType.LPStr)]string val);


        /// <summary>
        /// Ending event insertion
        /// </summary>
        [DllImport("hbi-wrapper-native")]
        public extern static void HBI_EndLog();

        /// <summary>
        /// Event sender
        /// </summary>
        [DllImport("hbi-wrapper-native")]
        public extern static void HBI_SendLog();

        /// <summary>
        /// Monetize event sender
        /// </summary>
        /// <param name="cents">Monetize value</param>
        [DllImport("hbi-wrapper-native")]
        public extern static void HBI_SendMonetizeLog([MarshalAs(UnmanagedType.I8)]long cents);

        /// <summary>
        /// Shutting hBI down
        /// </summary>
        [DllImport("hbi-wrapper-native")]
        public extern static void HBI_Shutdown();

        /// <summary>
        /// Clearing all error codes
        /// </summary>
        [DllImport("hbi-wrapper-native")]
        public extern static void HBI_ClearLastError();
    }
}
