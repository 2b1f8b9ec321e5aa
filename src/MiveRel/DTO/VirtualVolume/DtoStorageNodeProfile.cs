/*
 * Data contract for a profile of the storage node named by NodeUid, listing its interface profiles
 * and, as strings, its protocol endpoints and storage spaces; Name and Description start empty.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MiveRel.DTO.VirtualVolume
{
    [DataContract]
    [System.Serializable]
    public class DtoStorageNodeProfile : DtoBase
    {
        [DataMember] public string                              NodeUid;
        [DataMember] public string                              Name = "";
        [DataMember] public string                              Description = "";
        [DataMember] public List<DtoNetworkInterfaceProfile>    InterfaceProfiles;
        [DataMember] public List<string>                        ProtocolEndpoints;
        [DataMember] public List<string>                        StorageSpaces;
    }
}
