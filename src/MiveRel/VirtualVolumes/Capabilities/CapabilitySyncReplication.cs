/*
 * Synchronous replication capability, stored under the uid "syncReplication" but typed as
 * Replication, whose ways count comes from the syncReplicationWaysCount parameter.
 */
using MiveRel.VirtualVolumes.Capabilities.Properties;
using System.Collections.Generic;

namespace MiveRel.VirtualVolumes.Capabilities
{
	/// <summary>
	/// Represents synchronous replication. THE VALUES SHOULD BE EQUAL TO 2 OR 3.
	/// </summary>
	public class CapabilitySyncReplication : CapabilityReplication
	{
		/// <summary>
		/// Bounds for the ways count, which the getter below does not check.
		/// </summary>
		public const int SyncReplicationMaxWays = 3;
		public const int SyncReplicationMinWays = 2;

		public CapabilitySyncReplication() : base("syncReplication", MiveRel.DTO.VirtualVolume.ECapabilityType.Replication, null)
		{
		}

		public CapabilitySyncReplication(List<Constraints.CapabilityConstraint> propValues) : base("syncReplication", MiveRel.DTO.VirtualVolume.ECapabilityType.Replication, propValues)
		{
		}

		public override int ReplicationWaysCount
		{
			get
			{
                // A missing parameter throws KeyNotFoundException, and non-numeric text throws
                // from int.Parse.
                return GetParameterValueInt("syncReplicationWaysCount");
			}
		}
	}
}
