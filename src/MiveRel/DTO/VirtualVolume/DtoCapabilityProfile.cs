/*
 * Serializable data-contract record of a named profile; Name and Description start empty, while
 * Capabilities starts null until assigned.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MiveRel.DTO.VirtualVolume
{
    [DataContract]
    [System.Serializable]
    public class DtoCapabilityProfile : DtoBase
    {
        [DataMember] public List<DtoCapability>     Capabilities;
        [DataMember] public string                  Name = "";
        [DataMember] public string                  Description = "";
    }
}
