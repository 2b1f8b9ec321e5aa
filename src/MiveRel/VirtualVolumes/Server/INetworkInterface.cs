/*
 * Network interface address data, all as strings including the port, convertible to a transfer
 * object.
 */
using MiveRel.DTO.Server;

namespace MiveRel.VirtualVolumes.Server
{
    public interface INetworkInterface
    {
        string IPAddress { get; }
        string SubnetMask { get; }
        string Port { get; }
        string MACAddress { get; }

        DtoNetworkInterface GetDtoObject();
    }
}
