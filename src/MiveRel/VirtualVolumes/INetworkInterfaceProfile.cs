/*
 * A network interface tagged with its usage purpose, plus a collection of these profiles that can
 * be read by index or looked up by purpose.
 */
using MiveRel.DTO.VirtualVolume;
using MiveRel.VirtualVolumes.Server;

namespace MiveRel.VirtualVolumes
{
    public interface INetworkInterfaceProfile : IVVBaseObject
    {
        ENetworkInterfaceUsagePurpose InterfaceUsagePurpose { get; }

        INetworkInterface Interface { get; }

        DtoNetworkInterfaceProfile GetDtoObject();
    }

    public interface INetworkInterfaceProfiles : System.Collections.IEnumerable
    {
        int Count { get; }

        INetworkInterfaceProfile GetInterfaceProfile(ENetworkInterfaceUsagePurpose interfaceUsage);

        INetworkInterfaceProfile this[int i] { get; }
    }
}
