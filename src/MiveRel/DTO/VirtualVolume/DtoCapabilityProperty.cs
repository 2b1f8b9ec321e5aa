using System.Runtime.Serialization;

namespace MiveRel.DTO.VirtualVolume
{
    /// <summary>
    /// Value is a string, bool, int or long, or one of the set and range types.
    /// </summary>
    [DataContract]
    [System.Serializable]
    [KnownType(typeof(DtoSetType))]
    [KnownType(typeof(DtoDiscreteSetType))]
    [KnownType(typeof(DtoRangeType))]
    public class DtoCapabilityProperty
    {
        [DataMember] public string                  Name;
        [DataMember] public object                  Value;
    }
}
