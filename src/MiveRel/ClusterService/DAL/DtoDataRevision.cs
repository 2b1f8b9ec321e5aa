/*
 * Holds a single revision entry: a numeric revision id, the kind of operation, and the affected
 * object's uid and data, marked for both serializers.
 */
using System;
using System.Runtime.Serialization;
using static MiveRel.ClusterService.DAL.Model.sw_revisions_base;
using MiveRel.DTO;

namespace MiveRel.ClusterService.DAL
{
    [Serializable]
    [DataContract]
    public class DtoDataRevision
    {
        [DataMember]
        public long RevisionUid;
        [DataMember]
        public EOperationType OperationType;
        [DataMember]
        public string ObjectUid;
        [DataMember]
        public DtoBase ObjectData;
    }
}
