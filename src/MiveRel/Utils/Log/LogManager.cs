/*
 * One shared logger for the whole process: GetLogger always returns the same instance, whose level
 * and target Initialize can change at any time, and every write goes through a single Write method
 * that filters, formats and then appends under a lock.
 */
using System;
using System.IO;
using MiveRel.Utils.Log.Configuration;

namespace MiveRel.Utils.Log
{
    /// <summary>
    /// Hands out the process-wide logger. By default it appends to MiveRelClusterService.log in the
    /// program's folder, at Info level.
    /// </summary>
    public static class LogManager
    {
        private static readonly Logger _logger = new Logger();

        public static ILogger GetLogger()
        {
            return _logger;
        }

        private class Logger : ILogger
        {
            private readonly object _sync = new object();
            private LogTarget _target = LogTarget.File;
            private LogLevel _level = LogLevel.Info;

            public void Initialize(LogTarget target, LogLevel logLevel)
            {
                _target = target;
                _level = logLevel;
            }

            public LogLevel GetLogLevel()
            {
                return _level;
            }

            public void Debug(string msg, params object[] args) { Write(LogLevel.Debug, msg, args); }

            public void Info(string msg, params object[] args) { Write(LogLevel.Info, msg, args); }

            public void Warning(string msg, params object[] args) { Write(LogLevel.Warning, msg, args); }

            public void Error(string msg, params object[] args) { Write(LogLevel.Error, msg, args); }

            public void Error(Exception exception) { Write(LogLevel.Error, "{0}", new object[] { exception }); }

            private void Write(LogLevel level, string msg, object[] args)
            {
                // Levels compare by enum order Debug < Info < Warning < Error; at the default Info
                // level a Debug call returns here while a Warning is written.
                if (level < _level)
                    return;

                // With no arguments the message is written as is, so braces in a plain message do
                // not make string.Format throw.
                string text = (args == null || args.Length == 0) ? msg : string.Format(msg, args);
                string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}", DateTime.Now, level, text);
                // The lock keeps lines from concurrent callers from interleaving or clashing on
                // the same file.
                lock (_sync)
                {
                    if (_target == LogTarget.Console)
                        Console.Error.WriteLine(line);
                    else
                        File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MiveRelClusterService.log"), line + Environment.NewLine);
                }
            }
        }
    }
}
