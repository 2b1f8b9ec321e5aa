/*
 * Holds storage profiles mapped from capability profile DTOs, keyed by lowercased Uid; Add and
 * Update both overwrite by key, so either can be called for a new or existing profile.
 */
using System.Collections.Generic;
using System.Linq;
using MiveRel.ClusterService.Plugins.VASA.Mappers;
using MiveRel.ClusterService.Plugins.VASA.Types20;
using MiveRel.DTO.VirtualVolume;

namespace MiveRel.ClusterService.Plugins.VASA
{
    public class StorageProfiles : Dictionary<string, StorageProfile>
    {
        public List<StorageProfile> ToList()
        {
            return Values.ToList();
        }

        public StorageProfile[] ToArray()
        {
            return Values.ToArray();
        }

        public void Add(DtoCapabilityProfile storageCapabilityProfile)
        {
            this[storageCapabilityProfile.Uid.ToLower()] = StorageProfileMapper.DtoToStorageProfile(storageCapabilityProfile);
        }

        /// <summary>
        /// Callers using the indexer directly must pass an already lowercased key, because only
        /// this method and the write paths lowercase.
        /// </summary>
        public new bool ContainsKey(string key)
        {
            return base.ContainsKey(key.ToLower());
        }

        public void Update(DtoCapabilityProfile storageCapabilityProfile)
        {
            this[storageCapabilityProfile.Uid.ToLower()] = StorageProfileMapper.DtoToStorageProfile(storageCapabilityProfile);
        }
    }
}
