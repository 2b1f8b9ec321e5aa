/*
 * Logging contract handed out by LogManager: Initialize picks target and level, and each write
 * method takes a format string with optional arguments.
 */
using System;
using MiveRel.Utils.Log.Configuration;

namespace MiveRel.Utils.Log
{
    public interface ILogger
    {
        void Initialize(LogTarget target, LogLevel logLevel);

        LogLevel GetLogLevel();

        void Debug(string msg, params object[] args);

        void Info(string msg, params object[] args);

        void Warning(string msg, params object[] args);

        void Error(string msg, params object[] args);

        void Error(Exception exception);
    }
}
