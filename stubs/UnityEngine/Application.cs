// Stand-in for the Unity engine: Application, Screen and Debug.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        // what the game asked for: whether it quit (a page opened is written to the log)
        public static bool quitRequested;

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        // the folder named by PERSISTENT_DATA_PATH, else save/ in the current folder
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.CurrentDirectory, "save");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }

        public static void Quit()
        {
            quitRequested = true;
        }

        internal static void Clear()
        {
            quitRequested = false;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        internal const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    // Log lines go to standard output and stay in Debug.Logs for tests.
    public static class Debug
    {
        public static readonly List<string> Logs = new List<string>();

        public static void Log(object message)
        {
            Logs.Add(message?.ToString());
            Console.WriteLine("[log] " + message);
        }

        internal static void LogException(Exception e)
        {
            string line = "[exception] " + e.GetType().Name + ": " + e.Message;
            Logs.Add(line);
            Console.Error.WriteLine(line + "\n" + e.StackTrace);
        }
    }
}
