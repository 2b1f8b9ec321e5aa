/*
 * Keeps a mirror of the cluster's objects as WMI-published wrappers, behind one process-wide
 * plugin instance. Initialize takes the cluster service, adopts its logger, subscribes the four
 * object events and fills the caches from GetClusterObjects. After that, the add, remove and
 * database-reset handlers change the caches. The cluster itself is held in _wmiCluster, and each
 * other kind has its own dictionary keyed by DTO Uid. GetObjectInfo and IsValidObjectUidVsType
 * answer from these caches alone. Dispose disposes every cached wrapper and the cluster-service
 * object, then clears the singleton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using MiveRel.ClusterService.Common;
using MiveRel.ClusterService.Common.ChangeTracker;
using MiveRel.DTO;
using MiveRel.DTO.VirtualVolume;
using MiveRel.Utils.Log;
using DtoParameter = MiveRel.DTO.DtoParameter;
namespace MiveRel.ClusterService.Plugins.WMI
{
    public class WMIProviderPlugin : ISwClusterPlugin, IDisposable
    {
        /// <summary>
        /// Double-checked locking: the unlocked test skips the lock once a plugin exists. The
        /// second test inside the lock stops two threads that both saw null from each building one.
        /// </summary>
        public static WMIProviderPlugin Instance
        {
            get
            {
                if (WMIProviderPlugin._instance == null)
                {
                    lock (WMIProviderPlugin.syncRoot)
                    {
                        if (WMIProviderPlugin._instance == null)
                        {
                            WMIProviderPlugin._instance = new WMIProviderPlugin();
                        }
                    }
                }
                return WMIProviderPlugin._instance;
            }
        }

        public ISwClusterService ClusterService
        {
            get
            {
                return this._clusterService;
            }
        }

        public bool Initialized
        {
            get
            {
                return this._initialized;
            }
        }

        public ILogger Logger
        {
            get
            {
                return this._logger;
            }
        }

        /// <summary>
        /// The constructor is private, so Instance is the only way to get a plugin, and nothing is
        /// set up until Initialize runs.
        /// </summary>
        private WMIProviderPlugin()
        {
        }

        public DtoStatus Initialize(ISwClusterService clusterService)
        {
            LogManager.GetLogger().Info("Initializing WMI Plugin...");
            // A null service throws before the already-initialized check, so it throws even on a
            // plugin that is already initialized.
            if (clusterService == null)
            {
                throw new SwClusterServiceException_InvalidParameter("Null reference to Cluster Service interface.");
            }
            // A repeat call after a successful one returns Ok and changes nothing, even when it
            // passes a different service.
            if (this._initialized)
            {
                return new DtoStatus(DtoStatus.EStatus.Ok);
            }
            this._clusterService = clusterService;
            // This must come before any WMI object is created. MIVEREL_BaseWmiObject logs through
            // WMIProviderPlugin.Instance.Logger, which stays null until here.
            this._logger = this._clusterService.LoggerHSHA;
            // One default instance of each of the seven WMI classes is created and disposed at
            // once. None of them is kept, and the caches are left as they were.
            new MIVEREL_Cluster().Dispose();
            new MIVEREL_ClusterNode().Dispose();
            new MIVEREL_ClusterStorageNode().Dispose();
            new MIVEREL_ClusterCapabilityProfile().Dispose();
            new MIVEREL_ClusterStorageNodeProfile().Dispose();
            new MIVEREL_Datastore().Dispose();
            new MIVEREL_VirtualVolume().Dispose();
            // The handlers test Initialized, which stays false until near the end of this method.
            // An add, remove or reset event raised before then makes its handler throw. If any
            // step here throws, _initialized stays false, and a later call repeats every step,
            // including these four subscriptions.
            this._clusterService.SubscribeToObjectDatabaseResetEvent(new EventHandler(this.OnObjectDatabaseReset));
            this._clusterService.SubscribeToClusterObjectAddedEvent(new EventHandler(this.OnObjectAdded));
            this._clusterService.SubscribeToClusterObjectUpdatedEvent(new EventHandler(this.OnObjectUpdated));
            this._clusterService.SubscribeToClusterObjectRemovedEvent(new EventHandler(this.OnObjectRemoved));
            // This builds the caches from the service's current object list; from then on, the
            // handlers change them one event at a time.
            this.InitLocalObjectCache();
            // The cluster-service WMI object is built from the service's process id and is
            // disposed only in Dispose(bool).
            this._wmiClusterService = new MIVEREL_ClusterService(clusterService.ClusterServicePid);
            this._initialized = true;
            this.Logger.Info("Initializing WMI Plugin finished.");
            return new DtoStatus(DtoStatus.EStatus.Ok);
        }

        /// <summary>
        /// This throws, rather than returning false, when the plugin itself has not been
        /// initialized.
        /// </summary>
        public bool IsClusterServiceInitialized()
        {
            if (!this.Initialized)
            {
                throw new SwClusterServiceException_InvalidParameter("Plugin not initialized.");
            }
            return this._clusterService.IsInitialized();
        }

        /// <summary>
        /// Matches by simple class name, ordinal and case-sensitive. For example
        /// "MIVEREL_Datastore" checks the datastore cache. Cluster and cluster-node names, unknown
        /// names and a null objectType all return false. A null objectUid with a matching type
        /// makes ContainsKey throw ArgumentNullException.
        /// </summary>
        public bool IsValidObjectUidVsType(string objectUid, string objectType)
        {
            if (typeof(MIVEREL_ClusterStorageNode).Name.Equals(objectType))
            {
                return this._wmiClusterStorageNodesList.ContainsKey(objectUid);
            }
            if (typeof(MIVEREL_ClusterCapabilityProfile).Name.Equals(objectType))
            {
                return this._wmiClusterCapabilityProfilesList.ContainsKey(objectUid);
            }
            if (typeof(MIVEREL_ClusterStorageNodeProfile).Name.Equals(objectType))
            {
                return this._wmiClusterStorageNodeProfilesList.ContainsKey(objectUid);
            }
            if (typeof(MIVEREL_Datastore).Name.Equals(objectType))
            {
                return this._wmiClusterDatastoresList.ContainsKey(objectUid);
            }
            return typeof(MIVEREL_VirtualVolume).Name.Equals(objectType) && this._wmiClusterVolumesList.ContainsKey(objectUid);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Every cached wrapper is disposed and every cache emptied before the rebuild, so nothing
        /// from the old database survives the reset.
        /// </summary>
        public void OnObjectDatabaseReset(object sender, EventArgs e)
        {
            if (!this.Initialized)
            {
                throw new SwClusterServiceException_InvalidParameter("Plugin not initialized.");
            }
            this.DeleteAllWmiObjects();
            this.InitLocalObjectCache();
        }

        public void OnObjectAdded(object sender, EventArgs e)
        {
            if (!this.Initialized)
            {
                throw new SwClusterServiceException_InvalidParameter("Plugin not initialized.");
            }
            // The type tests below use exact GetType equality, so a subclass of one of these DTOs
            // is not cached here, although InitLocalObjectCache's as casts would accept it. A null
            // AddedObject throws NullReferenceException at the first GetType call. An object of
            // any other type is ignored.
            ObjectAddedEventArgs objectAddedEventArgs = e as ObjectAddedEventArgs;
            if (objectAddedEventArgs == null)
            {
                throw new ArgumentException("EventArg parameter of invalid type", "e");
            }
            if (objectAddedEventArgs.AddedObject.GetType() == typeof(SwClusterData))
            {
                // Only one cluster object is kept: the previous one is disposed, which revokes it
                // if it was published, before the new one takes its place.
                this._wmiCluster?.Dispose();
                this._wmiCluster = new MIVEREL_Cluster((SwClusterData)objectAddedEventArgs.AddedObject);
            }
            if (objectAddedEventArgs.AddedObject.GetType() == typeof(SwClusterNodeData))
            {
                SwClusterNodeData swClusterNodeData = (SwClusterNodeData)objectAddedEventArgs.AddedObject;
                // Indexer assignment adds the Uid, or replaces whatever entry is already stored
                // under it; the other five caches below work the same way.
                this._wmiClusterNodesList[swClusterNodeData.Uid] = new MIVEREL_ClusterNode(swClusterNodeData);
            }
            if (objectAddedEventArgs.AddedObject.GetType() == typeof(DtoStorageNode))
            {
                DtoStorageNode dtoStorageNode = (DtoStorageNode)objectAddedEventArgs.AddedObject;
                this._wmiClusterStorageNodesList[dtoStorageNode.Uid] = new MIVEREL_ClusterStorageNode(dtoStorageNode);
            }
            if (objectAddedEventArgs.AddedObject.GetType() == typeof(DtoStorageNodeProfile))
            {
                DtoStorageNodeProfile dtoStorageNodeProfile = (DtoStorageNodeProfile)objectAddedEventArgs.AddedObject;
                this._wmiClusterStorageNodeProfilesList[dtoStorageNodeProfile.Uid] = new MIVEREL_ClusterStorageNodeProfile(dtoStorageNodeProfile);
            }
            if (objectAddedEventArgs.AddedObject.GetType() == typeof(DtoCapabilityProfile))
            {
                DtoCapabilityProfile dtoCapabilityProfile = (DtoCapabilityProfile)objectAddedEventArgs.AddedObject;
                this._wmiClusterCapabilityProfilesList[dtoCapabilityProfile.Uid] = new MIVEREL_ClusterCapabilityProfile(dtoCapabilityProfile);
            }
            if (objectAddedEventArgs.AddedObject.GetType() == typeof(DtoDatastore))
            {
                DtoDatastore dtoDatastore = (DtoDatastore)objectAddedEventArgs.AddedObject;
                this._wmiClusterDatastoresList[dtoDatastore.Uid] = new MIVEREL_Datastore(dtoDatastore);
            }
            if (objectAddedEventArgs.AddedObject.GetType() == typeof(DtoVirtualVolume))
            {
                DtoVirtualVolume dtoVirtualVolume = (DtoVirtualVolume)objectAddedEventArgs.AddedObject;
                this._wmiClusterVolumesList[dtoVirtualVolume.Uid] = new MIVEREL_VirtualVolume(dtoVirtualVolume);
            }
        }

        /// <summary>
        /// Any argument that is not ObjectUpdatedEventArgs, null included, throws
        /// ArgumentException. A valid update changes no cache, and this handler does not test
        /// Initialized.
        /// </summary>
        public void OnObjectUpdated(object sender, EventArgs e)
        {
            if (!(e is ObjectUpdatedEventArgs))
            {
                throw new ArgumentException("EventArg parameter of invalid type", "e");
            }
        }

        public void OnObjectRemoved(object sender, EventArgs e)
        {
            if (!this.Initialized)
            {
                throw new SwClusterServiceException_InvalidParameter("Plugin not initialized.");
            }
            ObjectRemovedEventArgs objectRemovedEventArgs = e as ObjectRemovedEventArgs;
            if (objectRemovedEventArgs == null)
            {
                throw new ArgumentException("EventArg parameter of invalid type", "e");
            }
            DtoBase removedObject = objectRemovedEventArgs.RemovedObject;
            if (removedObject == null)
            {
                throw new ArgumentException("RemovedObject referenced in EventArg parameter of invalid type", "e");
            }
            // The removed Uid is checked against the cluster and against every cache, and each
            // holder found is removed, so a Uid present in two caches leaves both. A Uid found
            // nowhere changes nothing. A null Uid fails the cluster test and then makes
            // ContainsKey throw ArgumentNullException.
            if (this._wmiCluster != null && this._wmiCluster.ID.Equals(objectRemovedEventArgs.RemovedObject.Uid))
            {
                this._wmiCluster.Dispose();
                this._wmiCluster = null;
            }
            if (this._wmiClusterNodesList.ContainsKey(objectRemovedEventArgs.RemovedObject.Uid))
            {
                // The entry leaves the dictionary before Dispose runs, so even if Dispose throws,
                // the cache no longer holds it.
                MIVEREL_ClusterNode miverel_ClusterNode = this._wmiClusterNodesList[removedObject.Uid];
                this._wmiClusterNodesList.Remove(removedObject.Uid);
                miverel_ClusterNode.Dispose();
            }
            if (this._wmiClusterStorageNodesList.ContainsKey(objectRemovedEventArgs.RemovedObject.Uid))
            {
                MIVEREL_ClusterStorageNode miverel_ClusterStorageNode = this._wmiClusterStorageNodesList[removedObject.Uid];
                this._wmiClusterStorageNodesList.Remove(removedObject.Uid);
                miverel_ClusterStorageNode.Dispose();
            }
            if (this._wmiClusterStorageNodeProfilesList.ContainsKey(objectRemovedEventArgs.RemovedObject.Uid))
            {
                MIVEREL_ClusterStorageNodeProfile miverel_ClusterStorageNodeProfile = this._wmiClusterStorageNodeProfilesList[removedObject.Uid];
                this._wmiClusterStorageNodeProfilesList.Remove(removedObject.Uid);
                miverel_ClusterStorageNodeProfile.Dispose();
            }
            if (this._wmiClusterCapabilityProfilesList.ContainsKey(objectRemovedEventArgs.RemovedObject.Uid))
            {
                MIVEREL_ClusterCapabilityProfile miverel_ClusterCapabilityProfile = this._wmiClusterCapabilityProfilesList[removedObject.Uid];
                this._wmiClusterCapabilityProfilesList.Remove(removedObject.Uid);
                miverel_ClusterCapabilityProfile.Dispose();
            }
            if (this._wmiClusterDatastoresList.ContainsKey(objectRemovedEventArgs.RemovedObject.Uid))
            {
                MIVEREL_Datastore miverel_Datastore = this._wmiClusterDatastoresList[removedObject.Uid];
                this._wmiClusterDatastoresList.Remove(removedObject.Uid);
                miverel_Datastore.Dispose();
            }
            if (this._wmiClusterVolumesList.ContainsKey(objectRemovedEventArgs.RemovedObject.Uid))
            {
                MIVEREL_VirtualVolume miverel_VirtualVolume = this._wmiClusterVolumesList[removedObject.Uid];
                this._wmiClusterVolumesList.Remove(removedObject.Uid);
                miverel_VirtualVolume.Dispose();
            }
        }

        /// <summary>
        /// Returns an empty list whenever no cluster object exists, even if objectUid is in another
        /// cache. Each cache holding objectUid adds three entries. For a node Uid the result is
        /// type = "MIVEREL_ClusterNode", then name, then description. A Uid found in two caches
        /// gives six entries.
        /// </summary>
        public List<DtoParameter> GetObjectInfo(string objectUid)
        {
            List<DtoParameter> list = new List<DtoParameter>();
            if (this._wmiCluster == null)
            {
                return list;
            }
            // Entries come in a fixed order: cluster, node, storage node, capability profile,
            // storage node profile, datastore, then volume.
            if (this._wmiCluster.ID.Equals(objectUid))
            {
                list.Add(new DtoParameter
                {
                    Name = "type",
                    Value = this._wmiCluster.GetType().Name
                });
                list.Add(new DtoParameter
                {
                    Name = "name",
                    Value = this._wmiCluster.Name
                });
                list.Add(new DtoParameter
                {
                    Name = "description",
                    Value = this._wmiCluster.Description
                });
            }
            // With a cluster present, a null objectUid fails the cluster test and then makes
            // ContainsKey throw ArgumentNullException.
            if (this._wmiClusterNodesList.ContainsKey(objectUid))
            {
                list.Add(new DtoParameter
                {
                    Name = "type",
                    Value = this._wmiClusterNodesList[objectUid].GetType().Name
                });
                list.Add(new DtoParameter
                {
                    Name = "name",
                    Value = this._wmiClusterNodesList[objectUid].Name
                });
                list.Add(new DtoParameter
                {
                    Name = "description",
                    Value = this._wmiClusterNodesList[objectUid].Description
                });
            }
            if (this._wmiClusterStorageNodesList.ContainsKey(objectUid))
            {
                list.Add(new DtoParameter
                {
                    Name = "type",
                    Value = this._wmiClusterStorageNodesList[objectUid].GetType().Name
                });
                list.Add(new DtoParameter
                {
                    Name = "name",
                    Value = this._wmiClusterStorageNodesList[objectUid].Name
                });
                list.Add(new DtoParameter
                {
                    Name = "description",
                    Value = this._wmiClusterStorageNodesList[objectUid].Description
                });
            }
            if (this._wmiClusterCapabilityProfilesList.ContainsKey(objectUid))
            {
                list.Add(new DtoParameter
                {
                    Name = "type",
                    Value = this._wmiClusterCapabilityProfilesList[objectUid].GetType().Name
                });
                list.Add(new DtoParameter
                {
                    Name = "name",
                    Value = this._wmiClusterCapabilityProfilesList[objectUid].Name
                });
                list.Add(new DtoParameter
                {
                    Name = "description",
                    Value = this._wmiClusterCapabilityProfilesList[objectUid].Description
                });
            }
            if (this._wmiClusterStorageNodeProfilesList.ContainsKey(objectUid))
            {
                list.Add(new DtoParameter
                {
                    Name = "type",
                    Value = this._wmiClusterStorageNodeProfilesList[objectUid].GetType().Name
                });
                list.Add(new DtoParameter
                {
                    Name = "name",
                    Value = this._wmiClusterStorageNodeProfilesList[objectUid].Name
                });
                list.Add(new DtoParameter
                {
                    Name = "description",
                    Value = this._wmiClusterStorageNodeProfilesList[objectUid].Description
                });
            }
            if (this._wmiClusterDatastoresList.ContainsKey(objectUid))
            {
                list.Add(new DtoParameter
                {
                    Name = "type",
                    Value = this._wmiClusterDatastoresList[objectUid].GetType().Name
                });
                list.Add(new DtoParameter
                {
                    Name = "name",
                    Value = this._wmiClusterDatastoresList[objectUid].Name
                });
                list.Add(new DtoParameter
                {
                    Name = "description",
                    Value = this._wmiClusterDatastoresList[objectUid].Description
                });
            }
            if (this._wmiClusterVolumesList.ContainsKey(objectUid))
            {
                list.Add(new DtoParameter
                {
                    Name = "type",
                    Value = this._wmiClusterVolumesList[objectUid].GetType().Name
                });
                list.Add(new DtoParameter
                {
                    Name = "name",
                    Value = this._wmiClusterVolumesList[objectUid].Name
                });
                // Volumes give their SerialId under "serialid" as the third entry, where every
                // other kind gives "description".
                list.Add(new DtoParameter
                {
                    Name = "serialid",
                    Value = this._wmiClusterVolumesList[objectUid].SerialId
                });
            }
            return list;
        }

        /// <summary>
        /// Only the cluster object and the storage-node cache are disposed and emptied here. The
        /// other five caches keep their entries, and an entry whose Uid comes back is replaced. On
        /// a database reset, DeleteAllWmiObjects has already emptied every cache; on the first
        /// Initialize, all of them start empty.
        /// </summary>
        private void InitLocalObjectCache()
        {
            if (this._wmiCluster != null)
            {
                this._wmiCluster.Dispose();
            }
            this._wmiCluster = null;
            // The loop runs over a copied list of the values, then the dictionary is cleared in
            // one step.
            foreach (MIVEREL_ClusterStorageNode miverel_ClusterStorageNode in this._wmiClusterStorageNodesList.Values.ToList())
            {
                miverel_ClusterStorageNode.Dispose();
            }
            this._wmiClusterStorageNodesList.Clear();
            // The as chain tests types in a fixed order and the first match wins, so each DTO
            // lands in at most one cache, and subclasses of these types are accepted. Objects of
            // any other type are skipped. If several SwClusterData come back, the last one stays
            // in _wmiCluster.
            foreach (DtoBase dtoBase in this._clusterService.GetClusterObjects())
            {
                SwClusterData swClusterData = dtoBase as SwClusterData;
                if (swClusterData != null)
                {
                    this._wmiCluster = new MIVEREL_Cluster(swClusterData);
                }
                else
                {
                    SwClusterNodeData swClusterNodeData = dtoBase as SwClusterNodeData;
                    if (swClusterNodeData != null)
                    {
                        this._wmiClusterNodesList[swClusterNodeData.Uid] = new MIVEREL_ClusterNode(swClusterNodeData);
                    }
                    else
                    {
                        DtoStorageNode dtoStorageNode = dtoBase as DtoStorageNode;
                        if (dtoStorageNode != null)
                        {
                            this._wmiClusterStorageNodesList[dtoStorageNode.Uid] = new MIVEREL_ClusterStorageNode(dtoStorageNode);
                        }
                        else
                        {
                            DtoCapabilityProfile dtoCapabilityProfile = dtoBase as DtoCapabilityProfile;
                            if (dtoCapabilityProfile != null)
                            {
                                this._wmiClusterCapabilityProfilesList[dtoCapabilityProfile.Uid] = new MIVEREL_ClusterCapabilityProfile(dtoCapabilityProfile);
                            }
                            else
                            {
                                DtoStorageNodeProfile dtoStorageNodeProfile = dtoBase as DtoStorageNodeProfile;
                                if (dtoStorageNodeProfile != null)
                                {
                                    this._wmiClusterStorageNodeProfilesList[dtoStorageNodeProfile.Uid] = new MIVEREL_ClusterStorageNodeProfile(dtoStorageNodeProfile);
                                }
                                else
                                {
                                    DtoDatastore dtoDatastore = dtoBase as DtoDatastore;
                                    if (dtoDatastore != null)
                                    {
                                        this._wmiClusterDatastoresList[dtoDatastore.Uid] = new MIVEREL_Datastore(dtoDatastore);
                                    }
                                    else
                                    {
                                        DtoVirtualVolume dtoVirtualVolume = dtoBase as DtoVirtualVolume;
                                        if (dtoVirtualVolume != null)
                                        {
                                            this._wmiClusterVolumesList[dtoVirtualVolume.Uid] = new MIVEREL_VirtualVolume(dtoVirtualVolume);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Disposes every cached wrapper, which revokes the published ones, then clears each cache,
        /// leaving _wmiCluster null and all six dictionaries empty. The loops enumerate the
        /// dictionaries directly, which works only while Dispose leaves them untouched; the base
        /// Dispose only unpublishes.
        /// </summary>
        private void DeleteAllWmiObjects()
        {
            if (this._wmiCluster != null)
            {
                this._wmiCluster.Dispose();
                this._wmiCluster = null;
            }
            foreach (KeyValuePair<string, MIVEREL_ClusterNode> keyValuePair in this._wmiClusterNodesList)
            {
                keyValuePair.Value.Dispose();
            }
            this._wmiClusterNodesList.Clear();
            foreach (KeyValuePair<string, MIVEREL_ClusterStorageNode> keyValuePair in this._wmiClusterStorageNodesList)
            {
                keyValuePair.Value.Dispose();
            }
            this._wmiClusterStorageNodesList.Clear();
            foreach (KeyValuePair<string, MIVEREL_ClusterStorageNodeProfile> keyValuePair in this._wmiClusterStorageNodeProfilesList)
            {
                keyValuePair.Value.Dispose();
            }
            this._wmiClusterStorageNodeProfilesList.Clear();
            foreach (KeyValuePair<string, MIVEREL_ClusterCapabilityProfile> keyValuePair in this._wmiClusterCapabilityProfilesList)
            {
                keyValuePair.Value.Dispose();
            }
            this._wmiClusterCapabilityProfilesList.Clear();
            foreach (KeyValuePair<string, MIVEREL_Datastore> keyValuePair in this._wmiClusterDatastoresList)
            {
                keyValuePair.Value.Dispose();
            }
            this._wmiClusterDatastoresList.Clear();
            foreach (KeyValuePair<string, MIVEREL_VirtualVolume> keyValuePair in this._wmiClusterVolumesList)
            {
                keyValuePair.Value.Dispose();
            }
            this._wmiClusterVolumesList.Clear();
        }

        /// <summary>
        /// Clearing _instance makes the next Instance access build a new, uninitialized plugin.
        /// The WMI objects and the cluster service instance are revoked first, while their logger
        /// is still reachable; the event subscriptions stay, as the cluster service offers no way
        /// to cancel them. The _disposed flag makes repeat calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this._disposed)
            {
                return;
            }
            if (disposing)
            {
                this.DeleteAllWmiObjects();
                this._wmiClusterService?.Dispose();
                WMIProviderPlugin._instance = null;
            }
            this._disposed = true;
        }

        /// <summary>
        /// The field is volatile so the unlocked read in Instance sees either null or a fully built
        /// plugin.
        /// </summary>
        private static volatile WMIProviderPlugin _instance;

        /// <summary>
        /// This is set once, near the end of Initialize, and never cleared. Every handler except
        /// OnObjectUpdated, and IsClusterServiceInitialized, test it.
        /// </summary>
        private bool _initialized;

        private bool _disposed;

        private ISwClusterService _clusterService;

        private bool _revisionChanged;

        /// <summary>
        /// All six caches map a DTO Uid to the WMI wrapper built from it, using the default string
        /// comparer, so Uids match ordinally and case-sensitively. They are readonly, so they are
        /// emptied with Clear and never replaced.
        /// </summary>
        private readonly Dictionary<string, MIVEREL_ClusterNode> _wmiClusterNodesList = new Dictionary<string, MIVEREL_ClusterNode>();

        private readonly Dictionary<string, MIVEREL_ClusterStorageNode> _wmiClusterStorageNodesList = new Dictionary<string, MIVEREL_ClusterStorageNode>();

        private readonly Dictionary<string, MIVEREL_ClusterCapabilityProfile> _wmiClusterCapabilityProfilesList = new Dictionary<string, MIVEREL_ClusterCapabilityProfile>();

        private readonly Dictionary<string, MIVEREL_ClusterStorageNodeProfile> _wmiClusterStorageNodeProfilesList = new Dictionary<string, MIVEREL_ClusterStorageNodeProfile>();

        private readonly Dictionary<string, MIVEREL_Datastore> _wmiClusterDatastoresList = new Dictionary<string, MIVEREL_Datastore>();

        private readonly Dictionary<string, MIVEREL_VirtualVolume> _wmiClusterVolumesList = new Dictionary<string, MIVEREL_VirtualVolume>();

        private ILogger _logger;

        /// <summary>
        /// This is created in Initialize from the cluster service's process id and disposed in
        /// Dispose(bool); no cache holds it, and GetObjectInfo never reports it.
        /// </summary>
        private MIVEREL_ClusterService _wmiClusterService;

        /// <summary>
        /// This holds the single cluster wrapper. While it is null, GetObjectInfo returns an empty
        /// list for every Uid, even one held in another cache.
        /// </summary>
        private MIVEREL_Cluster _wmiCluster;

        /// <summary>
        /// The lock guards only the creation of _instance in Instance; no cache access takes it.
        /// </summary>
        private static object syncRoot = new object();
    }
}
