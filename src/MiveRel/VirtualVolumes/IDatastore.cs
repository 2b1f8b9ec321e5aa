/*
 * Datastore client kinds and the datastore contract: name, size, volumes, storage nodes, state and
 * client type, with methods to add or update node profiles, to create a volume from a size, usage
 * scenario and capability profile, and to delete a volume.
 */
using System.Collections.Generic;
using MiveRel.DTO.VirtualVolume;
using MiveRel.VirtualVolumes.Capabilities;
using MiveRel.VirtualVolumes.Common;


namespace MiveRel.VirtualVolumes
{
    public enum EDatastoreClientType
    {
        Undefined = 0,
        VmWare = 1
    }

    public interface IDatastore: IVVBaseObject
    {
        string Name { get; }
        string Description { get; }
        long Size { get; }

        IVirtualVolumes Volumes { get; }

        List<IStorageNodeProfile> StorageNodes { get; }

        EvVolObjectState State { get; }

        EDatastoreClientType ClientType { get; }

        DtoDatastore GetDtoObject();

        void AddStorageNode(IStorageNodeProfile nodeProfile);

        void UpdateStorageNode(IStorageNodeProfile nodeProfile);

        IVirtualVolume CreateVolume(string name, long size, EVirtualVolumeUsageScenario usageScenario, ICapabilityProfile profile);
        /// <summary>
        /// forceDelete is true when the caller leaves it out.
        /// </summary>
        void DeleteVolume(IVirtualVolume volume, bool forceDelete = true );
    }
}
