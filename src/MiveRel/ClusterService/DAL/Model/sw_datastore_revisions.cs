/*
 * Holds one stored revision of a datastore; ClusterDatastore writes and reads it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace MiveRel.ClusterService.DAL.Model
{
    [Table("sw_datastore_revisions")]
    public class sw_datastore_revisions : sw_revisions_base
    {

  
        public string Name { get; set; }
        public Int64 Size { get; set; }
        public string Description { get; set; }

        public Int32 State { get; set; }

        public Int64 Status { get; set; }
        public string StatusDescription { get; set; }

        /// <summary>
        /// Both hold a List&lt;String&gt; that ClusterDatastore serializes to XML text, so write
        /// them only through that serializer so they can still be parsed.
        /// </summary>
        public string CapabilityProfiles { get; set; } 
        public string StorageNodeProfiles { get; set; }  
     
    }
}
