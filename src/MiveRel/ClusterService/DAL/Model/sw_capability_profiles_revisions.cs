/*
 * Holds one stored revision of a capability profile; Capabilities is the XML text that
 * ClusterCapabilityProfile builds from a List<DtoCapability> and parses back into one.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace MiveRel.ClusterService.DAL.Model
{
    [Table("sw_capability_profiles_revisions")]
    public class sw_capability_profiles_revisions : sw_revisions_base
    {
        public string Name { get; set; }
        public string Description { get; set; }

        public string Capabilities { get; set; }           
    }
}
