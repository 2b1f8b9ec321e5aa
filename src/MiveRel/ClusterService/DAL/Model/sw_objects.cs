/*
 * Identity row that groups every revision of one object under a numeric key, a string Guid and an
 * object type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace MiveRel.ClusterService.DAL.Model
{
    public class sw_objects
    {
        /// <summary>
        /// Starting with an empty set lets code add revisions to a new object without a null check.
        /// </summary>
        public sw_objects()
        {
            this.Revisions = new HashSet<sw_revisions_base>();
        }

        [Key]
        public Int64 Id { get; set; }
        public String Guid { get; set; }
        public EObjectType ObjectType { get; set; }

        public virtual ICollection<sw_revisions_base> Revisions { get; set; }

        /// <summary>
        /// Undefined is the first member, so it is the value of an ObjectType that was never set.
        /// </summary>
        public enum EObjectType
        {
            Undefined,
            SwCluster,
            SwClusterNode,
            SwClusterStorageNode,
            SwClusterDatastore,
            SwClusterVolume,
            SwClusterMetadata,
            SwClusterCapabilityProfile,
            SwClusterStorageNodeProfile
        }
    }
}
