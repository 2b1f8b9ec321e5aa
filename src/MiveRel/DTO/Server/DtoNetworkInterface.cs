/*
 * Data contract for one network interface address; every member, Port included, travels as a plain
 * string.
 */
using System.Runtime.Serialization;

namespace MiveRel.DTO.Server
{
    [DataContract]
    [System.Serializable]
    public class DtoNetworkInterface
    {
        [DataMember] public string                  IPAddress;
        [DataMember] public string                  SubnetMask;
        [DataMember] public string                  Port;
        [DataMember] public string                  MACAddress;
    }
}
