/*
 * Settings for a replicated HA device, filled from a capability profile with space efficiency,
 * cache levels, deduplication and replication way counts. HACreator sums those counts to size its
 * node set.
 */
namespace MiveRel.VirtualVolumes.Settings
{
	using DTO.VirtualVolume;
	using MiveRel.VirtualVolumes.Capabilities;
	using System;

	/// <summary>
	/// Used to store information about High Availability (HA) device local node settings.
	/// </summary>
	internal class HADeviceSettings : DeviceSettings
	{
		#region ctors objects
		/// <summary>
		/// Parameterless object constructor.
		/// </summary>
		public HADeviceSettings() : base(EDeviceType.HA)
		{
			// Created once and readonly; LoadFromProfile refills it in place rather than replacing
			// it.
			_replicationSettings = new ReplicationSettings();
		}
		#endregion

		#region data
		
		// LSFS
		private CapabilityConstants.ESpaceEfficiency _spaceEfficiency;
		private bool _deduplication;

		// Replication settings

		private readonly ReplicationSettings _replicationSettings;
		#endregion

		#region props objects
		public CapabilityConstants.ESpaceEfficiency SpaceEfficiency { get { return _spaceEfficiency; } set { _spaceEfficiency = value; } }
		public ReplicationSettings Replication { get { return _replicationSettings;} }
		#endregion

		/// <summary>
		/// Space efficiency and deduplication keep their old values when the profile lacks those
		/// capabilities. The replication counts, by contrast, are reset to zero first.
		/// </summary>
		public void LoadFromProfile(ICapabilityProfile profile)
		{
			if (profile == null)
			{
				throw new ArgumentNullException("profile", "Parameter is mandatory and cannot be null or empty");
			}

			// evaluate image allocation
			var spaceEfficiency = profile.GetCapability(ECapabilityType.SpaceEfficiency) as CapabilitySpaceEfficiency;
			if (spaceEfficiency != null)
			{
				_spaceEfficiency = spaceEfficiency.SpaceEfficiency;
			}

			_cacheSettings.LoadFromProfile(profile);

			var deduplication = profile.GetCapability(ECapabilityType.Deduplication) as CapabilityDeduplication;
			if (deduplication != null)
			{
				_deduplication = deduplication.IsDeduplicationEnabled;
			}

			_replicationSettings.LoadFromProfile(profile);
		}
	}
}
