/*
 * Models a datastore: a sized container that holds storage node profiles and capability profiles,
 * creates and deletes virtual volumes through the VirtualVolumesManager singleton, and picks
 * storage nodes for callers. Its state is recomputed by UpdateDataStoreState after construction,
 * after LoadState and after each node change. It becomes Degraded when profiles are missing or
 * when there are too few nodes for the widest replication capability. Node changes go through
 * OnDataStoreChanged, which recomputes state and then persists the datastore to the storage that
 * PersistStorageManager supplies. SaveState writes node profile uids and capability references,
 * and LoadState resolves them back through the profile managers. Delete sets the Detached state
 * and drops both profile lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MiveRel.ClusterService.Common.PersistStorage;
using MiveRel.DTO;
using MiveRel.DTO.VirtualVolume;
using MiveRel.VirtualVolumes.Capabilities;
using MiveRel.VirtualVolumes.Common;
using MiveRel.VirtualVolumes.Common.Exceptions;
using MiveRel.VirtualVolumes.Common.PersistStorage;
using MiveRel.VirtualVolumes.Common.Uid;
using MiveRel.VirtualVolumes.Server;

namespace MiveRel.VirtualVolumes
{
    internal class Datastore : VVolStateObject, IDatastore, IVVBaseObject, IStorageNodesProvider, IPersistStorageObject
    {
        /// <summary>
        /// Default count of storage nodes that should be used for datastore creating
        /// </summary>
        private const int DefStorageNodesCount = 4;

        private VVolObjectUid _uid;
        private string _name;
        private string _description;

        /// <summary>
        /// Size in MB, set by the constructor or by LoadState.
        /// </summary>
        private long _size;

        /// <summary>
        /// Settings in MB of minimal datastore size
        /// </summary>
        public long MinDataStoreSize = 1 * 1024;
        /// <summary>
        /// Settings in MB of maximum datastore size
        /// </summary>
        public long MaxDataStoreSize = 64 * 1024 * 1024;


        /// <summary>
        /// Running total of the sizes of volumes added by CreateVolume, less those removed by
        /// DeleteVolume, clamped at zero. It is not in the DTO, so a datastore built by LoadState
        /// starts it at 0.
        /// </summary>
        private long _usedSize = 0;

        /// <summary>
        /// Replaced wholesale by LoadState and set to null by Delete; DatastoreProfiles exposes
        /// this same list.
        /// </summary>
        private List<ICapabilityProfile> _capabilityProfiles;
        /// <summary>
        /// Replaced wholesale by LoadState and set to null by Delete; node selection and state
        /// checks all read from it.
        /// </summary>
        private StorageNodeProfiles _nodeProfiles;

        /// <summary>
        /// Chooses the node selection rule in RequestStorageNode and RequestStorageNodes. It is not
        /// written to the DTO, so LoadState keeps whatever value the object already had.
        /// </summary>
        private EDatastoreClientType _clientType = EDatastoreClientType.VmWare;

        /// <summary>
        /// Leaves uid, name and both profile lists unset; on this path LoadState is what fills them
        /// and computes the state.
        /// </summary>
        public Datastore()
        {
        }

        /// <summary>
        /// Create new Datastore object
        /// </summary>
        /// <param name="name">Datastore object name</param>
        /// <param name="description">Datastore descriptor</param>
        /// <param name="sizeInMb">Datastore size in MB</param>
        /// <param name="storageNodeProfiles">Datastore storage node profiles</param>
        /// <param name="capabilityProfiles">Datastore storage space capability</param>
        /// <param name="clientType">Datastore client type</param>
        public Datastore(string name, string description, long sizeInMb, List<StorageNodeProfile> storageNodeProfiles = null, IEnumerable<CapabilityProfile> capabilityProfiles = null, EDatastoreClientType clientType = EDatastoreClientType.VmWare)
        {
            _name = name;
            _description = description;
            _size = sizeInMb;
            _clientType = clientType;

            // Every constructed datastore gets a fresh uid; LoadState replaces it with the
            // persisted one.
            _uid = VVolObjectUid.NewUid();

            // A null argument gives an empty list, and an empty list makes UpdateDataStoreState
            // mark the datastore Degraded.
            if (capabilityProfiles != null)
            {
                _capabilityProfiles = new List<ICapabilityProfile>(capabilityProfiles);
            }
            else
            {
                _capabilityProfiles = new List<ICapabilityProfile>();
            }

            if (storageNodeProfiles != null)
            {
                _nodeProfiles = new StorageNodeProfiles(storageNodeProfiles);
            }
            else
            {
                _nodeProfiles = new StorageNodeProfiles();
            }

            // Sets the initial state from the profiles just stored. For example, with capability
            // profiles but no node profiles, the state is Degraded with the no-storage-nodes
            // message.
            UpdateDataStoreState();
        }

        public ObjectUid Uid
        {
            get { return _uid; }
        }

        public List<IStorageNodeProfile> StorageNodes
        {
            // Returns a new list, so adding to or removing from it does not change the datastore's
            // own node profiles.
            get { return new List<IStorageNodeProfile>(_nodeProfiles); }
        }

        public string Name
        {
            get { return _name; }
        }

        public string Description
        {
            get { return _description; }
        }

        public long Size
        {
            get { return _size; }
        }

        public IVirtualVolumes Volumes
        {
            // Asks the manager for this datastore's volumes on every read and wraps the result;
            // nothing is cached here.
            get { return new VirtualVolumes(VirtualVolumesManager.Instance.GetVolumes(this)); }
        }

        public EvVolObjectState State
        {
            get { return GetState(); }
        }

        public EDatastoreClientType ClientType
        {
            get { return _clientType; }
        }

        /// <summary>
        /// Create data transfer object on basis of own data
        /// </summary>
        /// <returns>Data transfer object</returns>
        public DtoDatastore GetDtoObject()
        {
            // Node profiles are stored only as uid strings and capability profiles as reference
            // DTOs; LoadState depends on this shape to resolve them through the managers.
            DtoDatastore dto = new DtoDatastore
            {
                Name = _name,
                Description = _description,

                Uid = _uid.ToString(),
                Size = _size,
                StorageNodeProfiles = _nodeProfiles.ConvertAll(profile => profile.Uid.ToString()),
                CapabilityProfiles = _capabilityProfiles.ConvertAll(profile => profile.GetDtoRefObject())
            };

            return dto;
        }

        public void AddStorageNode(IStorageNodeProfile nodeProfile)
        {
            // The order of checks is: active state, then a null argument, then lookup through the
            // manager, then duplicates. Only a profile known to StorageNodeProfilesManager can be
            // added, and the manager's instance is stored rather than the caller's object.
            TestIsObjectActive();

            if (nodeProfile == null)
            {
                throw new ArgumentNullException("nodeProfile", "Parameter is mandatory and cannot be null or empty");
            }

            StorageNodeProfile profile = StorageNodeProfilesManager.Instance.GetProfile(nodeProfile.Uid);
            if (profile == null)
            {
                throw new VVolObjectNotFoundException(string.Format("Storage node profile object with uid({0}) not found", nodeProfile.Uid));
            }

            if (_nodeProfiles.IsProfileExists(profile))
            {
                throw new InvalidOperationException(string.Format("Storage node profile object with uid({0}) is already added", nodeProfile.Uid));
            }

            _nodeProfiles.Add(profile);

            // Recomputes the state, since one more node can satisfy the replication check, and
            // then persists the datastore.
            OnDataStoreChanged();
        }

        /// <summary>
        /// Only validates the argument and then recomputes the state and saves; _nodeProfiles is
        /// left as it is.
        /// </summary>
        public void UpdateStorageNode(IStorageNodeProfile nodeProfile)
        {
            if (nodeProfile == null)
            {
                throw new ArgumentNullException("nodeProfile", "Parameter is mandatory and cannot be null or empty");
            }

            OnDataStoreChanged();
        }

        /// <summary>
        /// Create new virtual volume object
        /// </summary>
        /// <param name="name">Virtual volume name</param>
        /// <param name="size">Virtual volume size</param>
        /// <param name="usageScenario">Virtual volume usage scenario</param>
        /// <returns>Newly created virtual volume object</returns>
        public IVirtualVolume CreateVolume(string name, long size, EVirtualVolumeUsageScenario usageScenario, ICapabilityProfile capabilityProfile)
        {
            TestIsObjectActive();

            // The capability profile must be one of this datastore's profiles, compared by uid.
            if (!IsCapabilityProfileExists(capabilityProfile.Uid))
            {
                throw new VVolObjectNotFoundException(string.Format("Capability profile object with uid ({0}) not configured for given datastore", capabilityProfile.Uid));
            }

            // The manager creates the volume linked to this datastore. Its size is then added to
            // _usedSize.
            VirtualVolume volume = VirtualVolumesManager.Instance.CreateVirtualVolume(_uid, name, size, capabilityProfile, this);
            OnVolumeAttached(volume);
            return volume;
        }

        public void DeleteVolume(IVirtualVolume volume, bool forceDelete)
        {
            if (volume == null)
            {
                throw new ArgumentNullException("volume", "Parameter is mandatory and cannot be null or empty");
            }

            // The lookup only searches volumes the manager lists for this datastore, so a volume
            // belonging to another datastore fails here.
            VirtualVolume dsVolume = GetVolume(volume.Uid);
            if (dsVolume == null)
            {
                throw new VVolObjectNotFoundException("Passed volume object not found in current data store");
            }

            // A second check compares the volume's own datastore back-reference with this
            // datastore's uid.
            ObjectUid volumeUid = dsVolume.DataStore?.Uid;

            if (volumeUid == null)
            {
                throw new VirtualVolumeException("Incompatible object passed");
            }

            if (!volumeUid.Equals(_uid))
            {
                throw new VirtualVolumeException("Incompatible object passed");
            }

            // Active connections block deletion unless forceDelete is set.
            if (dsVolume.HasActiveConnections() && !forceDelete)
            {
                throw new VVolObjectIsUsedException("Virtual volume can't be delete as it has active connections");
            }

            // A false result from the manager is reported as not found, and _usedSize is left
            // unchanged in that case.
            if (!VirtualVolumesManager.Instance.DeleteVolume(dsVolume, forceDelete))
            {
                throw new VVolObjectNotFoundException("Passed volume object not found in current datastore");
            }

            // Subtracts the volume's size from _usedSize only after the manager has confirmed the
            // deletion.
            OnVolumeDetached(dsVolume);
        }

        public virtual StorageNodeProfile RequestStorageNode(ICapabilityProfile profile)
        {
            TestIsObjectActive();

            // For VmWare clients, returns the first node that has any endpoint with a VmWare or
            // Simple target type, or null if there is none. Unlike RequestStorageNodes, it does
            // not check IsActive.
            if (_clientType == EDatastoreClientType.VmWare)
            {
                // now target type not set in node endpoint
                return
                    _nodeProfiles.FirstOrDefault(nodeProfile => nodeProfile.ProtocolEndpoints.Any(protocol => protocol.TargetType == EScsiTargetType.VmWare || protocol.TargetType == EScsiTargetType.Simple));
            }

            // Other client types take the first node profile in list order.
            return _nodeProfiles[0];
        }

        public virtual List<StorageNodeProfile> RequestStorageNodes(int nodesCount, ICapabilityProfile profile)
        {
            TestIsObjectActive();

            // The result may hold fewer than nodesCount entries. For VmWare, if 5 active nodes
            // have a matching endpoint and nodesCount is 3, the first 3 are returned; if none
            // match, the list is empty.
            List<StorageNodeProfile> suitableNodeProfiles = new List<StorageNodeProfile>(nodesCount);

            if (_clientType == EDatastoreClientType.VmWare)
            {
                List<StorageNodeProfile> nodes =
                    _nodeProfiles.FindAll(nodeProfile => nodeProfile.IsActive() && nodeProfile.ProtocolEndpoints.Any(protocol => protocol.TargetType == EScsiTargetType.VmWare || protocol.TargetType == EScsiTargetType.Simple));
                if (nodes.Count == 0)
                {
                    return suitableNodeProfiles;
                }

                suitableNodeProfiles.AddRange(nodes.Take(nodesCount));
            }
            else
            {
                // Non-VmWare clients take nodes in list order with no activity or endpoint filter,
                // stopping once nodesCount entries have been collected.
                foreach (StorageNodeProfile nodeProfile in _nodeProfiles)
                {
                    suitableNodeProfiles.Add(nodeProfile);
                    if (suitableNodeProfiles.Count == nodesCount)
                    {
                        break;
                    }
                }
            }

            return suitableNodeProfiles;
        }

        public virtual StorageNodeProfile GetStorageNodeInfo(IStorageNode storageNode)
        {
            TestIsObjectActive();

            // Matches by the uid of the storage node behind each profile. First throws
            // InvalidOperationException when no profile matches.
            return _nodeProfiles.First(profile => profile.StorageNode.Uid.Equals(storageNode.Uid));
        }

        public void SaveState(ClusterService.Common.PersistStorage.IPersistStorage storage)
        {
            storage.SaveObject(GetDtoObject());
        }

        public void LoadState(DtoBase objectState, ClusterService.Common.PersistStorage.IPersistStorage storage = null)
        {
            // Only a DtoDatastore is accepted; any other DTO type throws
            // VVolIncompatibleDtoTypeException.
            var datastore = objectState as DtoDatastore;
            if (datastore == null)
            {
                throw new VVolIncompatibleDtoTypeException();
            }

            _uid = new VVolObjectUid(datastore.Uid);
            _name = datastore.Name;
            _description = datastore.Description;
            _size = datastore.Size;

            // Rebuilds both lists from the persisted uids through the profile managers, so the
            // datastore holds the managers' instances.
            _nodeProfiles =
                new StorageNodeProfiles(StorageNodeProfilesManager.Instance.GetProfiles(datastore.StorageNodeProfiles));
            _capabilityProfiles =
                new List<ICapabilityProfile>(
                    new CapabilityProfiles(CapabilityProfilesManager.Instance.GetProfiles(datastore.CapabilityProfiles)));

            // The state is not persisted; it is recomputed from the loaded profiles.
            UpdateDataStoreState();
        }

        public void Delete(bool forceDelete, bool deleteUnusedProfiles = false)
        {
            // The order matters: first the active check, then the volume checks, and only then the
            // switch to Detached and the clearing of both profile lists.
            TestIsObjectActive();

            TestIfDeleteAllowed(forceDelete);

            SetState(EvVolObjectState.Detached);

            if (deleteUnusedProfiles)
            {
                // The manager decides which of this datastore's node profiles are unused, and only
                // those are deleted.
                List<StorageNodeProfile> profilesForDeleting = StorageNodeProfilesManager.Instance.CheckUnusedProfiles(_nodeProfiles);
                StorageNodeProfilesManager.Instance.DeleteProfiles(profilesForDeleting);
            }

            _nodeProfiles = null;
            _capabilityProfiles = null;
        }

        public IReadOnlyList<ICapabilityProfile> DatastoreProfiles
        {
            // Returns the live list as a read-only view; it is null after Delete.
            get { return _capabilityProfiles; }
        }

        public bool HasActiveVolumes
        {
            get
            {
                // True if any volume of this datastore currently has active connections.
                return VirtualVolumesManager.Instance.GetVolumes(this).FirstOrDefault(activeVolume => activeVolume.HasActiveConnections()) != null;

            }
        }

        public int VolumesCount
        {
            get { return VirtualVolumesManager.Instance.GetVolumes(this).Count; }
        }

        private VirtualVolume GetVolume(ObjectUid volumeUid)
        {
            List<VirtualVolume> datastoreVolumes = VirtualVolumesManager.Instance.GetVolumes(this);
            if (datastoreVolumes == null)
            {
                return null;
            }

            return datastoreVolumes.FirstOrDefault(volume => volume.Uid.Equals(volumeUid));
        }

        private List<StorageNodeProfile> SelectStorageNodesForVolume(EVirtualVolumeUsageScenario usageScenario, ICapabilityProfile volumeCapabilityProfile)
        {
            return new List<StorageNodeProfile>(1) {_nodeProfiles[0]};
        }

        /// <summary>
        /// Without forceDelete, volumes with active connections are reported first with the detach
        /// message, and any remaining volume then gives the remove message. With forceDelete both
        /// checks pass.
        /// </summary>
        private void TestIfDeleteAllowed(bool forceDelete)
        {
            if (HasActiveVolumes && !(forceDelete))
            {
                throw new InvalidOperationException("Datastore can't be deleted! Detach clients from all of virtual volumes.");
            }

            if ((VolumesCount > 0 && !forceDelete))
            {
                throw new InvalidOperationException("Datastore can't be deleted! Remove all virtual volumes before.");
            }
        }

        public bool IsCapabilityProfileExists(ObjectUid capabilityProfileUid)
        {
            return _capabilityProfiles.FirstOrDefault(profile => profile.Uid.Equals(capabilityProfileUid)) != null;
        }

        public ICapabilityProfile DefaultDatastoreProfile()
        {
            // Takes the first profile in list order and fetches it again from the manager by uid.
            // First throws if the datastore has no capability profiles.
            ICapabilityProfile capabilityProfile = DatastoreProfiles.First();
            return CapabilityProfilesManager.Instance.GetProfile(capabilityProfile.Uid);
        }

        public ICapabilityProfile GetDefaultThickProvisionProfile()
        {
            // Returns the first profile whose SpaceEfficiency capability is Thick, exactly as
            // stored in the list. If none is Thick, it falls back to the first profile, fetched
            // from the manager.
            foreach (ICapabilityProfile profile in DatastoreProfiles)
            {
                CapabilitySpaceEfficiency capSpaceEfficiency = profile.GetCapability(ECapabilityType.SpaceEfficiency) as CapabilitySpaceEfficiency;
                if ((capSpaceEfficiency != null) && (capSpaceEfficiency.SpaceEfficiency == CapabilityConstants.ESpaceEfficiency.Thick))
                {
                    return profile;
                }
            }
            
            ICapabilityProfile capabilityProfile = DatastoreProfiles.First();
            return CapabilityProfilesManager.Instance.GetProfile(capabilityProfile.Uid);
        }

        private void UpdateDataStoreState()
        {
            // The do/while(false) loop is used as a block that can be left with break, so the
            // first failing check sets the state. Checks run in order: capability profiles, node
            // profiles, then replication. Example: the widest replication capability has 3 ways;
            // with 2 nodes the state is Degraded, and with 3 nodes it is Active. With no
            // replication capability, the state is Active.
            var state = EvVolObjectState.Active;
            var error = string.Empty;
            do
            {
                if (_capabilityProfiles.Count == 0)
                {
                    state = EvVolObjectState.Degraded;
                    error = ErrorMessages.ErrNoCapabilityProfilesFound;
                    break;
                }

                if (_nodeProfiles.Count == 0)
                {
                    state = EvVolObjectState.Degraded;
                    error = ErrorMessages.ErrNoStorageNodesFound;
                    break;
                }

                var capWithMaxWays = GetReplicationCapabilityWithMaxWays();
                if (capWithMaxWays != null)
                {
                    if (capWithMaxWays.ReplicationWaysCount <= _nodeProfiles.Count)
                    {
                        break;
                    }

                    state = EvVolObjectState.Degraded;
                    error = ErrorMessages.ErrNotEnoughNodesForReplication;
                    break;
                }
            }
            while (false);

            SetState(state, error);
        }

        private CapabilityReplication GetReplicationCapabilityWithMaxWays()
        {
            // Scans every capability of every profile for the three replication types and keeps
            // the largest ReplicationWaysCount. On a tie, the capability found first is kept.
            CapabilityReplication capWithMaxWays = null;
            foreach (var capProfile in DatastoreProfiles)
            {
                foreach (ICapability capability in capProfile.Capabilities)
                {
                    if (capability.CapabilityType != ECapabilityType.Replication &&
                        capability.CapabilityType != ECapabilityType.SynchronousReplication &&
                        capability.CapabilityType != ECapabilityType.ReplicationPreferSingleDomain)
                    {
                        continue;
                    }

                    if (capWithMaxWays == null)
                    {
                        capWithMaxWays = capability as CapabilityReplication;
                        continue;
                    }

                    var repCap = capability as CapabilityReplication;
                    if (capWithMaxWays.ReplicationWaysCount < repCap?.ReplicationWaysCount)
                    {
                        capWithMaxWays = repCap;
                    }
                    if (repCap != null && capWithMaxWays.ReplicationWaysCount < repCap.ReplicationWaysCount)
                    {
                        capWithMaxWays = repCap;
                    }
                }
            }

            return capWithMaxWays;
        }

        private void OnVolumeAttached(VirtualVolume attachedVolume)
        {
            if (attachedVolume != null)
            {
                _usedSize += attachedVolume.Size;
            }
        }

        private void OnVolumeDetached(VirtualVolume detachedVolume)
        {
            if (detachedVolume != null)
            {
                // Clamps at zero: if _usedSize is 100 and the volume's size is 150, the result is
                // 0 rather than -50.
                if (detachedVolume.Size > _usedSize)
                {
                    _usedSize = 0;
                }                    
                else
                {
                    _usedSize -= detachedVolume.Size;
                }

                OnVolumeSizeChanged();
            }
        }

        private void OnVolumeSizeChanged()
        {
        }

        /// <summary>
        /// Recomputes the state first, then saves any linked objects, then saves this datastore,
        /// all to the same storage instance.
        /// </summary>
        private void OnDataStoreChanged(List<IPersistStorageObject> linkedObjects = null)
        {
            UpdateDataStoreState();

            IPersistStorage storage = PersistStorageManager.Instance.GetStorage();
            if (linkedObjects != null)
            {
                foreach (var obj in linkedObjects)
                {
                    obj.SaveState(storage);    
                }
            }
            SaveState(storage);
        }

        /// <summary>
        /// Messages passed to SetState along with the Degraded state.
        /// </summary>
        private static class ErrorMessages
        {
            public const string ErrNoStorageNodesFound = "";
            public const string ErrNoCapabilityProfilesFound = "";
            public const string ErrNotEnoughNodesForReplication = "Datastore hasn't enough storage nodes for creating virtual volumes with replication!";
        }
    }
}
