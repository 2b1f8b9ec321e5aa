/*
 * Maps a datastore DTO to the storage container record. The identifier is the lower-cased
 * datastore Uid, and the datastore Size is copied unchanged as the largest virtual volume size.
 */
using MiveRel.ClusterService.Plugins.VASA.Types20;
using MiveRel.DTO.VirtualVolume;

namespace MiveRel.ClusterService.Plugins.VASA.Mappers
{
    public class StorageContainerMapper
    {
        public static StorageContainer DtoToStorageContainer(DtoDatastore datastore)
        {
            var storageContainer = new StorageContainer
                                       {
                                           uniqueIdentifier
                                               =
                                               datastore.Uid.ToLower(),
                                           name = datastore.Name,
                                           protocolEndPointType = ProtocolEndpointTypeEnum.SCSI.ToString(),
                                           maxVvolSizeMB = datastore.Size
                                       };
            return storageContainer;
        }
    }
}
