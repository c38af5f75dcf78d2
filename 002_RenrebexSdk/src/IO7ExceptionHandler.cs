/*
 * Contract for receiving a log message with its stack trace and Unity LogType.
 */
using UnityEngine;

namespace Renrebex.Sdk
{
    public interface IO7ExceptionHandler
    {
        void HandleLog(
            string logString,
            string stackTrace,
            LogType type);
    }
}
