/*
 * Builds storage processor entries from storage node DTOs, keyed by lowercased Uid so lookups
 * through ContainsKey ignore case.
 */
using System.Collections.Generic;
using System.Linq;
using MiveRel.ClusterService.Plugins.VASA.Types20;
using MiveRel.DTO.VirtualVolume;

namespace MiveRel.ClusterService.Plugins.VASA
{
    public class StorageProcessors : Dictionary<string, StorageProcessor>
    {
        public List<StorageProcessor> ToList()
        {
            return Values.ToList();
        }

        public StorageProcessor[] ToArray()
        {
            return Values.ToArray();
        }

        public void Add(DtoStorageNode storageNode)
        {
            // Assigning through the indexer lets a repeated Uid replace the earlier entry rather
            // than throw.
            this[storageNode.Uid.ToLower()] = CreateStorageProcessor(storageNode);
        }

        public new bool ContainsKey(string key)
        {
            return base.ContainsKey(key.ToLower());
        }

        public void Update(DtoStorageNode storageNode)
        {
            this[storageNode.Uid.ToLower()] = CreateStorageProcessor(storageNode);
        }

        /// <summary>
        /// For Uid "Node1" this yields uniqueIdentifier "node1" and a label ending "#Node1", since
        /// only the identifier is lowercased; the node's IP address comes first in spIdentifier.
        /// </summary>
        private static StorageProcessor CreateStorageProcessor(DtoStorageNode storageNode)
        {
            var storageProcessor = new StorageProcessor()
            {
                uniqueIdentifier = storageNode.Uid.ToLower(),
                spIdentifier = new[] { storageNode.IpAddress, "MiveRel Virtual SAN #" + storageNode.Uid }
            }; 
            return storageProcessor;
        }
    }
}
