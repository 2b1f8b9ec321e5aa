/*
 * Connects the cluster service to a VASA provider. A lazily created singleton is initialized once
 * with the cluster service and subscribes to its object added, updated, removed and database-reset
 * events. Through those events it keeps a local cache of the storage array, storage processors,
 * containers and profiles, all mapped from cluster objects. The VASA provider functions translate
 * between VASA identifiers and cluster uids through the mappers, then call the cluster service.
 * Client sessions are issued by a session manager and tracked in a lock-guarded map that the
 * expiry handler prunes. Initialize must run before the event handlers and
 * IsClusterServiceInitialized, which throw otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using MiveRel.ClusterService.Common;
using MiveRel.ClusterService.Common.ChangeTracker;
using MiveRel.ClusterService.Plugins.VASA.Mappers;
using MiveRel.DTO;
using MiveRel.DTO.Server;
using MiveRel.DTO.VirtualVolume;

using MiveRel.Utils.Log;
using MiveRel.Utils.SessionManager;

namespace MiveRel.ClusterService.Plugins.VASA
{
    /// <summary>
    /// Both a cluster plugin and a disposable: Dispose stops the provider and clears the singleton,
    /// so the next Instance access builds a fresh plugin that must be initialized again.
    /// </summary>
    public class VASAProviderPlugin : ISwClusterPlugin, IDisposable
    {
        /// <summary>
        /// Command names that ExecuteCommand accepts and the output names that GetVasaInfo fills;
        /// any other command name throws NotImplementedException.
        /// </summary>
        public const string CommandNameGetVasaInfo = "GetVasaInfo";
        public const string CommandNameResetVasa = "ResetVasa";
        public const string ParameterNameVasaUrl = "VasaUrl";
        public const string ParameterNameCertificateHash = "CertificateHash";

        /// <summary>
        /// Input parameter of ResetVasa command
        /// </summary>
        public const string InterfaceMac = "InterfaceMac";

        /// <summary>
        /// Thread-safe Singleton implementation.
        /// </summary>
        private static volatile VASAProviderPlugin _instance;
        /// <summary>
        /// Lock object used only by the double-checked creation in Instance.
        /// </summary>
        private static object syncRoot = new Object();

        #region Sessions

        /// <summary>
        /// Issues session uids, accepts or rejects them on refresh, and raises SessionExpired,
        /// which Initialize wires to OnSessionExpired.
        /// </summary>
        private readonly SessionManager _sessionManager = new SessionManager();
        /// <summary>
        /// Maps a session uid to its context; CreateSessionContext, GetVasaSessionContext and
        /// OnSessionExpired all use it under a lock on the dictionary itself.
        /// </summary>
        private readonly Dictionary<string, VasaSessionContext> _vasaSessions = new Dictionary<string,VasaSessionContext>();

        #endregion

        /// <summary>
        /// Set only at the end of Initialize; a repeat Initialize sees it and returns success
        /// without subscribing the handlers a second time.
        /// </summary>
        private bool _initialized;
        private bool _disposed;

        private ISwClusterService _clusterService;

        //true if the cached revision doesn't match the latest revision in DB
        private bool _revisionChanged;

        #region Logging

        /// <summary>
        /// Plugin's logger (Shortcut to ClusterService AggregateLogger)
        /// </summary>
        public ILogger Logger { get { return _logger; } }

        /// <summary>
        /// Taken from the cluster service's LoggerHSHA in Initialize and null until then, so Logger
        /// is only usable after initialization.
        /// </summary>
        private ILogger _logger;

        #endregion

        /// <summary>
        /// Local caches of cluster objects keyed by uid, filled by InitLocalObjectCache and kept
        /// current by the event handlers; the instances are only cleared and refilled, never
        /// replaced.
        /// </summary>
        private readonly StorageProfiles _storageProfiles = new StorageProfiles();
        private readonly StorageProcessors _storageProcessors = new StorageProcessors();
        private readonly StorageContainers _storageContainers = new StorageContainers();

        /// <summary>
        /// Mapped from the SwClusterData object; null until one is seen, and reset to null when it
        /// is removed or the database is reset.
        /// </summary>
        private Types20.StorageArray _storageArray;

        private readonly Dictionary<string, DtoVirtualVolume> _wmiVirtualVolumesList = new Dictionary<string, DtoVirtualVolume>();

        #region Constructor

        /// <summary>
        /// Private constructor for Singleton implementation
        /// </summary>
        private VASAProviderPlugin()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Thread-safe Singleton implementation.
        /// </summary>
        public static VASAProviderPlugin Instance
        {
            get
            {
                // The first check skips the lock once the instance exists; volatile on _instance
                // makes the published reference visible to other threads.
                if (_instance == null)
                {
                    lock (syncRoot)
                    {
                        // Checked again under the lock because another thread may have created the
                        // instance while this one waited.
                        if (_instance == null)
                        {
                            _instance = new VASAProviderPlugin();
                        }
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Set true if plugin was initialized
        /// </summary>
        public bool Initialized { get { return _initialized; } }

        /// <summary>
        /// Plugin's reference to ClusterService object
        /// </summary>
        public ISwClusterService ClusterService { get { return _clusterService; } }

        public Types20.StorageArray StorageArray
        {
            get { return _storageArray; }
        }

        public StorageProcessors StorageProcessors
        {
            get { return _storageProcessors; }
        }

        public StorageContainers StorageContainers
        {
            get { return _storageContainers; }
        }

        public StorageProfiles StorageProfiles
        {
            get { return _storageProfiles; }
        }

        #endregion

        #region ISwClusterPlugin interface

        public DtoStatus Initialize(ISwClusterService clusterService)
        {
            LogManager.GetLogger().Info("Initializing VASA Plugin...");

            // Checked before the initialized shortcut, so a null service throws even on a repeat
            // call.
            if (clusterService == null)
            {
                throw new SwClusterServiceException_InvalidParameter("Null reference to Cluster Service interface.");
            }

            // Repeat calls keep the first cluster service, logger and subscriptions.
            if (_initialized)
            {
                return new DtoStatus();
            }

            // Service and logger are set before subscribing and before loading the cache, since
            // both of those use them.
            _clusterService = clusterService;
            _logger = _clusterService.LoggerHSHA;

            _clusterService.SubscribeToObjectDatabaseResetEvent(OnObjectDatabaseReset);
            _clusterService.SubscribeToClusterObjectAddedEvent(OnObjectAdded);
            _clusterService.SubscribeToClusterObjectUpdatedEvent(OnObjectUpdated);
            _clusterService.SubscribeToClusterObjectRemovedEvent(OnObjectRemoved);

            _sessionManager.SessionExpired += OnSessionExpired;

            // The cache is filled from the cluster's current objects before the provider is
            // started.
            InitLocalObjectCache();
            
            // Stopped again in Dispose, and stopped and restarted around a certificate reset in
            // ExecuteCommand.
            Configuration.StartVASA();

            _initialized = true;


            Logger.Info("Initializing VASA Plugin finished.");
            
            return new DtoStatus();
        }

        /// <summary>
        /// Dispatches on the exact command name. GetVasaInfo returns two parameters: the provider
        /// URL and the current certificate hash. ResetVasa needs an InterfaceMac input; it saves
        /// that binding and then restarts the provider with new certificates. Any other name throws
        /// NotImplementedException.
        /// </summary>
        public DtoStatus ExecuteCommand(string commandName, List<DtoParameter> inParameters, out List<DtoParameter> outParameters)
        {
            switch (commandName)
            {
                case CommandNameGetVasaInfo:
                    outParameters = new List<DtoParameter>();
                    outParameters.Add(new DtoParameter
                    {
                        Name = ParameterNameVasaUrl,
                        Value = Configuration.VASAUrl,
                    });
                    outParameters.Add(new DtoParameter
                    {
                        Name = ParameterNameCertificateHash,
                        Value =
                            Configuration.CurrentServerCertificateHash,
                    });

                    return new DtoStatus();

                case CommandNameResetVasa:
                    var status = new DtoStatus();
                    outParameters = null;

                    // The name match is ordinal and case-sensitive, and when the parameter appears
                    // more than once the first one is used.
                    var parameter = inParameters.FirstOrDefault(p => p.Name.Equals(InterfaceMac));
                    if (parameter == null)
                    {
                        throw new ArgumentException(string.Format("'{0}' input parameter not found", InterfaceMac), "inParameters");
                    }

                    // A failed save returns its status at once, leaving the certificates and the
                    // running provider untouched.
                    status = Configuration.SaveVASABindToMAC(parameter.Value);
                    if (!status.Success())
                    {
                        return status;
                    }

                    // Certificates are reset only while the provider is stopped, and it is started
                    // again afterwards. This runs on a thread of its own, not on the caller's (the
                    // cluster service's worker): on Mono the thread that opens the hosts keeps a
                    // transaction scope that breaks its database access once they are closed.
                    Task.Factory.StartNew(() =>
                    {
                        // The order matters: stop before the certificates are replaced, then start
                        // again. The caller blocks in GetResult until all three steps finish, and
                        // an exception from any step is rethrown to it without an
                        // AggregateException wrapper.
                        Configuration.StopVASA();
                        VASASslCertHelper.ResetCertificates();
                        Configuration.StartVASA();
                    }, TaskCreationOptions.LongRunning).GetAwaiter().GetResult();
                    
                    // Reached only when SaveVASABindToMAC succeeded, so this is its successful
                    // status.
                    return status;

                default:
                    throw new NotImplementedException();
            }
        }

        #endregion

        #region Operation interface

        /// <summary>
        /// Check that current node is part of SW storage cluster in SYNC state.
        /// </summary>
        public bool IsClusterServiceInitialized()
        {
            if (!Initialized)
            {
                throw new SwClusterServiceException_InvalidParameter("Plugin not initialized.");
            }
            // Reports the cluster service's own state once the plugin itself is known to be
            // initialized.
            return _clusterService.IsInitialized();
        }

        #endregion

        public void Dispose()
        {
            // Finalization is suppressed because Dispose(true) already stopped the provider.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #region Events handlers

        /// <summary>
        /// Rebuilds the whole cache after a database reset.
        /// </summary>
        public void OnObjectDatabaseReset(object sender, EventArgs e)
        {
            if (!Initialized)
            {
                throw new SwClusterServiceException_InvalidParameter("Plugin not initialized.");
            }

            // Clears first because InitLocalObjectCache adds containers and profiles without
            // clearing those two caches.
            ResetLocalObjectCache();
            InitLocalObjectCache();
        }

        public void OnObjectAdded(object sender, EventArgs e)
        {
            if (!Initialized)
            {
                throw new SwClusterServiceException_InvalidParameter("Plugin not initialized.");
            }

            var args = e as ObjectAddedEventArgs;
            if (args == null)
            {
                throw new ArgumentException("EventArg parameter of invalid type", "e");
            }

            // Each branch compares the exact runtime type, so an object of a derived type matches
            // none of them, and any object fits at most one branch.
            if (args.AddedObject.GetType() == typeof (SwClusterData))
            {
                // A newly added cluster object replaces whatever array was cached before.
                _storageArray = StorageArrayMapper.DtoToStorageArray((SwClusterData) args.AddedObject);
            }

            if (args.AddedObject.GetType() == typeof (DtoStorageNode))
            {
                var dtoStorageNode = (DtoStorageNode)args.AddedObject;
                _storageProcessors.Add(dtoStorageNode);
            }

            if (args.AddedObject.GetType() == typeof(DtoCapabilityProfile))
            {
                var dtoCapabilityProfile = (DtoCapabilityProfile)args.AddedObject;
                _storageProfiles.Add(dtoCapabilityProfile);
            }

            if (args.AddedObject.GetType() == typeof(DtoDatastore))
            {
                var dtoDatastore = (DtoDatastore)args.AddedObject;
                _storageContainers.Add(dtoDatastore);
            }
        }

        /// <summary>
        /// Routes an update by uid to whichever cache already holds that object. Objects not cached
        /// are ignored, so an update never adds a new entry.
        /// </summary>
        public void OnObjectUpdated(object sender, EventArgs e)
        {
            var args = e as ObjectUpdatedEventArgs;
            if (!(e is ObjectUpdatedEventArgs))
            {
                throw new ArgumentException("EventArg parameter of invalid type", "e");
            }

            var updatedObject = args.UpdatedObject;

            // The cached array is matched by its uniqueIdentifier against the updated object's
            // uid.
            if (_storageArray != null && _storageArray.uniqueIdentifier.Equals(updatedObject.Uid))
            {
                var sc = updatedObject as SwClusterData;
                if (sc == null)
                {
                    // A type mismatch logs a warning and returns, so the caches checked after this
                    // one are not updated for that object.
                    Logger.Warning(string.Format("Failed to handle OnUpdate notification. updatedObject has invalid type ('{0}' instead of '{1}').", updatedObject.GetType().Name, typeof(SwClusterData).Name));
                    return;
                }
                _storageArray = StorageArrayMapper.DtoToStorageArray(sc);
            }

            if (_storageProcessors.ContainsKey(updatedObject.Uid))
            {
                var dtoStorageNode = updatedObject as DtoStorageNode;
                if (dtoStorageNode == null)
                {
                    Logger.Warning(string.Format("Failed to handle OnUpdate notification. updatedObject has invalid type ('{0}' instead of '{1}').", updatedObject.GetType().Name, typeof(DtoStorageNode).Name));
                    return;
                }
                _storageProcessors.Update(dtoStorageNode);
            }

            if (_storageContainers.ContainsKey(updatedObject.Uid))
            {
                var dtoDatastore = updatedObject as DtoDatastore;
                if (dtoDatastore == null)
                {
                    Logger.Warning(string.Format("Failed to handle OnUpdate notification. updatedObject has invalid type ('{0}' instead of '{1}').", updatedObject.GetType().Name, typeof(DtoDatastore).Name));
                    return;
                }
                _storageContainers.Update(dtoDatastore);
            }

            if (_storageProfiles.ContainsKey(updatedObject.Uid))
            {
                var dtoCapabilityProfile = updatedObject as DtoCapabilityProfile;
                if (dtoCapabilityProfile == null)
                {
                    Logger.Warning(string.Format("Failed to handle OnUpdate notification. updatedObject has invalid type ('{0}' instead of '{1}').", updatedObject.GetType().Name, typeof(DtoCapabilityProfile).Name));
                    return;
                }
                _storageProfiles.Update(dtoCapabilityProfile);
            }
        }

        /// <summary>
        /// Removes the uid from every cache that holds it; uids not found in any cache leave the
        /// caches unchanged.
        /// </summary>
        public void OnObjectRemoved(object sender, EventArgs e)
        {
            if (!Initialized)
            {
                throw new SwClusterServiceException_InvalidParameter("Plugin not initialized.");
            }

            var args = e as ObjectRemovedEventArgs;
            if (!(e is ObjectRemovedEventArgs))
            {
                throw new ArgumentException("EventArg parameter of invalid type", "e");
            }

            var removedObject = args.RemovedObject;
            var uid = removedObject.Uid;

            if (_storageArray != null && _storageArray.uniqueIdentifier.Equals(uid))
            {
                _storageArray = null;
            }

            if (_storageProcessors.ContainsKey(uid))
            {
                _storageProcessors.Remove(uid);
            }

            if (_storageContainers.ContainsKey(uid))
            {
                _storageContainers.Remove(uid);
            }

            if (_storageProfiles.ContainsKey(uid))
            {
                _storageProfiles.Remove(uid);
            }
        }

        /// <summary>
        /// Session expired event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnSessionExpired(object sender, EventArgs e)
        {
            if (!Initialized)
            {
                throw new SwClusterServiceException_InvalidParameter("Plugin not initialized.");
            }

            var args = e as SessionExpiredEventArgs;
            if (args == null)
            {
                throw new ArgumentException("EventArg parameter of invalid type", "e");
            }

            // Raised on the session manager's timer thread, so the map is used under its lock.
            lock (_vasaSessions)
            {
                // The client address is read from the stored context before the entry is removed.
                Logger.Info(string.Format("Session '{0}' EXPIRED for connection from IP: {1}", args.Session.Uid, _vasaSessions[args.Session.Uid].ClientAddress.ToString()));

                _vasaSessions.Remove(args.Session.Uid);
            }
        }

        #endregion

        #region VasaProvider functions

        public List<string> GetVirtualVolumeUids(MiveRel.ClusterService.Plugins.VASA.Types20.QueryConstraint[] searchConstraint)
        {
            // Each constraint becomes a name/value parameter; the cluster matches volumes by
            // metadata, and the returned uids are converted back to VASA vvol ids.
            var constraints = searchConstraint.Select(entry => new DtoParameter { Name = entry.key, Value = entry.value }).ToList();
            return ClusterService.GetVirtualVolumeUidsByMetadataConstraints(constraints).Select(VvolIdMapper.UidToVvolId).ToList();
        }

        public MiveRel.ClusterService.Plugins.VASA.Types20.VirtualVolumeInfo GetVirtualVolumeInfo(string vvolId)
        {
            // The volume and its metadata are both looked up by the uid converted from vvolId.
            var vv = ClusterService.GetVirtualVolume(VvolIdMapper.VvolIdToUid(vvolId));

            var metadata = ClusterService.GetMetadata(VvolIdMapper.VvolIdToUid(vvolId)).Select(element => new MiveRel.ClusterService.Plugins.VASA.Types20.NameValuePair
                {
                    parameterName = element.Name,
                    parameterValue = element.Value 
                }).ToArray();

            // uniqueIdentifier and vvolId carry the same value, both derived from the volume's
            // uid.
            return new MiveRel.ClusterService.Plugins.VASA.Types20.VirtualVolumeInfo
            {
                uniqueIdentifier = VvolIdMapper.UidToVvolId(vv.Uid),
                vvolId = VvolIdMapper.UidToVvolId(vv.Uid),
                metadata = metadata
            };
        }

        public MiveRel.ClusterService.Plugins.VASA.Types20.CapabilitySchema[] GetSupportedCapabilities()
        {
            // One schema is built from every capability descriptor the cluster reports, so the
            // result always has exactly one element.
            return new[]
            {
                CapabilitySchemaMapper.DtoToCapabilitySchema(
                    ClusterService
                        .GetSupportedCapabilityDescriptors())
            };
        }

        public List<string> GetProtocolEndpointsUids(string arrayId = null)
        {
            // Only iSCSI endpoints are listed, identified by Eui64Id; Distinct collapses endpoints
            // that share one id into a single entry.
            return ClusterService.GetProtocolEndpoints().Where(protocolEndpoint => protocolEndpoint.ProtocolEndpointType == EProtocolEndpointType.iSCSI).Select(protocolEndpoint => PeIdMapper.UidToPeId(protocolEndpoint.Eui64Id)).Distinct().ToList();
        }

        public MiveRel.ClusterService.Plugins.VASA.Types20.ProtocolEndpoint[] GetProtocolEndpoints(string[] peIds)
        {
            // Maps the iSCSI endpoints and keeps those whose uniqueIdentifier is among the
            // requested ids.
            var pesList = ClusterService.GetProtocolEndpoints().Where(pe => pe.ProtocolEndpointType == EProtocolEndpointType.iSCSI)
                .Select(ProtocolEndpointMapper.DtoToProtocolEndpoint)
                .Where(pe => peIds.Contains(pe.uniqueIdentifier)).Distinct().ToList();

            var pesDictionary = new Dictionary<string, MiveRel.ClusterService.Plugins.VASA.Types20.ProtocolEndpoint>();

            // Builds one entry per distinct requested id: peIds A, B, A yields entries for A and B
            // only. First throws InvalidOperationException when a requested id has no matching
            // endpoint.
            foreach (var id in peIds)
            {
                if (!pesDictionary.ContainsKey(id))
                {
                    pesDictionary.Add(id, pesList.First(pe => pe.uniqueIdentifier == id));
                }
            }

            return pesDictionary.Values.ToArray();
        }

        public void UpdateVirtualVolumeMetaData(string vvolId, MiveRel.ClusterService.Plugins.VASA.Types20.NameValuePair[] metadata)
        {
            // VASA name/value pairs become cluster parameters, then the cluster service updates
            // the volume with the uid converted from vvolId.
            var list = metadata.Select(element => new DtoParameter {Name = element.parameterName, Value = element.parameterValue}).ToList();

            ClusterService.UpdateMetadata(VvolIdMapper.VvolIdToUid(vvolId), list);
        }

        public MiveRel.ClusterService.Plugins.VASA.Types20.VirtualVolumeHandle BindVirtualVolume(string vvolId)
        {
            // Of the handles the cluster returns, the first one whose protocol endpoint has a
            // non-empty Eui64Id is chosen.
            var handle = ClusterService.BindVirtualVolume(VvolIdMapper.VvolIdToUid(vvolId))
                .FirstOrDefault(element => !String.IsNullOrEmpty(element.ProtocolEndpoint.Eui64Id));

            if (handle == null)
            {
                // With no such handle, the caller receives null rather than an exception.
                return null;
            }

            return VirtualVolumeHandleMapper.DtoToVirtualVolumeHandle(handle);
        }

        public void UnbindVirtualVolume(string vvolId)
        {
            ClusterService.UnbindVirtualVolume(VvolIdMapper.VvolIdToUid(vvolId));
        }

        /// <summary>
        /// Create and register new session for connection from given IP address
        /// </summary>
        /// <param name="sessionTimeoutInSeconds"></param>
        /// <param name="address"></param>
        /// <returns></returns>
        public VasaSessionContext CreateSessionContext(int sessionTimeoutInSeconds, IPAddress address)
        {
            Logger.Info(string.Format("Creating new session for connection from IP: {0} ", address.ToString()));

            // The session manager issues the uid and owns the timeout; registering the context
            // under that uid lets GetVasaSessionContext and expiry find it.
            var session = _sessionManager.CreateSession(sessionTimeoutInSeconds);

            var context = new VasaSessionContext()
            {
                Session = session,
                ClientAddress = address
            };

            lock (_vasaSessions)
            {
                _vasaSessions.Add(session.Uid, context);
            }

            return context;
        }

        public VasaSessionContext GetVasaSessionContext(string sessionUid)
        {
            // The session manager must accept the uid before the map is consulted; a rejected uid
            // throws ArgumentOutOfRangeException.
            if (!_sessionManager.RefreshSession(sessionUid))
            {
                Logger.Info(string.Format("Session '{0}' invalid or expired.", sessionUid));

                throw new ArgumentOutOfRangeException("sessionUid", string.Format("VASA Session with given sessionId ('{0}') expired or not exists.", sessionUid));
            }

            lock (_vasaSessions)
            {
                // A uid the manager accepts but that has no context here also throws
                // ArgumentOutOfRangeException.
                if (!_vasaSessions.ContainsKey(sessionUid))
                {
                    throw new ArgumentOutOfRangeException("sessionUid", string.Format("VASA Session with given sessionId ('{0}') not exists.", sessionUid));
                }

                return _vasaSessions[sessionUid];
            }
        }
        
        #endregion

        /// <summary>
        /// Sorts the cluster objects into the caches by type, and each continue ends the checks for
        /// an object that has already matched. With several SwClusterData objects, the last one
        /// seen becomes the array.
        /// </summary>
        private void InitLocalObjectCache()
        {
            _storageArray = null;
            // Only the array and the processors are cleared here; the database-reset path calls
            // ResetLocalObjectCache first, and that clears all four.
            _storageProcessors.Clear();

            foreach (var obj in _clusterService.GetClusterObjects())
            {
                var sc = obj as SwClusterData;
                if (sc != null)
                {
                    _storageArray = StorageArrayMapper.DtoToStorageArray(sc);
                    continue;
                }

                var dtoStorageNode = obj as DtoStorageNode;
                if (dtoStorageNode != null)
                {
                    _storageProcessors.Add(dtoStorageNode);
                    continue;
                }

                var dtoDatastore = obj as DtoDatastore;
                if (dtoDatastore != null)
                {
                    _storageContainers.Add(dtoDatastore);
                    continue;
                }

                var dtoCapabilityProfile = obj as DtoCapabilityProfile;
                if (dtoCapabilityProfile != null)
                {
                    _storageProfiles.Add(dtoCapabilityProfile);
                }
            }
        }

        private void ResetLocalObjectCache()
        {
            _storageArray = null;
            _storageProcessors.Clear();
            _storageContainers.Clear();
            _storageProfiles.Clear();
        }

        /// <summary>
        /// Runs once. When disposing, it stops the provider and clears the singleton so that a
        /// later Instance access creates a new plugin.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed) return;

            if (disposing)
            {
                Configuration.StopVASA();
                _instance = null;
            }
            _disposed = true;
        }

    }
}
