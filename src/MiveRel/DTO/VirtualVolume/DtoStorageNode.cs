/*
 * Data contract for a storage node: how it is reached and the credentials to use; Name and
 * Description start empty rather than null.
 */
using System.Runtime.Serialization;

namespace MiveRel.DTO.VirtualVolume
{
    [DataContract]
    [System.Serializable]
    public class DtoStorageNode : DtoBase
    {
        [DataMember] public string                  Name = "";
        [DataMember] public string                  Description = "";
        [DataMember] public string                  IpAddress;
        [DataMember] public string                  HostName;
        [DataMember] public int                     PortNumber;
        [DataMember] public DtoAuthenticationData   AuthData;
    }
}
