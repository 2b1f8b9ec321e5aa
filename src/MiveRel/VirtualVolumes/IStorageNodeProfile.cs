/*
 * View of one storage node inside a profile: its storage spaces, protocol endpoints and network
 * interface profiles. Endpoints are added or removed by target IQN, and interface profiles by IP
 * address. Usage purpose can be set either by interface id or by protocol endpoint uid, and the
 * profile converts to a full transfer object or a reference string.
 */
using MiveRel.DTO.VirtualVolume;
using MiveRel.VirtualVolumes.Server;

namespace MiveRel.VirtualVolumes
{
    public interface IStorageNodeProfile: IVVBaseObject
    { 
        IStorageSpaces StorageSpaces { get; }
        IProtocolEndpoints ProtocolEndpoints { get; }
        INetworkInterfaceProfiles NetworkInterfaces { get; }

        IStorageNode StorageNode { get; }

        void AddProtocolEndpoint( string targetIqn );

        void RemoveProtocolEndpoint( string targetIqn );

        void AddNetworkInterfaceProfile( string IpAddress );

        void RemoveNetworkInterfaceProfile(string IpAddress);

        INetworkInterfaceProfile GetNetworkInterfaceProfile( string interfaceUid );

        void UpdateNetworkInterface( DtoNetworkInterfaceProfile dtoInterface);

        void SetNetworkInterfaceUsage(string interfaceUid, ENetworkInterfaceUsagePurpose usagePurpose);

        void SetNetworkInterfaceUsage(Common.Uid.ObjectUid protocolEndpoint, ENetworkInterfaceUsagePurpose usagePurpose);

        DtoStorageNodeProfile GetDtoObject();

        string GetDtoRefObject();
  
    }
}
