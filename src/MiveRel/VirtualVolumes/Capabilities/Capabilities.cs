/*
 * Keeps a list of capabilities in which each entry added through AddCapability must first pass the
 * compatibility matrix against every entry already held.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiveRel.VirtualVolumes.Capabilities.Validation;
using MiveRel.DTO.VirtualVolume;

namespace MiveRel.VirtualVolumes.Capabilities
{
	internal class Capabilities : List<Capability>, ICapabilities
	{
		public void AddCapability(Capability capability)
		{
			// An incompatible capability throws ArgumentException and leaves the list unchanged.
			if (!CapabilityCompatibilityMatrix.IsCompatible(capability, this))
			{
				throw new ArgumentException("Given capability is not compatible with all capabilities that are already added to this collection.", "capability");
			}

			this.Add(capability);
		}

		public bool RemoveCapability(ECapabilityType capabilityType)
		{
			// Only the first capability of the given type is removed, and the method returns false
			// when none exists.
			var capabilityToDelete = this.FirstOrDefault(item => item.CapabilityType == capabilityType);
			if (capabilityToDelete == null)
			{
				return false;
			}

			return this.Remove(capabilityToDelete);
		}

		public bool RemoveCapability(Capability capability)
		{
			return this.Remove(capability);
		}

	}
}
