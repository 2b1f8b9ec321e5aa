/*
 * Data contract grouping the property values that together form one capability constraint.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MiveRel.DTO.VirtualVolume
{
    [DataContract]
    [System.Serializable]
    public class DtoCapabilityConstraint
    {
        [DataMember] public List<DtoCapabilityProperty>     CapabilityProperties;
    }
}
