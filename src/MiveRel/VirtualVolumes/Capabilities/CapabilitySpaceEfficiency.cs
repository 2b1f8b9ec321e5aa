/*
 * Space-efficiency capability whose SpaceEfficiency property reads and writes the spaceEfficiency
 * parameter as an ESpaceEfficiency value.
 */
using System.Collections.Generic;
using System;

namespace MiveRel.VirtualVolumes.Capabilities
{
	public class CapabilitySpaceEfficiency : Capability
    {
		public CapabilitySpaceEfficiency() : base("spaceEfficiency", MiveRel.DTO.VirtualVolume.ECapabilityType.SpaceEfficiency)
		{
		}

		public CapabilitySpaceEfficiency(List<Constraints.CapabilityConstraint> propValues)
			: base("spaceEfficiency", MiveRel.DTO.VirtualVolume.ECapabilityType.SpaceEfficiency, propValues)
		{

		}

        public MiveRel.DTO.VirtualVolume.CapabilityConstants.ESpaceEfficiency SpaceEfficiency
		{
			get
			{
                // Parses the stored value's text, ignoring case.
                return (MiveRel.DTO.VirtualVolume.CapabilityConstants.ESpaceEfficiency)System.Enum.Parse(typeof(MiveRel.DTO.VirtualVolume.CapabilityConstants.ESpaceEfficiency), GetParameterValue("spaceEfficiency"), true);
			}
			set
			{
				// Only updates an existing spaceEfficiency property. If the first constraint has
				// no such property, the set is ignored.
				SetParameterValue("spaceEfficiency", value);
			}
        }
	}
}
