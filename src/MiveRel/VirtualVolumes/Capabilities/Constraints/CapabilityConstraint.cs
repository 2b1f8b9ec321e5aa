/*
 * Groups capability properties into one constraint and converts it to a transfer object,
 * converting each property in list order.
 */
using System.Collections.Generic;
using System.Linq;
using MiveRel.DTO.VirtualVolume;
using MiveRel.VirtualVolumes.Capabilities.Properties;

namespace MiveRel.VirtualVolumes.Capabilities.Constraints
{
    public class CapabilityConstraint
    {
        /// <summary>
        /// Sets only the starting capacity of the list; more properties can still be added.
        /// </summary>
        public const int DefPropertiesNumber = 2;
        public readonly List<CapabilityProperty> Properties;

        /// <summary>
        /// Keeps the caller's list itself, not a copy, so later changes to it show in this
        /// constraint.
        /// </summary>
        public CapabilityConstraint(List<CapabilityProperty> properties)
        {
            this.Properties = properties;
        }

        public CapabilityConstraint(int numberProperties = DefPropertiesNumber) 
        {
            Properties = new List<CapabilityProperty>(numberProperties);
        }

        public virtual DtoCapabilityConstraint GetDtoObject()
        {
            return new DtoCapabilityConstraint()
            {
                CapabilityProperties = Properties.Select(property => property.GetDtoObject()).ToList()
            };
        }
    }
}
