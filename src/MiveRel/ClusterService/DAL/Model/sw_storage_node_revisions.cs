/*
 * Holds one stored revision of a storage node: its name, network address, host name and port,
 * description, an AuthData text field, and its state values.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace MiveRel.ClusterService.DAL.Model
{
    [Table("sw_storage_node_revisions")]
    public class sw_storage_node_revisions: sw_revisions_base
    {   
        public string Name { get; set; }
        public string IpAddress { get; set; }
        public string HostName { get; set; }
        public Int32 PortNumber { get; set; }
        public string Description { get; set; }
        public string AuthData { get; set; }

        public Int32 State { get; set; }
        public Int64 Status { get; set; }
        public string StatusDescription { get; set; }
    }
}
