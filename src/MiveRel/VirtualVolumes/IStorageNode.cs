/*
 * Storage node contract exposing its SCSI devices, storage spaces, network interfaces, protocol
 * endpoints, storage service and authentication data, with conversion to a transfer object;
 * Refresh takes no arguments and returns nothing.
 */
using System.Collections.Concurrent;
using MiveRel.ClusterService.Common.PersistStorage;
using MiveRel.DTO;
using MiveRel.DTO.VirtualVolume;
using MiveRel.VirtualVolumes.Capabilities.Constraints;
using MiveRel.VirtualVolumes.Common;
using MiveRel.VirtualVolumes.Common.Parameters;
using MiveRel.VirtualVolumes.Common.PersistStorage;
using MiveRel.VirtualVolumes.Common.Uid;
using MiveRel.VirtualVolumes.Security.Authentication;
using MiveRel.VirtualVolumes.Server;


namespace MiveRel.VirtualVolumes
{
    public interface IStorageNode:IVVBaseObject
    {
        IScsiDevices ScsiDevices { get; }
        IStorageSpaces StorageSpaces { get; }
        INetworkInterfaces NetworkInterfaces { get; }
        IProtocolEndpoints ProtocolEndpoints { get; }
        StorageService Service { get; }

        IAuthenticationData AuthData { get; }

        DtoStorageNode GetDtoObject();
        void Refresh();
    }
}
