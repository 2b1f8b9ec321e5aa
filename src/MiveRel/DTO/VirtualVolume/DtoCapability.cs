/*
 * Data contract for a capability of a given type, limited by a list of constraints that each hold
 * property values.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MiveRel.DTO.VirtualVolume
{
    [DataContract]
    [System.Serializable]
    public class DtoCapability
    {
        [DataMember] public string                          Uid;
        [DataMember] public ECapabilityType                 CapabilityType;
        [DataMember] public List<DtoCapabilityConstraint>   CapabilityConstraints;
    }
}
