/*
 * Data contract for an object's total and available space, both as int counts of megabytes.
 */
using System.Runtime.Serialization;

namespace MiveRel.DTO.VirtualVolume
{
    [DataContract]
    [System.Serializable]
    public class DtoResourceSpaceStats
    {
        [DataMember] public string                  ObjectId;
        [DataMember] public int                     SizeMb;
        [DataMember] public int                     AvailSpaceMb;
    }
}
