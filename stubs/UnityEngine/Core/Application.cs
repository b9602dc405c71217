// Stand-in for the Unity engine (UnityEngine): a plain version that lets the game's code run.
// Application: the game's folders on disk, platform and language (settable by the player or a test),
// OpenURL/External* logged, Quit reported to the loop, the target frame rate setting the loop's step.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static string s_DataPath;
        private static string s_PersistentDataPath;
        private static string s_TemporaryCachePath;

        /// <summary>Raised for every Debug.Log* message.</summary>
        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null)
            {
                handler(condition, stackTrace, type);
            }
        }

        /// <summary>The platform the game believes it runs on; a desktop player unless set.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static bool isEditor
        {
            get { return false; }
        }

        public static string productName { get; set; } = "game";

        public static string identifier { get; set; } = "game";

        private static int s_TargetFrameRate = -1;

        /// <summary>A rate above 0 sets the time step of the frames the loop steps; -1 keeps it.</summary>
        public static int targetFrameRate
        {
            get { return s_TargetFrameRate; }
            set
            {
                s_TargetFrameRate = value;
                if (value > 0)
                {
                    EngineLoop.FixedDeltaTime = 1f / value;
                }
            }
        }

        /// <summary>The game's data folder (holding Resources/ and StreamingAssets/): Assets/ beside the
        /// running assembly, else the nearest Assets/ folder above the current directory.</summary>
        public static string dataPath
        {
            get
            {
                if (s_DataPath == null)
                {
                    string beside = Path.Combine(AppContext.BaseDirectory, "Assets");
                    s_DataPath = beside;
                    if (!Directory.Exists(beside))
                    {
                        for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
                        {
                            string candidate = Path.Combine(d.FullName, "Assets");
                            if (Directory.Exists(candidate))
                            {
                                s_DataPath = candidate;
                                break;
                            }
                        }
                    }
                }
                return s_DataPath;
            }
            set { s_DataPath = value; }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(dataPath, "StreamingAssets"); }
        }

        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    string home = Environment.GetEnvironmentVariable("HOME") ?? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    s_PersistentDataPath = Path.Combine(home, ".local", "share", "game", "persistent");
                }
                Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
            internal set { s_PersistentDataPath = value; }
        }

        public static string temporaryCachePath
        {
            get
            {
                if (s_TemporaryCachePath == null)
                {
                    s_TemporaryCachePath = Path.Combine(Path.GetTempPath(), "game", "cache");
                }
                Directory.CreateDirectory(s_TemporaryCachePath);
                return s_TemporaryCachePath;
            }
            internal set { s_TemporaryCachePath = value; }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void ExternalCall(string functionName, params object[] args)
        {
            Debug.Log("Application.ExternalCall: " + functionName + "(" + string.Join(", ", args ?? new object[0]) + ")");
        }

        public static void ExternalEval(string script)
        {
            Debug.Log("Application.ExternalEval: " + script);
        }

        /// <summary>Asks the player to stop: OnApplicationQuit is sent and EngineLoop.QuitRequested set.</summary>
        public static void Quit()
        {
            EngineLoop.RequestQuit();
        }

        public static bool CanStreamedLevelBeLoaded(string levelName)
        {
            return EngineLoop.CanLoadScene(levelName);
        }
    }
}
