/*
 * Data contract for one cluster node, named and reached by Address, on top of DtoBase.
 */
using System.Runtime.Serialization;

namespace MiveRel.DTO
{
    [DataContract]
    [System.Serializable]
    public class SwClusterNodeData : DtoBase
    {
        [DataMember] public string                  Name;
        [DataMember] public string                  Address;
        [DataMember] public string                  Description;
    }
}
