using System.Runtime.Serialization;

namespace MiveRel.DTO
{
    /// <summary>
    /// One named metadata value bound to another cluster object.
    /// </summary>
    [DataContract]
    [System.Serializable]
    public class DtoMetadata : DtoBase
    {
        [DataMember] public string                  Name;
        [DataMember] public string                  Value;
        [DataMember] public string                  BindedObjectUid;
    }
}
