/*
 * Data contract for one network interface of a storage node profile: its address, port number and
 * the purpose the interface serves.
 */
using System.Runtime.Serialization;

namespace MiveRel.DTO.VirtualVolume
{
    [DataContract]
    [System.Serializable]
    public class DtoNetworkInterfaceProfile
    {
        [DataMember] public string                          Uid;
        [DataMember] public ENetworkInterfaceUsagePurpose   InterfaceUsagePurpose;
        [DataMember] public string                          NetAddress;
        [DataMember] public int                             PortNumber;
    }
}
