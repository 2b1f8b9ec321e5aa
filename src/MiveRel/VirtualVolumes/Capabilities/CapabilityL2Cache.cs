/*
 * Second-level cache capability that reads its mode and size from the cacheL2Mode and
 * cacheL2SizeMB parameters, overriding the base cache members.
 */
using System;
using System.Collections.Generic;

namespace MiveRel.VirtualVolumes.Capabilities
{
	public class CapabilityL2Cache : CapabilityCache
	{
		public CapabilityL2Cache() : base("cacheL2", MiveRel.DTO.VirtualVolume.ECapabilityType.CacheL2)
		{
		}

		public CapabilityL2Cache(List<Constraints.CapabilityConstraint> propValues) : base("cacheL2", MiveRel.DTO.VirtualVolume.ECapabilityType.CacheL2, propValues)
		{
		}

		public override ECacheMode CacheMode
		{
			get
			{
                // The parse ignores case, and a missing or unknown mode makes Enum.Parse throw.
                return (ECacheMode)Enum.Parse(typeof(ECacheMode), GetParameterValue("cacheL2Mode"), true);
			}
		}

		public override int CacheSize
		{
			get
			{
                // The size is parsed as an integer, and a missing parameter throws
                // KeyNotFoundException.
                return GetParameterValueInt("cacheL2SizeMB");
			}
		}
	}
}
