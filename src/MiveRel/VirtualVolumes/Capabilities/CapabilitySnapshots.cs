/*
 * Snapshot capability exposing whether snapshots are supported, as read from its
 * snapshotsSupported parameter.
 */
using MiveRel.Utils;
using System.Collections.Generic;

namespace MiveRel.VirtualVolumes.Capabilities
{
	public class CapabilitySnapshots : Capability
	{
		public CapabilitySnapshots() : base("snapshots", MiveRel.DTO.VirtualVolume.ECapabilityType.Snapshots)
		{
		}

		public CapabilitySnapshots(List<Constraints.CapabilityConstraint> propValues): base("snapshots", MiveRel.DTO.VirtualVolume.ECapabilityType.Snapshots, propValues)
		{

		}

		public bool SnapshotsSupported
		{
			get
			{
				// The text is parsed by ValueParser.ParseBool rather than by
				// GetParameterValueBool.
				return ValueParser.ParseBool(GetParameterValue("snapshotsSupported"));
			}
		}
	}
}
