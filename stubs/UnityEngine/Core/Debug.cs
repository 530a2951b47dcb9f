// Stand-in for the Unity engine API (UnityEngine.Debug, LogType): one line per message on standard output ("[Log] msg"), raising Application.logMessageReceived.
using System;
using System.Globalization;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        private static readonly object sync = new object();

        /// <summary>Stand-in: whether messages are written to Console.Out.</summary>
        public static bool WriteToConsole { get; set; } = true;

        /// <summary>
        /// Fixed false here; Unity gives true in the Editor and in development builds.
        /// </summary>
        public static bool isDebugBuild => false;

        private static void Write(LogType type, object message, string stackTrace = "")
        {
            string text = message == null ? "Null" : message.ToString();
            if (WriteToConsole)
            {
                lock (sync) Console.Out.WriteLine("[" + type + "] " + text);
            }
            Application.RaiseLog(text, stackTrace, type);
        }

        private static string Format(string format, object[] args)
        {
            return args == null || args.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, args);
        }

        public static void Log(object message) => Write(LogType.Log, message);
        /// <summary>
        /// The context argument is ignored here, as in the other overloads; Unity passes it to its
        /// log handler to mark the object.
        /// </summary>
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, Format(format, args));
        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, Format(format, args));
        public static void LogException(Exception exception) => LogException(exception, null);

        /// <summary>One line: type, message and the throwing method; the full trace goes to logMessageReceived.</summary>
        public static void LogException(Exception exception, Object context)
        {
            string where = exception.TargetSite == null ? "" : " (at " + exception.TargetSite.DeclaringType?.Name + "." + exception.TargetSite.Name + ")";
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message + where, exception.ToString());
        }
    }
}
