/*
 * Data contract describing a capability type for display and validation: a friendly name, a
 * description and one descriptor per property the capability may carry.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MiveRel.DTO.VirtualVolume
{
    [DataContract]
    [System.Serializable]
    public class DtoCapabilityDescriptor
    {
        [DataMember] public string                                  Uid;
        [DataMember] public ECapabilityType                         CapabilityType;
        [DataMember] public string                                  FriendlyName;
        [DataMember] public string                                  Description;
        [DataMember] public List<DtoCapabilityPropertyDescriptor>   PropertyDescriptors;
    }
}
