using System;
using System.Collections.Generic;

namespace MiveRel.VirtualVolumes.Capabilities
{
	/// <summary>
	/// Shared shape for cache layers; the base getters throw, so only subclasses that override them
	/// return values.
	/// </summary>
	public abstract class CapabilityCache : Capability
	{
		/// <summary>
		/// Passes the uid and type through unchanged; the L1 and L2 subclasses choose them.
		/// </summary>
		protected CapabilityCache(string uid, MiveRel.DTO.VirtualVolume.ECapabilityType type, List<Constraints.CapabilityConstraint> propValues = null)
			: base(uid, type, propValues)
		{

		}

		/// <summary>
		/// Represents write-caching mode of the cache layer.
		/// </summary>
		public virtual ECacheMode CacheMode
		{
			get
			{
				throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Represents the volume of allocated cache memory.
		/// </summary>
		public virtual int CacheSize
		{
			get
			{
				throw new NotImplementedException();
			}
		}
	}
}
