// Stand-in support: the settings (environment variables) that the stand-ins read, each with a default
// under the program's data folder (H_DATA_DIR, default <LocalApplicationData>/H).
using System;
using System.IO;

namespace Stubs
{
    public static class Settings
    {
        /// <summary>The program's data folder: H_DATA_DIR, else LocalApplicationData/H.</summary>
        public static string DataDir
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("H_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "H");
                }
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>The value of the variable <paramref name="name"/>, else <paramref name="fileUnderDataDir"/> under DataDir.</summary>
        public static string PathSetting(string name, string fileUnderDataDir)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? Path.Combine(DataDir, fileUnderDataDir) : value;
        }
    }
}
