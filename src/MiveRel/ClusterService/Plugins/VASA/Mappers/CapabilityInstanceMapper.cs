/*
 * Turns a capability DTO into the capability instance that the profile mappers place in a
 * profile's sub-profile. Each constraint group of the DTO becomes one ConstraintInstance, and each
 * property inside a group becomes a PropertyInstance whose value is converted by
 * CapabilityPropertyValueMapper. Group and property order follow the DTO lists.
 */
using System.Linq;
using MiveRel.ClusterService.Plugins.VASA.Types20;
using MiveRel.DTO.VirtualVolume;

namespace MiveRel.ClusterService.Plugins.VASA.Mappers
{
    public class CapabilityInstanceMapper
    {
        public static CapabilityInstance DtoToCapabilityInstance(DtoCapability capability)
        {
            // Property ids are the property Name lower-cased, so "Foo" becomes "foo". A value type
            // the value mapper does not handle makes it throw NotSupportedException here.
            var constraintInstances = capability.CapabilityConstraints.Select
                                          (
                                           constraints =>
                                           new ConstraintInstance { propertyInstance = constraints.CapabilityProperties.Select(
                                                                            property => new PropertyInstance {
                                                                                id = property.Name.ToLower(),
                                                                                value = CapabilityPropertyValueMapper.DtoToCapabilityPropertyValue(property.Value)}
                                                                        ).ToArray() }
                                          ).ToArray();
            // The capability id pairs the lower-cased Uid with the same namespace literal that
            // CapabilitySchemaMapper publishes in its schema.
            var capabilityInstance = new CapabilityInstance
                                         {
                                             capabilityId = new CapabilityId
                                                                {
                                                                    id = capability.Uid.ToLower(),
                                                                    @namespace = "com.miverel.vsan.vasaprovider"
                                                                },
                                             constraint = constraintInstances
                                         };

            return capabilityInstance;
        }
    }
}
