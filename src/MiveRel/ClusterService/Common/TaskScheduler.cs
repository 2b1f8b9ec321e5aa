/*
 * Runs submitted status-returning functions one at a time on a single dedicated worker thread fed
 * by a BlockingQueue. Callers either keep the returned ClusterTask, or block in EnqueueTaskHSHA
 * until the function's status is available. Dispose tells the queue to quit and waits for the
 * worker to exit before clearing the static instance.
 */
using System;
using System.Threading;
using MiveRel.DTO;
using MiveRel.Utils.Log;

namespace MiveRel.ClusterService.Common
{
    public class TaskScheduler : IDisposable
    {
        private static volatile TaskScheduler _instance;
        private ILogger _logger => LogManager.GetLogger();
        private static readonly object _syncRoot = new object();

        private readonly BlockingQueue<ClusterTask> _taskQueue = new BlockingQueue<ClusterTask>(10);
        private readonly Thread _workerThread;
        private bool _disposed = false;

        public TaskScheduler()
        {
            _workerThread = new Thread(WorkerThread);
            _workerThread.Start();

            LogManager.GetLogger().Info("TaskScheduler: Starting worker thread...");
            while (!_workerThread.IsAlive) ;
            LogManager.GetLogger().Info("TaskScheduler: Worker thread started.");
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
                _taskQueue.Quit();

                // Blocks until the worker loop below ends.
                _workerThread?.Join();

                _instance = null;
            }

            _disposed = true;
        }

        private void WorkerThread()
        {
            LogManager.GetLogger().Info("TaskScheduler: Worker thread started");
            ClusterTask task = null;

            // The loop ends only when Dequeue returns false; Dispose's Join waits for that.
            while (_taskQueue.Dequeue(out task))
            {
                task.Execute();
            }

            LogManager.GetLogger().Info("TaskScheduler worker thread: terminating gracefully.");
        }

        public ClusterTask EnqueueTask(Func<DtoStatus> taskFunction)
        {
            ClusterTask clusterTask = new ClusterTask(taskFunction, null);
            // A rejected enqueue yields null, so callers must check before using the task.
            if (!_taskQueue.Enqueue(clusterTask))
                return null;

            return clusterTask;
        }

        public DtoStatus EnqueueTaskHSHA(Func<DtoStatus> taskFunction)
        {
            using (ClusterTask taskHSHA = new ClusterTask(taskFunction, null))
            {
                // Waits with no timeout; if the enqueue is rejected, an Error status is returned
                // instead.
                return (_taskQueue.Enqueue(taskHSHA)) ? taskHSHA.GetStatus(Timeout.Infinite) : new DtoStatus(DtoStatus.EStatus.Error);
            }
        }
    }
}
