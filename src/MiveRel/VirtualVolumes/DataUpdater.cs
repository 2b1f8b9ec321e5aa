/*
 * Refreshes every storage node on a repeating 30-second timer by handing the work to a task
 * scheduler rather than running it in the timer callback. The last enqueued task is kept in a
 * field, so a tick skips enqueuing while that task is still Pending. Dispose stops the timer,
 * waits on that task, then releases the scheduler and timer.
 */
using System;
using System.Net.NetworkInformation;
using System.Timers;
using MiveRel.ClusterService;
using MiveRel.ClusterService.Common;
using MiveRel.Utils.Log;

namespace MiveRel.VirtualVolumes
{
    public class DataUpdater : IDisposable
    {
        public const int UpdateTimeoutInSecondsDefault = 30;
        /// <summary>
        /// An expression-bodied property, so the logger is fetched from LogManager on every access
        /// rather than stored.
        /// </summary>
        private ILogger _logger => LogManager.GetLogger();
        private readonly TaskScheduler _taskScheduler;
        private readonly Timer _timer;
        private bool _disposed;
        private ClusterTask _currentTask;

        public DataUpdater()
        {
            _logger.Debug("DataUpdater object created");

            _taskScheduler = new TaskScheduler();
            // The interval is in milliseconds: 30 × 1000.0 gives 30000 ms.
            _timer = new Timer(UpdateTimeoutInSecondsDefault * 1000.0);
            _timer.Elapsed += (source, e) => OnUpdate(this, source, e);
            // With AutoReset true, Elapsed keeps firing every interval until the timer is stopped.
            _timer.AutoReset = true;
            _timer.Enabled = true;
            _logger.Debug("DataUpdater Timer started");
        }

        private void OnUpdate(DataUpdater updater, object source, ElapsedEventArgs e)
        {
            _logger.Debug("DataUpdater: The OnUpdate event was raised at {0:HH:mm:ss.fff}", e.SignalTime);

            // When no task has been enqueued yet, _currentTask is null, so the comparison is false
            // and the first tick always enqueues.
            if (_currentTask?.GetStatus(0).Status == DTO.DtoStatus.EStatus.Pending)
            {
                _logger.Debug("DataUpdater: Previously enqueued UpdateData process is still pending. Skipping planning new update this time.");
                return;
            }

            _currentTask = _taskScheduler.EnqueueTask(UpdateData);
            _logger.Debug("DataUpdater: UpdateData Enqueued.");
        }

        private DTO.DtoStatus UpdateData()
        {
            _logger.Debug("DataUpdater: UpdateData started.");

            // Success is returned whatever the node refreshes do.
            var result = new DTO.DtoStatus(DTO.DtoStatus.EStatus.Success);
            foreach (var storageNode in VirtualVolumesComponent.GetStorageNodes())
            {
                _logger.Debug($"DataUpdater: Refreshing data of Storage Node '{storageNode.Uid}'...");
                storageNode.Refresh();
            }

            _logger.Debug("DataUpdater: UpdateData stopped.");
            return result;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                // Stop the timer first so no new job is queued, then wait on the current job
                // before the scheduler and the timer are released.
                _timer?.Stop();
                _currentTask?.GetStatus(-1);
                _taskScheduler?.Dispose();
                _timer?.Dispose();
            }

            // Set even when disposing is false, so later calls return early.
            _disposed = true;
        }
    }
}
