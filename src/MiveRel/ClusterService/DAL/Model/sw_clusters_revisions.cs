/*
 * Holds one stored revision of a cluster, with its name, login, password, description and state
 * values; Id and the Object link come from sw_revisions_base.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace MiveRel.ClusterService.DAL.Model
{
    [Table("sw_clusters_revisions")]
    public class sw_clusters_revisions : sw_revisions_base
    {   
        public string Name { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }

        public string Description { get; set; }

        public Int32 State { get; set; }
        public Int64 Status { get; set; }
        public string StatusDescription { get; set; } 
    }
}
