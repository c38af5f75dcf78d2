/*
 * Engine stand-in: the log. Every message goes to Application.logMessageReceived and to the host's
 * list of log lines.
 */
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public class Debug
    {
        public static void Log(object message)
        {
            Application.Write(LogType.Log, message, "");
        }

        public static void LogError(object message)
        {
            Application.Write(LogType.Error, message, "");
        }

        public static void LogException(Exception exception)
        {
            Application.Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }
    }
}
