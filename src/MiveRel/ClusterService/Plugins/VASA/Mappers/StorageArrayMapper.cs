/*
 * Describes the whole cluster as one storage array, taking only the identifier and the name from
 * the cluster data.
 */
using MiveRel.ClusterService.Plugins.VASA.Types20;
using MiveRel.DTO;

namespace MiveRel.ClusterService.Plugins.VASA.Mappers {
    public class StorageArrayMapper {
        public static StorageArray DtoToStorageArray(SwClusterData cluster) {
            var storageArray = new StorageArray();
            // The identifier is the cluster Uid lower-cased, like the other ids these mappers
            // produce.
            storageArray.uniqueIdentifier = cluster.Uid.ToLower();
            // Alternate names, firmware, model, vendor, priority and the supported block and
            // profile lists are constants, so every cluster reports the same values. Block is sent
            // as the enum member name.
            storageArray.alternateName = new []{"MiveRel Virtual SAN", "vSAN", "MiveRel Virtual Volumes"};
            storageArray.arrayName = cluster.Name;
            storageArray.firmware = "8.0.2";
            storageArray.modelId = "MiveRel";
            storageArray.priority = 0;
            storageArray.prioritySpecified = true;
            storageArray.supportedBlock = new[] { BlockEnum.block.ToString() };
            storageArray.supportedProfile = new[]
                                                {
                                                    "VirtualVolumeProfile", "ProfileBasedManagementProfile",
                                                    "StorageObjectProfile", "VirtualMetroStorageClusterProfile",
                                                    "StatisticsProfile", "BlockDeviceProfile", "CapabilityProfile"
                                                };
            storageArray.vendorId = "MiveRel";
            return storageArray;
        }
    }
}
