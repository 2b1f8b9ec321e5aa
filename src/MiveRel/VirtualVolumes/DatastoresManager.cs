/*
 * Keeps the process-wide in-memory registry of datastores and mirrors each change to persistent
 * storage. A datastore is built from storage node and capability profiles fetched from their
 * managers and checked for a VmWare or Simple target, then added and saved at once. Deletion runs
 * the datastore's own Delete, drops it from the list and removes its stored record by Uid string.
 * CheckProfilesInUse lets StorageNodeProfilesManager find profiles that no datastore references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiveRel.ClusterService.Common.PersistStorage;
using MiveRel.DTO.VirtualVolume;
using MiveRel.VirtualVolumes.Common;
using MiveRel.VirtualVolumes.Common.Exceptions;
using MiveRel.VirtualVolumes.Common.PersistStorage;
using MiveRel.VirtualVolumes.Common.Uid;
using MiveRel.VirtualVolumes.Capabilities;

namespace MiveRel.VirtualVolumes
{
    internal class DatastoresManager
    {
        private static readonly object _syncObj = new object();
        private static DatastoresManager _instance = null;

        private Datastores _datastores = new Datastores();

        private DatastoresManager()
        {
        }


        /// <summary>
        /// Created on first access: the outer null test skips the lock once the instance exists,
        /// and the second test inside the lock stops two threads that both saw null from each
        /// building one.
        /// </summary>
        public static DatastoresManager Instance
        { 
            get
            {
                if (_instance == null)
                {
                    lock (_syncObj)
                    {
                        if (_instance == null)
                        {
                            _instance = new DatastoresManager();
                        }
                    }
                }
                return _instance;
            }
        }


        /// <summary>
        /// Removes from the caller's list, in place, every profile whose Uid matches one in some
        /// datastore's StorageNodes, and returns the removed ones. Example: profiles [A, B, C] with
        /// datastores using B and then C gives [B, C] and leaves profiles as [A]. A profile used by
        /// two datastores is added once, because after its removal the second lookup no longer
        /// finds it.
        /// </summary>
        public List<StorageNodeProfile> CheckProfilesInUse(List<StorageNodeProfile> profiles)
        {
            
            List<StorageNodeProfile> profilesInUse = new List<StorageNodeProfile>(profiles.Count);
            foreach (Datastore datastore in _datastores)
            {
                foreach (IStorageNodeProfile profile in datastore.StorageNodes)
                {
                    var profileInUse = profiles.FirstOrDefault(selectProfile => selectProfile.Uid.Equals(profile.Uid));
                    if (profileInUse != null)
                    {
                        profilesInUse.Add(profileInUse);
                        profiles.Remove(profileInUse);
                    }
                }
            }

            return profilesInUse;
        }


        /// <summary>
        /// Empties only the in-memory registry; nothing is removed from persistent storage.
        /// </summary>
        public void Reset()
        {
            _datastores = new Datastores();
        }


        public Datastore GetDatastore(string datastoreUid)
        {
            return _datastores.FirstOrDefault(datastore => datastore.Uid.Equals(datastoreUid));
        }


        /// <summary>
        /// The new list holds the same Datastore objects, so adding or removing through it leaves
        /// the registry unchanged.
        /// </summary>
        public Datastores GetDatastores()
        {
            return new Datastores(_datastores);
        }


        public bool IsDatastoreExists(string datastoreUid)
        {
            return _datastores.FirstOrDefault(datastore => datastore.Uid.Equals(datastoreUid)) != null;
        }


        public Datastore GetDatastore(ObjectUid datastoreUid)
        {
            return _datastores.FirstOrDefault(datastore => datastore.Uid.Equals(datastoreUid));
        }


        /// <summary>
        /// Applies the DTO to an already registered datastore found by the DTO's Uid; it never
        /// creates one, and an unknown Uid throws VVolObjectNotFoundException.
        /// </summary>
        public Datastore UpdateObject(DtoDatastore objectData)
        {
            if (objectData == null)
            {
                throw new ArgumentNullException("objectData", 
                    "Parameter is mandatory and cannot be null or empty");
            }

            Datastore datastore = GetDatastore(objectData.Uid);
            if (datastore == null)
            {
                throw new VVolObjectNotFoundException(objectData.Uid);
            }

            datastore.LoadState(objectData);
            return datastore;
        }


        public Datastore CreateDatastore(string name, string description, long sizeInMb, 
            List<string> storageNodeProfileUids, List<string> capabilityProfileUids, EDatastoreClientType clientType)
        {
            if (capabilityProfileUids == null)
            {
                throw new ArgumentNullException("capabilityProfileUids", "No capability profile specified for data store");
            }

            if (storageNodeProfileUids == null)
            {
                throw new ArgumentNullException("storageNodeProfileUids", "No storage node profile specified for data store");
            }

            if (capabilityProfileUids.Count == 0)
            {
                throw new ArgumentException("No capability profile specified for data store", "capabilityProfileUids");
            }

            if (storageNodeProfileUids.Count == 0)
            {
                throw new ArgumentException("No storage node profile specified for data store", "storageNodeProfileUids");
            }

            // Storage node profile uids with no registered profile are dropped by GetProfiles
            // rather than reported, so only the profiles found reach the target check below.
            var nodeProfiles = StorageNodeProfilesManager.Instance.GetProfiles(storageNodeProfileUids);
            var capabilityProfiles = CapabilityProfilesManager.Instance.GetProfiles(capabilityProfileUids);
            // Runs before the datastore is built, so a failed check leaves the registry and
            // storage untouched.
            TestIfStorageNodeProfilesValid(nodeProfiles);
            var dataStore = new Datastore(name, description, sizeInMb, nodeProfiles, capabilityProfiles, clientType);
            RegisterDatastore(dataStore);
            OnDatastoreAdded(dataStore);
            return dataStore;
        }


        public void DeleteDatastore(ObjectUid datastoreUid, bool forceDelete = false)
        {
            if (datastoreUid == null)
            {
                throw new ArgumentException("Datastore uid  is mandatory and cannot be empty", "datastoreUid");
            }

            Datastore existingDatastore = GetDatastore(datastoreUid);
            if (existingDatastore == null)
            {
                throw new VVolObjectNotFoundException(string.Format("Data store object with uid ({0}) not found", datastoreUid));
            }

            // The datastore's own Delete goes first with forceDelete passed through; if it throws,
            // the datastore stays in the list and in storage.
            existingDatastore.Delete(forceDelete);

            if(!_datastores.Remove(existingDatastore))
            {
                throw new VVolObjectNotFoundException(string.Format("Data store object with uid ({0}) not found", datastoreUid));
            }
            
            OnDatastoreDeleted(existingDatastore);
        }


        /// <summary>
        /// Storage is read before the list is cleared, so a failing LoadObjects keeps the old
        /// entries; each DTO becomes a new Datastore that loads itself with access to the same
        /// storage.
        /// </summary>
        public void LoadState(IPersistStorage storage)
        {
            var datastoresData = storage.LoadObjects<DtoDatastore>();

            _datastores.Clear();
            foreach (var datastoreData in datastoresData)
            {
                var datastore = new Datastore();
                datastore.LoadState(datastoreData, storage);
                RegisterDatastore(datastore);
            }
        }

        public void SaveState(IPersistStorage storage)
        {
            foreach (Datastore datastore in _datastores)
            {
                datastore.SaveState(storage);
            }
        }


        /// <summary>
        /// Passes when at least one profile has a protocol endpoint whose target type is VmWare or
        /// Simple. Example: profiles with only other target types, or an empty list, throw
        /// VirtualVolumeException.
        /// </summary>
        private void TestIfStorageNodeProfilesValid(List<StorageNodeProfile> nodesProfiles)
        {
            if (nodesProfiles.Any(nodeProfile => nodeProfile.ProtocolEndpoints.FirstOrDefault(protocol => protocol.TargetType == Server.EScsiTargetType.VmWare || protocol.TargetType == Server.EScsiTargetType.Simple) != null))
                return;
            throw new VirtualVolumeException("No Vmware targets found");
        }
        private void RegisterDatastore(Datastore dataStore)
        {
            _datastores.Add(dataStore);
        }


        private void OnDatastoreDeleted(Datastore deletedDatastore)
        {
            PersistStorageManager.Instance.GetStorage().RemoveObject(deletedDatastore.Uid.ToString());
        }


        private void OnDatastoreAdded(Datastore addedDatastore)
        {            
            addedDatastore.SaveState(PersistStorageManager.Instance.GetStorage());
        }

    }
}
