/*
 * Deduplication capability under the uid "deduplication" that exposes its on/off setting.
 */
using System.Collections.Generic;

namespace MiveRel.VirtualVolumes.Capabilities
{
	public class CapabilityDeduplication : Capability
	{
		public CapabilityDeduplication()
			: base("deduplication", MiveRel.DTO.VirtualVolume.ECapabilityType.Deduplication)
		{
		}

		public CapabilityDeduplication(List<Constraints.CapabilityConstraint> propValues)
			: base("deduplication", MiveRel.DTO.VirtualVolume.ECapabilityType.Deduplication, propValues)
		{

		}

		public bool IsDeduplicationEnabled
		{
			get
			{
				// True only when deduplicationEnabled is "yes" or "1". A missing parameter throws
				// KeyNotFoundException.
				return GetParameterValueBool("deduplicationEnabled", false);
			}
		}
	}
}
