/*
 * Holds one stored revision of a name/value metadata pair tied to another object, whose uid is
 * kept as a plain string in BindedObjectUid.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace MiveRel.ClusterService.DAL.Model
{
    [Table("sw_metadata_revisions")]
    public class sw_metadata_revisions: sw_revisions_base
    {
        public string BindedObjectUid { get; set; }

        public string Name { get; set; }
        public string Value { get; set; }
    }
}
