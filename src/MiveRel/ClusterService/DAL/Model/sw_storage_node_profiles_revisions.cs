/*
 * Holds one stored revision of a storage node profile, tied to a node through the NodeUid string.
 * The interface profiles, the protocol endpoint and the storage spaces are each kept in a single
 * text column.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using MiveRel.DTO;
using MiveRel.DTO.VirtualVolume;

using MiveRel.Utils;

namespace MiveRel.ClusterService.DAL.Model
{
    [Table("sw_storage_node_profiles_revisions")]
    public class sw_storage_node_profiles_revisions : sw_revisions_base
    {
        public string NodeUid { get; set; }

        public string Name { get; set; }
        public string Description { get; set; }

        public string InterfaceProfiles { get; set; }
        public string ProtocolEndpoint { get; set; }
        public string StorageSpaces { get; set; }   
    }
}
