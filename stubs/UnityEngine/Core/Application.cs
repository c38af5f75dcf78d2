/*
 * Engine stand-in: the running application – its platform (set by the host, Android by default),
 * its data folder, opening links and quitting (both recorded for the host), and the log event.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxEditor = 16
    }

    public class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static RuntimePlatform Platform = RuntimePlatform.Android;
        internal static string DataPath = DefaultDataPath;
        internal static readonly List<string> LogLines = new List<string>();
        internal static readonly List<string> OpenedUrls = new List<string>();
        internal static bool QuitRequested;

        internal static string DefaultDataPath
        {
            get { return Path.Combine(Path.GetTempPath(), "unity-standin", Process.GetCurrentProcess().ProcessName); }
        }

        public static RuntimePlatform platform
        {
            get { return Platform; }
        }

        public static bool isPlaying
        {
            // Always true here; Unity gives false in the editor outside play mode.
            get { return true; }
        }

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(DataPath);
                return DataPath;
            }
        }

        /// <summary>
        /// Only records the link for the host; Unity opens it.
        /// </summary>
        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
        }

        /// <summary>
        /// Only sets a flag for the host; Unity ends the player, but here the process keeps
        /// running.
        /// </summary>
        public static void Quit()
        {
            PlayerPrefs.Save();
            QuitRequested = true;
        }

        internal static void Reset()
        {
            Platform = RuntimePlatform.Android;
            LogLines.Clear();
            OpenedUrls.Clear();
            QuitRequested = false;
            logMessageReceived = null;
        }

        internal static void Write(LogType type, object message, string stackTrace)
        {
            string condition = message == null ? "Null" : message.ToString();
            LogLines.Add("[" + type + "] " + condition);
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }
    }
}
