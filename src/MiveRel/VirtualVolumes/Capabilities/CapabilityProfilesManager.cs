/*
 * Keeps the process-wide in-memory list of capability profiles behind a lazily created singleton
 * and mirrors creations and deletions into the storage returned by PersistStorageManager.
 * LoadState rebuilds the list by calling Reset, which creates a fresh list holding three built-in
 * profiles, and then appends one profile for each DTO read from storage. SaveState asks each
 * profile to write itself. CreateProfile and DeleteProfile first change the list and then persist
 * the change. UpdateObject finds an existing profile by uid and reloads its state in place from a
 * DTO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiveRel.DTO.VirtualVolume;
using MiveRel.VirtualVolumes.Capabilities.Properties;
using MiveRel.VirtualVolumes.Common;
using MiveRel.VirtualVolumes.Common.Exceptions;
using MiveRel.VirtualVolumes.Common.PersistStorage;
using MiveRel.VirtualVolumes.Common.Uid;
using MiveRel.ClusterService.Common.PersistStorage;
using MiveRel.DTO;

namespace MiveRel.VirtualVolumes.Capabilities
{
    /// <summary>
    /// Contains all logic of capability profiles processing
    /// </summary>
    internal class CapabilityProfilesManager
    {
        #region Constructors and instance

        /// <summary>
        /// Lock object used only while creating the singleton.
        /// </summary>
        private static readonly Object _syncObj = new object();
        private static CapabilityProfilesManager _instance = null;

        /// <summary>
        /// CapabilityProfilesManager constructor
        /// </summary>
        protected CapabilityProfilesManager()
        {
        }

        /// <summary>
        /// Returns singleton instance of CapabilityProfilesManager
        /// </summary>
        public static CapabilityProfilesManager Instance
        {
            get
            {
                // Double-checked creation: the outer check skips the lock once an instance exists,
                // and the inner check stops two threads that both saw null from each creating an
                // instance.
                if (_instance == null)
                {
                    lock (_syncObj)
                    {
                        if (_instance == null)
                        {
                            _instance = new CapabilityProfilesManager();
                        }
                    }
                }
                return _instance;
            }
        }
        #endregion

        /// <summary>
        /// Writes every profile to storage; the built-in ones registered by LoadInternalProfiles
        /// are skipped by their own SaveState, since Reset adds them back.
        /// </summary>
        public void SaveState(IPersistStorage storage)
        {
            // Iterates in list order, so the built-in profiles come first, then loaded or created
            // ones.
            foreach (var profile in _capabilityProfiles)
            {
                profile.SaveState(storage);
            }
        }

        public void LoadState(IPersistStorage storage)
        {
            // Reset runs first, so earlier contents are discarded and the built-ins sit ahead of
            // stored profiles. If storage holds a uid equal to a built-in's, both end up in the
            // list, and GetProfile returns the built-in because it is found first.
            Reset();

            foreach (var dtoCapabilityProfile in storage.LoadObjects<DtoCapabilityProfile>())
            {
                CapabilityProfile profile = CapabilityProfile.Create(dtoCapabilityProfile);                
                // Registered directly instead of through CreateProfile, so loading does not call
                // OnProfileAdded and does not write the profile back to storage.
                RegisterProfile(profile);
            }
        }

        public void Reset()
        {
            // A new list is assigned rather than the old one being cleared; the list handed back
            // by GetProfiles was already a separate copy.
            _capabilityProfiles = new List<CapabilityProfile>();
            LoadInternalProfiles();
        }

        /// <summary>
        /// Returns list of profiles to which belongs volume
        /// </summary>
        /// <param name="profileUids">List of profile uids</param>
        /// <returns></returns>
        public List<CapabilityProfile> GetProfiles(List<String> profileUids)
        {
            // For each stored profile, checks whether any of the given uids matches it. The result
            // keeps the manager's order, unknown uids are ignored and a repeated uid yields the
            // profile once. A null list throws from Any once at least one profile exists.
            return _capabilityProfiles.Where(profile => profileUids.Any(profileUid => profile.Uid.Equals(profileUid))).ToList();
        }

        /// <summary>
        /// Returns profile by uid
        /// </summary>
        /// <param name="profileUid">Profile uid</param>
        /// <returns>Capability profile</returns>
        public CapabilityProfile GetProfile(ObjectUid profileUid)
        {
            // Returns the first match, or null when none exists.
            return _capabilityProfiles.FirstOrDefault(profile => profile.Uid.Equals(profileUid));
        }

        /// <summary>
        /// Returns profile by uid
        /// </summary>
        /// <param name="profileUid">Profile uid</param>
        /// <returns>Capability profile</returns>
        public CapabilityProfile GetProfile(string profileUid)
        {
            // Same as the ObjectUid overload but compares against a string; a match depends on
            // ObjectUid.Equals(String).
            return _capabilityProfiles.FirstOrDefault(profile => profile.Uid.Equals(profileUid));
        }


        /// <summary>
        /// Updates object from dto
        /// </summary>
        /// <param name="objectData">Data to update by</param>
        public CapabilityProfile UpdateObject(DtoCapabilityProfile objectData)
        {
            if (objectData == null)
            {
                throw new ArgumentNullException("objectData", "Parameter is mandatory and cannot be null or empty");
            }

            // The overload used follows the static type of objectData.Uid. An unknown uid raises
            // VVolObjectNotFoundException rather than creating a profile.
            var profile = GetProfile(objectData.Uid);
            if (profile == null)
            {
                throw new VVolObjectNotFoundException(objectData.Uid);
            }

            // Overwrites the existing instance's state, so every holder of that profile sees the
            // change; the same object is returned.
            profile.LoadState(objectData);
            return profile;
        }

        /// <summary>
        /// Creates instance of capability profile
        /// </summary>
        /// <param name="name">Name of new profile</param>
        /// <param name="description">Description of new profile</param>
        /// <returns>New capability profile</returns>
        public CapabilityProfile CreateProfile(String name, String description)
        {
            // Only null or empty names are rejected; no lookup by name is made, so a name already
            // held by another profile is accepted.
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name", "Parameter is mandatory and cannot be null or empty");
            }

            //Create object
            var profile = new CapabilityProfile(name, description);
            // Added to the list before being persisted, so if saving throws, the profile remains
            // in memory without a stored copy.
            RegisterProfile(profile);
            OnProfileAdded(profile);

            return profile;
        }

        private void RegisterProfile(CapabilityProfile profile)
        {
            _capabilityProfiles.Add(profile);
        }


        /// <summary>
        /// Creates three built-in profiles, each marked with true as its third constructor argument
        /// and given a fixed uid. The method only appends, so calling it without Reset leaves a
        /// second copy of each.
        /// </summary>
        public void LoadInternalProfiles()
        {
            //Thick provision two-ways replication
            var twoWayReplicationProfile = new CapabilityProfile(CapabilityProfile.ThickProvisionTwoWaySyncReplicationProfileName, new VVolObjectUid(CapabilityProfile.ThickProvisionTwoWaySyncReplicationProfileUid), true);
            var spaceEfficiencyCapability =
                Capability.CreateInstance(ECapabilityType.SpaceEfficiency,
                    new List<Constraints.CapabilityConstraint>
                    {
                        new Constraints.CapabilityConstraint(new List<CapabilityProperty>
                        {
                            new CapabilityProperty("spaceEfficiency", DTO.VirtualVolume.CapabilityConstants.ESpaceEfficiency.ThinProvisioning)
                        })
                    }) as CapabilitySpaceEfficiency;

            // If the created object is not a CapabilitySpaceEfficiency, the as cast yields null
            // and the method returns before registering any built-in profile, including the swap
            // and dump ones.
            if (spaceEfficiencyCapability == null)
            {
                return;
            }

            // A ways count of 2 lies within the 2 to 3 range that the provider declares for
            // synchronous replication.
            var replicationCapability =
                Capability.CreateInstance(ECapabilityType.Replication,
                    new List<Constraints.CapabilityConstraint>
                    {
                        new Constraints.CapabilityConstraint(new List<CapabilityProperty>
                        {
                            new CapabilityProperty("syncReplicationWaysCount", 2)
                        })
                    }) as CapabilityReplication;

            // Only the mode property is supplied here, set to WriteThrough, while the descriptor's
            // default for this mode is WriteBack.
            var cacheL1Capability =
                Capability.CreateInstance(ECapabilityType.L1Cache,
                    new List<Constraints.CapabilityConstraint>
                    {
                        new Constraints.CapabilityConstraint(new List<CapabilityProperty>
                        {
                            new CapabilityProperty("cacheL1Mode", ECacheMode.WriteThrough)
                        })
                    }) as CapabilityL1Cache;

            // These two cast results are added without the null check applied to the
            // space-efficiency capability above.
            twoWayReplicationProfile.AddCapability(cacheL1Capability);
            twoWayReplicationProfile.AddCapability(spaceEfficiencyCapability);
            twoWayReplicationProfile.AddCapability(replicationCapability);
            RegisterProfile(twoWayReplicationProfile);

            //Swap profile
            var swapProfile = new CapabilityProfile(VmWareCapabilityProfilesConstants.VmWareSwapCapabilityProfileName, new VVolObjectUid(VmWareCapabilityProfilesConstants.VmWareSwapCapabilityProfileUid), true);
            // Each profile gets its own new SpaceEfficiency instance; only the variable is reused.
            spaceEfficiencyCapability =
                Capability.CreateInstance(ECapabilityType.SpaceEfficiency,
                    new List<Constraints.CapabilityConstraint>
                    {
                        new Constraints.CapabilityConstraint(new List<CapabilityProperty>
                        {
                            new CapabilityProperty("spaceEfficiency", DTO.VirtualVolume.CapabilityConstants.ESpaceEfficiency.ThinProvisioning)
                        })
                    }) as CapabilitySpaceEfficiency;
            swapProfile.AddCapability(spaceEfficiencyCapability);
            RegisterProfile(swapProfile);

            //Dump profile
            var dumpProfile = new CapabilityProfile(VmWareCapabilityProfilesConstants.VmWareDumpCapabilityProfileName, new VVolObjectUid(VmWareCapabilityProfilesConstants.VmWareDumpCapabilityProfileUid), true);
            spaceEfficiencyCapability =
                Capability.CreateInstance(ECapabilityType.SpaceEfficiency,
                    new List<Constraints.CapabilityConstraint>
                    {
                        new Constraints.CapabilityConstraint(new List<CapabilityProperty>
                        {
                            new CapabilityProperty("spaceEfficiency", DTO.VirtualVolume.CapabilityConstants.ESpaceEfficiency.ThinProvisioning)
                        })
                    }) as CapabilitySpaceEfficiency;
            dumpProfile.AddCapability(spaceEfficiencyCapability);
            RegisterProfile(dumpProfile);
        }

        private void OnProfileAdded(CapabilityProfile addedProfile)
        {
            // Persists through the profile's own SaveState into the storage obtained from
            // PersistStorageManager.
            addedProfile.SaveState(PersistStorageManager.Instance.GetStorage());
        }

        private void OnProfileDeleted(CapabilityProfile deletedProfile)
        {
            // Removes the stored copy by the profile uid's string form.
            PersistStorageManager.Instance.GetStorage().RemoveObject(deletedProfile.Uid.ToString());
        }


        /// <summary>
        /// Delete profile
        /// </summary>
        /// <param name="profileUid">Profile object</param>
        /// <returns>True - deleted successfully; otherwise false</returns>
        public bool DeleteProfile(ObjectUid profileUid)
        {
            // Only null is rejected; an uid not in the list is reported as not found below.
            if (profileUid == null)
            {
                throw new ArgumentException("ProfileUid is mandatory and cannot be empty", "profileUid");
            }

            var profile = GetProfile(profileUid);
            if (profile == null)
            {
                throw new VVolObjectNotFoundException(String.Format("Storage node profile object with uid ({0}) not found", profileUid));
            }

            // Order: the profile's own Delete runs first, then it leaves the list, then its stored
            // copy is removed. The method either throws or returns true.
            profile.Delete();
            _capabilityProfiles.Remove(profile);
            OnProfileDeleted(profile);
            return true;
        }

        #region Private Fields

        //collection for profiles storage
        private List<CapabilityProfile> _capabilityProfiles = new List<CapabilityProfile>();

        #endregion
    }
}
