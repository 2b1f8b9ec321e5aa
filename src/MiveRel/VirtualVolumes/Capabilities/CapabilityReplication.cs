/*
 * Replication capability under the uid "replication" with type Replication. Subclasses pass their
 * own uid and type through the protected constructor and override ReplicationWaysCount, which
 * throws NotImplementedException in this class.
 */
using System;
using System.Collections.Generic;
using MiveRel.VirtualVolumes.Capabilities.Constraints;
using MiveRel.VirtualVolumes.Capabilities.Properties;
using MiveRel.DTO.VirtualVolume;

namespace MiveRel.VirtualVolumes.Capabilities
{
	/// <summary>
	/// Represents high level representation of Replication capability
	/// </summary>
	public class CapabilityReplication : Capability
	{
		public CapabilityReplication(List<CapabilityConstraint> propValues) : base("replication", MiveRel.DTO.VirtualVolume.ECapabilityType.Replication, propValues)
		{
		}

		public CapabilityReplication() : base("replication", MiveRel.DTO.VirtualVolume.ECapabilityType.Replication)
		{
		}

		/// <summary>
		/// Lets subclasses such as CapabilitySyncReplication choose their uid and type while
		/// sharing this base.
		/// </summary>
		protected CapabilityReplication(string uid, MiveRel.DTO.VirtualVolume.ECapabilityType type, List<CapabilityConstraint> propValues = null)
			: base(uid, type, propValues)
		{

		}

		public virtual int ReplicationWaysCount
		{
			get
			{
				throw new NotImplementedException();
			}
		}
	}
}
