/*
 * Serializable data-contract record describing a datastore by size, name and description, plus
 * lists naming its storage-node and capability profiles.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MiveRel.DTO.VirtualVolume
{
    [DataContract]
    [System.Serializable]
    public class DtoDatastore : DtoBase
    {
        [DataMember] public long                    Size;
        [DataMember] public string                  Name = "";
        [DataMember] public string                  Description = "";

        /// <summary>
        /// Both profile lists start null, unlike Name and Description, which start empty.
        /// </summary>
        [DataMember] public List<string>            StorageNodeProfiles;

        [DataMember] public List<string>            CapabilityProfiles;
    }
}
