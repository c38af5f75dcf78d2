/*
 * Receives the engine's log messages once RegisterMe has run, and writes every logged exception
 * with its stack trace to the native error output.
 */
using System;
using UnityEngine;

namespace Renrebex.Util
{
    public static class UnityLogHandler
    {
        /// <summary>
        /// Registering again replaces the earlier registration, so each message is handled once.
        /// </summary>
        public static void RegisterMe()
        {
            Application.logMessageReceived -= HandleLog;
            Application.logMessageReceived += HandleLog;
        }

        private static void HandleLog(string logString, string stackTrace, LogType type)
        {
            if (type == LogType.Exception) {
                Console.Error.WriteLine(logString + "\n" + stackTrace);
            }
        }
    }
}
