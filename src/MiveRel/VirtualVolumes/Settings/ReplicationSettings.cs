/*
 * Counts the synchronous and asynchronous replication ways read from a profile. HACreator adds the
 * two counts to get the number of storage nodes to request.
 */
namespace MiveRel.VirtualVolumes.Settings
{
	using MiveRel.VirtualVolumes.Capabilities;
	using MiveRel.DTO.VirtualVolume;
	using System;

	/// <summary>
	/// Used to store information about certain volume's replication settings.
	/// </summary>
	internal class ReplicationSettings
	{
		private int _syncReplicationWaysNum;
		private int _asyncReplicationWaysNum;

		/// <summary>
		/// Sync replication counts as enabled only from two ways and async from one, so 1 sync way
		/// gives IsSyncReplicationEnabled false.
		/// </summary>
		public bool IsSyncReplicationEnabled { get { return _syncReplicationWaysNum > 1; } }
		public bool IsAsyncReplicationEnabled { get { return _asyncReplicationWaysNum > 0; } }

		public int SyncReplicationWaysNum { get { return _syncReplicationWaysNum; } set { _syncReplicationWaysNum = value; } }
		public virtual int AsyncReplicationWaysNum { get { return _asyncReplicationWaysNum; } set { _asyncReplicationWaysNum = value; } }

		public void LoadFromProfile(ICapabilityProfile profile)
		{
			if (profile == null)
			{
				throw new ArgumentNullException("profile", "Parameter is mandatory and cannot be null or empty");
			}

			// reset
			Reset();

			var syncReplication = profile.GetCapability(ECapabilityType.Replication) as CapabilitySyncReplication;
			if (syncReplication != null)
			{
				_syncReplicationWaysNum = syncReplication.ReplicationWaysCount;
			}

			var asyncReplication = profile.GetCapability(ECapabilityType.AsyncReplication) as CapabilityAsyncReplication;
			if (asyncReplication != null)
			{
				_asyncReplicationWaysNum = asyncReplication.ReplicationWaysCount;
			}
		}

		private void Reset()
		{
			_syncReplicationWaysNum = 0;
			_asyncReplicationWaysNum = 0;
		}
	}
}
