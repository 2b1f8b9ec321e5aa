/*
 * Forwards every logging call to a wrapped ILogger. Setup and level queries go to it directly,
 * while each message or exception is passed to the cluster service's RunInLoggerThread as a
 * lambda. Each lambda calls the matching method on the wrapped logger and returns an OK DtoStatus.
 */
using System;
using MiveRel.DTO;
using MiveRel.Utils.Log;

namespace MiveRel.ClusterService
{
    public class LoggerHSHA : ILogger
    {
        /// <summary>
        /// Only used to route message and exception calls through RunInLoggerThread.
        /// </summary>
        private readonly SwClusterService _clusterService;
        /// <summary>
        /// Does the actual logging; none of its calls are filtered or changed here.
        /// </summary>
        private readonly ILogger _logger;
        public LoggerHSHA(SwClusterService clusterService, ILogger logger)
        {
            _clusterService = clusterService;
            _logger = logger;
        }

        #region ILogger

        /// <summary>
        /// Called directly on the caller's thread, not through RunInLoggerThread.
        /// </summary>
        public void Initialize(MiveRel.Utils.Log.Configuration.LogTarget target, LogLevel logLevel)
        {
            _logger.Initialize(target, logLevel);
        }

        public LogLevel GetLogLevel()
        {
            return _logger.GetLogLevel();
        }

        public void Debug(string msg, params object[] args)
        {
            // The lambda captures msg and args unchanged. The status that RunInLoggerThread
            // returns is discarded, so callers learn nothing of the outcome.
            _clusterService.RunInLoggerThread(() =>
            {
                _logger.Debug(msg, args);
                return new DtoStatus(DtoStatus.EStatus.OK);
            });
        }

        public void Info(string msg, params object[] args)
        {
            _clusterService.RunInLoggerThread(() =>
            {
                _logger.Info(msg, args);
                return new DtoStatus(DtoStatus.EStatus.OK);
            });
        }

        public void Warning(string msg, params object[] args)
        {
            _clusterService.RunInLoggerThread(() =>
            {
                _logger.Warning(msg, args);
                return new DtoStatus(DtoStatus.EStatus.OK);
            });
        }

        public void Error(string msg, params object[] args)
        {
            _clusterService.RunInLoggerThread(() =>
            {
                _logger.Error(msg, args);
                return new DtoStatus(DtoStatus.EStatus.OK);
            });
        }

        public void Error(Exception exception)
        {
            _clusterService.RunInLoggerThread(() =>
            {
                _logger.Error(exception);
                return new DtoStatus(DtoStatus.EStatus.OK);
            });
        }

        #endregion
    }
}
