using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using MiveRel.ClusterService.Common;
using Xunit;

// Test classes run one at a time: they share the database file, the service's ports and its singletons.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MiveRel.ClusterService.Tests
{
    /// <summary>
    /// The cluster service started in this process as the program starts it (web service, plug-ins, virtual
    /// volumes), for the tests of the "Database" collection, and disposed after them.
    /// </summary>
    public class ClusterServiceFixture : IDisposable
    {
        public ClusterServiceFixture()
        {
            RunOnOwnThread(() => SwClusterService.Instance.Initialize());
        }

        /// <summary>
        /// The service as the plug-ins and the SOAP service reach it: on its worker thread.
        /// </summary>
        public ISwClusterService Service
        {
            get { return new SwClusterServiceHSHA(SwClusterService.Instance); }
        }

        public void Dispose()
        {
            RunOnOwnThread(() => SwClusterService.Instance.Dispose());
        }

        /// <summary>
        /// Under Mono, opening a service host leaves a transaction scope on the thread, and once the host
        /// is closed the database can no longer be opened from that thread: hosts are opened and closed on
        /// a thread of their own.
        /// </summary>
        public static void RunOnOwnThread(Action action)
        {
            Exception failure = null;
            Thread thread = new Thread(() =>
            {
                try { action(); } catch (Exception e) { failure = e; }
            });
            thread.Start();
            thread.Join();
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure).Throw();
        }
    }

    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<ClusterServiceFixture>
    {
    }
}
