/*
 * Data contract describing a protocol endpoint of a storage node, tied back to it by
 * StorageNodeUid; DtoScsiTarget derives from it without adding members.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MiveRel.DTO.Server
{
    [DataContract]
    [System.Serializable]
    public class DtoProtocolEndpoint
    {
        [DataMember] public EProtocolEndpointType       ProtocolEndpointType;
        [DataMember] public string                      HostName;
        [DataMember] public string                      Iqn;
        [DataMember] public List<DtoNetworkInterface>   NetworkInterfaces;
        [DataMember] public string                      Eui64Id;
        [DataMember] public string                      StorageNodeUid;
    }
}
