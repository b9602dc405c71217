// Stand-in for the Unity engine (UnityEngine): a plain version that lets the game's code run.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        // Seconds before the screen dims; -2 is the system's setting.
        public static int sleepTimeout { get; set; } = -2;
    }

    public static class SystemInfo
    {
        private static string uniqueId;

        // Stable per machine: a hash of the machine's id (or its name where it has none).
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (uniqueId == null)
                {
                    string source = Environment.MachineName;
                    try
                    {
                        if (System.IO.File.Exists("/etc/machine-id")) source = System.IO.File.ReadAllText("/etc/machine-id").Trim();
                    }
                    catch (Exception)
                    {
                    }
                    byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(source));
                    StringBuilder sb = new StringBuilder();
                    foreach (byte b in hash) sb.Append(b.ToString("x2"));
                    uniqueId = sb.ToString();
                }
                return uniqueId;
            }
        }

        public static string deviceModel
        {
            get { return System.Runtime.InteropServices.RuntimeInformation.OSArchitecture + " " + Environment.MachineName; }
        }

        public static string operatingSystem
        {
            get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; }
        }

        // Megabytes of memory.
        public static int systemMemorySize
        {
            get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024L * 1024L)); }
        }
    }
}
