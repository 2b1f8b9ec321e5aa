using System.Runtime.Serialization;
using MiveRel.DTO.Server;

namespace MiveRel.DTO.VirtualVolume
{
    /// <summary>
    /// How a bound volume is reached: its LUN behind a protocol endpoint.
    /// </summary>
    [DataContract]
    [System.Serializable]
    public class DtoVirtualVolumeHandle
    {
        [DataMember] public string                  LunId;
        [DataMember] public string                  VvolId;
        [DataMember] public DtoProtocolEndpoint     ProtocolEndpoint;
    }
}
