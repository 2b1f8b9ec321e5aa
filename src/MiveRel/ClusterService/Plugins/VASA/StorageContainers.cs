/*
 * Keeps storage containers mapped from datastore DTOs, keyed by lowercased Uid, alongside the
 * source DTOs so a container's capability profile IDs can be read back later.
 */
using System.Collections.Generic;
using System.Linq;
using MiveRel.ClusterService.Plugins.VASA.Mappers;
using MiveRel.ClusterService.Plugins.VASA.Types20;
using MiveRel.DTO.VirtualVolume;

namespace MiveRel.ClusterService.Plugins.VASA
{
    public class StorageContainers : Dictionary<string, StorageContainer>
    {
        /// <summary>
        /// Mirrors the base dictionary's keys, so each container key also finds its DTO here.
        /// </summary>
        private readonly Dictionary<string, DtoDatastore> _datastoreList = new Dictionary<string, DtoDatastore>(); 

        public List<StorageContainer> ToList()
        {
            return Values.ToList();
        }

        public StorageContainer[] ToArray()
        {
            return Values.ToArray();
        }

        public void Add(DtoDatastore datastore)
        {
            // Indexer assignment makes a repeated Uid overwrite instead of throwing, which leaves
            // Add and Update behaving the same.
            this[datastore.Uid.ToLower()] = StorageContainerMapper.DtoToStorageContainer(datastore);
            _datastoreList[datastore.Uid.ToLower()] = datastore;
        }

        /// <summary>
        /// Throws KeyNotFoundException for a Uid never passed to Add or Update.
        /// </summary>
        public string[] GetStorageProfilesForStorageContainer(string storageContainerUid)
        {
            return _datastoreList[storageContainerUid.ToLower()].CapabilityProfiles.ToArray();
        }

        /// <summary>
        /// Hides rather than overrides the base method, so the lowercasing applies only when called
        /// through this type.
        /// </summary>
        public new bool ContainsKey(string key)
        {
            return base.ContainsKey(key.ToLower());
        }

        public void Update(DtoDatastore datastore)
        {
            this[datastore.Uid.ToLower()] = StorageContainerMapper.DtoToStorageContainer(datastore);
            _datastoreList[datastore.Uid.ToLower()] = datastore;
        }
    }
}
