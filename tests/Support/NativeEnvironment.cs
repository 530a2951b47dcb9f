// Test support for the native analytics engine stand-in: .NET on Linux keeps its own copy of the
// environment, so a setting changed at run time (by a test) must also be given to the C library's copy,
// which libhbi-wrapper-native reads (H_DATA_DIR, HBI_DATA_DIR, HBI_OUTBOX).
using System;
using System.Runtime.InteropServices;

namespace Tests
{
    public static class NativeEnvironment
    {
        [DllImport("libc")]
        private static extern int setenv(string name, string value, int overwrite);

        [DllImport("libc")]
        private static extern int unsetenv(string name);

        /// <summary>Sets the variable for managed and native code alike; null removes it.</summary>
        public static void Set(string name, string value)
        {
            Environment.SetEnvironmentVariable(name, value);
            if (string.IsNullOrEmpty(value))
            {
                unsetenv(name);
            }
            else
            {
                setenv(name, value, 1);
            }
        }
    }
}
