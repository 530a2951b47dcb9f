// Stand-in for the Unity engine API (UnityEngine.SystemInfo): a device id stable per machine.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        /// <summary>MD5 (hex) of /etc/machine-id, else of the host name.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string seed = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : "";
                if (seed.Length == 0) seed = Environment.MachineName;
                return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(seed))).ToLowerInvariant();
            }
        }
    }
}
