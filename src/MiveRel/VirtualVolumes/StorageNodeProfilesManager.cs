/*
 * Keeps the process-wide in-memory registry of storage node profiles and mirrors each change to
 * persistent storage. A profile is created from a node bound in StorageNodesManager and filled
 * from that node, then added and saved at once. Deletion calls the profile's Delete, drops it from
 * the list and removes its record by Uid string. DatastoresManager resolves datastore profile uids
 * through GetProfiles, and CheckUnusedProfiles asks it back which profiles no datastore uses.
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

namespace MiveRel.VirtualVolumes
{
    internal class StorageNodeProfilesManager
    {
        private static readonly object _syncObj = new object();
        private static StorageNodeProfilesManager _instance = null;

        private StorageNodeProfiles _storageNodeProfiles = new StorageNodeProfiles();

        protected StorageNodeProfilesManager()
        {
        }


        /// <summary>
        /// Lazily created with the same double-checked locking as the other managers.
        /// </summary>
        public static StorageNodeProfilesManager Instance
        { 
            get
            {
                if (_instance == null)
                {
                    lock (_syncObj)
                    {
                        if (_instance == null)
                        {
                            _instance = new StorageNodeProfilesManager();
                        }
                    }
                }
                return _instance;
            }
        }

        public void Reset()
        {
            _storageNodeProfiles = new StorageNodeProfiles();
        }

        public StorageNodeProfile GetProfile(ObjectUid profileUid)
        {
            return _storageNodeProfiles.FirstOrDefault(profile => profile.Uid.Equals(profileUid));
        }


        public StorageNodeProfile GetProfile(string profileUid)
        {
            return _storageNodeProfiles.FirstOrDefault(profile => profile.Uid.Equals(profileUid));
        }


        /// <summary>
        /// Returns registered profiles whose Uid matches any given uid, in registry order rather
        /// than input order; unknown uids are dropped and repeated uids add nothing. Example:
        /// registry [P1, P2, P3] and uids [p3, p1, x] give [P1, P3].
        /// </summary>
        public List<StorageNodeProfile> GetProfiles(List<string> profileUids)
        {
            return _storageNodeProfiles.Where(profile => profileUids.Any(profileUid => profile.Uid.Equals(profileUid))).ToList();
        }


        public List<StorageNodeProfile> GetProfiles(List<ObjectUid> profileUids)
        {
            return _storageNodeProfiles.Where(profile => profileUids.Any(profileUid => profile.Uid.Equals(profileUid))).ToList();
        }


        /// <summary>
        /// New list over the same profile objects.
        /// </summary>
        public StorageNodeProfiles GetProfiles()
        {
            return new StorageNodeProfiles(_storageNodeProfiles);
        }


        /// <summary>
        /// Returns true or throws. No datastore usage check is made here; CheckUnusedProfiles can
        /// be used beforehand to find profiles that no datastore references.
        /// </summary>
        public bool DeleteProfile(ObjectUid profileUid)
        {
            if(profileUid == null)
            {
                throw new ArgumentException("ProfileUid is mandatory and cannot be empty", "profileUid");  
            }

            var profileToDelete = GetProfile(profileUid);
            if(profileToDelete == null)
            {
                throw new VVolObjectNotFoundException(string.Format("Storage node profile object with uid ({0}) not found", profileUid));  
            }

            profileToDelete.Delete();
            _storageNodeProfiles.Remove(profileToDelete);            
            OnProfileDeleted(profileToDelete);
            
            return true;
        }


        /// <summary>
        /// Each given profile is deleted, removed from the list and removed from storage by Uid
        /// string, even one not in the registry, since List.Remove then just returns false; the
        /// result is always true.
        /// </summary>
        public bool DeleteProfiles(List<StorageNodeProfile> existingProfiles)
        {
            foreach (StorageNodeProfile profile in existingProfiles)
            {
                profile.Delete();
                _storageNodeProfiles.Remove(profile);
                OnProfileDeleted(profile);
            }

            return true;
        }


        /// <summary>
        /// True when some registered profile was built on the node with that Uid.
        /// </summary>
        public bool IsStorageNodeUsed(StorageNodeUid uid)
        {
            return _storageNodeProfiles.FirstOrDefault(nodeProfile => nodeProfile.StorageNode.Uid.Equals(uid)) != null;
        }


        /// <summary>
        /// Works on a copy, so the caller's list is untouched. CheckProfilesInUse removes in-use
        /// entries from that copy, and its own return value is ignored. Example: profiles [A, B, C]
        /// with B used by a datastore returns [A, C].
        /// </summary>
        public List<StorageNodeProfile> CheckUnusedProfiles(List<StorageNodeProfile> profiles)
        {            
            var unusedProfiles = new List<StorageNodeProfile>(profiles);

            DatastoresManager.Instance.CheckProfilesInUse(unusedProfiles);

            return unusedProfiles;
        }


        public StorageNodeProfile UpdateObject(DtoStorageNodeProfile objectData)
        {
            if (objectData == null)
            {
                throw new ArgumentNullException("objectData",
                    "Parameter is mandatory and cannot be null or empty");
            }

            StorageNodeProfile profile = GetProfile(objectData.Uid);
            if (profile == null)
            {
                throw new VVolObjectNotFoundException(objectData.Uid);
            }

            profile.LoadState(objectData);
            return profile;
        }

        /// <summary>
        /// The node must already be bound in StorageNodesManager; otherwise
        /// VVolObjectNotFoundException is thrown with the given uid.
        /// </summary>
        public StorageNodeProfile CreateProfile(string storageNodeUid, 
            EStorageNodeProfileContentLoadStrategy profileLoadStrategy = EStorageNodeProfileContentLoadStrategy.NoLoad,
            string name = "", string description = "")
        {
            var node = StorageNodesManager.Instance.GetStorageNode(storageNodeUid);

            if(node == null)
            {
                throw new VVolObjectNotFoundException(storageNodeUid);  
            }

            var profile = new StorageNodeProfile(node);
            profile.SetName(name);
            profile.SetDescription(description);

            // Filled from the node with the chosen strategy before registering, so a failure here
            // changes neither the registry nor storage.
            profile.FillDataFromStorageNode(profileLoadStrategy);
            RegisterProfile(profile);
            OnProfileAdded(profile);
            return profile;
        }


        private void RegisterProfile(StorageNodeProfile newProfile)
        {
            _storageNodeProfiles.Add(newProfile);
        }


        public void SaveState(IPersistStorage storage)
        {
            foreach (StorageNodeProfile profile in _storageNodeProfiles)
            {
                profile.SaveState(storage);
            }
        }


        /// <summary>
        /// Appends to the current list without clearing it, so it expects an empty registry, as
        /// after Reset; loading twice would register each profile twice.
        /// </summary>
        public void LoadState(IPersistStorage storage)
        {
            List<DtoStorageNodeProfile> profilesData = storage.LoadObjects<DtoStorageNodeProfile>();

            foreach (DtoStorageNodeProfile profileData in profilesData)
            {
                StorageNodeProfile profile = new StorageNodeProfile();
                profile.LoadState(profileData, storage);
                RegisterProfile(profile);
            }
        }


        private void OnProfileAdded(StorageNodeProfile addedProfile)
        {
            addedProfile.SaveState(PersistStorageManager.Instance.GetStorage());
        }


        private void OnProfileDeleted(StorageNodeProfile deletedProfile)
        {
            PersistStorageManager.Instance.GetStorage().RemoveObject(deletedProfile.Uid.ToString());
        }
    }
}
