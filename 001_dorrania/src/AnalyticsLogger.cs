using System;
using System.Collections.Generic;
using UnityEngine;

namespace dorrania
{
    /// <summary>
    /// Loggin level of hBI Unity SDK to Unity log system through Debug.Log .
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// None loggin
        /// </summary>
        Empty = -1,
        /// <summary>
        /// All severe errors will be displayed.
        /// </summary>
        Errors,
        WARN = Errors, // warnings: the SDK writes none of its own, so it shows what Errors shows
        /// <summary>
        /// Like Errors + Basic information.
        /// </summary>
        Basic,
        /// <summary>
        /// Like Basic + Events information.
        /// </summary>
        Events,
        /// <summary>
        /// Like Events + Full information.
        /// </summary>
        Verbose
    }
    /// <summary>
    /// Writes SDK output to the Unity console; messages pass only when their level is at or below
    /// the current level.
    /// </summary>
    internal static class AnalyticsLogger
    {
        /// <summary>
        /// Holds an entry for every HbiError value, because LogSdkError indexes it directly and a
        /// missing key would throw.
        /// </summary>
        private static readonly Dictionary<HbiError, string> ReadableErrorCodes = new Dictionary<HbiError, string>() { 
            {HbiError.None, ""},
            {HbiError.NullInstance, "Analytics instance not created!"},
            {HbiError.Uninitialized, "Analytics has not been initialized!"},
            {HbiError.ParamsEmpty, "Logging params are empty!"},
            {HbiError.Busy, "Internal error (busy)"},
            {HbiError.NoLoggingActive, "Internal error (noLoggingActive)"}
        };
        private static readonly string _hbiTag = "[HBI SDK] ";
        private static readonly string _errTag = "[ERROR] ";
        private static readonly string _evTag = "[EVENT] ";
        private static readonly string _msgTag = "[MESSAGE] ";

        public static LogLevel LoggingLevel { get{return _loggingLevel;} }
        /// <summary>
        /// Nothing in the shown code changes the level, so logging stays at Basic: Verbose and
        /// Events messages are dropped.
        /// </summary>
        private static LogLevel _loggingLevel = LogLevel.Basic;
        /// <summary>
        /// Log message to Unity logging (Debug.Log)
        /// </summary>
        /// <param name="message">Message to be logged.</param>
        public static void LogSdkMessage(string message, LogLevel targetLogLevel = LogLevel.Verbose)
        {
            // Higher enum values mean more output, so for example a Basic message shows at Basic,
            // Events or Verbose, and never at Errors or Empty.
            if (LoggingLevel >= targetLogLevel)
            {
                Debug.Log(_hbiTag + _msgTag + message);
            }
        }

        public static void LogSdkError(HbiError error, string msg = "")
        {
            // Errors ignore the logging level and are always written.
            Debug.LogError(_hbiTag + _errTag + ReadableErrorCodes[error] + msg);
        }

        public static void LogSdkEvent(Dictionary<string, System.Object> dic)
        {
            string header = _hbiTag + _evTag;
            if (LoggingLevel >= LogLevel.Events)
            {
                Debug.Log(header + "Sending event");
            }
            // Prints each parameter with ToString, so a null value prints as an empty string.
            if (LoggingLevel >= LogLevel.Verbose)
            {
                foreach (System.Collections.Generic.KeyValuePair<string, System.Object> kvp in dic)
                {
                    Debug.Log(header + "Key: " + kvp.Key + ", Value: " + kvp.Value);
                }
            }
        }

    }
}
