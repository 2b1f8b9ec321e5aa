/*
 * Drive-type capability whose DriveType property parses the driveType parameter into EDriveType.
 */
using System;
using System.Collections.Generic;
using MiveRel.VirtualVolumes.Capabilities.Properties;

namespace MiveRel.VirtualVolumes.Capabilities
{
	public class CapabilityDriveType : Capability
	{
		public CapabilityDriveType(): base("driveType", MiveRel.DTO.VirtualVolume.ECapabilityType.DriveType)
		{
		}

		public CapabilityDriveType(List<Constraints.CapabilityConstraint> propValues): base("driveType", MiveRel.DTO.VirtualVolume.ECapabilityType.DriveType, propValues)
		{
		}

		public EDriveType DriveType
		{
			get
			{
				// The parse ignores case. A value that names no EDriveType member throws, and so
				// does a missing parameter, which passes null to Enum.Parse.
				return (EDriveType)Enum.Parse(typeof(EDriveType), GetParameterValue("driveType"), true);
			}
		}
	}
}
