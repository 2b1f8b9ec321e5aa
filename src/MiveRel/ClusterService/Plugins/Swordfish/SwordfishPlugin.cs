/*
 * Provides one shared plug-in object that keeps the cluster service given to Initialize and
 * forwards the initialization check to it. Initialize must run first, or
 * IsClusterServiceInitialized throws.
 */
using System;
using MiveRel.ClusterService.Common;
using MiveRel.DTO;

namespace MiveRel.ClusterService.Plugins.Swordfish
{
    /// <summary>
    /// The Swordfish plug-in the cluster service starts beside the WMI and VASA ones. It keeps the
    /// cluster service it was started with until it is disposed.
    /// </summary>
    public class SwordfishPlugin : ISwClusterPlugin, IDisposable
    {
        /// <summary>
        /// Thread-safe Singleton implementation.
        /// </summary>
        private static volatile SwordfishPlugin _instance;
        private static object syncRoot = new Object();

        private ISwClusterService _clusterService;

        public static SwordfishPlugin Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (syncRoot)
                    {
                        // Checked again under the lock because another thread may have created the
                        // instance after the first test.
                        if (_instance == null)
                        {
                            _instance = new SwordfishPlugin();
                        }
                    }
                }
                return _instance;
            }
        }

        public DtoStatus Initialize(ISwClusterService clusterService)
        {
            if (clusterService == null)
            {
                throw new SwClusterServiceException_InvalidParameter("Null reference to Cluster Service interface.");
            }

            _clusterService = clusterService;
            // The reference is stored before logging, so a null logger makes Initialize throw with
            // the service already kept.
            _clusterService.LoggerHSHA.Info("Swordfish Plugin initialized.");

            return new DtoStatus();
        }

        public bool IsClusterServiceInitialized()
        {
            if (_clusterService == null)
            {
                throw new SwClusterServiceException_InvalidParameter("Plugin not initialized.");
            }
            return _clusterService.IsInitialized();
        }

        public void Dispose()
        {
            _clusterService = null;
            // The next Instance call then builds a fresh, uninitialized plug-in; any reference
            // held elsewhere still points at this one, which now has no service.
            _instance = null;
        }
    }
}
