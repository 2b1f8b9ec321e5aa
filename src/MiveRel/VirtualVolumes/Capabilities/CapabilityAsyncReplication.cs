/*
 * Describes the asynchronous replication capability on top of CapabilityReplication.
 * ReplicationWaysCount reads the integer parameter "asyncReplicationWaysCount", and both way-count
 * limits are 1.
 */
using MiveRel.DTO.VirtualVolume;
using MiveRel.VirtualVolumes.Capabilities.Constraints;
using System.Collections.Generic;

namespace MiveRel.VirtualVolumes.Capabilities
{
	public class CapabilityAsyncReplication : CapabilityReplication
	{
		public const int AsyncReplicationMaxWays = 1;
		public const int AsyncReplicationMinWays = 1;

		/// <summary>
		/// The internal constructor takes preset constraint values, while the public one starts
		/// without any.
		/// </summary>
		internal CapabilityAsyncReplication(List<CapabilityConstraint> propValues)
			: base("asyncReplication", ECapabilityType.AsyncReplication, propValues)
		{
		}

		public CapabilityAsyncReplication()
	: base("asyncReplication", ECapabilityType.AsyncReplication)
		{
		}

		public override int ReplicationWaysCount
		{
			get { return this.GetParameterValueInt("asyncReplicationWaysCount"); }
		}
	}
}
