/*
 * Data contract describing one capability property: its value type, how it is constrained, whether
 * it must be given, and which values it allows.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MiveRel.DTO.VirtualVolume
{
    /// <summary>
    /// AllowedValues and DefaultValue are typed object, so the set, range and enum types they may
    /// hold are declared as known types; without them the data contract serializer rejects such
    /// values.
    /// </summary>
    [DataContract]
    [System.Serializable]
    [KnownType(typeof(DtoSetType))]
    [KnownType(typeof(DtoDiscreteSetType))]
    [KnownType(typeof(DtoRangeType))]
    [KnownType(typeof(CapabilityConstants.ESpaceEfficiency))]
    [KnownType(typeof(MiveRel.VirtualVolumes.Capabilities.ECacheMode))]
    [KnownType(typeof(MiveRel.VirtualVolumes.Capabilities.EDriveType))]
    public class DtoCapabilityPropertyDescriptor
    {
        [DataMember] public string                              Uid;
        [DataMember] public string                              Name;
        [DataMember] public string                              Description;
        [DataMember] public bool                                Hint;
        [DataMember] public string                              ValueType;
        [DataMember] public ECapabilityPropertyConstraintType   ConstraintType;
        [DataMember] public bool                                IsManadatory;
        [DataMember] public List<object>                        AllowedValues;
        [DataMember] public object                              DefaultValue;
    }
}
