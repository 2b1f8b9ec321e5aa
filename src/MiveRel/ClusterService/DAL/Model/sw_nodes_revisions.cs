/*
 * Holds one stored revision of a node, with its address, login, password, name, description and
 * state values.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace MiveRel.ClusterService.DAL.Model
{
    [Table("sw_nodes_revisions")]
    public class sw_nodes_revisions: sw_revisions_base
    {
        public string Address { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }

        public string Name { get; set; }
        public string Description { get; set; }

        public Int32 State { get; set; }
        /// <summary>
        /// Status is Int32 here, while the cluster, datastore, storage node and volume revisions
        /// use Int64.
        /// </summary>
        public Int32 Status { get; set; }
        public string StatusDescription { get; set; }

    }
}
