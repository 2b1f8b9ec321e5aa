using System.Runtime.Serialization;
using MiveRel.DTO.VirtualVolume;

namespace MiveRel.DTO
{
    /// <summary>
    /// Common part of every cluster object: its Uid and the database revision it was read from.
    /// The subclasses are known types, so a list of DtoBase keeps their concrete kinds on the wire.
    /// </summary>
    [DataContract]
    [System.Serializable]
    [KnownType(typeof(SwClusterData))]
    [KnownType(typeof(SwClusterNodeData))]
    [KnownType(typeof(DtoMetadata))]
    [KnownType(typeof(DtoStorageNode))]
    [KnownType(typeof(DtoStorageNodeProfile))]
    [KnownType(typeof(DtoCapabilityProfile))]
    [KnownType(typeof(DtoDatastore))]
    [KnownType(typeof(DtoVirtualVolume))]
    public class DtoBase
    {
        [DataMember] public string                  Uid;
        [DataMember] public long                    Revision;
        [DataMember] public long                    Status;
        [DataMember] public string                  StatusDescription;

        /// <summary>
        /// An object can be stored only when it has a Uid.
        /// </summary>
        public virtual bool IsValid()
        {
            return !string.IsNullOrEmpty(Uid);
        }
    }
}
