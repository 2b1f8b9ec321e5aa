/*
 * Holds one stored revision of a volume, with its size and state plus links to its datastore and
 * capability profile.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace MiveRel.ClusterService.DAL.Model
{
    [Table("sw_volumes_revisions")]
    public class sw_volumes_revisions : sw_revisions_base
    {
        public string Name { get; set; }
        public string SerialId { get; set; } //Miverel serial Id.
        public Int64 Size { get; set; }
        public string Description { get; set; }

        public Int32 State { get; set; }

        public Int64 Status { get; set; }
        public string StatusDescription { get; set; }

        /// <summary>
        /// The datastore and the capability profile are referenced by uid strings with no
        /// navigation property, so nothing here checks that they exist.
        /// </summary>
        public string DatastoreUid { get; set; }
        public string Devices { get; set; } 
              public string StorageNodeProfiles { get; set; } 
        public string CapabilityProfileUid { get; set; }
    }
}
