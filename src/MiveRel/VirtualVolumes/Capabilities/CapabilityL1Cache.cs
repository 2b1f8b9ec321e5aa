/*
 * First-level cache capability that reads its mode and size from the cacheL1Mode and cacheL1SizeMB
 * parameters, overriding the base cache members.
 */
using System;
using System.Collections.Generic;

namespace MiveRel.VirtualVolumes.Capabilities
{
	public class CapabilityL1Cache : CapabilityCache
	{
		public CapabilityL1Cache(): base("cacheL1", MiveRel.DTO.VirtualVolume.ECapabilityType.CacheL1)
		{
		}

		public CapabilityL1Cache(List<Constraints.CapabilityConstraint> propValues): base("cacheL1", MiveRel.DTO.VirtualVolume.ECapabilityType.CacheL1, propValues)
		{
		}

        public override ECacheMode CacheMode
		{
			get
			{
                // The parse ignores case, and a missing or unknown mode makes Enum.Parse throw.
                return (ECacheMode)Enum.Parse(typeof(ECacheMode), GetParameterValue("cacheL1Mode"), true);
			}
		}

		public override int CacheSize
		{
			get
			{
                // The size is an integer parsed from the parameter text, and a missing parameter
                // throws KeyNotFoundException.
                return GetParameterValueInt("cacheL1SizeMB");
			}
		}
	}
}
